/*
 * Tests how numeric text box and time stamp text box models load from front-panel XML, save back,
 * and react to changes of value type, radix and range. Each model comes from XML parsed by the
 * ParsedElementFactory of a host made by Program.CreateHost. Type changes go through the moderator
 * that the model creates. The moderator reports whether the change is compatible and converts the
 * stored values.
 */
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.Controls.Example;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    public class NumericControlsTests
    {
        /// <summary>
        /// Every XML element these tests build is placed in this namespace.
        /// </summary>
        private static readonly XNamespace C = FrontPanelNamespaceSchema.ParsableNamespaceName;

        /// <summary>
        /// Wraps the given attribute text in one NumericText element with Id 7 and parses it with a
        /// new host's factory. The cast expects a NumericTextBoxModel back. With no attributes the
        /// value type is Double, as the incompatible cases at the end of
        /// Moderator_AcceptsNumericScalarsOnly expect.
        /// </summary>
        private static NumericTextBoxModel Parse(string attributes) =>
            (NumericTextBoxModel)XmlPersistence.Parse(XElement.Parse($"<NumericText xmlns='{C}' Id='7' {attributes} />"),
                Program.CreateHost().GetSharedExportedValue<ParsedElementFactory>());

        [Fact]
        public void NumericTextBox_LoadsThroughItsFactoryAndSavesItsProperties()
        {
            // Each attribute value carries its type in a bracketed prefix, such as [int]42 or
            // [NIType]Int32.
            var panel = new XElement("Panel", XElement.Parse($@"<NumericText xmlns='{C}' Id='4' Value='[int]42' ValueType='[NIType]Int32'
                Minimum='[int]-5' Maximum='[int]100' IsReadOnly='[bool]True' UnitAnnotation='[string]V' RadixVisibility='[SMVisibility]Visible' />"));
            // Snapshots the element's attributes, leaving out namespace declarations, as sorted
            // strings, so the final comparison ignores attribute order.
            string[] Attributes() => panel.Elements().Single().Attributes().Where(a => !a.IsNamespaceDeclaration).Select(a => a.ToString()).OrderBy(a => a).ToArray();
            var before = Attributes();

            // Program.Load gets the Panel and returns one entry per child. Single checks that
            // exactly one control loaded.
            var loaded = Program.Load(panel, Program.CreateHost()).Single();

            var model = Assert.IsType<NumericTextBoxModel>(loaded.Model);
            Assert.Equal(NITypes.Int32, model.ValueType);
            Assert.Equal(42, model.Value);
            Assert.True(model.IsReadOnly);
            Assert.Equal(SMVisibility.Visible, model.RadixVisibility);
            Assert.Equal(before, Attributes());
        }

        [Fact]
        public void ValueTypeChange_GoesThroughTheModeratorAndConvertsTheValues()
        {
            var model = Parse("Value='[double]42.6' Minimum='[double]-3.5' Maximum='[double]1000' Interval='[double]0.25'");
            Assert.Equal("NationalInstruments.Controls.NumericTextBoxDouble", model.ControlProxyKind);

            // Rebinding Value to UInt8 switches the proxy kind to its UInt8 variant and converts
            // all four values: 42.6 becomes 43, -3.5 becomes 0, 1000 becomes 255 and 0.25 becomes
            // 1.
            var result = model.CreateModerator().SetBehavior(NumericControlModel.ValueName, new PropertyBindingBehavior(NITypes.UInt8));

            Assert.Equal(PropertyTypeCompatibility.Compatible, result.Compatibility);
            Assert.Equal("NationalInstruments.Controls.NumericTextBoxUInt8", model.ControlProxyKind);
            Assert.Equal(new object[] { (byte)43, (byte)0, (byte)255, (byte)1 }, new[] { model.Value, model.Minimum, model.Maximum, model.Interval });
        }

        [Theory]
        [InlineData("Int16", PropertyTypeCompatibility.Compatible)]
        [InlineData("ComplexDouble", PropertyTypeCompatibility.Compatible)]
        [InlineData("String", PropertyTypeCompatibility.Incompatible)]
        [InlineData("Double[]", PropertyTypeCompatibility.Incompatible)]
        public void Moderator_AcceptsNumericScalarsOnly(string type, PropertyTypeCompatibility expected)
        {
            var model = Parse(string.Empty);

            var result = model.CreateModerator().SetBehavior(NumericControlModel.ValueName, new PropertyBindingBehavior(NIType.Parse(type)));

            Assert.Equal(expected, result.Compatibility);
            // A compatible type becomes the value type. An incompatible one leaves the default
            // Double in place.
            Assert.Equal(expected == PropertyTypeCompatibility.Compatible ? NIType.Parse(type) : NITypes.Double, model.ValueType);
        }

        [Fact]
        public void Moderator_AsksForAConversionOfAnEnum()
        {
            // An enumeration over UInt16 is numeric underneath, yet the moderator reports that it
            // needs an explicit conversion.
            var enumType = NITypes.UInt16.MakeEnumeration("A", "B");

            var result = Parse(string.Empty).CreateModerator().IsCompatibleBehavior(NumericControlModel.ValueName, new PropertyBindingBehavior(enumType));

            Assert.Equal(PropertyTypeCompatibility.ExplicitConversionRequired, result.Compatibility);
        }

        [Fact]
        public void Radix_SetsTheDefaultFormatterAndIsDroppedForFloatingPoint()
        {
            var model = Parse("ValueType='[NIType]Int32' RadixVisibility='[SMVisibility]Visible'");
            // An Int32 model with a visible radix starts with the formatter "LV:G6". Choosing
            // hexadecimal replaces it with "Hexadecimal".
            Assert.Equal("LV:G6", model.ValueFormatter);

            model.Radix = RadixBase.Hexadecimal;
            Assert.Equal("Hexadecimal", model.ValueFormatter);

            // Double has no radix, so the radix resets to None and its visibility collapses.
            model.ValueType = NITypes.Double;
            Assert.Equal(RadixBase.None, model.Radix);
            Assert.Equal(SMVisibility.Collapsed, model.RadixVisibility);
        }

        [Fact]
        public void TimeStamp_SavesAndLoadsItsFormatterSettings()
        {
            var factory = Program.CreateHost().GetSharedExportedValue<ParsedElementFactory>();
            var model = (TimeStampTextBoxModel)XmlPersistence.Parse(XElement.Parse($"<TimeStampTextBox xmlns='{C}' Id='15' />"), factory);
            // Two settings differ from the default, so the round trip must carry them to compare
            // equal.
            model.ValueFormatter = SMTimeValueFormatter.Default.WithExpandStandardFormats(false).WithFractionalSeconds(3);

            var loaded = (TimeStampTextBoxModel)XmlPersistence.Parse(XmlPersistence.Generate(model), factory);

            Assert.Equal(model.ValueFormatter, loaded.ValueFormatter);
        }

        [Fact]
        public void Range_KeepsUnboundedLimitsUnboundedAndClearsAnEmptyRange()
        {
            var model = Parse("ValueType='[NIType]UInt8' Minimum='[byte]0' Maximum='[byte]255'");

            // The full UInt8 range 0 to 255 becomes negative and positive infinity under Double.
            model.ValueType = NITypes.Double;
            Assert.Equal(new object[] { double.NegativeInfinity, double.PositiveInfinity }, new[] { model.Minimum, model.Maximum });

            // Equal bounds of 5 and 5 form an empty range, so both limit properties are cleared
            // rather than set.
            model.SetRange(5d, 5d);
            Assert.False(model.IsPropertySet(NumericControlModel.MinimumSymbol));
            Assert.False(model.IsPropertySet(NumericControlModel.MaximumSymbol));
        }
    }
}
