/*
 * Converts a time value formatter to and from attribute name/value pairs in source. Generation
 * writes Format, ExpandStandardFormats and FractionalSeconds, but each only when it differs from
 * the default formatter. Parsing first builds a formatter from the kind and format through
 * CreateFormatter. Each attribute then passes through VisitAttributeForParse, which lets the base
 * class act before it applies the time-specific ones.
 */
using System.Collections.Generic;
using System.Globalization;
using NationalInstruments.PanelCommon.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Provides the serialization and deserialization of the <see cref="TimeValueFormatter"/> class,
    /// storing it's data into the source syntax.
    /// </summary>
    public class TimeValueFormatterPropertySerializer : ValueFormatterPropertySerializer
    {
        /// <inheritdoc />
        protected override IEnumerable<KeyValuePair<string, string>> GetAttributesForGenerate(
            SMValueFormatter value)
        {
            // Any formatter that is not a time formatter produces no attributes at all.
            if (value is not SMTimeValueFormatter timeValueFormatter)
                yield break;

            // A null Format is written as an empty string. The check below compares the raw
            // Format, so a null that matches a null default writes nothing.
            var format = timeValueFormatter.Format ?? string.Empty;

            // Only generate attributes if they differ from the default, as they would be superfluous.
            if (timeValueFormatter.Format != SMTimeValueFormatter.Default.Format)
            {
                yield return new KeyValuePair<string, string>("Format", format);
            }

            var expandStandardFormats = timeValueFormatter.ExpandStandardFormats;
            if (expandStandardFormats != SMTimeValueFormatter.Default.ExpandStandardFormats)
            {
                // Invariant "{0}" formatting of a bool yields "True" or "False", which bool.Parse
                // accepts on the way back in.
                yield return new KeyValuePair<string, string>("ExpandStandardFormats",
                    string.Format(CultureInfo.InvariantCulture, "{0}", expandStandardFormats));
            }

            var fractionalSeconds = timeValueFormatter.FractionalSeconds;
            if (fractionalSeconds != SMTimeValueFormatter.Default.FractionalSeconds)
            {
                // For example, 3 is written as "3" and read back by int.Parse with the same
                // invariant culture.
                yield return new KeyValuePair<string, string>("FractionalSeconds",
                    string.Format(CultureInfo.InvariantCulture, "{0}", fractionalSeconds));
            }
        }

        /// <inheritdoc />
        protected override SMValueFormatter CreateFormatter(
            string kind,
            string format,
            string shortFormat)
        {
            var mode = SMTimeValueFormatter.KindToMode(kind);
            // shortFormat is not used here. Properties other than format and mode keep their
            // default values until the parsed attributes are applied.
            return SMTimeValueFormatter.Default.WithFormat(format).WithMode(mode);
        }

        /// <inheritdoc />
        protected override void VisitAttributeForParse(string attributeName, string attributeValue,
            ref SMValueFormatter formatter)
        {
            // The base runs first. The casts below need a time formatter, such as the one from
            // CreateFormatter, and a malformed value makes Parse throw.
            base.VisitAttributeForParse(attributeName, attributeValue, ref formatter);

            switch (attributeName)
            {
                case "FractionalSeconds":
                    formatter = ((SMTimeValueFormatter)formatter).WithFractionalSeconds(int.Parse(attributeValue, CultureInfo.InvariantCulture));
                    return;
                case "ExpandStandardFormats":
                    formatter = ((SMTimeValueFormatter)formatter).WithExpandStandardFormats(bool.Parse(attributeValue));
                    return;
            }
        }
    }
}
