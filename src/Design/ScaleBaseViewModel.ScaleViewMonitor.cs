using System;
using System.Windows;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Runtime;

namespace NationalInstruments.Controls.Design
{
	public partial class ScaleBaseViewModel
	{
		/// <summary>
		/// View monitor for the Scale view and model. Provides a base property set.
		/// </summary>
		internal class ScaleViewMonitor<TView,TModel> : GraphComponentViewMonitor<TView,TModel>
			where TView : Scale
			where TModel : SourceModel.ScaleBaseModel
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="ScaleViewMonitor&lt;TView, TModel&gt;"/> class.
			/// </summary>
			/// <param name="owner"></param>
			/// <param name="scale"></param>
			/// <param name="properties"></param>
			public ScaleViewMonitor(ScaleBaseViewModel owner, TView scale, params DependencyProperty[] properties)
                : base(owner, scale, AddBaseProperties(properties, LabelProperty, LabelVisibilityProperty, VisibilityProperty))
			{
			}

            /// <summary>Adds the base properties.</summary>
            /// <param name="derivedProperties">The derived properties.</param>
            /// <param name="baseProperties">The base properties.</param>
            /// <returns>A consolidated list of DependencyProperties</returns>
            protected static DependencyProperty[] AddBaseProperties(DependencyProperty[] derivedProperties, params DependencyProperty[] baseProperties)
            {
                // Derived properties come first and base ones after. For example, 2 derived
                // properties plus Label, LabelVisibility and Visibility give 5 entries, with the
                // base ones at indices 2 to 4.
                int length = derivedProperties.Length;
                if (length != 0)
                {
                    // Array.Resize makes a new array, so the caller's params array is left
                    // unchanged.
                    Array.Resize(ref derivedProperties, length + baseProperties.Length);
                    Array.Copy(baseProperties, 0, derivedProperties, length, baseProperties.Length);
                    return derivedProperties;
                }
                // With no derived properties, the base array itself is returned, not a copy.
                return baseProperties;
            }

			/// <summary>Gets the model.</summary>
			/// <param name="owner">The owner.</param>
			/// <param name="view">The view.</param>
			/// <returns>Return the model of the plot cast to type TModel.</returns>
			protected sealed override TModel GetModel(NationalInstruments.Design.ElementViewModel owner, TView view)
			{
				// The owner cast throws for any other view model type, while a model that is not a
				// TModel yields null instead.
				return ((ScaleBaseViewModel)owner).Model as TModel;
			}

            /// <summary>Sets the property.</summary>
            /// <param name="model">The model.</param>
            /// <param name="propertyName">Name of the property.</param>
            /// <param name="value">The value.</param>
            protected override void SetProperty(TModel model, string propertyName, object value)
            {
				// Names must match the registered dependency property names; any other name is
				// ignored.
				switch (propertyName)
				{
					case "Label":
						// A label that is not a string is stored as null.
						model.Label = value as string;
						break;
					case "LabelVisibility":
						// Unboxing throws if the value is null or not a Visibility.
						model.LabelVisibility = SMVisibilityConverter.FromVisibility((Visibility)value);
						break;
					case "Visibility":
						model.Visibility = SMVisibilityConverter.FromVisibility((Visibility)value);
						break;
				}
			}

			#region DependencyProperties

			/// <summary>
			/// Identifies the Label dependency property
			/// </summary>
			public static readonly DependencyProperty LabelProperty =
				DependencyProperty.Register("Label", typeof(object), typeof(ScaleViewMonitor<TView, TModel>),
					new PropertyMetadata(OnPropertyChanged));

			/// <summary>
			/// Identifies the LabelVisibility dependency property
			/// </summary>
			public static readonly DependencyProperty LabelVisibilityProperty =
				DependencyProperty.Register("LabelVisibility", typeof(object), typeof(ScaleViewMonitor<TView, TModel>),
					new PropertyMetadata(OnPropertyChanged));

			public static readonly DependencyProperty VisibilityProperty =
				DependencyProperty.Register("Visibility", typeof(object), typeof(ScaleViewMonitor<TView, TModel>),
					new PropertyMetadata(OnPropertyChanged));

			#endregion
		}
	}
}
