/*
 * Checks the string, combo box, drop-down, list box mode converter, path, radio button group,
 * hyperlink, colour box, ring and enum models. Most tests load an element from XML through one
 * shared element factory, change it, save it with XmlPersistence.Generate and parse the saved XML
 * again, so that what is checked is what survives a round trip. The binding tests ask each model's
 * moderator how a property binding of a given type fits. The theory data shows that each control
 * reports a mismatch with its own compatibility value: Incompatible, Error, NotApplicable or
 * Unknown.
 */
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
    /// The boolean, string, path and selector controls. The booleans and the list box touch WPF when
    /// they load, so only the string control and the selectors that load here are run.
    /// </summary>
    public class SimpleControlsTests
    {
        private static readonly XNamespace C = "http://www.ni.com/Controls.LabVIEW.Design";

        /// <summary>
        /// Built once from a single host and shared by every test in the class.
        /// </summary>
        private static readonly ParsedElementFactory Factory = Program.CreateHost().GetSharedExportedValue<ParsedElementFactory>();

        /// <summary>
        /// Fails the test unless the factory returns exactly T, and returns the element typed as T.
        /// </summary>
        private static T Parse<T>(XElement xml) where T : Element => Assert.IsType<T>(XmlPersistence.Parse(xml, Factory));

        [Fact]
        public void StringControl_LoadsAndSavesItsScrollBarVisibility()
        {
            var stringControl = Parse<StringControlModel>(new XElement(C + "StringControl",
                new XAttribute("Id", "104"), new XAttribute("VerticalScrollBarVisibility", "[SMScrollBarVisibility]Visible")));

            // The visibility is read back from the saved XML, not from the model that was first
            // loaded.
            Assert.Equal(SMScrollBarVisibility.Visible, Parse<StringControlModel>(XmlPersistence.Generate(stringControl)).VerticalScrollBarVisibility);
        }

        [Fact]
        public void ComboBox_LoadsEditsItsItemsAndSavesThem()
        {
            // The element name is spelled "ComboboxSelector" with a lower-case b; the stored Value
            // "b" is one of the two items.
            var comboBox = Parse<ComboBoxSelectorModel>(new XElement(C + "ComboboxSelector",
                new XAttribute("Id", "108"), new XAttribute("Value", "[string]b"), new XAttribute("AllowUndefinedValueEntry", "[bool]True"),
                new XElement(C + "ComboboxSelectorInfo", new XAttribute("DisplayValue", "[string]a"), new XAttribute("Value", "[string]a")),
                new XElement(C + "ComboboxSelectorInfo", new XAttribute("DisplayValue", "[string]b"), new XAttribute("Value", "[string]b"))));

            // ForNew makes a new item outside any selector; InsertSelectorInfo then puts it at
            // index 1, between a and b.
            var item = ComboBoxSelectorInfoModel.Create(ElementCreateInfo.ForNew);
            item.DisplayValue = "c";
            item.Value = "c";
            comboBox.InsertSelectorInfo(1, item);
            var reloaded = Parse<ComboBoxSelectorModel>(XmlPersistence.Generate(comboBox));

            // The inserted item keeps its place after the round trip: a, c, b.
            Assert.Equal(new object[] { "a", "c", "b" }, reloaded.SelectorInfos.Select(info => info.DisplayValue));
            Assert.Equal("b", reloaded.Value);
            Assert.True(reloaded.AllowUndefinedValueEntry);
            // Once parsed, the items carry the selector's value type.
            Assert.All(reloaded.SelectorInfos, info => Assert.Equal(NITypes.String, info.ValueType));
        }

        /// <summary>
        /// Rows of property name, bound type and expected result: only a scalar string fits Value,
        /// and a binding to Visible is reported as Incompatible.
        /// </summary>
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
            // The combo box offers a string as its only value type.
            Assert.Equal(new[] { NITypes.String }, comboBox.GetValidValueTypes());
        }

        /// <summary>
        /// The drop-down takes an enum as an exact match and coerces scalar numbers; arrays,
        /// strings and a binding to Visible give Error.
        /// </summary>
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
            // A bare element with only an Id is enough to get a drop-down for the binding checks.
            var dropDown = Parse<DropDownSelectorModel>(new XElement(C + "DropDown", new XAttribute("Id", "1")));

            var result = dropDown.CreateModerator().IsCompatibleBehavior(property, new PropertyBindingBehavior(type));

            Assert.Equal(expected, result.Compatibility);
        }

        /// <summary>
        /// Each mode maps to the runtime mode of the same name; 42 is not a member, so it falls
        /// back to ZeroOrOne.
        /// </summary>
        [Theory]
        [InlineData(SMListBoxSelectionMode.ZeroOrOne, ListBoxSelectionMode.ZeroOrOne)]
        [InlineData(SMListBoxSelectionMode.One, ListBoxSelectionMode.One)]
        [InlineData(SMListBoxSelectionMode.ZeroOrMore, ListBoxSelectionMode.ZeroOrMore)]
        [InlineData(SMListBoxSelectionMode.OneOrMore, ListBoxSelectionMode.OneOrMore)]
        [InlineData((SMListBoxSelectionMode)42, ListBoxSelectionMode.ZeroOrOne)]
        public void ListBoxSelectionMode_ConvertsOneToOneAndFallsBackToZeroOrOne(SMListBoxSelectionMode model, ListBoxSelectionMode runtime)
        {
            Assert.Equal(runtime, SMListBoxSelectionModeConverter.ToListBoxSelectionMode(model));
            // For the out-of-range row, the way back starts from ZeroOrOne, so ZeroOrOne is
            // expected instead of 42.
            Assert.Equal(model == (SMListBoxSelectionMode)42 ? SMListBoxSelectionMode.ZeroOrOne : model,
                SMListBoxSelectionModeConverter.FromListBoxSelectionMode(runtime));
        }

        [Fact]
        public void PathSelector_LoadsEditsAndSavesItsPathAndFilterPatterns()
        {
            // Path carries the [NIPath] tag, and Filter is the legacy extension list.
            var pathSelector = Parse<PathSelectorModel>(new XElement(C + "PathSelector",
                new XAttribute("Id", "105"), new XAttribute("Path", "[NIPath]C:\\data\\run.log"), new XAttribute("Filter", "[string]txt; *.csv")));

            Assert.Equal(new DataValues.NIPath("C:\\data\\run.log"), pathSelector.Path);
            // The legacy extension filter is read as patterns while it is set.
            Assert.Equal("*.txt;*.csv", pathSelector.FilterPatterns);

            // Setting the patterns is the edit that the save has to keep.
            pathSelector.FilterPatterns = "*.log";
            var saved = XmlPersistence.Generate(pathSelector);
            var reloaded = Parse<PathSelectorModel>(saved);

            // Writing patterns drops the legacy filter, so the patterns written are the ones kept.
            Assert.Null(saved.Attribute("Filter"));
            Assert.Null(reloaded.Filter);
            Assert.Equal("*.log", reloaded.FilterPatterns);
            Assert.Equal(pathSelector.Path, reloaded.Path);
        }

        /// <summary>
        /// Rows: an empty filter gives "*.", a bare extension gains "*.", and spaces around each
        /// part are trimmed.
        /// </summary>
        [Theory]
        [InlineData("", "*.")]
        [InlineData("txt", "*.txt")]
        [InlineData(" txt ; *.csv;*.log ", "*.txt;*.csv;*.log")]
        public void PathSelector_ReadsALegacyFilterAsPatterns(string filter, string expected)
        {
            // The patterns are set first, so the filter set afterwards has something to override.
            var pathSelector = PathSelectorModel.Create(ElementCreateInfo.ForNew);
            pathSelector.FilterPatterns = "*.kept";

            pathSelector.Filter = filter;

            // A set filter, even an empty one, wins over the stored patterns.
            Assert.Equal(expected, pathSelector.FilterPatterns);
        }

        /// <summary>
        /// ReadOnly on its own makes an output, but adding BrowseButton makes it an input again.
        /// </summary>
        [Theory]
        [InlineData(PathSelectorInteractionModes.ReadOnly, Directionality.Output)]
        [InlineData(PathSelectorInteractionModes.ReadOnly | PathSelectorInteractionModes.BrowseButton, Directionality.Input)]
        [InlineData(PathSelectorInteractionModes.EditPath, Directionality.Input)]
        public void PathSelector_IsAnIndicatorOnlyWhenReadOnly(PathSelectorInteractionModes mode, Directionality expected)
        {
            var pathSelector = PathSelectorModel.Create(ElementCreateInfo.ForNew);

            pathSelector.InteractionMode = mode;
            Assert.Equal(expected, pathSelector.Directionality);

            // Setting the direction sets the interaction mode back to the one of that direction.
            pathSelector.Directionality = Directionality.Output;
            Assert.Equal(PathSelectorInteractionModes.ReadOnly, pathSelector.InteractionMode);
            pathSelector.Directionality = Directionality.Input;
            // Input brings back three flags: EditPath, BrowseButton and NotAPathButton.
            Assert.Equal(PathSelectorInteractionModes.EditPath | PathSelectorInteractionModes.BrowseButton | PathSelectorInteractionModes.NotAPathButton, pathSelector.InteractionMode);
        }

        /// <summary>
        /// Path fits only a path type; for Visible the path selector answers NotApplicable, unlike
        /// the combo box.
        /// </summary>
        public static TheoryData<string, NIType, PropertyTypeCompatibility> PathBindings => new TheoryData<string, NIType, PropertyTypeCompatibility>
        {
            { "Path", NITypes.Path, PropertyTypeCompatibility.Compatible },
            { "Path", NITypes.String, PropertyTypeCompatibility.Incompatible },
            { "Visible", NITypes.Boolean, PropertyTypeCompatibility.NotApplicable },
        };

        [Theory]
        [MemberData(nameof(PathBindings))]
        public void PathSelector_BindsItsPathToAPathOnly(string property, NIType type, PropertyTypeCompatibility expected)
        {
            var pathSelector = PathSelectorModel.Create(ElementCreateInfo.ForNew);

            var result = pathSelector.CreateModerator().IsCompatibleBehavior(property, new PropertyBindingBehavior(type));

            Assert.Equal(expected, result.Compatibility);
        }

        /// <summary>
        /// Members are added in the order given, so the test below expects the values 0, 1, 2 in
        /// that order.
        /// </summary>
        private static NIType Enumeration(NIType underlying, params string[] names)
        {
            var builder = underlying.DefineEnumeration();
            foreach (var name in names)
            {
                builder.AddMember(name);
            }
            return builder.CreateType();
        }

        [Fact]
        public void RadioButtonGroup_FollowsItsEnumerationAndRebuildsItOnLoad()
        {
            var group = RadioButtonGroupModel.Create(ElementCreateInfo.ForNew);

            // Setting the representation type builds the options from the enumeration.
            group.RepresentationType = Enumeration(NITypes.UInt8, "Low", "Mid", "High");

            // One option per member: valued as the member, in the underlying type, captioned by its name.
            Assert.Equal(NITypes.UInt8, group.ValueType);
            // The option values are of the underlying type (bytes here), not enum members.
            Assert.Equal(new object[] { (byte)0, (byte)1, (byte)2 }, group.SelectorInfos.Select(info => info.Value));
            Assert.Equal(new[] { "Low", "Mid", "High" }, group.SelectorInfos.Select(info => info.DisplayValue));
            Assert.Equal(new object[] { "Low", "Mid", "High" }, group.SelectorInfos.Select(info => info.DisplayValueOverride));

            // A new enumeration replaces the options: three become two.
            group.RepresentationType = Enumeration(NITypes.UInt8, "Off", "On");
            Assert.Equal(new[] { "Off", "On" }, group.SelectorInfos.Select(info => info.DisplayValue));

            // The enumeration is not saved: it is rebuilt from the saved options.
            var reloaded = Parse<RadioButtonGroupModel>(XmlPersistence.Generate(group));
            // Parsing rebuilds the enumeration from the saved options, with the same member names
            // and the same underlying type.
            Assert.Equal(new[] { "Off", "On" }, reloaded.EnumType.GetMembers().Select(member => member.GetName()));
            Assert.Equal(NITypes.UInt8, reloaded.EnumType.GetDataType());
        }

        [Fact]
        public void RadioButtonGroup_KeepsADifferentCaptionOnlyWhenAllowed()
        {
            var group = RadioButtonGroupModel.Create(ElementCreateInfo.ForNew);
            // The different caption is allowed before the enumeration is set and the first caption
            // is changed.
            group.AllowDifferentText = true;
            group.RepresentationType = Enumeration(NITypes.UInt16, "A", "B");
            group.SelectorInfos.First().DisplayValueOverride = "First";

            group.RepresentationType = Enumeration(NITypes.UInt16, "A2", "B2");
            // While different captions are allowed, every caption survives the new enumeration:
            // the first keeps "First", and the second keeps "B" from the enumeration before, not
            // "B2".
            Assert.Equal(new object[] { "First", "B" }, group.SelectorInfos.Select(info => info.DisplayValueOverride));

            group.AllowDifferentText = false;
            group.RepresentationType = Enumeration(NITypes.UInt16, "A3", "B3");
            // Once different captions are no longer allowed, every caption is reset to the new
            // member name.
            Assert.Equal(new object[] { "A3", "B3" }, group.SelectorInfos.Select(info => info.DisplayValueOverride));
        }

        /// <summary>
        /// An enumeration of any size fits Value, a plain number is Incompatible, and Visible gives
        /// Unknown.
        /// </summary>
        public static TheoryData<string, NIType, PropertyTypeCompatibility> EnumBindings => new TheoryData<string, NIType, PropertyTypeCompatibility>
        {
            { "Value", NITypes.UInt32.MakeEnumeration("a"), PropertyTypeCompatibility.Compatible },
            { "Value", NITypes.UInt16, PropertyTypeCompatibility.Incompatible },
            { "Visible", NITypes.UInt16.MakeEnumeration("a"), PropertyTypeCompatibility.Unknown },
        };

        [Theory]
        [MemberData(nameof(EnumBindings))]
        public void RadioButtonGroup_BindsItsValueToAnEnumerationOnly(string property, NIType type, PropertyTypeCompatibility expected)
        {
            var group = RadioButtonGroupModel.Create(ElementCreateInfo.ForNew);

            var result = group.CreateModerator().IsCompatibleBehavior(property, new PropertyBindingBehavior(type));

            Assert.Equal(expected, result.Compatibility);
            // Only unsigned 8-, 16- and 32-bit integers are offered as value types.
            Assert.Equal(new[] { NITypes.UInt8, NITypes.UInt16, NITypes.UInt32 }, group.GetValidValueTypes());
        }

        [Fact]
        public void Hyperlink_RuleKeepsTheUrlAndTheTextTogetherWhenLinked()
        {
            // The host is built before the hyperlink model is created.
            Program.CreateHost();
            var hyperlink = HyperlinkControlModel.Create(ElementCreateInfo.ForNew);
            hyperlink.TargetUrl = "http://a";
            hyperlink.Content = "b";

            using (var transaction = hyperlink.TransactionManager.BeginTransaction("Link"))
            {
                // Linking the two copies the URL into the text, so the URL wins over the old
                // content "b".
                hyperlink.IsUrlSameAsContent = true;
                transaction.Commit();
            }
            Assert.Equal("http://a", hyperlink.Content);

            using (var transaction = hyperlink.TransactionManager.BeginTransaction("Edit the text"))
            {
                hyperlink.Content = "http://c";
                transaction.Commit();
            }
            // While linked, editing the text changes the URL as well.
            Assert.Equal("http://c", hyperlink.TargetUrl);
        }

        [Fact]
        public void ColorBox_LoadsAndSavesItsColorAndIsAnIndicatorWhenReadOnly()
        {
            // 4294901760 is 0xFFFF0000, read as an unsigned integer.
            var colorBox = Parse<LVColorBoxModel>(new XElement(C + "LVColorBox", new XAttribute("Id", "111"), new XAttribute("Brush", "[uint]4294901760")));

            Assert.Equal(0xFFFF0000u, colorBox.Brush);
            // A colour box that is not read-only is a control; making it read-only turns it into
            // an indicator.
            Assert.Equal(Directionality.Control, colorBox.Directionality);
            colorBox.IsReadOnly = true;
            Assert.Equal(Directionality.Indicator, colorBox.Directionality);

            var reloaded = Parse<LVColorBoxModel>(XmlPersistence.Generate(colorBox));
            Assert.Equal(0xFFFF0000u, reloaded.Brush);
            Assert.True(reloaded.IsReadOnly);
            // A new colour box is opaque black.
            Assert.Equal(0xFF000000u, LVColorBoxModel.Create(ElementCreateInfo.ForNew).Brush);
        }

        [Fact]
        public void Ring_KeepsItemsAddedThroughTheModelOnSave()
        {
            var ring = Parse<RingSelectorModel>(new XElement(C + "RingSelector", new XAttribute("Id", "106"),
                new XElement(C + "RingSelectorInfo", new XAttribute("DisplayValue", "[string]Low"), new XAttribute("Value", "[int]0"))));

            // The ring makes the item itself, and AddSelectorInfo appends it after the loaded
            // "Low".
            var item = ring.CreateInfoModel();
            item.DisplayValue = "High";
            item.Value = 1;
            ring.AddSelectorInfo(item);
            var reloaded = Parse<RingSelectorModel>(XmlPersistence.Generate(ring));

            Assert.Equal(new object[] { "Low", "High" }, reloaded.SelectorInfos.Select(info => info.DisplayValue));
        }

        /// <summary>
        /// Any scalar number fits Value, including Double; an enum asks for the ring to be updated;
        /// an array or a string does not fit.
        /// </summary>
        public static TheoryData<NIType, PropertyTypeCompatibility> RingBindings => new TheoryData<NIType, PropertyTypeCompatibility>
        {
            { NITypes.Int32, PropertyTypeCompatibility.Compatible },
            { NITypes.Double, PropertyTypeCompatibility.Compatible },
            { NITypes.UInt16.MakeEnumeration("A", "B"), PropertyTypeCompatibility.EnumRequiresUpdate },
            { NITypes.Int32.MakeArray(), PropertyTypeCompatibility.Incompatible },
            { NITypes.String, PropertyTypeCompatibility.Incompatible },
        };

        [Theory]
        [MemberData(nameof(RingBindings))]
        public void Ring_BindsItsValueToANumberAndAsksToUpdateForAnEnum(NIType type, PropertyTypeCompatibility expected)
        {
            var ring = RingSelectorModel.Create(ElementCreateInfo.ForNew);

            var result = ring.CreateModerator().IsCompatibleBehavior("Value", new PropertyBindingBehavior(type));

            Assert.Equal(expected, result.Compatibility);
        }

        [Fact]
        public void Enum_BindsItsValueToAnEnumerationOnly()
        {
            // Only the enumeration counts as Compatible; the plain number is only checked to be
            // something else.
            var moderator = EnumSelectorModel.Create(ElementCreateInfo.ForNew).CreateModerator();

            Assert.Equal(PropertyTypeCompatibility.Compatible,
                moderator.IsCompatibleBehavior("Value", new PropertyBindingBehavior(NITypes.UInt16.MakeEnumeration("A", "B"))).Compatibility);
            Assert.NotEqual(PropertyTypeCompatibility.Compatible,
                moderator.IsCompatibleBehavior("Value", new PropertyBindingBehavior(NITypes.UInt16)).Compatibility);
        }
    }
}
