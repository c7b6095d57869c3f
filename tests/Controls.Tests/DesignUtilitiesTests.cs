/*
 * Checks design-time helpers that edit one property across several controls at once: a dictionary
 * keyed by ordered NIType arrays, a data model over a shared ArcSweep property, and the font data
 * models that split a font into family, size and bold parts. A small UIModel subclass exposes a
 * ScaleArc property for the arc model to act on. Each data model is created over an array of
 * controls, and after each set the tests read back the controls' own values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Restricted.Controls.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    public class DesignUtilitiesTests
    {
        /// <summary>
        /// Namespace of the test control's XML element name.
        /// </summary>
        private static readonly XNamespace C = FrontPanelNamespaceSchema.ParsableNamespaceName;

        [Fact]
        public void TypeArrayDictionary_MatchesKeysByTheirTypesInOrder()
        {
            // Keys are arrays matched by their items in order. The two keys holding the same types
            // swapped stay apart, and the empty array is a key of its own.
            var dictionary = new TypeArrayToTDictionary<string>
            {
                [new[] { NITypes.Int32, NITypes.Double }] = "int, double",
                [new[] { NITypes.Double, NITypes.Int32 }] = "double, int",
                [new NIType[0]] = "none",
            };

            Assert.Equal(3, dictionary.Count);
            Assert.Equal("int, double", dictionary[new[] { NITypes.Int32, NITypes.Double }]);
            Assert.Equal("double, int", dictionary[new[] { NITypes.Double, NITypes.Int32 }]);
            Assert.Equal("none", dictionary[new NIType[0]]);
            // A key that is only a prefix of a stored key does not match it.
            Assert.False(dictionary.ContainsKey(new[] { NITypes.Int32 }));
        }

        /// <summary>
        /// A control with a scale arc and a font: the pointer models that carry an arc need WPF at run time.
        /// </summary>
        private sealed class TestControl : UIModel
        {
            /// <summary>
            /// Exposed with a default arc that starts at 0 and sweeps 90.
            /// </summary>
            public static readonly PropertySymbol ScaleArcSymbol = ExposePropertySymbol<TestControl>("ScaleArc", new ArcSweep(0, 90));

            public override XName XmlElementName => C + "TestControl";

            public ArcSweep ScaleArc
            {
                get => ImmediateValueOrDefault<ArcSweep>(ScaleArcSymbol);
                set => SetOrReplaceImmediateValue(ScaleArcSymbol, value);
            }
        }

        [Fact]
        public void ArcSweepDataModel_ReadsAnAngleOnlyWhenTheArcsAgreeAndSetsItKeepingEachOtherAngle()
        {
            TestControl Knob(double start, double sweep) => new TestControl { ScaleArc = new ArcSweep(start, sweep) };

            var knobs = new[] { Knob(0, 180), Knob(30, 180) };
            // The creator gets both knobs and the ScaleArc symbol; the remaining arguments are
            // passed as null and true.
            var dataModel = (ArcSweepDataModel)ArcSweepDataModel.GetCreator().AttemptToCreate(knobs, TestControl.ScaleArcSymbol, null, true);

            // The start angles differ (0 and 30), so StartAngle reads null. Both sweeps are 180,
            // so SweepAngle reads 180.
            Assert.Null(dataModel.StartAngle);
            Assert.Equal(180, dataModel.SweepAngle);

            // Setting one angle writes it to every knob and keeps each knob's other angle, so both
            // become (90, 180).
            dataModel.StartAngle = 90;

            Assert.Equal(new[] { (90.0, 180.0), (90.0, 180.0) }, knobs.Select(k => (k.ScaleArc.StartAngle, k.ScaleArc.SweepAngle)));
            Assert.Equal(90, dataModel.StartAngle);

            knobs[1].ScaleArc = new ArcSweep(90, 45);
            // Only the sweep is written, so the second knob keeps its start of 90 and loses its
            // sweep of 45: both end at (90, 270).
            dataModel.SweepAngle = 270;

            Assert.Equal(new[] { (90.0, 270.0), (90.0, 270.0) }, knobs.Select(k => (k.ScaleArc.StartAngle, k.ScaleArc.SweepAngle)));

            // A knob with no arc reads as angles of 0.
            knobs[0].ScaleArc = null;
            // The first knob's null arc counts as start 0, and only its sweep is written, giving
            // (0, 90).
            dataModel.SweepAngle = 90;

            Assert.Equal(new[] { (0.0, 90.0), (90.0, 90.0) }, knobs.Select(k => (k.ScaleArc.StartAngle, k.ScaleArc.SweepAngle)));
        }

        [Fact]
        public void FontDataModels_ChangeOnlyTheirPartOfTheFontAndPassOnOnlyChangesOfThatPart()
        {
            // The two fonts share a family but differ in size and style: one is italic, one plain.
            var controls = new[]
            {
                new TestControl { Font = new SMFont("Arial", 10, SMFontStyles.Italic) },
                new TestControl { Font = new SMFont("Arial", 12, SMFontStyles.None) },
            };
            var fontModel = new SMFontPropertySymbolDataModel(controls, VisualModel.FontSymbol);
            // The bold part's model is made once and returned again on later calls.
            var bold = fontModel.GetDataModelForBold();
            Assert.Same(bold, fontModel.GetDataModelForBold());

            // Setting bold adds the Bold flag to each existing style and keeps Italic on the first
            // font. Setting the family replaces only the family and keeps each size.
            bold.Value = true;
            fontModel.GetDataModelForFamily().Value = "Courier";

            Assert.Equal(new[] { new SMFont("Courier", 10, SMFontStyles.Bold | SMFontStyles.Italic), new SMFont("Courier", 12, SMFontStyles.Bold) }, controls.Select(c => c.Font));
            // All fonts are now bold, so bold reads true. The sizes 10 and 12 differ, so size
            // reads null.
            Assert.Equal(true, bold.Value);
            Assert.Null(fontModel.GetDataModelForSize().Value);

            var changes = new List<string>();
            bold.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);
            // Builds a change of the first control's Font between two Arial 10 fonts that differ
            // only in style.
            PropertyExpressionTransactionItem Change(SMFontStyles oldStyle, SMFontStyles newStyle) =>
                new PropertyExpressionTransactionItem(controls[0], "Font", new SMFont("Arial", 10, oldStyle), new SMFont("Arial", 10, newStyle), null);

            // Bold is set both before and after, so the bold model raises nothing.
            bold.ModelPropertyChanged(controls[0], "Font", Change(SMFontStyles.Bold, SMFontStyles.Bold | SMFontStyles.Italic));
            Assert.Empty(changes);
            // Bold is dropped here, so the bold model raises a change of its Value.
            bold.ModelPropertyChanged(controls[0], "Font", Change(SMFontStyles.Bold | SMFontStyles.Italic, SMFontStyles.Italic));
            Assert.Equal(new[] { "Value" }, changes);
        }
    }
}
