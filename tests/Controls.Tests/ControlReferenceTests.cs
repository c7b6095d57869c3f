/*
 * Checks the property node type behavior that the host's MEF container exports as an
 * ITypeServiceProvider. One test shows that the behavior answers only for control reference types
 * and picks a property filter from the proxy type behind a reference. The other checks which
 * filter each of several proxy types gets. Each test builds a new host, makes a control reference
 * NIType for a proxy type and asserts on the filters the behavior returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls.Example;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DataTypes;
using NationalInstruments.Dfir;
using NationalInstruments.PanelCommon.DataTypes;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    public class ControlReferenceTests
    {
        /// <summary>
        /// Of all ITypeServiceProvider exports, takes the one whose ServiceType metadata is
        /// IPropertyNodeTypeBehavior. Single throws when none or several match, so the test fails
        /// rather than picking one. Each call creates a new host.
        /// </summary>
        private static IPropertyNodeTypeBehavior ExportedBehavior() =>
            (IPropertyNodeTypeBehavior)Program.CreateHost().Container
                .GetExports<ITypeServiceProvider, IDictionary<string, object>>()
                .Single(export => (Type)export.Metadata["ServiceType"] == typeof(IPropertyNodeTypeBehavior)).Value;

        /// <summary>
        /// Builds the NIType of a reference to a control whose proxy is proxyType, describing its
        /// properties with the default describer.
        /// </summary>
        private static NIType ReferenceTo(Type proxyType) =>
            DotNetNITypeHelper.CreateControlReferenceNITypeForDotNetType(proxyType, DefaultPropertyTypeDescriber.Instance, null);

        [Fact]
        public void PropertyNodeBehavior_FoundThroughMef_FiltersANumericTextBoxReferenceForTheBrowserTarget()
        {
            var behavior = ExportedBehavior();
            var reference = ReferenceTo(typeof(NumericTextBoxInt32Proxy));

            // The behavior offers itself as the service for a control reference type, and nothing
            // for a plain Int32.
            Assert.Same(behavior, behavior.QueryService<IPropertyNodeTypeBehavior>(reference).Single());
            Assert.True(behavior.QueryService<IPropertyNodeTypeBehavior>(NITypes.Int32).IsEmpty);
            var filter = behavior.GetDefaultFilter(reference);
            Assert.IsType<NumericTextBoxInt32PropertyNodeFilter>(filter);

            var interval = new PropertyItem(new[] { new PropertyPathSegment("Interval", NITypeKind.Double) }, PropertyItemOptions.None);
            var radix = new PropertyItem(new[] { new PropertyPathSegment("Radix", NITypeKind.Int32) }, PropertyItemOptions.None);
            // Filtering marks properties in place through their Options. For the target name given
            // here, Interval keeps None while Radix gets some other option.
            filter.FilterProperties(new PropertyNodeInstance(new PropertyNodeSourceModelInfo(new[] { "VireoBrowserTarget" })), new[] { interval, radix });

            Assert.Equal(PropertyItemOptions.None, interval.Options);
            Assert.NotEqual(PropertyItemOptions.None, radix.Options);
        }

        [Theory]
        [InlineData(typeof(FrontPanelCanvasProxy), typeof(FrontPanelCanvasPropertyNodeFilter))]
        [InlineData(typeof(PolarPlotProxy), typeof(PlotPropertyNodeFilter))]
        [InlineData(typeof(NumericPointerProxy), typeof(DefaultControlReferencePropertyNodeFilter))]
        public void PropertyNodeHelper_TakesTheFilterOfTheMostDerivedProxyTypeThatHasOne(Type proxyType, Type filterType)
        {
            // GetFilters is called with true as its second argument and must yield exactly one
            // filter, of the expected type.
            Assert.IsType(filterType, ExportedBehavior().GetFilters(ReferenceTo(proxyType), true).Single());
        }
    }
}
