// Stands in for the host: the editor types the graph family's view models, commands and dialogs
// name (selection, interactive transactions, view model exports, adorners, panel-control view
// model members). Plain: members store what they are given and do the obvious thing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.SourceModel
{
    /// <summary>The part of an element a selection picks (none for the whole element).</summary>
    public class ElementSelection
    {
    }
}

namespace NationalInstruments.Design
{
    /// <summary>How an item is selected in the editor.</summary>
    public enum DesignerSelectionMode
    {
        SoftSelect,
        HardSelect
    }

    /// <summary>The interactive operations the user can run on the editor's items.</summary>
    [Flags]
    public enum InteractiveOperationKind
    {
        None = 0,
        Move = 1,
        Resize = 2,
        MoveResize = Move | Resize,
        Annotation = 4
    }

    /// <summary>A position of the pointer, relative to a visual.</summary>
    public class UIPosition
    {
        public UIPosition(object relativeTo, MouseEventArgs mouseEventArgs)
        {
            RelativeTo = relativeTo;
            MouseEventArgs = mouseEventArgs;
        }

        public object RelativeTo { get; }

        public MouseEventArgs MouseEventArgs { get; }
    }

    /// <summary>The context palette a view model shows.</summary>
    public enum ContextPaletteType
    {
        None,
        LabVIEW
    }

    /// <summary>Names the view model type whose dynamic property expressions a class hosts.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ImplementsDynamicPropertyExpressionHostAttribute : Attribute
    {
        public ImplementsDynamicPropertyExpressionHostAttribute(Type hostType)
        {
            HostType = hostType;
        }

        public Type HostType { get; }
    }

    /// <summary>Names the model type a view model shows.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ViewModelSourceModelMappingAttribute : Attribute
    {
        public ViewModelSourceModelMappingAttribute(Type modelType)
        {
            ModelType = modelType;
        }

        public Type ModelType { get; }
    }

    /// <summary>An adorner that edits text over an element (a WPF adorner).</summary>
    public class TextBoxAdorner : Adorner
    {
        public TextBoxAdorner(UIElement adornedElement, System.Windows.Controls.TextBox editor)
            : base(adornedElement)
        {
            Editor = editor;
        }

        public System.Windows.Controls.TextBox Editor { get; }
    }

    public abstract partial class ElementViewModel
    {
        /// <summary>Whether the editor draws its standard selection adorner around the view.</summary>
        public virtual bool ShowStandardSelectionAdorner => true;

        /// <summary>Selects the element; true when it was selected.</summary>
        public virtual bool Select(DesignerSelectionMode mode, PlatformVisual source, ElementSelection elementSelection, UIPosition position) => true;

        /// <summary>The adorners shown while the element is soft selected; none by default.</summary>
        public virtual IEnumerable<Adorner> GetSoftSelectAdorners() => Enumerable.Empty<Adorner>();

        /// <summary>The adorners shown while the element is hard selected; none by default.</summary>
        public virtual IEnumerable<Adorner> GetHardSelectAdorners() => Enumerable.Empty<Adorner>();
    }

    public abstract partial class NonVisualUIViewModel
    {
        /// <summary>The model's visual is about to be removed from the editor; the base does nothing.</summary>
        protected virtual void NotifyModelVisualRemoving(bool isUndo, bool isRedo)
        {
        }

        /// <summary>Notes which of the view's properties are the runtime's only, before a run; the base has none.</summary>
        public virtual void CreatePersistableDescriptionAndSetRuntimeOnlyPropertyCount()
        {
        }

        /// <summary>Sets up the runtime view from the model, after a run; the base has nothing to set.</summary>
        public virtual void InitializeRuntimeWithModel()
        {
        }

        /// <summary>Adds the header of the configuration pane; the base adds none.</summary>
        public virtual void AddConfigurationPanelHeaderContent(ICommandPresentationContext context)
        {
        }
    }
}

namespace NationalInstruments.PanelCommon.Design
{
    using NationalInstruments.Design;

    /// <summary>A view model of a panel control that owns a label.</summary>
    public interface IPanelLabelOwnerViewModel
    {
    }

    public abstract partial class PanelControlViewModel
    {
        /// <summary>Whether the control snaps to the panel's guides.</summary>
        public virtual bool SnapTo => true;

        /// <summary>Whether the control can be selected from <paramref name="source"/>.</summary>
        public virtual bool IsSelectable(PlatformVisual source) => true;

        /// <summary>How the control's view is sized.</summary>
        public virtual ViewSizeMode ViewSizeMode => ViewSizeMode.Custom;

        public virtual bool Moveable => true;

        public virtual bool Reparentable => true;

        public virtual bool CanCustomize => true;

        public virtual bool CanDelete => true;

        public virtual bool CanCopy => true;

        /// <summary>The context palette the control shows.</summary>
        public virtual ContextPaletteType PaletteType => ContextPaletteType.None;

        /// <summary>The name the editor shows for the control: its model's type name.</summary>
        public virtual string Name => Model?.GetType().Name;

        /// <summary>Adds the header of the configuration pane; the base adds none.</summary>
        public virtual void AddConfigurationPanelHeaderContent(ICommandPresentationContext context)
        {
        }

        /// <summary>The view model moves from <paramref name="oldElement"/> to <paramref name="newElement"/>; the base does nothing.</summary>
        protected virtual void Rebind(Element oldElement, Element newElement)
        {
        }

        /// <summary>A user modification finished; the base does nothing.</summary>
        protected virtual void UserModificationComplete()
        {
        }

        /// <summary>An interactive operation starts on the control; the base does nothing.</summary>
        public virtual void BeginInteractiveOperation(InteractiveOperationKind kind)
        {
        }

        /// <summary>An interactive operation ends on the control; the base does nothing.</summary>
        public virtual void EndInteractiveOperation(InteractiveOperationKind kind)
        {
        }
    }
}

namespace NationalInstruments.MocCommon.ViewModels
{
    /// <summary>The provider of the editor's view models.</summary>
    public sealed class LabVIEWProvider
    {
    }

    /// <summary>Exports a view model for a model type and the provider that makes it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ExportViewModelAttribute : Attribute
    {
        public ExportViewModelAttribute(Type modelType, Type providerType)
        {
            ModelType = modelType;
            ProviderType = providerType;
        }

        public Type ModelType { get; }

        public Type ProviderType { get; }
    }

    /// <summary>When the shared resources of a view model type are shared.</summary>
    public enum SharedResourcePolicy
    {
        Never,
        Always
    }

    /// <summary>Says how the resources of a view model type are shared.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class SharedResourcePolicyAttribute : Attribute
    {
        public SharedResourcePolicyAttribute(Type viewModelType, SharedResourcePolicy policy)
        {
            ViewModelType = viewModelType;
            Policy = policy;
        }

        public Type ViewModelType { get; }

        public SharedResourcePolicy Policy { get; }
    }

    /// <summary>The host's view model of graphs, named by the resource policy of graph view models.</summary>
    public class GraphViewModel
    {
    }
}

namespace NationalInstruments.DataInfrastructure.Primitives
{
    /// <summary>The operations on doubles.</summary>
    public struct DoubleDescriptor
    {
        public int Compare(double x, double y) => x.CompareTo(y);
    }
}

namespace NationalInstruments.Controls.Data
{
    /// <summary>Maps values of a range to positions.</summary>
    public partial interface IRangeDataMapper<T>
    {
    }
}

namespace NationalInstruments.Controls.Runtime
{
    /// <summary>The runtime image control.</summary>
    public class Image : System.Windows.Controls.Image
    {
    }
}
