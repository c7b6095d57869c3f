/*
 * Gives the immutable GridLength struct a mutable, bindable form. Its two properties can be edited
 * separately and raise PropertyChanged only when their value actually changes.
 * InitializeFromGridLength loads a struct into the properties, and CreateGridLength builds a new
 * struct from them.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace NationalInstruments.Restricted.Controls.Design
{
    /// <include file='XMLDoc/GridLengthData.cs.xml' path='GridLengthData/Class/Member[@name="Class"]/docs/*'/>
    [ExcludeFromCodeCoverage]
    public sealed class GridLengthData : INotifyPropertyChanged
    {
        private GridUnitType _unitType;
        private double _value;

        /// <include file='XMLDoc/GridLengthData.cs.xml' path='GridLengthData/Class/Member[@name="InitializeFromGridLength"]/docs/*'/>
        public void InitializeFromGridLength(GridLength source)
        {
            // The two setters run one after the other, so listeners can see a mixed state. Going
            // from 100 Pixel to 2 Star first raises GridUnitType while Value is still 100.
            GridUnitType = source.GridUnitType;
            Value = source.Value;
        }

        /// <include file='XMLDoc/GridLengthData.cs.xml' path='GridLengthData/Class/Member[@name="GridUnitType"]/docs/*'/>
        public GridUnitType GridUnitType
        {
            get
            {
                return _unitType;
            }

            set
            {
                // Setting the current unit raises no event.
                if (_unitType != value)
                {
                    _unitType = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("GridUnitType"));
                }
            }
        }

        /// <include file='XMLDoc/GridLengthData.cs.xml' path='GridLengthData/Class/Member[@name="Value"]/docs/*'/>
        public double Value
        {
            get
            {
                return _value;
            }

            set
            {
                // Exact double comparison: NaN never equals itself, so assigning NaN raises the
                // event every time.
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Value"));
                }
            }
        }

        /// <include file='XMLDoc/GridLengthData.cs.xml' path='GridLengthData/Class/Member[@name="PropertyChanged"]/docs/*'/>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave it null.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <include file='XMLDoc/GridLengthData.cs.xml' path='GridLengthData/Class/Member[@name="CreateGridLength"]/docs/*'/>
        public GridLength CreateGridLength()
        {
            // The GridLength constructor throws when Value is negative, NaN or infinite.
            return new GridLength(Value, GridUnitType);
        }
    }
}
