// Stands in for the host: what the pointer controls' view models take from the editor's view model
// bases (the root view model base and its view, the composition host) and the theme brush commands.
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    /// <summary>The root of the editor's view models: a view model shows its model in a view.</summary>
    public abstract partial class ViewModelBase
    {
        /// <summary>The view the view model shows its model in; <see cref="PlatformVisual.NullVisual"/> when it has none.</summary>
        public abstract PlatformVisual View { get; }
    }

    public abstract partial class ElementViewModel : ViewModelBase
    {
        /// <inheritdoc />
        public override PlatformVisual View => ProxiedElement is System.Windows.UIElement element ? element : PlatformVisual.NullVisual;

        /// <summary>The composition host of the editor the view model lives in; null outside an editor.</summary>
        public ICompositionHost Host { get; set; }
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

    }
}
