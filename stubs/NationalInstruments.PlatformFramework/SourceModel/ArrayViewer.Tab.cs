// Stands in for the host's array viewer model: an array control that shows its elements in rows
// and columns; a one-dimensional array lies vertically or horizontally.
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.SourceModel
{
    public class ArrayViewerModel : UIModel
    {
        public static readonly PropertySymbol RowsSymbol = ExposePropertySymbol<ArrayViewerModel>("Rows", 1);
        public static readonly PropertySymbol ColumnsSymbol = ExposePropertySymbol<ArrayViewerModel>("Columns", 1);
        public static readonly PropertySymbol DimensionsSymbol = ExposePropertySymbol<ArrayViewerModel>("Dimensions", 1);
        public static readonly PropertySymbol OrientationSymbol = ExposePropertySymbol<ArrayViewerModel>("Orientation", default(NationalInstruments.Core.SMOrientation));

        /// <summary>The number of rows of elements shown.</summary>
        public int Rows
        {
            get => ImmediateValueOrDefault<int>(RowsSymbol);
            set => SetOrReplaceImmediateValue(RowsSymbol, value);
        }

        /// <summary>The number of columns of elements shown.</summary>
        public int Columns
        {
            get => ImmediateValueOrDefault<int>(ColumnsSymbol);
            set => SetOrReplaceImmediateValue(ColumnsSymbol, value);
        }

        /// <summary>The rank of the array.</summary>
        public int Dimensions
        {
            get => ImmediateValueOrDefault<int>(DimensionsSymbol);
            set => SetOrReplaceImmediateValue(DimensionsSymbol, value);
        }

        /// <summary>How a one-dimensional array lies.</summary>
        public NationalInstruments.Core.SMOrientation Orientation
        {
            get => ImmediateValueOrDefault<NationalInstruments.Core.SMOrientation>(OrientationSymbol);
            set => SetOrReplaceImmediateValue(OrientationSymbol, value);
        }
    }
}
