using System;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    ///  Legend model that represents a legend placed on graph controls.
    /// </summary>
    public abstract class GraphLegendModel : GraphFollowerModel
    {
        /// <summary>
        /// This starts as the base minimum height and is replaced by CalculateMinimumHeight when
        /// the font changes.
        /// </summary>
        private float _minMinHeight;
        /// <summary>
        /// <see cref="PropertySymbol"/> used to expose <see cref="ItemsSource"/>   
        /// </summary>
        public static readonly PropertySymbol ItemsSourceSymbol = ExposePropertySymbol<PlotLegendModel>(ItemsSourceName, null);
        public const string ItemsSourceName = "ItemsSource";
        /// <summary>
        /// Default height of one legend item, in the same units as Height.
        /// </summary>
        private const double ElementHeight = 26d;

        private double _itemHeight = ElementHeight;
        public virtual double LegendBorderHeight => 2;
        
        protected override void Initialize(IElementCreateInfo info)
        {
            base.Initialize(info);
            _minMinHeight = (float)base.MinimumMinimumSize.Height;
        }

        public double ItemHeight
        {
            get { return _itemHeight; }
            set
            {
                var oldItemHeight = _itemHeight;
                // Recorded as a non-persisted change, so undo and redo restore it but it is not
                // saved with the model.
                if (oldItemHeight != value)
                {
                    _itemHeight = value;
                    TransactionRecruiter.EnlistNonPersistedElementChange(this, nameof(ItemHeight), oldItemHeight, _itemHeight,
                         (double d, TransactionItemCallbackReason _) => _itemHeight = d,
                         TransactionHints.Visual);
                }
            }
        }

        /// <summary>
        /// The width minimum comes from the base. The height minimum is the tracked value.
        /// </summary>
        public override SMSize MinimumMinimumSize => new SMSize(base.MinimumMinimumSize.Width, _minMinHeight);

        /// <summary>
        /// This is one item plus the border, rounded down. For example, 26 + 2 gives 28.
        /// </summary>
        protected virtual float CalculateMinimumHeight()
        {
            return (float)Math.Floor(ItemHeight + LegendBorderHeight);
        }

        protected override TransactionHints TransactionHintsForSymbol(PropertySymbol identifier, object newValue)
        {
            // Width changes only need a visual update, since the width is never reported as set.
            if (identifier.Name == WidthSymbol.Name)
            {
                return TransactionHints.Visual;
            }

            return base.TransactionHintsForSymbol(identifier, newValue);
        }

        /// <summary>
        /// A legend is always set to 100%. User is not allowed to change the width of the legend.
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public override bool IsSet(PropertySymbol symbol)
        {
            if (symbol.Name == WidthSymbol.Name)
            {
                return false;
            }

            return base.IsSet(symbol);
        }

        /// <summary>
        /// Update legend height and item height if linked font size change. 
        /// Do not update width bacause width is fixed at 100%.
        /// </summary>
        /// <param name="newHeight"></param>
        /// <param name="newItemHeight"></param>
        internal virtual void UpdateLegendHeightFromFontChange(double newHeight, double newItemHeight)
        {
            // ItemHeight must be assigned first because CalculateMinimumHeight reads it.
            ItemHeight = newItemHeight;
            _minMinHeight = CalculateMinimumHeight();
            MinHeight = _minMinHeight;
            Height = (float)newHeight;
        }

        /// <summary>
        /// Snap resized legend height
        /// </summary>
        /// <param name="originalHeight">Unsnapped height provided.</param>
        /// <param name="itemHeight">Height of each item in the legend.</param>
        /// <param name="legendBorderHeight">Height of the legend Border.</param>
        /// <param name="minimumItemCount">Minimum number of items expected in the legend.</param>
        /// <returns>Re snapped resized legend height.</returns>
        internal static float GetSnappedHeight(float originalHeight, float itemHeight, float legendBorderHeight, int minimumItemCount)
        {
            // A zero item height returns the height unchanged and avoids dividing by zero below.
            if (itemHeight == 0)
            {
                return originalHeight;
            }

            // Minimum padded height snapped to fit the scale-free height.
            var minimumPaddedItemsHeight = (float)Math.Ceiling(minimumItemCount * itemHeight + legendBorderHeight);
            if (minimumPaddedItemsHeight >= originalHeight)
            {
                // The original height is too small to fit the minimum number of items in this case. 
                return minimumPaddedItemsHeight;
            }

            //rounding off to get the nearest numbers of items but do not consider the border as it is not scaling free.
            var numberOfElements = (int)Math.Round((originalHeight - legendBorderHeight) / itemHeight);
            return (float)Math.Ceiling(numberOfElements * itemHeight + legendBorderHeight);

        }
    }
}
