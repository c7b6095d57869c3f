/*
 * Checks that the controls editor is composed and behaves as expected. The host from
 * Program.CreateHost exports the feature toggles and the view-model providers. Each exposed
 * feature toggle is on exactly when its readiness is Release. The property-pane data models and
 * tree commands change models as the editor expects. Models are either parsed from a one-element
 * XML string through the host's ParsedElementFactory or made with
 * Create(ElementCreateInfo.ForNew). Each test builds its own host and models, so tests share no
 * state. Pane tests create a data model with a creator's AttemptToCreate over the selected models
 * and a property symbol, write its Value, and then read the model back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Example;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.FeatureToggles;
using NationalInstruments.Restricted.FeatureToggles;
using NationalInstruments.SourceModel;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel.Persistence;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    public class EditorTests
    {
        /// <summary>
        /// Every exposed toggle name is expected to begin with this text. ExposedToggles cuts it
        /// off so the rest can be put into the property name "Is…Enabled". A name shorter than the
        /// prefix would make Substring throw while the theory data is built.
        /// </summary>
        private const string Prefix = "Controls.LabVIEW.Design.FeatureToggle.";

        /// <summary>
        /// Yields one theory row for each ExposeFeatureToggle attribute on
        /// ControlsDesignFeatureToggles: the name after the prefix and the toggle's readiness. For
        /// example, Prefix + "Foo" yields "Foo", which the theory below looks up as IsFooEnabled.
        /// </summary>
        public static IEnumerable<object[]> ExposedToggles() =>
            typeof(ControlsDesignFeatureToggles).GetCustomAttributes<ExposeFeatureToggleAttribute>()
                .Select(toggle => new object[] { toggle.Name.Substring(Prefix.Length), toggle.Readiness });

        [Fact]
        public void Composition_ExportsTheControlsFeatureToggles()
        {
            // GetExportedValues collects every FeatureTogglesProvider export of a freshly built
            // host.
            var providers = Program.CreateHost().Container.GetExportedValues<FeatureTogglesProvider>();

            // Single fails both when the controls toggles are not exported and when they are
            // exported more than once.
            Assert.Single(providers.OfType<ControlsDesignFeatureToggles>());
        }

        [Fact]
        public void Composition_ExportsTheViewModelProviders_EachMappingItsModels()
        {
            // Keys each export by its ModelNamespace metadata. ToDictionary throws if two
            // providers give the same namespace, and the cast fails if the metadata is not a
            // string.
            var providers = Program.CreateHost().Container.GetExports<ViewModelProvider, IDictionary<string, object>>()
                .ToDictionary(export => (string)export.Metadata["ModelNamespace"], export => export.Value);

            // Each provider is looked up by the namespace of the model it is handed and must
            // return that model's own view-model type.
            Assert.IsType<EllipseViewModel>(providers["NationalInstruments.SourceModel"].CreateViewModel(new EllipseModel()));
            Assert.IsType<MocCommon.Design.ValueClassViewModel>(providers["NationalInstruments.MocCommon.SourceModel"].CreateViewModel(new MocCommon.SourceModel.ValueClassModel()));
        }

        [Fact]
        public void Composition_FindsTheControlsViewModelProvider_MappingTheNumericTextBoxAndTheByteViewer()
        {
            // OfType keeps only the controls provider, and Single requires exactly one of them
            // among all providers.
            var provider = Program.CreateHost().Container.GetExportedValues<ViewModelProvider>().OfType<ControlsViewModelProvider>().Single();

            Assert.IsType<NumericTextViewModel>(provider.CreateViewModel(NumericTextBoxModel.Create(ElementCreateInfo.ForNew)));
            Assert.IsType<ByteViewerViewModel>(provider.CreateViewModel(ByteViewerModel.Create(ElementCreateInfo.ForNew)));
        }

        [Theory]
        [MemberData(nameof(ExposedToggles))]
        public void FeatureToggle_IsOnExactlyWhenItsCodeIsReleaseReady(string name, CodeReadiness readiness)
        {
            // Looks up the public static property whose name is built from the stripped toggle
            // name.
            var state = typeof(ControlsDesignFeatureToggles).GetProperty("Is" + name + "Enabled", BindingFlags.Public | BindingFlags.Static);

            // A toggle without a matching property fails here rather than with a
            // NullReferenceException on the next line.
            Assert.NotNull(state);
            // GetValue takes null because the property is static. The expected state is true only
            // for CodeReadiness.Release and false for every other readiness.
            Assert.Equal(readiness == CodeReadiness.Release, (bool)state.GetValue(null));
        }
    
        /// <summary>
        /// Each row gives the bound to edit, the value entered, and then the expected minimum,
        /// maximum and value. Every row starts from value 15 in the range 0 to 100. Trace: entering
        /// a maximum of 10 gives 0 to 10, and the value 15 drops to 10. Entering a minimum of 100
        /// would equal the maximum, so all three stay as parsed.
        /// </summary>
        [Theory]
        [InlineData("Maximum", 10.0, 0.0, 10.0, 10.0)] // a maximum below the value pulls the value down
        [InlineData("Maximum", 50.0, 0.0, 50.0, 15.0)] // a maximum above it leaves the value
        [InlineData("Minimum", 20.0, 20.0, 100.0, 20.0)] // a minimum above the value pulls it up
        [InlineData("Minimum", 100.0, 0.0, 100.0, 15.0)] // a minimum meeting the maximum is refused
        [InlineData("Maximum", 0.0, 0.0, 100.0, 15.0)] // a maximum meeting the minimum is refused
        public void MinMaxPane_KeepsTheRangeOrderedAndTheValueInside(string bound, double entered, double minimum, double maximum, double value)
        {
            var C = FrontPanelNamespaceSchema.ParsableNamespaceName;
            // Attribute values carry their type in brackets ("[double]15"), which the host's
            // factory reads when it builds the model.
            var model = (NumericTextBoxModel)XmlPersistence.Parse(
                XElement.Parse($"<NumericText xmlns='{C}' Id='7' Value='[double]15' Minimum='[double]0' Maximum='[double]100' />"),
                Program.CreateHost().GetSharedExportedValue<ParsedElementFactory>());
            var symbol = bound == "Maximum" ? NumericControlModel.MaximumSymbol : NumericControlModel.MinimumSymbol;

            // Builds the minimum/maximum pane for this one numeric text box and the chosen bound's
            // symbol.
            var pane = MinMaxPropertySymbolDataModel.GetCreator().AttemptToCreate(new[] { model }, symbol, null, true);
            // Writing Value applies the bound. Any refusal and any pull of the value into the new
            // range happen through this write.
            pane.Value = entered;

            // Compares all three numbers in one assertion, so a failure shows the whole resulting
            // state.
            Assert.Equal(new object[] { minimum, maximum, value }, new[] { model.Minimum, model.Maximum, model.Value });
        }

        /// <summary>
        /// Each row gives the generation hints, the expected IsReadOnly on the viewer, the expected
        /// RenderIndicator (null when it is not written) and the expected IsHitTestVisible on the
        /// sample element.
        /// </summary>
        [Theory]
        [InlineData(XamlGeneratingHints.Runtime, "True", null, null)] // at run time the viewer is read-only and its samples take the mouse
        [InlineData(XamlGeneratingHints.AsControlDesign, "False", "True", "False")] // on the design surface: editable, drawn as an indicator, samples leave the mouse to the surface
        public void WaveformViewer_WritesItsSampleTemplateFromTheViewModel(XamlGeneratingHints hints, string isReadOnly, string renderIndicator, string sampleHitTest)
        {
            var C = FrontPanelNamespaceSchema.ParsableNamespaceName;
            // The model is read-only in its XML. Run-time output keeps True, while design output
            // is expected to write False.
            var model = (WaveformViewerModel)XmlPersistence.Parse(
                XElement.Parse($"<Waveform xmlns='{C}' Id='7' WaveformDataType='[NIType]Double' IsReadOnly='[bool]True' />"),
                Program.CreateHost().GetSharedExportedValue<ParsedElementFactory>());

            // Reparses the generated output from its text so the assertions work on a plain
            // XElement.
            var xaml = XElement.Parse(XamlGenerationHelper.GenerateXamlForModel(model, new XamlGenerationContext(hints)).ToString());
            // Finds the template property element by local name, then its DataTemplate in the WPF
            // presentation namespace. The inner Single fails if the template holds anything other
            // than exactly one sample element.
            var sample = xaml.Elements().Single(e => e.Name.LocalName == "WaveformViewer.ArrayElementTemplate")
                .Element(XName.Get("DataTemplate", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")).Elements().Single();

            // The ?. operator yields null for a missing attribute, which the rows with null
            // expect.
            Assert.Equal(isReadOnly, xaml.Attribute("IsReadOnly")?.Value);
            // Matches the attached property by local name only, whatever its XML namespace.
            Assert.Equal(renderIndicator, xaml.Attributes().SingleOrDefault(a => a.Name.LocalName == "ViewAppearance.RenderIndicator")?.Value);
            // In both hint modes each sample shows the array element it is bound to.
            Assert.Equal("{Binding}", sample.Attribute("Text")?.Value);
            Assert.Equal(sampleHitTest, sample.Attribute("IsHitTestVisible")?.Value);
        }

        /// <summary>
        /// Each row gives the bound, the value entered, and the expected minimum and maximum,
        /// starting from 0 to 100. This pane only accepts or refuses the write: a bound equal to
        /// the other bound leaves the range unchanged.
        /// </summary>
        [Theory]
        [InlineData("Minimum", 99.0, 99.0, 100.0)] // a minimum below the maximum is taken
        [InlineData("Minimum", 100.0, 0.0, 100.0)] // a minimum meeting the maximum is refused
        [InlineData("Maximum", 1.0, 0.0, 1.0)] // a maximum above the minimum is taken
        [InlineData("Maximum", 0.0, 0.0, 100.0)] // a maximum meeting the minimum is refused
        public void ProgressBarMinMaxPane_TakesOnlyAStrictlyOrderedRange(string bound, double entered, double minimum, double maximum)
        {
            // This model is parsed from a different XML namespace than the numeric text box above.
            var model = (LVLinearProgressBarModel)XmlPersistence.Parse(
                XElement.Parse($"<LVLinearProgressBar xmlns='{ControlsLabViewNamespaces.DesignLangFrag}' Id='7' Minimum='[double]0' Maximum='[double]100' />"),
                Program.CreateHost().GetSharedExportedValue<ParsedElementFactory>());
            var symbol = bound == "Maximum" ? LVProgressBarModel.MaximumSymbol : LVProgressBarModel.MinimumSymbol;

            // Unlike the numeric pane, this creator makes the progress-bar pane from
            // ProgressBarMinMaxPropertySymbolDataModel.
            var pane = ProgressBarMinMaxPropertySymbolDataModel.GetCreator().AttemptToCreate(new[] { model }, symbol, null, true);
            pane.Value = entered;

            // Both bounds are checked, so a refused write shows up as the unchanged pair 0 and
            // 100.
            Assert.Equal(new[] { minimum, maximum }, new[] { model.Minimum, model.Maximum });
        }

        /// <summary>
        /// A linear progress bar that also implements IDefaultValueProvider, giving the
        /// default-value panes a default of 0.0 and a current value of 5.0 to work on.
        /// </summary>
        private sealed class ProgressBarWithDefaultValue : LVLinearProgressBarModel, IDefaultValueProvider
        {
            public object DefaultValue { get; set; } = 0.0;

            /// <summary>
            /// Starts apart from the default, so the test can tell whether the pane moved the
            /// current value.
            /// </summary>
            public object CurrentValue { get; set; } = 5.0;

            /// <summary>
            /// Reset is always allowed, so nothing here blocks the current-and-default pane.
            /// </summary>
            public bool CanResetToDefault => true;

            /// <summary>
            /// Resetting copies DefaultValue into CurrentValue.
            /// </summary>
            public void ResetToDefault() => CurrentValue = DefaultValue;

            /// <summary>
            /// Registers nothing, so the model sends no change notices to any observer.
            /// </summary>
            public void RegisterForDefaultValueChanges(NationalInstruments.SourceModel.IModelObserver observer)
            {
            }
        }

        /// <summary>
        /// Each row picks the creator (true for the current-and-default one) and gives the current
        /// value expected after 42 is written.
        /// </summary>
        [Theory]
        [InlineData(true, 42.0)] // the current-and-default pane also resets the current value to the new default
        [InlineData(false, 5.0)] // the default pane leaves the current value
        public void DefaultValuePane_SetsTheDefaultAndResetsTheCurrentValueOnlyWhenAskedTo(bool currentAndDefault, double current)
        {
            var model = new ProgressBarWithDefaultValue();
            // The two creators build panes that differ only in whether the current value follows
            // the new default.
            var creator = currentAndDefault ? PropertySymbolDataItemModel.GetCurrentAndDefaultCreator() : PropertySymbolDataItemModel.GetCreator();

            // The maximum symbol only identifies the property the pane is made for. The assertions
            // look at DefaultValue and CurrentValue, not at Maximum.
            var pane = creator.AttemptToCreate(new[] { model }, LVProgressBarModel.MaximumSymbol, null, true);
            pane.Value = 42.0;

            // In both rows the default becomes 42 and the pane reads back 42. Only the current
            // value differs: 42 or the starting 5.
            Assert.Equal(new object[] { 42.0, current, 42.0 }, new[] { model.DefaultValue, model.CurrentValue, pane.Value });
        }

        /// <summary>
        /// A minimal IViewModel carrying only its model; the tree commands receive a list of these
        /// as the selection.
        /// </summary>
        private sealed class SelectedModel : IViewModel
        {
            public SelectedModel(NationalInstruments.SourceModel.Element model)
            {
                Model = model;
            }

            public NationalInstruments.SourceModel.Element Model { get; }
        }

        /// <summary>
        /// Each row gives the check state passed in and the AllowSelection value expected
        /// afterwards.
        /// </summary>
        [Theory]
        [InlineData(true, true)]
        [InlineData(false, false)]
        [InlineData(null, false)] // a mixed check state turns selection off
        public void TreeAllowSelectionCommand_SetsSelectionFromTheCheckState(bool? isChecked, bool allowSelection)
        {
            var tree = TreeControlModel.Create(NationalInstruments.SourceModel.ElementCreateInfo.ForNew);
            // Starts from the opposite value, so a command that changed nothing fails the
            // assertion.
            tree.AllowSelection = !allowSelection;

            // The parameter's IsChecked and the selection are the only inputs here; both remaining
            // arguments are null.
            TreeControlCommands.AllowSelectionCommand.Execute(new CheckableCommandParameter { IsChecked = isChecked }, new[] { new SelectedModel(tree) }, null, null);

            Assert.Equal(allowSelection, tree.AllowSelection);
        }

        /// <summary>
        /// Each row gives AllowSelection for the two trees and whether the selection-mode command
        /// is offered.
        /// </summary>
        [Theory]
        [InlineData(true, true, true)]
        [InlineData(false, false, false)]
        [InlineData(true, false, false)] // one tree without selection is enough to withhold the mode
        public void TreeSelectionModeCommand_IsOfferedOnlyWhenEverySelectedTreeAllowsSelection(bool first, bool second, bool offered)
        {
            // ToList makes the selection once, so the trees are not recreated if the sequence is
            // enumerated again.
            var trees = new[] { first, second }.Select(allow =>
            {
                var tree = TreeControlModel.Create(NationalInstruments.SourceModel.ElementCreateInfo.ForNew);
                tree.AllowSelection = allow;
                // Both trees share the ZeroOrMore mode, which the command is expected to report.
                tree.SelectionMode = SMTreeSelectionMode.ZeroOrMore;
                return new SelectedModel(tree);
            }).ToList();
            // CanExecute fills this parameter with the mode it finds on the selection.
            var parameter = new ChoiceCommandParameter();

            Assert.Equal(offered, TreeControlCommands.SelectionModeCommand.CanExecute(parameter, trees, null, null));
            // The shared mode is reported in Chosen even in the rows where the command is not
            // offered.
            Assert.Equal(SMTreeSelectionMode.ZeroOrMore, parameter.Chosen);
        }
    }
}
