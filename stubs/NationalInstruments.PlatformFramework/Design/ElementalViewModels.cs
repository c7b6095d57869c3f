// Stands in for the host's view models of its own panel elements (shapes, text, images, the
// value class; the canvas is with the layout view models): each makes the plain WPF element that shows its model. The plug-in's
// providers map the models to them.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    public class EllipseViewModel : VisualViewModel
    {
        public EllipseViewModel(Element model) : base(model) { }

        public override object CreateView()
        {
            var view = new Ellipse();
            InitializeView(view);
            return view;
        }
    }

    public class PathViewModel : VisualViewModel
    {
        public PathViewModel(Element model) : base(model) { }

        public override object CreateView()
        {
            var view = new Path();
            InitializeView(view);
            return view;
        }
    }

    public class LineViewModel : VisualViewModel
    {
        public LineViewModel(Element model) : base(model) { }

        public override object CreateView()
        {
            var view = new Line();
            InitializeView(view);
            return view;
        }
    }

    public class RoundedRectViewModel : VisualViewModel
    {
        public RoundedRectViewModel(Element model) : base(model) { }

        public override object CreateView()
        {
            var view = new Rectangle();
            InitializeView(view);
            return view;
        }
    }

    public class LVArcViewModel : VisualViewModel
    {
        public LVArcViewModel(Element model) : base(model) { }

        public override object CreateView()
        {
            var view = new Path();
            InitializeView(view);
            return view;
        }
    }

    public class TextViewModel : VisualViewModel
    {
        public TextViewModel(Element model) : base(model) { }

        public override object CreateView()
        {
            var view = new TextBlock();
            InitializeView(view);
            return view;
        }
    }

    /// <summary>The view model of a picture, also one shown inside another control (an image button's image).</summary>
    public class ImageViewModel : VisualViewModel
    {
        public ImageViewModel(Element model)
            : base(model)
        {
        }

        public override object CreateView()
        {
            var view = new Image();
            InitializeView(view);
            return view;
        }

        /// <summary>Whether the picture can be selected on its own in the editor.</summary>
        public bool IsSelectable { get; private set; } = true;

        public void SetSelectable(bool selectable) => IsSelectable = selectable;
    }
}

namespace NationalInstruments.MocCommon.Design
{
    /// <summary>The view model of a value of a class type.</summary>
    public class ValueClassViewModel : NationalInstruments.Design.VisualViewModel
    {
        public ValueClassViewModel(Element model) : base(model) { }

        public override object CreateView()
        {
            var view = new ContentControl();
            InitializeView(view);
            return view;
        }
    }
}
