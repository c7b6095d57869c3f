// Stands in for the host's view model bases: a view model holds its model element and the view
// (the runtime element) it made, and passes the model's property changes on to the view.
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    /// <summary>A view model of a user interface element.</summary>
    public interface IUIViewModel : IViewModel
    {
        Element Element { get; }

        /// <summary>The editor the view model lives in; null outside an editor.</summary>
        IEditControl EditControl { get; }

        /// <summary>The view model's view was added to the editor's visual tree.</summary>
        event EventHandler AddedToVisualTree;

        /// <summary>The view model was selected.</summary>
        event EventHandler<UIViewModelSelectEventArgs> Selected;

        /// <summary>The view model was deselected.</summary>
        event EventHandler<UIViewModelDeselectEventArgs> Deselected;

        /// <summary>The view the view model shows its element in.</summary>
        PlatformVisual View { get; }
    }

    /// <summary>Holds one model element and the view made for it.</summary>
    public abstract partial class ElementViewModel : IUIViewModel
    {
        protected ElementViewModel(Element model)
        {
            Model = model;
        }

        public Element Model { get; }

        public Element Element => Model;

        /// <summary>The view (runtime element) this view model shows its model in; null before it is made.</summary>
        public object ProxiedElement { get; private set; }

        /// <summary>Makes the view of the model; the base has none.</summary>
        public virtual object CreateView() => null;

        /// <summary>Takes the view as this view model's and pushes every set property of the model onto it (none for no view).</summary>
        protected virtual void InitializeView(object view)
        {
            ProxiedElement = view;
            if (view == null)
            {
                return;
            }

            foreach (var symbol in Model.SetProperties.Select(pair => pair.Key).ToList())
            {
                SetProperty(symbol, Model.ImmediateValueOrDefault<object>(symbol));
            }
        }

        /// <summary>Shows one property value of the model on the view; the base shows nothing.</summary>
        protected virtual void SetProperty(PropertySymbol identifier, object value)
        {
        }

        /// <summary>A property of the model (or of an element it watches) changed: a change of its own model is shown on the view.</summary>
        public virtual void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
        {
            if (modelElement != Model || ProxiedElement == null)
            {
                return;
            }

            var symbol = PropertySymbol.GetSymbols(Model.GetType()).FirstOrDefault(s => s.Name == propertyName);
            if (symbol != null)
            {
                SetProperty(symbol, Model.ImmediateValueOrDefault<object>(symbol));
            }
        }
    }

    /// <summary>A view model of an element that has no visual of its own in the panel (a division, a plot).</summary>
    public abstract partial class NonVisualUIViewModel : ElementViewModel
    {
        protected NonVisualUIViewModel(Element model)
            : base(model)
        {
        }
    }

    /// <summary>A view model of an element with a visual in the panel.</summary>
    public abstract partial class VisualViewModel : ElementViewModel
    {
        protected VisualViewModel(Element model)
            : base(model)
        {
        }

        /// <summary>The view this view model is bound to; <see cref="PlatformVisual.NullVisual"/> before binding.</summary>
        public PlatformVisual BoundView { get; protected set; } = PlatformVisual.NullVisual;

        /// <summary>The resource of the control's foreground look; none by default.</summary>
        protected virtual ResourceUri ForegroundUri => null;

        /// <summary>The runtime types whose skins the view uses; none by default.</summary>
        public virtual IEnumerable<Type> SkinTypes => Enumerable.Empty<Type>();

        /// <summary>The handles the control can be resized by.</summary>
        public virtual ResizeDirections ResizeDirections => ResizeDirections.All;

        /// <summary>How a resize treats the control's aspect ratio.</summary>
        public virtual AspectRatioBehavior AspectRatioBehavior => AspectRatioBehavior.None;

        /// <summary>Binds the view model to a view: the view shows the model's properties from now on.</summary>
        public virtual void BindToView(PlatformVisual view)
        {
            var oldView = BoundView;
            BoundView = view ?? PlatformVisual.NullVisual;
            InitializeView(BoundView.Visual);
            OnBoundViewChanged(oldView);
        }

        /// <summary>Called after the bound view changed; the old view is passed.</summary>
        protected virtual void OnBoundViewChanged(PlatformVisual oldView)
        {
        }
    }
}

namespace NationalInstruments.PanelCommon.Design
{
    /// <summary>A view model of a control on a panel.</summary>
    public abstract partial class PanelControlViewModel : NationalInstruments.Design.ViewElementViewModel
    {
        protected PanelControlViewModel(Element model)
            : base(model)
        {
        }
    }
}
