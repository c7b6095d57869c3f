using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Shell;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Shows the pictures of the selected picture display in the configuration pane: one row per
    /// picture, its image (name) and the value that shows it (its index).
    /// </summary>
    public class ImageCollectionEditorVisualFactory : VisualFactory
    {
        private static readonly Lazy<ImageCollectionEditorVisualFactory> _forConfigurationPaneInstance =
            new Lazy<ImageCollectionEditorVisualFactory>(() => new ImageCollectionEditorVisualFactory());

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageCollectionEditorVisualFactory"/> class.
        /// </summary>
        public ImageCollectionEditorVisualFactory() => CreateLabel = false;

        /// <summary>
        /// Gets the shared factory of the configuration pane.
        /// </summary>
        public static ICommandVisualFactory ForConfigurationPane => _forConfigurationPaneInstance.Value;

        /// <inheritdoc />
        protected override PlatformVisual CreateVisual()
        {
            return new ShellContentControl { Content = new ImageCollectionEditControl() };
        }
    }

    /// <summary>
    /// The list of the pictures of the selected picture display.
    /// </summary>
    public class ImageCollectionEditControl : UserControl, ISelectionChangedObserver
    {
        private readonly ShellDataGrid _dataGrid;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageCollectionEditControl"/> class.
        /// </summary>
        public ImageCollectionEditControl()
        {
            _dataGrid = new ShellDataGrid { AutoGenerateColumns = false, IsReadOnly = true };
            _dataGrid.Columns.Add(new DataGridTextColumn { Header = LocalizedStrings.ImageCollectionEditControl_NameColumn, Binding = new Binding(nameof(ImageRow.Name)) });
            _dataGrid.Columns.Add(new DataGridTextColumn { Header = LocalizedStrings.ImageCollectionEditControl_ValueColumn, Binding = new Binding(nameof(ImageRow.Value)) });
            Content = _dataGrid;
        }

        /// <inheritdoc />
        public void Attach(IEnumerable<IViewModel> selectedItems, ICompositionHost host, DocumentEditSite site)
        {
            // The pictures of the first selected picture display; the command is shown for one only.
            var display = selectedItems.OfType<PictureDisplayViewModel>().FirstOrDefault()?.Model as PictureDisplayModel;
            _dataGrid.ItemsSource = display?.Pictures.Select((picture, index) => new ImageRow(picture.Target?.ToString() ?? string.Empty, index)).ToList();
        }

        /// <inheritdoc />
        public void Detach()
        {
            _dataGrid.ItemsSource = null;
        }

        /// <summary>One row: a picture's image and the value that shows it.</summary>
        public sealed class ImageRow
        {
            /// <summary>Initializes a new instance of the <see cref="ImageRow"/> class.</summary>
            public ImageRow(string name, int value)
            {
                Name = name;
                Value = value;
            }

            /// <summary>Gets the qualified name of the image.</summary>
            public string Name { get; }

            /// <summary>Gets the value of the display that shows the image.</summary>
            public int Value { get; }
        }
    }
}
