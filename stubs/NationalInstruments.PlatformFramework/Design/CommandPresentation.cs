// Stands in for the host's command presentation: a view model adds its commands (in groups) to a
// context, each with the factory of its visual; the well-known groups and factories of the
// configuration pane.
using System;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;

namespace NationalInstruments.Core
{
    /// <summary>Where a view model adds the commands it shows; a group lasts until disposed.</summary>
    public interface ICommandPresentationContext
    {
        void Add(ICommandEx command);

        void Add(ICommandEx command, ICommandVisualFactory factory);

        IDisposable AddGroup(ICommandEx groupCommand);

        /// <summary>A group whose commands are laid out by the visual <paramref name="layoutFactory"/> makes.</summary>
        IDisposable AddGroup(ICommandEx groupCommand, ICommandVisualFactory layoutFactory);

        IDisposable AddConfigurationPaneContent();

        /// <summary>Takes <paramref name="command"/> out of the current group again.</summary>
        void Remove(ICommandEx command);

        /// <summary>The view models the commands are shown for.</summary>
        System.Collections.Generic.IEnumerable<IViewModel> Selection { get; }

        /// <summary>The edit site of the document the commands are shown for.</summary>
        NationalInstruments.Shell.DocumentEditSite EditSite { get; }
    }
}

namespace NationalInstruments.Design
{
    /// <summary>The groups of the configuration pane.</summary>
    public static partial class ConfigurationPaneCommands
    {
        public static readonly ICommandEx VisualStyleGroupCommand = Group("VisualStyle");
        public static readonly ICommandEx FormatGroupCommand = Group("Format");
        public static readonly ICommandEx BehaviorGroupCommand = Group("Behavior");
        public static readonly ICommandEx PlotsGroupCommand = Group("Plots");
        public static readonly ICommandEx PartsGroupCommand = Group("Parts");
        public static readonly ICommandEx LayoutGroupCommand = Group("Layout");
        public static readonly ICommandEx ScaleGroupCommand = Group("Scale");
        public static readonly ICommandEx DefaultGroupCommand = Group("Default");
        public static readonly ICommandEx RepresentationGroupCommand = Group("Representation");
        public static readonly ICommandEx ItemsGroupCommand = Group("Items");
        public static readonly ICommandEx DataItemsGroupCommand = Group("DataItems");

        private static ICommandEx Group(string name) =>
            new ShellRelayCommand { UniqueId = "ConfigurationPane:" + name + "Group", LabelTitle = name };
    }

    /// <summary>The font settings of a control's content.</summary>
    public static partial class ContentFontSettingCommand
    {
        public static readonly ICommandEx ContentFontSubgroupCommand =
            new ShellRelayCommand { UniqueId = "ContentFontSetting:ContentFontSubgroup", LabelTitle = "ContentFont" };
    }

    /// <summary>Makes a color box for a color command.</summary>
    public class ColorBoxFactory : VisualFactory
    {
        public static ColorBoxFactory ForConfigurationPane { get; } = new ColorBoxFactory();

        public static ColorBoxFactory ForColorOnlyConfigurationPane { get; } = new ColorBoxFactory { ColorOnly = true };

        public bool ColorOnly { get; set; }

        public bool ShowMoreColors { get; set; }

        public bool BorderColorBox { get; set; }

        protected override PlatformVisual CreateVisual() =>
            new ShellColorBox { ColorOnly = ColorOnly, ShowMoreColors = ShowMoreColors, BorderColorBox = BorderColorBox };
    }

    /// <summary>Makes a check box for a checkable command.</summary>
    public class CheckBoxFactory : VisualFactory
    {
        public static CheckBoxFactory ForConfigurationPane { get; } = new CheckBoxFactory();

        public SMThickness Margin { get; set; }

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.CheckBox();
    }
}
