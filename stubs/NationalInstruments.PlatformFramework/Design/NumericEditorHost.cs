// Stand-in for the host: what the numeric editor side takes from the host's designer (the meter's
// resize adorner helper: the helper base, the designer, and a view model's bounds and minimum size).
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    /// <summary>The view model of the editor's designer surface, which resize adorners belong to.</summary>
    public abstract partial class DesignerEditControlViewModel : IEditControl
    {
        public abstract PlatformVisual EditPanel { get; }

        public abstract IElementViewModel FindOrCreateViewModelForModel(IViewModel parentView, Element element);

        public abstract void RegisterDesignerItem(object designerItem, Element model);

        public abstract double WindowZoom { get; }

        public abstract IViewModel TryGetViewModelForModel(Element model);
    }

    /// <summary>
    /// Turns the rectangle a resize handle is dragged to into the control's new bounds; by default
    /// the dragged rectangle is taken as it is.
    /// </summary>
    public class ResizeAdornerHelper
    {
        public ResizeAdornerHelper(DesignerEditControlViewModel designer, VisualViewModel viewModel)
        {
            Designer = designer;
            ViewModel = viewModel;
        }

        public DesignerEditControlViewModel Designer { get; }

        public VisualViewModel ViewModel { get; }

        public virtual SMRect ConvertBounds(SMRect rect, ResizeDirections direction) => rect;
    }

    public abstract partial class VisualViewModel
    {
        /// <summary>The bounds of the model in the panel.</summary>
        public SMRect Bounds => Model?.Bounds ?? default(SMRect);

        /// <summary>The smallest size the control may be resized to.</summary>
        public SMSize MinimumSize => ViewMinimumSize;
    }
}
