using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Shell;

namespace NationalInstruments.Controls.Design
{
  /// <summary>
  /// Interaction logic for DataGridColumnWidthsEditorControl.xaml
  /// </summary>
  public partial class DataGridColumnWidthsEditorControl : UserControl, ISelectionChangedObserver
  {
    private ICommand _autoSizeCommand;

    /// <summary>
    /// Initializes a new instance of the DataGridColumnWidthsEditorControl class.
    /// </summary>
    public DataGridColumnWidthsEditorControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Attaches to the visual.
    /// </summary>
    public void Attach(IEnumerable<IViewModel> selectedItems, ICompositionHost host, DocumentEditSite site)
    {
    
        // Only the first data grid in the selection is edited. If there is none, the previous
        // ViewModel and DataContext stay as they were.
        LVDataGridViewModelBase tableViewModel = selectedItems.OfType<LVDataGridViewModelBase>().FirstOrDefault();
        if (tableViewModel != null)
        {
            DataGridColumnWidthsEditorDataModel viewModel = new DataGridColumnWidthsEditorDataModel(tableViewModel);
            ViewModel = viewModel;
            DataContext = viewModel;
        }
    }

    /// <summary>
    /// Gets the ViewModel for the visaul.
    /// </summary>
    public DataGridColumnWidthsEditorDataModel ViewModel { get; set; }

    /// <summary>
    /// Detaches from the visual.
    /// </summary>
    public void Detach()
    {
      // The null check covers an Attach that found no data grid. The view model is detached before
      // the references are cleared.
      ViewModel?.DetachCommandVisual();
      ViewModel = null;
      DataContext = null;
    }

    /// <summary>
    /// Gets the auto size button command
    /// </summary>
    public ICommand AutoSizeCommand
    {
      get
      {
        if (_autoSizeCommand == null)
        {
          _autoSizeCommand = new RelayCommand(HandleAutoSize);
        }
        return _autoSizeCommand;
      }
    }

    private void HandleAutoSize(object parameter)
    {
        // The task is not awaited, so the command returns at once. ViewModel must have been set by
        // Attach and not cleared by Detach.
        ViewModel.HandleAutoSizeAsync(parameter).IgnoreAwait(nameof(HandleAutoSize));
    }
  }

  /// <summary>
  /// Represents a visual factory with a visual.
  /// </summary>
  public class DataGridColumnWidthsEditorVisualFactory : VisualFactory
  {
    /// <summary>
    /// Initializes a new instance of the DataGridColumnWidthsEditorVisualFactory class.
    /// </summary>
    public DataGridColumnWidthsEditorVisualFactory()
    {
      CreateLabel = false;
    }

    /// <summary>
    /// Gets the configuration pane instance.
    /// </summary>
    public static ICommandVisualFactory ForConfigurationPane
    {
      get { return _forConfigurationPaneInstance.Value; }
    }

    /// <summary>
    /// Lazy builds one shared factory on first access, and its default mode lets only one thread
    /// create it.
    /// </summary>
    private static readonly System.Lazy<DataGridColumnWidthsEditorVisualFactory> _forConfigurationPaneInstance =
      new System.Lazy<DataGridColumnWidthsEditorVisualFactory>(() => new DataGridColumnWidthsEditorVisualFactory());

    /// <summary>
    /// Creates an instance of PlatformVisual.
    /// </summary>
    protected override PlatformVisual CreateVisual()
    {
      return new ShellContentControl { Content = new DataGridColumnWidthsEditorControl() };
    }
  }
}
