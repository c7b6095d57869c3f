// Stands in for the host's dependency property listener: tells when one dependency property of one
// object changes, with the old and the new value.
using System;
using System.Windows;
using System.Windows.Data;

namespace NationalInstruments.Controls.Internal
{
    public sealed class DependencyPropertyListenerChangedEventArgs : EventArgs
    {
        public DependencyPropertyListenerChangedEventArgs(DependencyObject source, string propertyName, object oldValue, object newValue)
        {
            Source = source;
            PropertyName = propertyName;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public DependencyObject Source { get; }

        public string PropertyName { get; }

        public object OldValue { get; }

        public object NewValue { get; }
    }

    /// <summary>Binds to the property of the source and raises <see cref="Changed"/> on each later change.</summary>
    public sealed class DependencyPropertyListener
    {
        private static readonly DependencyProperty ListenedValueProperty = DependencyProperty.RegisterAttached(
            "ListenedValue", typeof(object), typeof(DependencyPropertyListener), new PropertyMetadata(null, OnListenedValueChanged));

        private readonly Target _target;

        public DependencyPropertyListener(DependencyObject source, DependencyProperty property)
        {
            Source = source;
            Property = property;
            _target = new Target(this);
            BindingOperations.SetBinding(_target, ListenedValueProperty, new Binding { Source = source, Path = new PropertyPath(property), Mode = BindingMode.OneWay });
            _target.Listening = true;
        }

        /// <summary>Listens to the dependency property named <paramref name="propertyName"/> of the source's type.</summary>
        public DependencyPropertyListener(DependencyObject source, string propertyName)
            : this(source, System.ComponentModel.DependencyPropertyDescriptor.FromName(propertyName, source.GetType(), source.GetType()).DependencyProperty)
        {
        }

        public event EventHandler<DependencyPropertyListenerChangedEventArgs> Changed;

        public DependencyObject Source { get; }

        public DependencyProperty Property { get; }

        private static void OnListenedValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = (Target)d;
            if (target.Listening)
            {
                var listener = target.Listener;
                listener.Changed?.Invoke(listener, new DependencyPropertyListenerChangedEventArgs(listener.Source, listener.Property.Name, e.OldValue, e.NewValue));
            }
        }

        private sealed class Target : DependencyObject
        {
            public Target(DependencyPropertyListener listener)
            {
                Listener = listener;
            }

            public DependencyPropertyListener Listener { get; }

            public bool Listening { get; set; }
        }
    }
}
