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

    /// <summary>How the resize adorner of a selected control behaves.</summary>
    public class ResizeAdornerOptions
    {
        /// <summary>Turns the dragged rectangle into the new bounds; null keeps the dragged rectangle.</summary>
        public ResizeAdornerHelper ResizeAdornerHelper { get; set; }

        /// <summary>Whether the control is only soft-selected.</summary>
        public bool SoftSelect { get; set; }
    }

    public abstract partial class VisualViewModel
    {
        /// <summary>The options of the resize adorner shown when the control is selected.</summary>
        public virtual ResizeAdornerOptions GetResizeAdornerOptions(bool softSelect) => new ResizeAdornerOptions { SoftSelect = softSelect };
    }

    /// <summary>Makes a radio group for a choice command.</summary>
    public class ChoiceRadioGroupFactory : VisualFactory
    {
        public static ChoiceRadioGroupFactory ForConfigurationPane { get; } = new ChoiceRadioGroupFactory();

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.StackPanel();
    }
}

namespace NationalInstruments.PanelCommon.Design
{
    /// <summary>The color commands whose colors override the theme's.</summary>
    public static partial class OverridableColorCommands
    {
        public static readonly ICommandEx BackgroundThemeBrushCommand = new ThemeBrushOverrideCommand(VisualModel.BackgroundSymbol)
        {
            UniqueId = "OverridableColorCommands:BackgroundThemeBrushCommand",
            LabelTitle = "Background",
        };

        public static readonly ICommandEx BorderThemeBrushCommand = new ThemeBrushOverrideCommand(VisualModel.BorderBrushSymbol)
        {
            UniqueId = "OverridableColorCommands:BorderThemeBrushCommand",
            LabelTitle = "Border",
        };
    }
}
