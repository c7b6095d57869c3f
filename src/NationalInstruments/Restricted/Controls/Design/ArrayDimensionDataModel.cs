using NationalInstruments.Core;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using System.Collections.Generic;

namespace NationalInstruments.Restricted.Controls.Design
{
    /// <summary>
    /// Class used to lay out rows and columns of an ArrayViewer.
    /// This class is only used for 1D arrays, because this property is not used
    /// in 2D or greater arrays.
    /// </summary>
    public class ArrayDimensionDataModel : UIModelPropertySymbolDataModel
    {
        /// <summary>
        /// Chooses whether this model edits Rows (Vertical) or Columns (any other value), as fixed
        /// by the constructor.
        /// </summary>
        private SMOrientation _orientation;
        
        /// <summary>
        /// Constructor of generic table data model.
        /// This call performs necessary initialization steps.
        /// </summary>
        public ArrayDimensionDataModel(IEnumerable<ArrayViewerModel> models, SMOrientation orientation)
            : base(models, (orientation == SMOrientation.Vertical) ? ArrayViewerModel.RowsSymbol : ArrayViewerModel.ColumnsSymbol)
        {
            _orientation = orientation;
        }

        /// <summary>
        /// Sets the Columns or Rows value on one Model.
        /// If the array is one dimensional and the new value is not 1,
        /// then the orientation of the array will be changed.
        /// </summary>
        protected override void SetValueOnOneElement(Element model, object value)
        {
            // Elements that are not ArrayViewerModel are skipped. value must be a boxed int, or
            // the cast throws.
            var arrayModel = model as ArrayViewerModel;
            if (arrayModel != null)
            {
                // Computed from the orientation and rank before any property is written.
                var changeOrientation = ShouldChangeOrientation(arrayModel, _orientation, (int)value);
                
                if (_orientation == SMOrientation.Horizontal)
                {
                    arrayModel.Columns = (int)value;
                    if (changeOrientation)
                    {
                        // Switching a 1D array collapses the other dimension to 1. Setting Columns
                        // to 4 on a vertical 1D array with 5 rows gives 4 columns, 1 row,
                        // horizontal.
                        arrayModel.Rows = 1;
                    }
                }
                else
                {
                    arrayModel.Rows = (int)value;
                    if (changeOrientation)
                    {
                        arrayModel.Columns = 1;
                    }
                }

                if (changeOrientation)
                {
                    arrayModel.Orientation = _orientation;
                }
            }
        }

        /// <summary>
        /// Returns whether the orientation should be changed depending on the number of rows or columns.
        /// If the array is rank 1, the caller changes the orientation.
        /// </summary>
        private static bool ShouldChangeOrientation(ArrayViewerModel arrayModel, SMOrientation orientation, int numberOfRowsOrColumns)
        {
            // A count of 1 never flips orientation, and arrays of rank above 1 never flip.
            // Otherwise the array flips only when its orientation differs from the edited one.
            if (numberOfRowsOrColumns == 1)
            {
                return false;
            }

            if (arrayModel.Dimensions > 1)
            {
                return false;
            }

            return orientation != arrayModel.Orientation;
        }
    }

    /// <summary>
    /// Class used to changed the dimensions of an ArrayViewer control.
    /// </summary>
    public class ArrayRankDataModel : UIModelPropertySymbolDataModel
    {
        /// <summary>
        /// Constructor of generic table data model.
        /// This call performs necessary initialization steps.
        /// </summary>
        public ArrayRankDataModel(IEnumerable<ArrayViewerModel> models)
            : base(models, ArrayViewerModel.DimensionsSymbol)
        {
        }

        /// <summary>
        /// Sets the value of the Dimensions of the array.
        /// </summary>
        protected override void SetValueOnOneElement(Element model, object value)
        {
            // Elements that are not ArrayViewerModel are skipped. value must be a boxed int, or
            // the cast throws.
            var arrayModel = model as ArrayViewerModel;
            if (arrayModel != null)
            {
                arrayModel.Dimensions = (int)(value);
            }
        }
    }
}
