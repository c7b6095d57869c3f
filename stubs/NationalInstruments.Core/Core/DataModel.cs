// Stands in for the host's data model: one bindable value that tells when it changes.
using System.Collections.Generic;
using System.ComponentModel;

namespace NationalInstruments.Core
{
    /// <summary>A value that a view binds to; setting a different value raises PropertyChanged for "Value".</summary>
    public class DataModel<T> : INotifyPropertyChanged
    {
        private T _value;

        public event PropertyChangedEventHandler PropertyChanged;

        public T Value
        {
            get => _value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value))
                {
                    return;
                }

                _value = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
            }
        }
    }
}
