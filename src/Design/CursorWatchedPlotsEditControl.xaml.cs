using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Shell;
using Keyboard = System.Windows.Input.Keyboard;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Provides UI for selection of plot watch status for a cursor.
    /// </summary>
    public partial class CursorWatchedPlotsEditControl : UserControl, ISelectionChangedObserver
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CursorWatchedPlotsEditControl"/> class.
        /// </summary>
        public CursorWatchedPlotsEditControl()
        {
            InitializeComponent();
            _dataGrid.GotKeyboardFocus += DataGridOnGotKeyboardFocus;
        }

        /// <summary>
        /// When an editable cell gets keyboard focus, focus moves on to the next focusable element.
        /// Read-only cells keep focus.
        /// </summary>
        private void DataGridOnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs args)
        {
            if (args.NewFocus is DataGridCell cell && !cell.IsReadOnly)
            {
                cell.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        /// <summary>
        /// See <see cref="ISelectionChangedObserver.Attach"/>.
        /// </summary>
        /// <param name="selectedItems">The set of current selected items.</param>
        /// <param name="host">The composition host.</param>
        /// <param name="site">The document edit site for the active document.</param>
        public void Attach(IEnumerable<IViewModel> selectedItems, ICompositionHost host, DocumentEditSite site)
        {
            // First throws if the selection holds no CursorViewModel, so this control must only be
            // attached while a cursor is selected.
            ViewModel = new CursorWatchedPlotsDataViewModel(selectedItems.OfType<CursorViewModel>().First());
            DataContext = ViewModel;
        }

        /// <summary>
        /// See <see cref="ISelectionChangedObserver.Detach"/>.
        /// </summary>
        public void Detach()
        {
            ViewModel = null;
            // Clearing DataContext detaches the grid from the previous cursor's entries.
            DataContext = null;
        }

        /// <summary>
        /// Gets or sets the view model bound to this control.
        /// </summary>
        public CursorWatchedPlotsDataViewModel ViewModel { get; set; }

        /// <summary>
        /// Returns the size that this element should use to arrange its child elements.
        /// </summary>
        /// <param name="arrangeBounds">The final area available; its width is applied to the data grid.</param>
        /// <returns>The size that this element uses to arrange child elements.</returns>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Pins the grid to the width the pane arranges, so its width follows the pane rather
            // than its content.
            _dataGrid.Width = arrangeBounds.Width;

            return base.ArrangeOverride(arrangeBounds);
        }
    }
}
