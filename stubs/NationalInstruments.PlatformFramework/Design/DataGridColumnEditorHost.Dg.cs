// Stands in for the host's side of a data grid column's editor: the attribute naming the models a
// view model is for, the command content and services of view models without a visual, the type
// picker and the configuration pane's header content, the progress bar limit commands, the owner
// of an interactive (drag) transaction and how it hands over to a new one, the notification
// manager seen through its interface, the scheduler of a column's element template and what it
// asks of its target, the display formats a numeric editor offers, the runtime column (a WPF
// object: only the column's view model makes one), the grid layout and static text factories'
// settings, and the edit site a visual is shown in.
// Plain: values are stored; the scheduler keeps its target (the editor, not here, runs it); the
// header content goes with the pane's content.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    /// <summary>The view model marked implements the view of the named model types.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class NIImplementsModelsAttribute : Attribute
    {
        public NIImplementsModelsAttribute(params Type[] modelTypes)
        {
            ModelTypes = modelTypes;
        }

        public Type[] ModelTypes { get; }
    }

    public abstract partial class NonVisualUIViewModel
    {
        /// <summary>Adds the view model's commands to the ribbon or configuration pane; the base adds none.</summary>
        public virtual void CreateCommandContent(ICommandPresentationContext context)
        {
        }

        /// <summary>The services of type T the view model offers; the base offers none.</summary>
        public virtual QueryResult<T> QueryService<T>()
            where T : class => QueryResult<T>.Empty;
    }

    public static partial class NumericDesignerCommands
    {
        /// <summary>Sets the minimum of the selected progress bars.</summary>
        public static readonly ISelectionCommand BindProgressBarMinimumCommand = new ShellRelayCommand { UniqueId = "NumericDesigner:BindProgressBarMinimum", LabelTitle = "Minimum" };

        /// <summary>Sets the maximum of the selected progress bars.</summary>
        public static readonly ISelectionCommand BindProgressBarMaximumCommand = new ShellRelayCommand { UniqueId = "NumericDesigner:BindProgressBarMaximum", LabelTitle = "Maximum" };
    }

    public static class ConfigurationPaneHeaderExtensions
    {
        /// <summary>Adds what follows (until disposed) next to the header of the configuration pane; the stand-in's pane puts it with the pane's content.</summary>
        public static IDisposable AddConfigurationPaneHeaderAdditionalContent(this ICommandPresentationContext context) => context.AddConfigurationPaneContent();
    }

    /// <summary>Adds type pickers to the command content.</summary>
    public static class TypePickerHelpers
    {
        /// <summary>Adds the type picker of <paramref name="command"/>.</summary>
        public static void AddTypePicker(ICommandPresentationContext context, ICommandEx command) => context.Add(command);
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>How an interactive transaction in progress meets a new transaction.</summary>
    public enum TransactionTransferPolicy
    {
        /// <summary>The owner handles the new transaction when the two conflict.</summary>
        HandleOnConflict,

        /// <summary>The interactive transaction goes back to what was committed; the new one goes ahead.</summary>
        RevertToCommitted,

        /// <summary>The new transaction is refused.</summary>
        RejectNewTransaction,

        /// <summary>The interactive transaction and its owner stay.</summary>
        KeepCurrentInteractiveTransactionAndOwner
    }

    /// <summary>The owner of an interactive (drag) transaction.</summary>
    public interface IInteractiveTransactionOwner
    {
        /// <summary>Ends the owner's interactive transaction (cancelled or not).</summary>
        void CompleteTransaction(bool cancel);

        /// <summary>A new transaction starts while the owner's is in progress: how the two combine.</summary>
        TransactionTransferPolicy NewTransactionStarting(IInteractiveTransactionOwner newTransaction);
    }

    /// <summary>Keeps, for each model, the observers registered for it.</summary>
    public interface IModelNotificationManager
    {
        void AddObserver(Element model, IModelObserver observer);

        void RemoveObserver(Element model, IModelObserver observer);
    }

    public sealed partial class ModelNotificationManager : IModelNotificationManager
    {
    }

    public sealed partial class TransactionManager
    {
        /// <summary>Marks the interactive transaction of <paramref name="owner"/> as in progress; transactions begun meanwhile run as usual.</summary>
        public void BeginInteractiveTransaction(string name, IInteractiveTransactionOwner owner) => _interactiveTransactionOwner = owner;

        /// <summary>Ends the interactive transaction of <paramref name="owner"/> (when it is the one in progress).</summary>
        public void EndInteractiveTransaction(IInteractiveTransactionOwner owner, bool cancel)
        {
            if (ReferenceEquals(_interactiveTransactionOwner, owner))
            {
                _interactiveTransactionOwner = null;
            }
        }

        /// <summary>Whether an atomic action is in progress (notifications are sent at once here, so none is in progress).</summary>
        public bool InAtomicActionOrNotification => InAtomicAction;
    }
}

namespace NationalInstruments.Controls.Internal
{
    /// <summary>What the scheduler of a column's element template asks of the column.</summary>
    public interface IColumnElementTemplateSchedulerTarget
    {
        /// <summary>The control shown in the column's cells; null when none.</summary>
        Element ColumnElementModel { get; }

        /// <summary>The column.</summary>
        Element Model { get; }

