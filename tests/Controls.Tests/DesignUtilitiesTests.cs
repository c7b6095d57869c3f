using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DataTypes;
using NationalInstruments.Restricted.Controls.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    public class DesignUtilitiesTests
    {
        private static readonly XNamespace C = FrontPanelNamespaceSchema.ParsableNamespaceName;

        [Fact]
        public void TypeArrayDictionary_MatchesKeysByTheirTypesInOrder()
        {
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
            Assert.False(dictionary.ContainsKey(new[] { NITypes.Int32 }));
        }

        /// <summary>
        /// A control with a scale arc: the pointer models that carry one need WPF at run time.
        /// </summary>
        private sealed class TestArcModel : UIModel
        {
            public static readonly PropertySymbol ScaleArcSymbol = ExposePropertySymbol<TestArcModel>("ScaleArc", new ArcSweep(0, 90));

            public override XName XmlElementName => C + "TestArc";

            public ArcSweep ScaleArc
            {
                get => ImmediateValueOrDefault<ArcSweep>(ScaleArcSymbol);
                set => SetOrReplaceImmediateValue(ScaleArcSymbol, value);
            }
        }

        [Fact]
        public void ArcSweepDataModel_ReadsAnAngleOnlyWhenTheArcsAgreeAndSetsItKeepingEachOtherAngle()
        {
            TestArcModel Knob(double start, double sweep) => new TestArcModel { ScaleArc = new ArcSweep(start, sweep) };

            var knobs = new[] { Knob(0, 180), Knob(30, 180) };
            var dataModel = (ArcSweepDataModel)ArcSweepDataModel.GetCreator().AttemptToCreate(knobs, TestArcModel.ScaleArcSymbol, null, true);

            Assert.Null(dataModel.StartAngle);
            Assert.Equal(180, dataModel.SweepAngle);

            dataModel.StartAngle = 90;

            Assert.Equal(new[] { (90.0, 180.0), (90.0, 180.0) }, knobs.Select(k => (k.ScaleArc.StartAngle, k.ScaleArc.SweepAngle)));
            Assert.Equal(90, dataModel.StartAngle);

            knobs[1].ScaleArc = new ArcSweep(90, 45);
            dataModel.SweepAngle = 270;

            Assert.Equal(new[] { (90.0, 270.0), (90.0, 270.0) }, knobs.Select(k => (k.ScaleArc.StartAngle, k.ScaleArc.SweepAngle)));
        }
    }
}
