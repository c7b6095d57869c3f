// Stands in for the host's view models of its own panel elements (shapes, text, images, the value
// class; the canvas is with the layout view models): each makes the plain WPF element that shows
// its model. The plug-in's providers map the models to them.
using System;
using System.Windows.Controls;
using System.Windows.Shapes;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    /// <summary>
    /// A view model whose view is a new plain element. The element is made by a function, so that
    /// the view model can be made (and its type loaded) where WPF is not.
    /// </summary>
    public abstract class ElementalViewModel : VisualViewModel
    {
        private readonly Func<object> _createElement;

        protected ElementalViewModel(Element model, Func<object> createElement)
            : base(model)
        {
            _createElement = createElement;
        }

        public override object CreateView()
        {
            var view = _createElement();
            InitializeView(view);
            return view;
        }
    }

    public class EllipseViewModel : ElementalViewModel
    {
        public EllipseViewModel(Element model) : base(model, () => new Ellipse()) { }
    }

    public class PathViewModel : ElementalViewModel
    {
        public PathViewModel(Element model) : base(model, () => new Path()) { }
    }

    public class LineViewModel : ElementalViewModel
    {
        public LineViewModel(Element model) : base(model, () => new Line()) { }
    }

    public class RoundedRectViewModel : ElementalViewModel
    {
        public RoundedRectViewModel(Element model) : base(model, () => new Rectangle()) { }
    }

    public class LVArcViewModel : ElementalViewModel
    {
        public LVArcViewModel(Element model) : base(model, () => new Path()) { }
    }

    public class TextViewModel : ElementalViewModel
    {
        public TextViewModel(Element model) : base(model, () => new TextBlock()) { }
    }

    /// <summary>The view model of a picture, also one shown inside another control (an image button's image).</summary>
    public class ImageViewModel : ElementalViewModel
    {
        public ImageViewModel(Element model)
            : base(model, () => new Image())
        {
        }

        /// <summary>Whether the picture can be selected on its own in the editor.</summary>
        public bool IsSelectable { get; private set; } = true;

        public void SetSelectable(bool selectable) => IsSelectable = selectable;
    }
}

namespace NationalInstruments.MocCommon.Design
{
    /// <summary>The view model of a value of a class type.</summary>
    public class ValueClassViewModel : NationalInstruments.Design.ElementalViewModel
    {
        public ValueClassViewModel(NationalInstruments.SourceModel.Element model) : base(model, () => new ContentControl()) { }
    }
}