        /// <summary>The name of the cell control's property that shows the cell value.</summary>
        string ColumnElementValuePropertyName { get; }

        /// <summary>Where the column registers as an observer of models.</summary>
        IModelNotificationManager NotificationManager { get; }
    }

    /// <summary>Schedules the rebuilding of a data grid column's element template.</summary>
    public sealed class LVDataGridColumnElementTemplateScheduler
    {
        public LVDataGridColumnElementTemplateScheduler(IColumnElementTemplateSchedulerTarget target)
        {
            Target = target;
        }

        /// <summary>The column whose template is rebuilt.</summary>
        public IColumnElementTemplateSchedulerTarget Target { get; }
    }
}

namespace NationalInstruments.Controls.Primitives.Validation
{
    /// <summary>The display formats a numeric editor offers for a type.</summary>
    public interface IFormatsSupported
    {
        IEnumerable<NumericDisplayFormat> GetFormatsSupported(NIType type);
    }
}

namespace NationalInstruments.Controls
{
    public partial struct DataViewerLength
    {
        /// <summary>Whether the width is automatic.</summary>
        public bool IsAuto => UnitType == DataViewerLengthUnitType.Auto;
    }

    /// <summary>A column of the runtime data viewer: its width and the direction its rows are sorted in.</summary>
    public class DataViewerColumn : DependencyObject
    {
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register(nameof(Width), typeof(DataViewerLength), typeof(DataViewerColumn), new PropertyMetadata(new DataViewerLength(20.0)));

        public static readonly DependencyProperty SortDirectionProperty =
            DependencyProperty.Register(nameof(SortDirection), typeof(ListSortDirection?), typeof(DataViewerColumn));

        public DataViewerLength Width
        {
            get => (DataViewerLength)GetValue(WidthProperty);
            set => SetValue(WidthProperty, value);
        }

        public ListSortDirection? SortDirection
        {
            get => (ListSortDirection?)GetValue(SortDirectionProperty);
            set => SetValue(SortDirectionProperty, value);
        }

        public string Header { get; set; }

        /// <summary>The template the cells are shown with.</summary>
        public DataTemplate CellTemplate { get; set; }
    }

    public partial class LVDataGridColumn : DataViewerColumn
    {
        /// <summary>The index of the value (in a row) the column shows.</summary>
        public int ItemValueIndex { get; set; }

        /// <summary>The type of a new cell value.</summary>
        public Type DefaultValueType { get; private set; }

        /// <summary>Sets the type of a new cell value.</summary>
        public void SetDefaultValueType(Type type) => DefaultValueType = type;
    }
}

namespace NationalInstruments.Shell
{
    using System.Windows.Controls;

    public partial class StaticTextFactory
    {
        // Boxed: a WPF enum held in a field would load WPF with this type.
        private object _textTrimming;

        /// <summary>The space around the text.</summary>
        public SMThickness Margin { get; set; }

        /// <summary>How text too long for its space is cut.</summary>
        public TextTrimming TextTrimming
        {
            get => _textTrimming is TextTrimming trimming ? trimming : TextTrimming.None;
            set => _textTrimming = value;
        }
    }

    /// <summary>Lays out the visuals of a group in a grid: so many columns and rows, the columns as defined.</summary>
    public class GridLayoutFactory : VisualFactory
    {
        // Boxed: a WPF enum held in a field would load WPF with this type.
        private object _horizontalAlignment;

        public int NumberOfColumns { get; set; }

        public int NumberOfRows { get; set; }

        public HorizontalAlignment HorizontalAlignment
        {
            get => _horizontalAlignment is HorizontalAlignment alignment ? alignment : HorizontalAlignment.Stretch;
            set => _horizontalAlignment = value;
        }

        /// <summary>The columns' definitions; when fewer than <see cref="NumberOfColumns"/>, the rest are default columns.</summary>
        public IList<ColumnDefinition> ColumnDefinitions { get; set; } = new List<ColumnDefinition>();

        protected override PlatformVisual CreateVisual()
        {
            var grid = new Grid { HorizontalAlignment = HorizontalAlignment };
            for (int i = 0; i < NumberOfColumns; i++)
            {
                grid.ColumnDefinitions.Add(i < ColumnDefinitions.Count ? ColumnDefinitions[i] : new ColumnDefinition());
            }
            for (int i = 0; i < NumberOfRows; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition());
            }
            return grid;
        }
    }

    public partial class DocumentEditSite
    {
        /// <summary>The edit site <paramref name="element"/> is shown in (set on it or on an element above it); null when none.</summary>
        public static DocumentEditSite GetEditSite(DependencyObject element) => EditSiteAttachment.GetEditSite(element);
    }

    /// <summary>Attaches the edit site to the visuals it shows (inherited by the visuals below).</summary>
    public static class EditSiteAttachment
    {
        public static readonly DependencyProperty EditSiteProperty =
            DependencyProperty.RegisterAttached("EditSite", typeof(DocumentEditSite), typeof(EditSiteAttachment),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static DocumentEditSite GetEditSite(DependencyObject element) => (DocumentEditSite)element?.GetValue(EditSiteProperty);

        public static void SetEditSite(DependencyObject element, DocumentEditSite site) => element.SetValue(EditSiteProperty, site);
    }
}
