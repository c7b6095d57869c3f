// Stands in for the host: what the pointer controls' view models take from the editor's view model
// bases (the root view model base and its view, the composition host, the options of a control's
// resize adorner), the configuration pane's radio group factory and the theme brush commands.
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    /// <summary>The root of the editor's view models: a view model shows its model in a view.</summary>
    public abstract class ViewModelBase
    {
        /// <summary>The view the view model shows its model in; <see cref="PlatformVisual.NullVisual"/> when it has none.</summary>
        public abstract PlatformVisual View { get; }
    }

    public abstract partial class ElementViewModel : ViewModelBase
    {
        /// <inheritdoc />
        public override PlatformVisual View => ProxiedElement as System.Windows.UIElement;

        /// <summary>The composition host of the editor the view model lives in; null outside an editor.</summary>
        public ICompositionHost Host { get; set; }
    }

    /// <summary>Makes a group of radio buttons for a choice command (one button per choice).</summary>
    public class ChoiceRadioGroupFactory : VisualFactory
    {
        public static ChoiceRadioGroupFactory ForConfigurationPane { get; } = new ChoiceRadioGroupFactory();

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.StackPanel();
    }

    /// <summary>How the editor's resize adorner of a control behaves: the helper that turns a dragged rectangle into the control's bounds.</summary>
    public class ResizeAdornerOptions
    {
        public ResizeAdornerHelper ResizeAdornerHelper { get; set; }
    }

    public abstract partial class VisualViewModel
    {
        /// <summary>
        /// The options of the control's resize adorner; by default the dragged rectangle is taken
        /// as the control's bounds. <paramref name="softSelect"/> tells whether the control is only
        /// soft selected.
        /// </summary>
        public virtual ResizeAdornerOptions GetResizeAdornerOptions(bool softSelect)
        {
            return new ResizeAdornerOptions { ResizeAdornerHelper = new ResizeAdornerHelper(EditControl, this) };
        }
    }
}

namespace NationalInstruments.PanelCommon.Design
{
    /// <summary>The commands that override the theme's brushes of a control.</summary>
    public static class OverridableColorCommands
    {
        /// <summary>Overrides the theme's background brush.</summary>
        public static readonly ICommandEx BackgroundThemeBrushCommand = new ThemeBrushOverrideCommand(VisualModel.BackgroundSymbol);

        /// <summary>Overrides the theme's border brush.</summary>
        public static readonly ICommandEx BorderThemeBrushCommand = new ThemeBrushOverrideCommand(VisualModel.BorderBrushSymbol);
    }
}
