// Stands in for the host: what the graph view models take from the host's designer (the designer a
// view model is shown in, the editor's hit test, and clearing a value on a view model's proxied
// element, which the host gives as the dependency object it is).
using NationalInstruments.Core;

namespace NationalInstruments.Design
{
    /// <summary>Finds the designer a view model is shown in.</summary>
    public static class DesignerEditControl
    {
        /// <summary>The designer of <paramref name="viewModel"/>: the editor it lives in.</summary>
        public static EditorDesigner GetDesigner(ElementViewModel viewModel) => new EditorDesigner(viewModel.EditControl);
    }

    /// <summary>A designer surface: the editor that shows it.</summary>
    public sealed class EditorDesigner
    {
        public EditorDesigner(DesignerEditControlViewModel editControl)
        {
            EditControl = editControl;
        }

        public DesignerEditControlViewModel EditControl { get; }
    }

    /// <summary>What the editor finds under the pointer.</summary>
    public sealed class DesignerHitTest
    {
        public DesignerHitTest(IViewModel overSelectableViewModel)
        {
            OverSelectableViewModel = overSelectableViewModel;
        }

        /// <summary>The selectable view model under the pointer; null when there is none.</summary>
        public IViewModel OverSelectableViewModel { get; }
    }

    public static class DesignerHitTestExtensions
    {
        /// <summary>True when <paramref name="viewModel"/> is a view model of a <typeparamref name="T"/>.</summary>
        public static bool Is<T>(this IViewModel viewModel) => viewModel?.Model is T;
    }

    public abstract partial class DesignerEditControlViewModel
    {
        /// <summary>What is under the pointer at <paramref name="position"/>; the stand-in editor does no hit testing, so nothing.</summary>
        public virtual DesignerHitTest GetCurrentHitTest(UIPosition position) => new DesignerHitTest(null);
    }

    public static class ProxiedElementExtensions
    {
        /// <summary>Clears the local value of <paramref name="property"/> on the proxied element (a dependency object in the editor).</summary>
        public static void ClearValue(this object proxiedElement, System.Windows.DependencyProperty property) =>
            ((System.Windows.DependencyObject)proxiedElement).ClearValue(property);
    }
}
