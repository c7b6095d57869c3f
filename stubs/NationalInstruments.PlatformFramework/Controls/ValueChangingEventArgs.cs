// Stands in for the host's value-changing event data: the old and the new value of a change.
using System;

namespace NationalInstruments.Controls
{
    public class ValueChangingEventArgs<T> : EventArgs
    {
        public ValueChangingEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; }

        public T NewValue { get; }
    }
}
