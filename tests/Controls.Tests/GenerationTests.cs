/*
 * Checks what the generators write for parsed controls models. It covers run-time XAML for the
 * colour box, HTML elements and JSON models for the web numeric text box, plot legend, HTML
 * container and axis, and the reserved-name list of the numeric HTML generator. Parse places the
 * element name and attribute text into one element in the front-panel namespace with Id 9 and
 * reads it through the host's ParsedElementFactory. Xaml and Attribute turn generated XAML into an
 * XElement and read an attribute by local name. Each Parse call builds a new host, so tests share
 * only the namespace and the Numeric attribute text.
 */
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Controls.Example;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    public class GenerationTests
    {
        private static readonly XNamespace C = FrontPanelNamespaceSchema.ParsableNamespaceName;

        /// <summary>
        /// Every parsed model gets Id 9, which the automation-name test expects to find in the
        /// XAML.
        /// </summary>
        private static UIModel Parse(string element, string attributes) =>
            (UIModel)XmlPersistence.Parse(XElement.Parse($"<{element} xmlns='{C}' Id='9' {attributes} />"),
                Program.CreateHost().GetSharedExportedValue<ParsedElementFactory>());

        /// <summary>
        /// Reparses the generated XAML from its text so callers get a plain XElement.
        /// </summary>
        private static XElement Xaml(UIModel model, XamlGeneratingHints hints) =>
            XElement.Parse(XamlGenerationHelper.GenerateXamlForModel(model, new XamlGenerationContext(hints)).ToString());

        /// <summary>
        /// Matches by local name only and returns null when the attribute is missing, instead of
        /// throwing.
        /// </summary>
        private static string Attribute(XElement xaml, string localName) =>
            xaml.Attributes().SingleOrDefault(a => a.Name.LocalName == localName)?.Value;

        /// <summary>
        /// A read-only Int32 numeric with value 42 in the range -5 to 100, shared by the HTML, JSON
        /// and reserved-name tests.
        /// </summary>
        private const string Numeric = "Value='[int]42' ValueType='[NIType]Int32' Minimum='[int]-5' Maximum='[int]100' IsReadOnly='[bool]True'";

        [Fact]
        public void ColorBox_GeneratesItsRuntimeControlWithItsColorAndSize()
        {
            // The brush is stored as an unsigned integer and is expected to be copied unchanged
            // into the XAML attribute.
            var xaml = Xaml(Parse("LVColorBox", "Brush='[uint]4294901760'"), XamlGeneratingHints.Runtime);

            Assert.Equal("LVColorBox", xaml.Name.LocalName);
            Assert.Equal("4294901760", Attribute(xaml, "Brush"));
            // The size is written even where the document leaves it unset.
            Assert.NotNull(Attribute(xaml, "Width"));
            Assert.NotNull(Attribute(xaml, "Height"));
        }

        [Fact]
        public void NumericTextBox_GeneratesItsWebElementAndJsonModel()
        {
            // Both the HTML element and the JSON model are generated from the same model with the
            // same web context.
            var model = Parse("NumericText", Numeric);
            var context = new HtmlGenerationContext(HtmlGenerationHints.ForWeb);

            var html = HtmlGenerator.GenerateHtmlForModel(model, context);
            var json = HtmlGenerator.GenerateJsonForModel(model, context);

            Assert.Equal("jqx-numeric-text-box", html.Name);
            var attributes = html.Attributes.ToDictionary(a => a.Key, a => (string)a.Value);
            // Reads min, max, value and spin-buttons in one pass and compares them as a group. The
            // read-only model writes spin-buttons as "false".
            Assert.Equal(new[] { "-5", "100", "42", "false" }, new[] { "min", "max", "value", "spin-buttons" }.Select(name => attributes[name]));
            // The JSON records the model's value type by its name.
            Assert.Equal("Int32", (string)json["niType"]);
        }

        [Fact]
        public void NumericTextBox_WritesItsFormatDigitsAndRadixForTheWeb()
        {
            var context = new HtmlGenerationContext(HtmlGenerationHints.ForWeb);
            // A local helper that generates the HTML for a model and returns the value of one
            // named attribute as a string.
            string Html(UIModel model, string name) => (string)HtmlGenerator.GenerateHtmlForModel(model, context).Attributes.SingleOrDefault(a => a.Key == name).Value;
            // A fixed format with five digits after the point, which is expected to come out as
            // precision-digits 5 and no scientific notation.
            var fixedFormat = Parse("NumericText", "ValueFormatter='[string]LV:0.00000'");
            // With no formatter given, the default format is expected to write significant-digits
            // rather than precision-digits.
            var floatFormat = Parse("NumericText", "");
            var hexadecimal = (NumericTextBoxModel)Parse("NumericText", "ValueType='[NIType]UInt32'");
            // The radix is set on the model after parsing, through its Radix property.
            hexadecimal.Radix = RadixBase.Hexadecimal;

            Assert.Equal(new[] { "false", "5" }, new[] { Html(fixedFormat, "scientific-notation"), Html(fixedFormat, "precision-digits") });
            Assert.Equal(new[] { "false", "21" }, new[] { Html(floatFormat, "scientific-notation"), Html(floatFormat, "significant-digits") });
            Assert.Equal("hexadecimal", Html(hexadecimal, "radix"));
            var json = HtmlGenerator.GenerateJsonForModel(fixedFormat, context);
            // The JSON of the fixed format carries both digit counts, with significantDigits
            // written as -1 next to the five precision digits.
            Assert.Equal(new[] { "floating point", "5", "-1" }, new[] { (string)json["format"], json["precisionDigits"].ToString(), json["significantDigits"].ToString() });
            // A hexadecimal radix replaces the floating-point format in the JSON.
            Assert.Equal("hexadecimal", (string)HtmlGenerator.GenerateJsonForModel(hexadecimal, context)["format"]);
        }

        [Fact]
        public void GraphLegend_NamesItsGraphInHtmlAndJson()
        {
            // The legend refers to a model with Id 200 that is not among the parsed elements. Its
            // reference is still written as "200" in both outputs.
            var legend = Parse("PlotLegend", "Graph='[UIModel]200'");
            var context = new HtmlGenerationContext(HtmlGenerationHints.ForWeb);

            var html = HtmlGenerator.GenerateHtmlForModel(legend, context);
            var json = HtmlGenerator.GenerateJsonForModel(legend, context);

            Assert.Equal("ni-plot-legend", html.Name);
            Assert.Equal("200", (string)html.Attributes.Single(a => a.Key == "graph-ref").Value);
            Assert.Equal("200", (string)json["graphRef"]);
        }

        [Fact]
        public void HtmlContainer_WritesAHiddenImageInItsJsonAsInItsHtml()
        {
            // The hidden image has to appear as "false" in both the HTML attribute and the JSON
            // property.
            var container = Parse("HtmlContainer", "ImageVisible='[bool]False'");
            var context = new HtmlGenerationContext(HtmlGenerationHints.ForWeb);

            Assert.Equal("false", (string)HtmlGenerator.GenerateHtmlForModel(container, context).Attributes.Single(a => a.Key == "image-visible").Value);
            Assert.Equal("false", HtmlGenerator.GenerateJsonForModel(container, context)["imageVisible"].ToString());
        }

        /// <summary>
        /// Each row gives the orientation, the location and the expected axisPosition. The near
        /// side maps to bottom (horizontal) or left (vertical), and the far side to top or right.
        /// </summary>
        [Theory]
        [InlineData("Horizontal", "NearSide", "bottom")]
        [InlineData("Horizontal", "FarSide", "top")]
        [InlineData("Vertical", "NearSide", "left")]
        [InlineData("Vertical", "FarSide", "right")]
        public void Axis_WritesTheSideTheEditorPlacesItOn(string orientation, string location, string position)
        {
            var axis = Parse("Axis", $"Orientation='[SMOrientation]{orientation}' Location='[RelativeLocation]{location}'");

            var json = HtmlGenerator.GenerateJsonForModel(axis, new HtmlGenerationContext(HtmlGenerationHints.ForWeb));

            Assert.Equal(position, (string)json["axisPosition"]);
        }

        [Fact]
        public void TestVariantsAutomationName_IsTheModelsId_OnAColorBoxsXaml()
        {
            // The test variants' runtime controls need WPF; their shared step runs on a colour box's XAML.
            var model = Parse("LVColorBox", string.Empty);
            // The colour box's XAML is generated as run-time XAML, then handed to the helper on
            // the next line.
            var xaml = XamlGenerationHelper.GenerateXamlForModel(model, new XamlGenerationContext(XamlGeneratingHints.Runtime));

            // The helper works on the generated XAML, which is then read back for
            // AutomationProperties.Name.
            SourceModel.Internal.TestModelsXamlGenerationHelper.GenerateAutomationProperties(model, xaml);

            // The automation name must equal the Id 9 that Parse gives the model.
            Assert.Equal("9", Attribute(XElement.Parse(xaml.ToString()), "AutomationProperties.Name"));
        }

        [Fact]
        public void EveryAttributeTheNumericGeneratorWrites_IsReserved()
        {
            // Adds interval, radix and button visibility so the generator writes more attributes
            // than the plain numeric would.
            var model = Parse("NumericText", Numeric + " Interval='[int]2' RadixVisibility='[SMVisibility]Visible' ButtonsVisibility='[SMVisibility]Collapsed'");
            // The model provides its own HTML generator through IHtmlGeneratorProvider.
            var generator = ((IHtmlGeneratorProvider)model).HtmlGenerator;

            var written = HtmlGenerator.GenerateHtmlForModel(model, new HtmlGenerationContext(HtmlGenerationHints.ForWeb)).Attributes.Select(a => a.Key);

            // Every written attribute name must be in the generator's reserved list; "ni-type" is
            // the only name allowed outside it.
            Assert.Empty(written.Except(generator.GetReservedHtmlAttributeNames(model)).Except(new[] { "ni-type" }));
        }
    }
}
