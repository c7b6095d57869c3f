using System.ComponentModel.Composition;
using System.Linq;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.Composition;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Behavior for the minimum size of a TabItem defers to it's content if it is not using Flexible Layout
    /// </summary>
    public class TabItemMinimumSizeBehavior : IControlContainerMinimumSizeBehavior
    {
        private LVTabItemModel _tabItemModel;

        /// <summary>
        /// Constructor which takes a LVTabItemModel.
        /// </summary>
        public TabItemMinimumSizeBehavior(LVTabItemModel tabItemModel)
        {
            _tabItemModel = tabItemModel;
        }

        /// <inheritdoc/>
        public IViewElementParent ContainerModel
        {
            // Uses the first CanvasModel child as the container. Returns null if the tab item has
            // no canvas child.
            get { return _tabItemModel.Children.OfType<CanvasModel>().FirstOrDefault(); }
        }
        
        /// <inheritdoc/>
        public bool ShouldAdjustMinimumSizeToAccommodateContents()
        {
            // Assumes the owner is an LVTabControlModel; any other owner makes the cast throw. The
            // minimum size follows the content only when flexible layout is off.
            return !((LVTabControlModel)_tabItemModel.Owner).IsUsingFlexibleLayoutBehavior();
        }
    }
}
