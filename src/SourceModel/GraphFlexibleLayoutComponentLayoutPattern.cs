/*
 * Keeps one shared instance, created lazily on the first read of Instance and reused after that.
 * For flexible-layout components it reports the layout pattern "graph".
 */
using System;
using NationalInstruments.PanelCommon.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    public class GraphFlexibleLayoutComponentLayoutPattern : IFlexibleLayoutComponentLayoutPattern
    {
        private static readonly Lazy<GraphFlexibleLayoutComponentLayoutPattern> _layoutPattern =
            new Lazy<GraphFlexibleLayoutComponentLayoutPattern>(() => new GraphFlexibleLayoutComponentLayoutPattern());

        /// <summary>Gets the singleton instance.</summary>
        public static GraphFlexibleLayoutComponentLayoutPattern Instance => _layoutPattern.Value;

        public string LayoutPattern => "graph";
    }
}
