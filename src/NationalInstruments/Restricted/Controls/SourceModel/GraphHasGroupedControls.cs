using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using NationalInstruments.Controls.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.PanelCommon.SourceModel;

namespace NationalInstruments.Restricted.Controls.SourceModel
{
    /// <summary>
    /// Link between the Graph Control and the GraphFollowerGroupedControl view elements.
    /// </summary>
    [ExportHasGroupedControls(typeof(GraphBaseModel))]
    public sealed class GraphHasGroupedControls : IHasGroupedControls
    {
        private GraphBaseModel _graphModel;

        /// <summary>
        /// Gets an IEnumerable of all accessible IGroupedControls attached
        /// to this IHasGroupedControls.
        /// </summary>
        public IEnumerable<IViewElement> Controls
        {
            get
            {
                // Select is lazy, so FollowerControls is read when the result is enumerated. The
                // label is read once, when the getter runs. It is included only if it exists.
                var baseControls = _graphModel.FollowerControls.Select(control => (IViewElement)control.Model);
                var graphLabel = _graphModel.ToPanelControl().Label; // Do not use SafeToPanelControl
                var result = (graphLabel != null) ? baseControls.Append(graphLabel) : baseControls;
                return result;
            }
        }

        /// <summary>
        /// Initializes the IHasGroupedControls with an IViewElement.
        /// This keeps the IHasGroupedControls attached to a Controller instance.
        /// </summary>
        /// <param name="element">
        /// IViewElement to initialize the IHasGroupedControls with.
        /// </param>
        public void Initialize(IViewElement element)
        {
            // Anything other than a GraphBaseModel, including null, is rejected.
            _graphModel = element as GraphBaseModel;
            if (_graphModel == null)
            {
                throw new System.ArgumentException("GraphHasGroupedControls must be initialized with a GraphBaseModel.");
            }
        }
    }

}
