/*
 * Holds a Brush in a dependency property and turns that property's change notification into a
 * plain BrushChanged event. The static property callback forwards each change to the owning
 * instance, which then raises the event to its subscribers.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace NationalInstruments.Restricted.Controls.Design
{
    /// <include file='XMLDoc/BrushContainer.cs.xml' path='BrushContainer/Class/Member[@name="Class"]/docs/*'/>
    public class BrushContainer : DependencyObject
    {
        /// <include file='XMLDoc/BrushContainer.cs.xml' path='BrushContainer/Class/Member[@name="Brush"]/docs/*'/>
        public Brush Brush
        {
            get { return (Brush)GetValue(BrushProperty); }
            set { SetValue(BrushProperty, value); }
        }

        /// <include file='XMLDoc/BrushContainer.cs.xml' path='BrushContainer/Class/Member[@name="BrushProperty"]/docs/*'/>
        public static readonly DependencyProperty BrushProperty =
            DependencyProperty.Register("Brush", typeof(Brush), typeof(BrushContainer), new PropertyMetadata(new PropertyChangedCallback(BrushChangedShim)));

        /// <summary>
        /// The metadata callback has to be static, so it finds the instance from the sender. Any
        /// sender that is not a BrushContainer is ignored.
        /// </summary>
        private static void BrushChangedShim(object sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is BrushContainer brushContainer)
            {
                // Only the fact of a change is passed on; the old and new brushes are not.
                brushContainer.OnBrushChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Backing delegate for the explicit add and remove accessors below.
        /// </summary>
        private EventHandler _brushChanged;

        /// <include file='XMLDoc/BrushContainer.cs.xml' path='BrushContainer/Class/Member[@name="BrushChanged"]/docs/*'/>
        public event EventHandler BrushChanged
        {
            add
            {
                _brushChanged += value;
            }
            remove
            {
                _brushChanged -= value;
            }
        }

        private void OnBrushChanged(EventArgs e)
        {
            // Does nothing when there are no subscribers.
            _brushChanged?.Invoke(this, e);
        }
    }
}
