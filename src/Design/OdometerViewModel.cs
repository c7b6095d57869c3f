using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.SourceModel;
using System.Windows;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel.Design;

namespace NationalInstruments.Controls.Design
{
	/// <summary>
	/// Manages the SourceModel and runtime representation of an <see cref="Odometer"/>.
	/// </summary>
	public class OdometerViewModel : NumericControlViewModel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="OdometerViewModel"/> class.
		/// </summary>
		/// <param name="model">The model associated with this view model.</param>
		public OdometerViewModel(Element model)
			: base(model)
		{
		}

		/// <inheritdoc />
		protected override ResourceUri ForegroundUri =>
			new ResourceUri(typeof(OdometerViewModel), "Resources/FrontPanel/NeutralOdometer");

	    /// <summary>
	    /// Gets the SkinsTypes for this ViewModel.
	    /// </summary>
		public override IEnumerable<Type> SkinTypes => Enumerable.Empty<Type>();

		/// <summary>
		/// Sets the specified property.
		/// </summary>
		/// <param name="identifier">Identifies the property to set.</param>
		/// <param name="value">The property value.</param>
		protected override void SetProperty(PropertySymbol identifier, object value)
		{
			// The proxied element must be an Odometer, and each value must box the exact type cast
			// below.
			var control = (Odometer)ProxiedElement;

			switch (identifier.Name)
			{
			    case "IntegerDigitCount":
			        control.IntegerDigitCount = (int) value;
			        break;

			    case "InteractionMode":
			        control.InteractionMode = (OdometerInteractionModes) value;
			        break;

			    case "FractionDigitCount":
			        control.FractionDigitCount = (int) value;
			        break;

			    case "UseAnimation":
			        control.UseAnimation = (bool) value;
			        break;

			    case "FractionBackground":
			        // A value that is not an SMBrush, including null, clears the brush.
			        control.FractionBackground = (value as SMBrush)?.ToBrush();
			        break;

			    case "FractionForeground":
			        control.FractionForeground = (value as SMBrush)?.ToBrush();
			        break;

			    default:
				base.SetProperty(identifier, value);
				break;
			}
		}

        /// <inheritdoc/>
        protected override FrameworkElement CreateViewForType(Type numericType)
        {
            // The numeric type is ignored; one Odometer class serves every value type.
            return new Odometer();
        }
	}
}
