// Stands in for the host: the runtime's visibility converter (under the runtime namespace, where the
// graph editor's view models name it), forwarding to the model's converter.
using System.Windows;
using NationalInstruments.Core;

namespace NationalInstruments.Controls.Runtime
{
    /// <summary>Converts between the model's visibility and WPF's.</summary>
    public static class SMVisibilityConverter
    {
        public static Visibility ToVisibility(SMVisibility visibility) => NationalInstruments.SMVisibilityConverter.ToVisibility(visibility);

        public static SMVisibility FromVisibility(Visibility visibility) => NationalInstruments.SMVisibilityConverter.FromVisibility(visibility);
    }
}

namespace NationalInstruments.Controls.Converters
{
    /// <summary>Hands a digital graph's plots to its legend (the plots as they are).</summary>
    public class DigitalPlotsForLegendConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => value;

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => value;
    }

    /// <summary>Converts to a value presenter: a presenter or formatter given is returned as it is.</summary>
    public class ValuePresenterConverter : System.ComponentModel.TypeConverter
    {
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) =>
            value is ValuePresenter || value is ValueFormatter ? value : base.ConvertFrom(context, culture, value);
    }
}

namespace NationalInstruments.Shell
{
    /// <summary>The parameter of a time format editor command: which kind of time the editor shows.</summary>
    public class EditTimeValueFormatterCommandParameter : CommandParameter
    {
        public SMTimeValueFormatterMode Mode { get; set; }
    }

    /// <summary>The parameter of a number box whose allowed range the command sets: the range, the value, whether it is being run.</summary>
    public class CustomRangeValueCommandParameter : CommandParameter, IValueCommandParameter
    {
        public Range<int> Range { get; set; }

        public object Value { get; set; }

        public bool Executing { get; set; }
    }
}

namespace NationalInstruments.Controls.Shell
{
    using System.Collections.Generic;
    using System.Linq;
    using NationalInstruments.Composition;
    using NationalInstruments.Shell;

    /// <summary>The host and document a command's selection belongs to (a service of a command parameter).</summary>
    public class SelectionCommandParameter
    {
        public ICompositionHost Host { get; set; }

        public DocumentEditSite Site { get; set; }
    }

    public static class SelectionCommandVisualExtensions
    {
        /// <summary>Ties the command to a visual: when the visual is a button, clicking it runs the command on the selection.</summary>
        public static void AttachToVisual(this ISelectionCommand command, PlatformVisual visual, ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var items = selection.ToList();
            if (visual?.Visual is System.Windows.Controls.Primitives.ButtonBase button)
            {
                button.Click += (sender, args) =>
                {
                    if (command.CanExecute(parameter, items, host, site))
                    {
                        command.Execute(parameter, items, host, site);
                    }
                };
            }
        }
    }
}
