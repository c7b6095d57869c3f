using System.Collections.Generic;
using System.Linq;
using System.Windows;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using System.Windows.Input;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Design;
using System;
using NationalInstruments.Shell;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.PanelCommon.Design;

namespace NationalInstruments.Controls.Design
{
    ///<summary>
    ///Design time ViewModel for the ByteViewer Proxy Control
    ///</summary>
    public class ByteViewerViewModel : PanelControlViewModel
    {
        private const int MinWidthGroupByDivisor = 8;
        private const int MinWidthMultiplier = 8 / 4;
        private const int MinHeightMultiplier = 2;
        /// <summary>
        /// This is the starting minimum until a font or group size change recomputes it. It is held
        /// only in this view model.
        /// </summary>
        private SMSize _minSize = new SMSize(110, 20);

        /// <summary>
        /// Constructor for the ByteViewerModel.
        /// </summary>
        /// <param name="model">The ByteViewerModel represented by this ViewModel.</param>
        public ByteViewerViewModel(Element model) : base(model)
        {
        }

        /// <summary>
        /// Gets the URI to the foreground model representation for this control.
        /// </summary>
        protected override ResourceUri ForegroundUri
        {
            get { return new ResourceUri(typeof(ByteViewerViewModel), "Resources/FrontPanel/NeutralStringControl"); }
        }

        /// <summary>
        /// Gets the skin types for this ViewModel; this control has none.
        /// </summary>
        public override IEnumerable<System.Type> SkinTypes
        {
            get { return Enumerable.Empty<System.Type>(); }
        }

        /// <summary>
        /// Gets the union of the approximated minimum size, calculated from GroupSize and the font,
        /// and the view's own minimum size.
        /// </summary>
        public override SMSize ViewMinimumSize
        {
            get
            {
                return SMSize.Union(_minSize, base.ViewMinimumSize);
            }
        }

        /// <summary>
        /// Create the view element.
        /// </summary>
        /// <returns>The created view element.</returns>
        public override object CreateView()
        {
            ByteViewer viewerCreated = new ByteViewer();
            // The view is copied back to the model on mouse press, on selected key presses and on
            // lost focus, not on every keystroke.
            viewerCreated.PreviewMouseDown += MousePress;
            viewerCreated.PreviewKeyDown += KeyPress;
            viewerCreated.LostFocus += LostFocus;

            return viewerCreated;
        }

        private void MousePress(object sender, MouseButtonEventArgs e)
        {
            UpdateArrayFromView();
        }

        private void KeyPress(object sender, KeyEventArgs e)
        {
            // Only Ctrl combinations and arrow keys sync right away. Other typing is picked up on
            // the next mouse press or on lost focus.
            if (ValidPress(e.Key))
            {
                UpdateArrayFromView();
            }
        }

        private void LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateArrayFromView();
        }

        /// <summary>
        /// This method is called when someone edits the ByteArray in the Design View. 
        /// </summary>
        private void UpdateArrayFromView()
        {
            ByteViewerModel byteModel = (ByteViewerModel)Model;
            ByteViewer byteView = (ByteViewer)ProxiedElement;

            // A null model value always takes the view value. Otherwise equal sequences skip the
            // write, so unchanged data opens no transaction.
            if (byteModel.Value == null || byteView.Value == null || !(byteView.Value.SequenceEqual(byteModel.Value)))
            {
                if (byteView.Value != null)
                {
                    // The returned transaction may be null, and it is committed here only when an
                    // object was returned.
                    using (var transaction = byteModel.TransactionManager.BeginTransactionIfNecessary("Update array", TransactionPurpose.IndependentCommit))
                    {
                        // If the manager rejects a new transaction, the model keeps its old value
                        // and the view's edit is not written back.
                        if (Model.TransactionManager.ShouldBeginTransaction() != BeginTransactionState.RejectTransaction)
                        {
                            byteModel.Value = byteView.Value;
                            if (transaction != null)
                            {
                                transaction.Commit();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the PropertyChanged Events by marshalling the new state to the view.
        /// </summary>
        /// <param name="modelElement">Element that has changed.</param>
        /// <param name="propertyName">Name of the property that Changed.</param>
        /// <param name="transactionItem">Describes the action that originated the notification.</param>
        public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
        {
            base.ModelPropertyChanged(modelElement, propertyName, transactionItem);

            if (propertyName == FontSizeName
                || propertyName == FontSettingName
                || propertyName == ByteViewerModel.GroupSizeName)
            {
                // Font size, font setting and group size all feed the minimum, which is recomputed
                // and enforced inside one transaction.
                ViewControlsSizeBehaviorExtensions.TransactViewControlsSizeBehavior(TransactionManager,
                    "Change Control MinWidth",
                () =>
                {
                    ByteViewerModel byteModel = (ByteViewerModel)Model;
                    // Example at font size 12: group 2 gives 14 × (2·2 + 8/2) = 112, group 4 gives
                    // 14 × (8 + 2) = 140, and group 8 gives 14 × (16 + 1) = 238. Height is 12 × 2
                    // = 24. GroupSize must not be 0 because it divides.
                    _minSize.Width = (Model.Font.Size + 2) * ((byteModel.GroupSize * MinWidthMultiplier) + (MinWidthGroupByDivisor / byteModel.GroupSize));
                    _minSize.Height = Model.Font.Size * MinHeightMultiplier;
                    // The model only grows to meet the new minimum, and a larger existing size is
                    // kept.
                    if (Model.Width < _minSize.Width)
                    {
                        Model.Width = _minSize.Width;
                    }
                    if (Model.Height < _minSize.Height)
                    {
                        Model.Height = _minSize.Height;
                    }
                });
            }
        }

        /// <summary>
        /// Determines if a keypress should potentially change the model
        /// </summary>
        /// <param name="key">The key pressed.</param>
        /// <returns>true if the key press is a control keypress</returns>
        private bool ValidPress(Key key)
        {
            if (KeyboardHelpers.IsCtrlKeyDown())
            {
                return true;
            }
            switch (key)
            {
                case Key.Up:
                case Key.Down:
                case Key.Left:
                case Key.Right:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Set the passed in property symbol with the passed in value in the view
        /// </summary>
        /// <param name="identifier">Property symbol to set.</param>
        /// <param name="value">value to be set.</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            ByteViewer newByteView = ProxiedElement as ByteViewer;
            switch (identifier.Name)
            {
                case ByteViewerModel.GroupSizeName:
                    newByteView.GroupSize = (int)value;
                    break;

                case ByteViewerModel.TextEditModeName:
                    newByteView.TextEditMode = (TextEditMode)value;
                    break;

                case ByteViewerModel.ValueName:
                    newByteView.Value = (byte[])value;
                    break;

                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <summary>
        /// Creates the menu command for the proxied element.
        /// </summary>
        /// <param name="context">The command context to populate.</param>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
                {
                    context.Add(ByteCommands.GroupSizeCommand,
                        ChoiceRadioGroupFactory.ForConfigurationPane);
                    context.Add(ByteCommands.TextEditModeCommand,
                        ChoiceRadioGroupFactory.ForConfigurationPane);
                }
            }
        }
    }
}
