/*
 * Exposes, through a MEF export, the schema for one XML namespace, with a localized name for its
 * feature set and a sequence of XML mutations. CreateMutations is an iterator, so each enumeration
 * builds new mutation objects, in the order they are yielded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.SourceModel.Mutation;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel.Mutation;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// The front panel controls' XML namespace as the editor sees it: its feature set, and the
    /// mutations that bring a document saved by an older version up to date, oldest first.
    /// </summary>
    [Export(typeof(NamespaceSchema))]
    public sealed class FrontPanelNamespaceSchema : NamespaceSchema
    {
        /// <summary>
        /// Being a const, this value is compiled into every use of it, including
        /// SourceModelConstants.ControlsNamespace. Changing it therefore changes the namespace that
        /// each control model saves and parses its elements under.
        /// </summary>
        public const string ParsableNamespaceName = "http://www.ni.com/Controls.LabVIEW.Design";

        /// <summary>
        /// Returns the same constant, so this schema and the control elements share one namespace.
        /// </summary>
        public override string NamespaceName => ParsableNamespaceName;

        public override string FeatureSetName => LocalizedStrings.FrontPanelNamespaceSchema_FeatureSetName;

        /// <summary>
        /// The list keeps the order of the yields, so a new mutation is appended at the end.
        /// Constructor arguments vary: some mutations take a parsed version, some a raw version
        /// string, some the composition host, and some nothing.
        /// </summary>
        public override IEnumerable<IXmlMutation> CreateMutations(ICompositionHost host)
        {
            yield return new AddScaleLegendToGraphMutation(VersionExtensions.Parse("4.0.0d0"), new DateTime(2016, 2, 1));
            yield return new ReplaceNIListBoxWithListBoxSelectorMutation("4.5.0d0", new DateTime(2016, 6, 1));
            yield return new ReplaceTabItemCanvasWithPanelLayoutModelMutation(VersionExtensions.Parse("4.6.0d0"), new DateTime(2016, 8, 1), VersionExtensions.Parse("4.6.0d0"));
            yield return new RemoveLatchPropertyMutation();
            yield return new NameControlMultipleSelectionMutation(VersionExtensions.Parse("5.0.0d0"));
            yield return new NumericFormatterMutation();
            yield return new RangeLabelDivisionsPresenterMutation();
            yield return new NumericDefaultDisplayFormatMutation();
            yield return new PolarAngularAxisLabelPresenterMutation(VersionExtensions.Parse("5.3.0d0"), new DateTime(2017, 9, 1));
            yield return new MoveExtrasToHtmlBehaviorMutation("5.4.0d0", new DateTime(2017, 11, 1));
            yield return new RemoveInteractionModesFromNumericTextBoxMutation(host, "5.5.0d0", new DateTime(2018, 1, 15));
            yield return new RemoveMinFlexibleHeightMutation("6.0.0d0", new DateTime(2018, 3, 1));
            yield return new ResetMinimumSizeMutation(host, "6.1.0d0", new DateTime(2018, 5, 1));
            yield return new NumericTextBoxDecimalRadixValueFormatterMutation();
            yield return new RemoveTabIndexPropertyMutation(host, "6.2.0d0", new DateTime(2018, 9, 1));
        }
    }
}
