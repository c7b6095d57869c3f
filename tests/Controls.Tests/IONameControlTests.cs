/*
 * Checks two things that refer to the I/O name control without building its model. The first is
 * that ResetMinimumSizeMutation strips MinWidth and MinHeight from the listed controls, leaves a
 * knob alone, and reports no change when it is run again. The second is that the composition host
 * from Program.CreateHost exports exactly one ControlFactory, the native panel factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Controls.Example;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Controls.SourceModel.Mutation;
using NationalInstruments.PanelCommon.SourceModel;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    // The I/O name control model itself cannot be made here: its constructor uses WPF's
    // CollectionChangedEventManager (WindowsBase). These tests go through what names it without
    // making one: the mutation that resets its minimum size, and the control factories.
    public class IONameControlTests
    {
        /// <summary>
        /// The 'c' prefix in the test documents is bound to this namespace, so the mutation sees
        /// the elements as front panel controls.
        /// </summary>
        private static readonly XNamespace C = FrontPanelNamespaceSchema.ParsableNamespaceName;

        [Fact]
        public void ResetMinimumSizeMutation_DropsTheMinimumSizeOfTheListedControlsAndTheirVariantsOnly()
        {
            var root = XElement.Parse($@"<Root xmlns:c='{C}'>
                <c:IONameControl Id='1' MinWidth='[float]90' MinHeight='[float]30' Width='[float]136' />
                <c:IONameControlForTest Id='2' MinHeight='[float]48' />
                <c:NumericText Id='3' MinWidth='[float]40' />
                <c:Knob Id='4' MinWidth='[float]70' MinHeight='[float]70' /></Root>");
            // Program.CreateHost gives the mutation a fresh composition host on each call, so no
            // state is carried over from other tests.
            var mutation = new ResetMinimumSizeMutation(Program.CreateHost(), "1.0.0d0", DateTime.Today);

            // MutateForward returns true only when it changed the tree.
            Assert.True(mutation.MutateForward(ref root, out _));

            // Keys each control by its Id attribute; a repeated Id would make ToDictionary throw.
            var controls = root.Elements().ToDictionary(e => (string)e.Attribute("Id"));
            // Only the two minimum sizes go, so Width stays and the attribute order is kept.
            Assert.Equal(new[] { "Id", "Width" }, controls["1"].Attributes().Select(a => a.Name.LocalName));
            Assert.Equal(new[] { "Id" }, controls["2"].Attributes().Select(a => a.Name.LocalName));
            Assert.Equal(new[] { "Id" }, controls["3"].Attributes().Select(a => a.Name.LocalName));
            // A knob is not one of the listed controls, so both of its minimum sizes survive
            // unchanged.
            Assert.Equal(new[] { "[float]70", "[float]70" }, new[] { "MinWidth", "MinHeight" }.Select(name => (string)controls["4"].Attribute(name)));
            // With nothing left to drop, a second pass reports no change.
            Assert.False(mutation.MutateForward(ref root, out _));
        }

        [Fact]
        public void ControlFactories_TheNativePanelFactoryIsFoundThroughMef()
        {
            // Single() fails the test if the host exports no ControlFactory or more than one.
            var export = Program.CreateHost().Container.GetExports<ControlFactory, IDictionary<string, object>>().Single();

            Assert.Equal("Panel", export.Metadata["Name"]);
            Assert.Equal(1d, export.Metadata["Priority"]);
            Assert.IsType<NativeControlsControlFactory>(export.Value);
        }
    }
}
