// Stands in for the host: the command presenters and commands the graph editor adds to the
// ribbon and the configuration pane (galleries, grids of parts, toggle buttons, time stamp boxes),
// header commands and the view model bases it names. Plain: each factory makes its plain WPF
// element; commands carry their delegates and choices.
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Shell
{
    /// <summary>Presents a gallery command.</summary>
    public class GalleryFactory : VisualFactory
    {
        public static GalleryFactory ForConfigurationPane { get; } = new GalleryFactory();

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.ListBox();
    }

    /// <summary>Presents a choice command of percentages.</summary>
    public class PercentageComboBoxFactory : VisualFactory
    {
        public static PercentageComboBoxFactory ForConfigurationPane { get; } = new PercentageComboBoxFactory();

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.ComboBox();
    }

    /// <summary>Lays a group's entries out in a grid of <typeparamref name="TContent"/> items.</summary>
    public class GridLayoutFactory<TContent> : VisualFactory
    {
        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.Grid();
    }

    /// <summary>The content of one part entry (a legend, a palette) in the graph's parts group.</summary>
    public class PartItemContent
    {
    }

    /// <summary>Presents a command as a toggle button.</summary>
    public class ToggleButtonFactory : VisualFactory
    {
        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.Primitives.ToggleButton();
    }

    /// <summary>Presents a value command as a time stamp box.</summary>
    public class TimeStampTextBoxFactory : VisualFactory
    {
        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.TextBox();
    }

    /// <summary>Presents a value command as a time span box with bounds.</summary>
    public class TimeStampTimeSpanTextBoxFactory : VisualFactory
    {
        public PrecisionTimeSpan Minimum { get; set; }

        public PrecisionTimeSpan Maximum { get; set; }

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.TextBox();
    }
}

namespace NationalInstruments.Shell
{
    /// <summary>The parameter of a color command: the color shown or picked.</summary>
    public class ColorCommandParameter : CommandParameter
    {
        public object Value { get; set; }
    }
}

namespace NationalInstruments.PanelCommon.Design
{
    public static partial class PanelCommonCommands
    {
        /// <summary>Shows the instance name of the selected element in the configuration pane header.</summary>
        public static readonly ICommandEx HeaderInstanceNameCommand = new ShellRelayCommand { UniqueId = "NI.PanelCommonCommands.HeaderInstanceNameCommand", LabelTitle = "InstanceName" };
    }
}

namespace NationalInstruments.Design
{
    public abstract partial class ElementViewModel
    {
        /// <summary>Shows the icon of the selected element in the configuration pane header.</summary>
        public static readonly ICommandEx IconCommand = new ShellRelayCommand { UniqueId = "NI.ElementViewModel.IconCommand", LabelTitle = "Icon" };
    }

    /// <summary>The view model of a shape on the panel.</summary>
    public abstract class ShapeViewModel : VisualViewModel
    {
        protected ShapeViewModel(Element model)
            : base(model)
        {
        }
    }
}

namespace NationalInstruments.Controls.Converters
{
    /// <summary>A cursor's position: one value per axis.</summary>
    public class CursorValue
    {
        public CursorValue(System.Collections.IList list)
        {
            List = list;
        }

        public System.Collections.IList List { get; }
    }

    /// <summary>Converts a cursor's position to and from its text (the values, invariant, separated by ';').</summary>
    public static class CursorValueConverter
    {
        public static string ListToString(System.Collections.IList values) =>
            values == null ? null : string.Join(";", values.Cast<object>().Select(value => Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)));

        /// <summary>The position the text stands for; a value that is no number stays text. Null for no text.</summary>
        public static CursorValue CursorValueFromString(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            var values = text.Split(';')
                .Select(part => double.TryParse(part, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var number) ? (object)number : part)
                .ToList();
            return new CursorValue(values);
        }
    }
}
