using System.Linq;
using System.Xml.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.Controls.Example;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    /// <summary>
    /// The boolean, string, path and selector controls. The booleans, the string control and the list
    /// box touch WPF when they load, so only the selectors that load here are run.
    /// </summary>
    public class SimpleControlsTests
    {
        private static readonly XNamespace C = "http://www.ni.com/Controls.LabVIEW.Design";

        private static readonly ParsedElementFactory Factory = Program.CreateHost().GetSharedExportedValue<ParsedElementFactory>();

        private static T Parse<T>(XElement xml) where T : Element => Assert.IsType<T>(XmlPersistence.Parse(xml, Factory));

        [Fact]
        public void ComboBox_LoadsEditsItsItemsAndSavesThem()
        {
            var comboBox = Parse<ComboBoxSelectorModel>(new XElement(C + "ComboboxSelector",
                new XAttribute("Id", "108"), new XAttribute("Value", "[string]b"), new XAttribute("AllowUndefinedValueEntry", "[bool]True"),
                new XElement(C + "ComboboxSelectorInfo", new XAttribute("DisplayValue", "[string]a"), new XAttribute("Value", "[string]a")),
                new XElement(C + "ComboboxSelectorInfo", new XAttribute("DisplayValue", "[string]b"), new XAttribute("Value", "[string]b"))));

            var item = ComboBoxSelectorInfoModel.Create(ElementCreateInfo.ForNew);
            item.DisplayValue = "c";
            item.Value = "c";
            comboBox.InsertSelectorInfo(1, item);
            var reloaded = Parse<ComboBoxSelectorModel>(XmlPersistence.Generate(comboBox));

            Assert.Equal(new object[] { "a", "c", "b" }, reloaded.SelectorInfos.Select(info => info.DisplayValue));
            Assert.Equal("b", reloaded.Value);
            Assert.True(reloaded.AllowUndefinedValueEntry);
            // Once parsed, the items carry the selector's value type.
            Assert.All(reloaded.SelectorInfos, info => Assert.Equal(NITypes.String, info.ValueType));
        }

        public static TheoryData<string, NIType, PropertyTypeCompatibility> ComboBoxBindings => new TheoryData<string, NIType, PropertyTypeCompatibility>
        {
            { "Value", NITypes.String, PropertyTypeCompatibility.Compatible },
            { "Value", NITypes.StringArray1D, PropertyTypeCompatibility.Incompatible },
            { "Value", NITypes.Int32, PropertyTypeCompatibility.Incompatible },
            { "Visible", NITypes.String, PropertyTypeCompatibility.Incompatible },
        };

        [Theory]
        [MemberData(nameof(ComboBoxBindings))]
        public void ComboBox_BindsItsValueToAScalarStringOnly(string property, NIType type, PropertyTypeCompatibility expected)
        {
            var comboBox = ComboBoxSelectorModel.Create(ElementCreateInfo.ForNew);

            var result = comboBox.CreateModerator().IsCompatibleBehavior(property, new PropertyBindingBehavior(type));

            Assert.Equal(expected, result.Compatibility);
            Assert.Equal(new[] { NITypes.String }, comboBox.GetValidValueTypes());
        }

        public static TheoryData<string, NIType, PropertyTypeCompatibility> DropDownBindings => new TheoryData<string, NIType, PropertyTypeCompatibility>
        {
            { "Value", NITypes.UInt16.MakeEnumeration("a", "b"), PropertyTypeCompatibility.ExactMatch },
            { "Value", NITypes.Int32, PropertyTypeCompatibility.CoercionNeeded },
            { "Value", NITypes.Double, PropertyTypeCompatibility.CoercionNeeded },
            { "Value", NITypes.Int32Array1D, PropertyTypeCompatibility.Error },
            { "Value", NITypes.String, PropertyTypeCompatibility.Error },
            { "Visible", NITypes.UInt16.MakeEnumeration("a"), PropertyTypeCompatibility.Error },
        };

        [Theory]
        [MemberData(nameof(DropDownBindings))]
        public void DropDown_BindsItsValueToAnEnumOrCoercesAScalarNumber(string property, NIType type, PropertyTypeCompatibility expected)
        {
            var dropDown = Parse<DropDownSelectorModel>(new XElement(C + "DropDown", new XAttribute("Id", "1")));

            var result = dropDown.CreateModerator().IsCompatibleBehavior(property, new PropertyBindingBehavior(type));

            Assert.Equal(expected, result.Compatibility);
        }

        [Theory]
        [InlineData(SMListBoxSelectionMode.ZeroOrOne, ListBoxSelectionMode.ZeroOrOne)]
        [InlineData(SMListBoxSelectionMode.One, ListBoxSelectionMode.One)]
        [InlineData(SMListBoxSelectionMode.ZeroOrMore, ListBoxSelectionMode.ZeroOrMore)]
        [InlineData(SMListBoxSelectionMode.OneOrMore, ListBoxSelectionMode.OneOrMore)]
        [InlineData((SMListBoxSelectionMode)42, ListBoxSelectionMode.ZeroOrOne)]
        public void ListBoxSelectionMode_ConvertsOneToOneAndFallsBackToZeroOrOne(SMListBoxSelectionMode model, ListBoxSelectionMode runtime)
        {
            Assert.Equal(runtime, SMListBoxSelectionModeConverter.ToListBoxSelectionMode(model));
            Assert.Equal(model == (SMListBoxSelectionMode)42 ? SMListBoxSelectionMode.ZeroOrOne : model,
                SMListBoxSelectionModeConverter.FromListBoxSelectionMode(runtime));
        }
    }
}
