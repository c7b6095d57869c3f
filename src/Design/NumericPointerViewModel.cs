using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using NationalInstruments.Controls.Converters;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The base of the view models of the pointer controls (<see cref="NationalInstruments.Controls.SourceModel.NumericPointerModel"/>):
    /// knobs, meters, gauges, sliders and tanks.
    /// </summary>
    public abstract class NumericPointerViewModel : NumericControlViewModel
    {
        private ObservableCollection<CustomDivision> _backingCustomDivisions;

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericPointerViewModel"/> class.
        /// </summary>
        /// <param name="model">The pointer model this view model shows.</param>
        protected NumericPointerViewModel(Element model)
            : base(model)
        {
        }

        /// <summary>
        /// Gets the custom divisions the view shows: one runtime division for each custom division
        /// of the model, in the model's order, each made by its own view model. The collection is
        /// made from the model when first read.
        /// </summary>
        public ObservableCollection<CustomDivision> BackingCustomDivisions =>
            _backingCustomDivisions ??= new ObservableCollection<CustomDivision>(
                ((NumericPointerModel)Model).CustomDivisions.Select(division => (CustomDivision)new CustomDivisionViewModel(division).CreateView()));

        /// <summary>
        /// Gets or sets the scale inversion that a view monitor queued on the dispatcher because the
        /// view inverted its scale (it writes the model only if the monitor still allows it when it
        /// runs); null when none was queued.
        /// </summary>
        internal DispatcherOperation InvertScaleDispatcher { get; set; }

        /// <summary>
        /// Inverts the scale of <paramref name="numericPointerModel"/> (each kind of pointer keeps
        /// the direction of its scale in its own way).
        /// </summary>
        /// <param name="numericPointerModel">The model whose scale is inverted.</param>
        protected abstract void InvertScale(NumericPointerModel numericPointerModel);

        /// <summary>
        /// The helper of a pointer control whose values and steps are of type <typeparamref name="T"/>:
        /// the view is a <see cref="NumericPointer{TValue, TOffset}"/>.
        /// </summary>
        /// <typeparam name="T">The value type of the view.</typeparam>
        protected class NumericPointerViewHelper<T> : NumericControlViewHelper<T, T>
        {
            private readonly NumericPointer<T, T> _view;

            /// <summary>
            /// Initializes a new instance of the <see cref="NumericPointerViewHelper{T}"/> class.
            /// </summary>
            /// <param name="viewModel">The view model the helper works for.</param>
            /// <param name="view">The pointer control; anything else makes the cast throw.</param>
            public NumericPointerViewHelper(NumericPointerViewModel viewModel, FrameworkElement view)
                : base(viewModel, view)
            {
                _view = (NumericPointer<T, T>)view;
            }

            /// <summary>
            /// Shows the scale's labels with the presenter that <paramref name="presenter"/> names
            /// (see <see cref="CreateLabelPresenter"/>).
            /// </summary>
            /// <param name="presenter">The model's label presenter text.</param>
            protected void SetLabelPresenter(string presenter)
            {
                _view.Scale.MajorDivisions.LabelPresenter = CreateLabelPresenter(presenter);
            }

            /// <summary>
            /// Makes the presenter of the scale's labels from its text; null (the view's own
            /// labels) for no text.
            /// </summary>
            /// <param name="presenter">The presenter text, as the model stores it.</param>
            protected virtual ValuePresenter CreateLabelPresenter(string presenter)
            {
                return ValueFormatterConverter.FromInvariantString(presenter);
            }
        }
    }
}
