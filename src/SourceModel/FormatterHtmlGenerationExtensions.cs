using System;
using System.Collections.Generic;
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using System.Json;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Provides HTML generation helpers for number formatters/number editors.
    /// </summary>
    public static class FormatterHtmlGenerationExtensions
    {
        /// <summary>
        /// Gets the names of the reserved properties for a numeric value formatter.
        /// </summary>
        public static IEnumerable<String> ReservedHtmlAttributeNames
        {
            // Each get returns a new array. Entries are kept in alphabetical order and match the
            // HTML attribute names written below.
            get
            {
                // Sorted
                return new[]
                {
                    "format",
                    "precision-digits",
                    "radix",
                    "scientific-notation",
                    "significant-digits",
                };
            }
        }

        /// <summary>
        /// Generates HTML markup for the provided formatter model.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="numericValueFormatter">The numeric value formatter to generate.</param>
        /// <param name="valueType">Type of the value.</param>
        public static bool GenerateValueFormatter(this HtmlPropertyGenerationContext context, NumericValueFormatterModel numericValueFormatter, NIType valueType)
        {
            return GenerateFormatterCore(context, numericValueFormatter, valueType, true, true);
        }

        /// <summary>
        /// Generates HTML markup for the value formatter of a label
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="numericValueFormatter">The numeric value formatter to generate.</param>
        /// <param name="valueType">Type of the value.</param>
        public static bool GenerateLabelFormatter(this HtmlPropertyGenerationContext context, NumericValueFormatterModel numericValueFormatter, NIType valueType)
        {
            return GenerateFormatterCore(context, numericValueFormatter, valueType, false, true);
        }

        /// <summary>
        /// Generates JSON markup for the provided formatter model.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="numericValueFormatter">The numeric value formatter to generate.</param>
        /// <param name="valueType">Type of the value.</param>
        public static bool GenerateValueFormatter(this JsonPropertyGenerationContext context, NumericValueFormatterModel numericValueFormatter, NIType valueType)
        {
            return GenerateFormatterCore(context, numericValueFormatter, valueType, true, false);
        }

        /// <summary>
        /// Generates JSON markup for the formatter of a label
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="numericValueFormatter">The numeric value formatter to generate.</param>
        /// <param name="valueType">Type of the value.</param>
        public static bool GenerateLabelFormatter(this JsonPropertyGenerationContext context, NumericValueFormatterModel numericValueFormatter, NIType valueType)
        {
            return GenerateFormatterCore(context, numericValueFormatter, valueType, false, false);
        }

        /// <summary>
        /// isHtmlGeneration chooses hyphenated HTML names or camelCase JSON names, as well as the
        /// value encoding. isValueFormatter only matters for integer radix output.
        /// </summary>
        private static bool GenerateFormatterCore(IHtmlPropertyGenerationContext context, NumericValueFormatterModel numericValueFormatter, NIType valueType, bool isValueFormatter, bool isHtmlGeneration)
        {
            HtmlFormatInfo infoModel = new HtmlFormatInfo(numericValueFormatter);
            // The top-level context receives the format or radix attribute. Digit settings go into
            // child contexts.
            switch (infoModel.DisplayFormat)
            {
                case NumericDisplayFormat.Normal:
                    return GenerateFloatingPoint(context, infoModel, valueType, isHtmlGeneration);

                case NumericDisplayFormat.Exponential:
                    return GenerateExponential(context, infoModel, valueType, isHtmlGeneration);

                case NumericDisplayFormat.Scientific:
                    return GenerateScientific(context, infoModel, valueType, isHtmlGeneration);

                case NumericDisplayFormat.Decimal:
                    return GenerateDecimal(context, infoModel, valueType, isValueFormatter, isHtmlGeneration);

                case NumericDisplayFormat.Hex:
                    return GenerateHex(context, infoModel, valueType, isValueFormatter, isHtmlGeneration);

                case NumericDisplayFormat.Octal:
                    return GenerateOctal(context, infoModel, valueType, isValueFormatter, isHtmlGeneration);

                case NumericDisplayFormat.Binary:
                    return GenerateBinary(context, infoModel, valueType, isValueFormatter, isHtmlGeneration);

                default:
                    // Unrecognised display formats write nothing and report false.
                    return false;
            }
        }

        private static bool GenerateBinary(IHtmlPropertyGenerationContext context, HtmlFormatInfo info, NIType valueType, bool isValueFormatter, bool isHtmlGeneration)
        {
            // Binary, octal and hex write only the radix or format and never write digit settings.
            GenerateIntegerRadix(context, "binary", isValueFormatter, isHtmlGeneration);
            return true;
        }

        private static bool GenerateDecimal(IHtmlPropertyGenerationContext context, HtmlFormatInfo info, NIType valueType, bool isValueFormatter, bool isHtmlGeneration)
        {
            GenerateIntegerRadix(context, "decimal", isValueFormatter, isHtmlGeneration);
            GenerateDigits(context, info, valueType, isHtmlGeneration);
            return true;
        }

        private static bool GenerateExponential(IHtmlPropertyGenerationContext context, HtmlFormatInfo info, NIType valueType, bool isHtmlGeneration)
        {
            // Exponential uses the same attribute in both HTML and JSON.
            context.AttributeName = "format";
            context.AttributeValue = "exponential";
            GenerateDigits(context, info, valueType, isHtmlGeneration);
            return true;
        }

        private static bool GenerateFloatingPoint(IHtmlPropertyGenerationContext context, HtmlFormatInfo info, NIType valueType, bool isHtmlGeneration)
        {
            // HTML expresses floating point as scientific-notation="false", while JSON writes
            // format "floating point".
            if (isHtmlGeneration)
            {
                context.AttributeName = "scientific-notation";
                context.AttributeValue = JsonModelDataTypeSerializer.SerializeBoolean(false);
            }
            else
            {
                context.AttributeName = "format";
                context.AttributeValue = "floating point";
            }
            GenerateDigits(context, info, valueType, isHtmlGeneration);
            return true;
        }

        private static bool GenerateHex(IHtmlPropertyGenerationContext context, HtmlFormatInfo info, NIType valueType, bool isValueFormatter, bool isHtmlGeneration)
        {
            GenerateIntegerRadix(context, "hexadecimal", isValueFormatter, isHtmlGeneration);
            return true;
        }

        private static bool GenerateOctal(IHtmlPropertyGenerationContext context, HtmlFormatInfo info, NIType valueType, bool isValueFormatter, bool isHtmlGeneration)
        {
            GenerateIntegerRadix(context, "octal", isValueFormatter, isHtmlGeneration);
            return true;
        }

        private static bool GenerateScientific(IHtmlPropertyGenerationContext context, HtmlFormatInfo info, NIType valueType, bool isHtmlGeneration)
        {
            if (isHtmlGeneration)
            {
                // HTML marks scientific as a boolean attribute, while JSON names the format
                // instead.
                context.GenerateBoolean("scientific-notation", true);
            }
            else
            {
                context.AttributeName = "format";
                context.AttributeValue = "scientific";
            }
            GenerateDigits(context, info, valueType, isHtmlGeneration);
            return true;
        }

        private static void GenerateDigits(IHtmlPropertyGenerationContext context, HtmlFormatInfo info, NIType valueType, bool isHtmlGeneration)
        {
            var significantDigits = isHtmlGeneration ? "significant-digits" : "significantDigits";
            var precisionDigits = isHtmlGeneration ? "precision-digits" : "precisionDigits";

            // When digits are unsupported, 21 is written as significant digits, the same value
            // used for integers below. The branches that follow may still add further digit
            // attributes.
            if (!info.SupportsDigits)
            {
                var child = context.CreatePropertyContext();
                child.AttributeName = significantDigits;
                child.AttributeValue = 21;
            }

            // Significant digits take precedence over precision. Example: with 6 significant
            // digits, JSON gets significantDigits 6 and precisionDigits -1, while HTML gets only
            // significant-digits 6.
            if (info.SignificantDigits > 0)
            {
                var child = context.CreatePropertyContext();
                child.AttributeName = significantDigits;
                child.AttributeValue = info.SignificantDigits;
                if (!isHtmlGeneration)
                {
                    // Reset the precision digits to -1 as JavaScript defaults to 2 precision digits
                    var child2 = context.CreatePropertyContext();
                    child2.AttributeName = precisionDigits;
                    child2.AttributeValue = -1;
                }
            }
            else if (info.DigitsOfPrecision >= 0)
            {
                // if we are an integer type then we want significant digits set to 21 for display
                // and we don't need to specify the precision digits because integers are just formatted
                // as a string of digits
                if (valueType.IsInteger())
                {
                    // No precision is written for integer types, whatever DigitsOfPrecision holds.
                    var child = context.CreatePropertyContext();
                    child.AttributeName = significantDigits;
                    child.AttributeValue = 21;
                }
                else
                {
                    // Example: a double with 3 digits of precision produces significantDigits -1
                    // and precisionDigits 3 in JSON, but only precision-digits 3 in HTML. If
                    // significant digits are 0 and precision is negative, nothing is written.
                    if (!isHtmlGeneration)
                    {
                        // Reset the significant digits to -1 as JavaScript defaults to null (note that this is a default value, not the value returned)
                        var child = context.CreatePropertyContext();
                        child.AttributeName = significantDigits;
                        child.AttributeValue = -1;
                    }

                    var child2 = context.CreatePropertyContext();
                    child2.AttributeName = precisionDigits;
                    child2.AttributeValue = info.DigitsOfPrecision;
                }
            }
        }

        private static void GenerateIntegerRadix(IHtmlPropertyGenerationContext context, String value, bool isValueFormatter, bool isHtmlGeneration)
        {
            // Need to handle "radix" separately
            if (isHtmlGeneration && isValueFormatter)
            {
                // radix is written only for HTML value formatters. Labels and all JSON output use
                // format for the same value.
                context.AttributeName = "radix";
            }
            else
            {
                // just treat it as a 'format'
                context.AttributeName = "format";
            }
            context.AttributeValue = value;
        }
    }
}
