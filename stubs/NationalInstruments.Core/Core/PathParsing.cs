// Stands in for the host: how paths are shown and parsed on a target (Windows or Linux form).
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Globalization;

namespace NationalInstruments.Core
{
    /// <summary>The form in which a target shows paths.</summary>
    public sealed class NIPathDisplayFormatter
    {
        public static readonly NIPathDisplayFormatter WindowsPath = new NIPathDisplayFormatter("WindowsPath", '\\');

        public static readonly NIPathDisplayFormatter LinuxPath = new NIPathDisplayFormatter("LinuxPath", '/');

        private NIPathDisplayFormatter(string name, char separator)
        {
            Name = name;
            Separator = separator;
        }

        public string Name { get; }

        public char Separator { get; }

        public override string ToString() => Name;
    }

    /// <summary>Parses path text in one display form.</summary>
    public interface IPathParser
    {
        NIPathDisplayFormatter Formatter { get; }
    }

    public static class PathParserFactory
    {
        private static readonly ConcurrentDictionary<NIPathDisplayFormatter, IPathParser> _parsers = new ConcurrentDictionary<NIPathDisplayFormatter, IPathParser>();

        /// <summary>The one parser of <paramref name="formatter"/>, made on first request.</summary>
        public static IPathParser CreateOrGetPathParser(NIPathDisplayFormatter formatter) => _parsers.GetOrAdd(formatter, f => new PathParser(f));

        private sealed class PathParser : IPathParser
        {
            public PathParser(NIPathDisplayFormatter formatter)
            {
                Formatter = formatter;
            }

            public NIPathDisplayFormatter Formatter { get; }
        }
    }

    /// <summary>Writes a path parser as the name of its display form (the text a runtime control is given).</summary>
    public sealed class PathParserConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) => destinationType == typeof(string) || base.CanConvertTo(context, destinationType);

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is IPathParser parser)
            {
                return parser.Formatter.Name;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
