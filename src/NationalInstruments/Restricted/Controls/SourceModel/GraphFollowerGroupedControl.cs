using System;
using System.ComponentModel.Composition;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.MocCommon.SourceModel;

namespace NationalInstruments.Restricted.Controls.SourceModel
{
    /// <summary>
    /// A IGroupedControl which allows Graph Follower controls to be moved as if they were children of the Graph.
    /// </summary>
    [ExportGroupedControl(typeof(GraphFollowerModel))]
    public class GraphFollowerGroupedControl : IGroupedControl
    {
        /// <summary>
        /// Set only by Initialize. Every other member assumes Initialize has already run.
        /// </summary>
        private GraphFollowerModel _followerModel;

        /// <summary>
        /// Gets the GraphBaseModel owner of this GroupedControl.
        /// </summary>
        public IViewElement GroupedControlOwner => _followerModel.Graph;

        /// <summary>
        /// Gets/Sets whether this control is locked
        /// </summary>
        /// <remarks>
        /// This should only return true if this element is locked to a type definition
        /// </remarks>
        public bool IsLocked
        {
            get
            {
                // The lock state follows the owning graph's strict type definition link, not the
                // follower's own.
                return (GroupedControlOwner as NationalInstruments.SourceModel.Element).IsConnectedToStrictTypeDefinition();
            }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets/Sets the horizontal Offset of this GroupedControl from the GroupedControlOwner
        /// </summary>
        public float OffsetX
        {
            get
            {
                return _followerModel.OffsetX;
            }
            set
            {
                // Offsets are rounded up to whole units, e.g. 3.2 becomes 4 and -3.8 becomes -3.
                // The model is written only when the rounded value differs.
                value = (float)Math.Ceiling(value);
                if (OffsetX != value)
                {
                    _followerModel.OffsetX = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets the vertical Offset of this GroupedControl from the GroupedControlOwner
        /// </summary>
        public float OffsetY
        {
            get
            {
                return _followerModel.OffsetY;
            }
            set
            {
                value = (float)Math.Ceiling(value);
                if (OffsetY != value)
                {
                    _followerModel.OffsetY = value;
                }
            }
        }

        /// <summary>
        /// Initialize this GroupedControl with the IViewElement
        /// </summary>
        /// <param name="element"></param>
        public void Initialize(IViewElement element)
        {
            // Anything other than a GraphFollowerModel, including null, is rejected.
            _followerModel = element as GraphFollowerModel;
            if (_followerModel == null)
            {
                throw new ArgumentException("GraphSlaveGroupedControl must be initialized with a GraphFollowerModel.");
            }
        }

        /// <summary>
        /// Re-parent elements to throw the IGroupedControl association onto the new owner
        /// </summary>
        /// <param name="oldOwner"></param>
        /// <param name="newOwner"></param>
        public void Reparent(IViewElement oldOwner, IViewElement newOwner)
        {
            // Only moves between two graphs are handled. Any other pair of owners leaves
            // everything unchanged.
            if (oldOwner is GraphBaseModel && newOwner is GraphBaseModel)
            {
                var oldGraphModel = (GraphBaseModel)oldOwner;
                var newGraphModel = (GraphBaseModel)newOwner;
                oldGraphModel.FollowerControls.Remove(_followerModel);
                _followerModel.Graph = newGraphModel;

                // The removal and the addition are enlisted in each graph's own transaction, after
                // the list and Graph have been updated. The add index is read from the new graph's
                // list at that point.
                oldGraphModel.TransactionRecruiter.EnlistListItem(
                    oldGraphModel,
                    "FollowerControls",
                    c => ((GraphBaseModel)c).FollowerControls,
                    ListChangeType.Remove,
                    _followerModel,
                    null,
                    oldGraphModel.FollowerControls.Count,
                    TransactionHints.Semantic);
                newGraphModel.TransactionRecruiter.EnlistListItem(
                    newGraphModel,
                    "FollowerControls",
                    c => ((GraphBaseModel)c).FollowerControls,
                    ListChangeType.Add,
                    null,
                    _followerModel,
                    newGraphModel.FollowerControls.Count - 1,
                    TransactionHints.Semantic);
            }
        }
    }
}
