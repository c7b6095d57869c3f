// Stands in for the host's layout-container view models: a view model of a container element (a
// canvas, a tab item, a tab control) keeps the view models of its components as its children,
// each child knowing its parent. Plain: members store, pass on and report; the editor that drives
// them (selection, drag, resize) is not here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    /// <summary>What a drag that moves elements into or out of a container carries (one element).</summary>
    public class ReparentingInformation
    {
    }

    /// <summary>How a view model is looked for when an element is to be shown.</summary>
    [Flags]
    public enum FindViewModelOptions
    {
        None = 0
    }

    /// <summary>A view model of an element that is drawn in a container of the panel.</summary>
    public interface IViewElementViewModel : IUIViewModel
    {
        /// <summary>The visual the element is shown in.</summary>
        PlatformVisual View { get; }

        /// <summary>The view model of the container; null at the top.</summary>
        IViewModel ParentViewModel { get; }

        /// <summary>The view is about to leave the visual tree.</summary>
        void PreRemovedFromVisualTree();
    }

    /// <summary>A view model whose view holds the views of its children.</summary>
    public interface IViewElementParentView
    {
        IEnumerable<IViewElementViewModel> Children { get; }

        /// <summary>Makes sure the child's view is shown.</summary>
        void EnsureVisual(IViewElementViewModel child);

        /// <summary>The child's bounds changed.</summary>
        void ChildBoundsUpdated(IViewElementViewModel child);
    }

    /// <summary>A view model that takes the size of its container when it asks for it.</summary>
    public interface IAutoFillViewModel
    {
        bool WantsAutoFill { get; }

        bool IsAutoFilled { get; set; }
    }

    /// <summary>A view model whose control is kept inside the bounds of its container.</summary>
    public interface IConstrainToBento : IAutoFillViewModel
    {
    }

    /// <summary>A view model that can be searched for the view model of an element it edits.</summary>
    public interface ISearchablePresentation
    {
        bool EditsModelElement(Element modelElement);

        void FindViewModelForModelElement(Element modelElement, FindViewModelOptions options, Action<IViewModel> findComplete);
    }

    /// <summary>A view model that takes back what changed in its control while the panel ran.</summary>
    public interface IRunnableUIViewModel
    {
        void OnRunFinished(PlatformVisual runtimeVisual);
    }

    public abstract partial class VisualViewModel
    {
        /// <summary>The view was put in the visual tree.</summary>
        public virtual void PostAddedToVisualTree() => OnAddedToVisualTree();

        /// <summary>The view is about to leave the visual tree; the base does nothing.</summary>
        public virtual void PreRemovedFromVisualTree()
        {
        }

        /// <summary>The view was put in the visual tree; the base does nothing.</summary>
        protected virtual void OnAddedToVisualTree()
        {
        }
    }

    /// <summary>A view model of a container element: its children are the view models of its components.</summary>
    public class LayoutControlViewModel : VisualViewModel, IViewElementViewModel, IModelObserver, INotifyPropertyChanged
    {
        private readonly List<IViewElementViewModel> _childViewModels = new List<IViewElementViewModel>();

        public LayoutControlViewModel(Element model)
            : base(model)
        {
            IconCommand = new ShellRelayCommand { UniqueId = "NI.ViewModel.Icon", LabelTitle = model?.GetType().Name };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The view of the model (the element <see cref="ElementViewModel.CreateView"/> made); the null visual before it is made.</summary>
        public PlatformVisual View => ProxiedElement as System.Windows.UIElement;

        /// <summary>The view model of the container; null at the top.</summary>
        public IViewModel ParentViewModel { get; set; }

        /// <summary>The view models of the components, in the order they were added.</summary>
        public IEnumerable<IViewElementViewModel> ChildViewModels => _childViewModels;

        /// <summary>The composition host of the editor.</summary>
        public ICompositionHost Host { get; set; }

        /// <summary>Tells the view model of the changes of the models it observes.</summary>
        public ModelNotificationManager NotificationManager => base.Model.GetModelNotificationManager();

        /// <summary>The command that shows the element's icon in the configuration pane header.</summary>
        public ICommandEx IconCommand { get; }

        public virtual bool Moveable => true;

        public virtual bool Resizable => true;

        public virtual bool Reparentable => true;

        /// <summary>Whether a click selects a child rather than the container.</summary>
        public virtual bool FavorChildSelection => true;

        /// <summary>The container new elements go into: the element itself.</summary>
        public virtual IViewElement ActiveSubContainer => base.Model as IViewElement;

        public virtual bool CanAddChildren(IEnumerable<ReparentingInformation> infos) => true;

        public virtual bool CanRemoveChildren(IEnumerable<ReparentingInformation> infos) => true;

        /// <summary>A child view model was added (it is in <see cref="ChildViewModels"/> already); the base does nothing more.</summary>
        public virtual void AddChild(IViewElementViewModel child)
        {
        }

        /// <summary>A child view model is being removed; the base does nothing more.</summary>
        public virtual void RemoveChild(IViewElementViewModel child)
        {
        }

        /// <summary>A component was added: its view model becomes a child.</summary>
        public override void ComponentAdded(Element owner, Element newComponent, int insertedAtIndex, TransactionItem transactionItem)
        {
            base.ComponentAdded(owner, newComponent, insertedAtIndex, transactionItem);
            if (owner == base.Model && FindOrCreateChildViewModel(newComponent) is IViewElementViewModel child && !_childViewModels.Contains(child))
            {
                _childViewModels.Insert(Math.Max(0, Math.Min(insertedAtIndex, _childViewModels.Count)), child);
                if (child is LayoutControlViewModel layoutChild)
                {
                    layoutChild.ParentViewModel = this;
                }
                AddChild(child);
            }
        }

        /// <summary>A component was removed: its view model is no longer a child.</summary>
        public override void ComponentRemoved(Element owner, Element oldComponent, TransactionItem transactionItem)
        {
            base.ComponentRemoved(owner, oldComponent, transactionItem);
            var child = _childViewModels.FirstOrDefault(viewModel => viewModel.Model == oldComponent);
            if (owner == base.Model && child != null)
            {
                RemoveChild(child);
                _childViewModels.Remove(child);
                if (child is LayoutControlViewModel layoutChild)
                {
                    layoutChild.ParentViewModel = null;
                }
            }
        }

        /// <summary>The model is being deleted: the view model lets go of it.</summary>
        public virtual bool ModelDetached(Element modelElement) => true;

        /// <summary>Makes the view, when it is not made yet, and gives it as the visual of the control.</summary>
        protected virtual PlatformVisual CreateVisualControl(PlatformVisual parent)
        {
            EnsureViewCreated();
            return View;
        }

        /// <summary>Adds the configuration pane header (the icon); derived view models add their name commands.</summary>
        public virtual void AddConfigurationPanelHeaderContent(ICommandPresentationContext context)
        {
            context.Add(IconCommand);
        }

        protected virtual void NotifyPropertyChanged(string name) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        /// <summary>The options of the resize handles: soft selected or not, and the handles the control offers.</summary>
        protected ResizeAdornerOptions GetResizeAdornerOptions(bool softSelect) =>
            new ResizeAdornerOptions(softSelect, Resizable ? ResizeDirections : ResizeDirections.None);

        /// <summary>The resize handles of the control.</summary>
        public override ResizeAdorner CreateResizeAdorner(bool softSelect)
        {
            var options = GetResizeAdornerOptions(softSelect);
            return new ResizeAdorner(View, EditControl, options, new ResizeControl(options));
        }
    }

    /// <summary>A view model of a canvas: a container whose elements are placed freely.</summary>
    public class CanvasViewModel : LayoutControlViewModel
    {
        public CanvasViewModel(Element model)
            : base(model)
        {
        }

        /// <summary>The canvas.</summary>
        public new CanvasModel Model => (CanvasModel)base.Model;

        /// <summary>Whether the canvas itself can be selected.</summary>
        public bool IsSelectable { get; private set; } = true;

        public void SetSelectable(bool selectable) => IsSelectable = selectable;

        public override object CreateView() => new System.Windows.Controls.Canvas();
    }

    /// <summary>The handles a control is resized by; <see cref="ResizeDirection"/> is the handle being dragged.</summary>
    public class ResizeControl : System.Windows.Controls.Primitives.Thumb
    {
        public ResizeControl(ResizeAdornerOptions options)
        {
            Options = options;
        }

        public ResizeAdornerOptions Options { get; }

        public ResizeDirections ResizeDirection { get; set; }
    }

    /// <summary>The adorner that shows the resize handles over a control's view.</summary>
    public class ResizeAdorner
    {
        public ResizeAdorner(PlatformVisual view, IEditControl editControl, ResizeAdornerOptions options, ResizeControl resizeControl)
        {
            View = view;
            EditControl = editControl;
            Options = options;
            ResizeControl = resizeControl;
        }

        public PlatformVisual View { get; }

        public IEditControl EditControl { get; }

        public ResizeAdornerOptions Options { get; }

        public ResizeControl ResizeControl { get; }
    }

    /// <summary>How a view's size is written back to its model.</summary>
    [Flags]
    public enum ViewSizeMode
    {
        None = 0,

        /// <summary>The bounds come from the behavior's custom calculator.</summary>
        Custom = 1,

        /// <summary>The model's size follows the view's.</summary>
        Update = 2,

        /// <summary>The model's left follows the view's.</summary>
        LocationX = 4,

        /// <summary>The model's top follows the view's.</summary>
        LocationY = 8,

        /// <summary>The view is not sized by the behavior.</summary>
        NotSupported = 16,

        /// <summary>The view keeps at least its minimum size.</summary>
        MinimumSize = 32,

        /// <summary>The view takes the width of its content.</summary>
        AutoSizeWidth = 64,

        /// <summary>The view takes the size of its content and can't be resized.</summary>
        AutoSizeFixed = AutoSizeWidth | 128,

        /// <summary>Width and height scale apart.</summary>
        NonUniformScaling = 256,

        /// <summary>Content that does not fit is cut off.</summary>
        TruncateToFit = 512
    }

    /// <summary>Writes a view's size back to its model while started.</summary>
    public class ViewControlsSizeBehavior
    {
        public ViewControlsSizeBehavior(PlatformVisual visual)
        {
            Visual = visual;
        }

        public PlatformVisual Visual { get; }

        /// <summary>Computes the model's bounds from the view model when the mode is <see cref="ViewSizeMode.Custom"/>.</summary>
        public Func<IViewElementViewModel, SMRect> CustomBoundsCalculator { get; set; }

        public ViewSizeMode ViewSizeMode { get; set; }

        public bool IsStarted { get; private set; }

        public void Start() => IsStarted = true;
    }

    public static class ViewModelParentExtensions
    {
        extension(IViewModel viewModel)
        {
            /// <summary>The view model of the container of a view element's view model; null for others and at the top.</summary>
            public IViewModel ParentViewModel => (viewModel as IViewElementViewModel)?.ParentViewModel;
        }
    }
}

namespace NationalInstruments.PanelCommon.Design
{
    using NationalInstruments.Design;

    /// <summary>A view model of a container control on a panel (a tab control): its view holds the views of its children.</summary>
    public class PanelLayoutControlViewModel : LayoutControlViewModel
    {
        public PanelLayoutControlViewModel(Element model)
            : base(model)
        {
        }

        /// <summary>An atomic action of the document finished (undo included); the base does nothing.</summary>
        protected virtual void HandleAtomicActionComplete(object sender, AtomicActionCompleteEventArgs args)
        {
        }

        /// <summary>The list the views of the children are in; none by default.</summary>
        protected virtual IList VisualChildrenList => null;

        /// <summary>Whether the visual is the view of one of the children.</summary>
        protected virtual bool HasVisualChild(PlatformVisual visualChild) =>
            visualChild != null && VisualChildrenList != null && VisualChildrenList.Contains(visualChild.Visual);
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>An atomic action of the document finished.</summary>
    public class AtomicActionCompleteEventArgs : EventArgs
    {
    }
}
