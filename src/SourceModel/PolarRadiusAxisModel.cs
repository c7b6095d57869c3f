using System;
using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.Dfir;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.MocControls;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.SourceModel.Internal;

namespace NationalInstruments.Controls.SourceModel
{
	/// <summary>
	/// Polar axis type used to display the radius of a polar plot.
	/// </summary>
	public class PolarRadiusAxisModel : AxisModel
	{
		/// <summary>
		/// The name the polar radius axis xml element.
		/// </summary>
		public const string PolarRadiusAxisName = "PolarRadiusAxis";

		/// <summary>
		/// The name of the radius impl.
		/// </summary>
		public const string RadiusName = "Radius";

		/// <summary>
		/// The name of the adjuster property.
		/// </summary>
		private const string AdjusterName = "Adjuster";

		/// <summary>
		/// Defines adjuster behavior for the axis. If set to FitLoosely, plot auto-scaling
		/// yields an integer LabeledDivisions range. If set to FitTightly, plot auto-scaling
		/// respects the width of the current data.
		/// </summary>
		public RangeAdjuster Adjuster
		{
			// When no immediate value has been set, this falls back to the symbol's default,
			// FitLoosely.
			get { return ImmediateValueOrDefault<RangeAdjuster>(AdjusterSymbol); }
			set { SetOrReplaceImmediateValue(AdjusterSymbol, value); }
		}

		/// <summary>
		/// Symbol for Adjuster.
		/// </summary>
		public static readonly PropertySymbol AdjusterSymbol =
			ExposePropertySymbol<PolarRadiusAxisModel>(
				"Adjuster",
				RangeAdjuster.FitLoosely,
				EnumObjectPropertySerializer.StaticInstance);

		/// <summary>
		/// The radius of the polar radius axis.
		/// </summary>
		public double Radius
		{
			// An axis with no stored radius reads the symbol default of 10.
			get { return ImmediateValueOrDefault<double>(RadiusSymbol); }
			set { SetOrReplaceImmediateValue(RadiusSymbol, value); }
		}

		/// <summary>
		/// Symbol for Radius.
		/// </summary>
		public static readonly PropertySymbol RadiusSymbol =
			ExposePropertySymbol<PolarRadiusAxisModel>(
				RadiusName,
				10d);

		/// <summary>
		/// Gets the XName of the item.
		/// </summary>
		public override XName XmlElementName => XName.Get(PolarRadiusAxisName, CommonXmlNamespaces.LabVIEWDesignXmlns);

		/// <summary>
		/// The element factory and enumerator uses this the name from this
		/// method to look up the element type for deserialization.
		/// </summary>
		/// <param name="info">The <see cref="IElementCreateInfo"/> info.</param>
		/// <returns>A Polar Radius axis instance</returns>
		[XmlParserFactoryMethod(PolarRadiusAxisName, CommonXmlNamespaces.LabVIEWDesignXmlns)]
		public static PolarRadiusAxisModel Create(IElementCreateInfo info)
		{
			// The factory attribute ties this method to the PolarRadiusAxis element in the design
			// namespace. XmlElementName uses the same name and namespace, so a saved axis loads
			// back as this type.
			var axis = new PolarRadiusAxisModel();
			axis.Initialize(info);
			return axis;
		}

		/// <summary>
		/// Add parsed component.
		/// </summary>
		/// <param name="component">Parsed element.</param>
		protected override void AddParsedComponent(Element component)
		{
			// The divisions type is set before the base class takes the component. Every divisions
			// child parsed here therefore ends up as RangeLabeledDivisions, whatever type it had
			// before.
			var divisionsModel = component as RangeLabeledDivisionsModel;
			if (divisionsModel != null)
			{
				divisionsModel.DivisionsType = typeof (RangeLabeledDivisions);
			}

			base.AddParsedComponent(component);
		}

		/// <summary>
		/// Gets the type of the property specified.
		/// </summary>
		/// <param name="identifier">The property symbol to query the type of.</param>
		/// <returns>The type of the property.</returns>
		public override System.Type GetPropertyType(PropertySymbol identifier)
		{
			// Radius is matched by name and reported as double. Every other symbol, including
			// Adjuster, is answered by the base class.
			return identifier.Name == RadiusName ? typeof(double) : base.GetPropertyType(identifier);
		}

		/// <summary>
		/// Gets the default value of the property specified.
		/// </summary>
		/// <param name="identifier">The property symbol to query the value of.</param>
		/// <returns>The default value of the passed in of <paramref name="identifier"/>.</returns>
		public override object DefaultValue(PropertySymbol identifier)
		{
			// An unset Label defaults to the localized radial-axis name rather than the base
			// default. GenerateAdditionalData relies on this when it writes the label.
			if (identifier.Name == "Label")
			{
				return LocalizedStrings.PolarRadialAxisLabel_DisplayName;
			}
			return base.DefaultValue(identifier);
		}

		/// <summary>
		/// Gets a xaml converter for the model.
		/// </summary>
		public override XamlGenerationHelper XamlGenerationHelper => new PolarRadiusAxisXamlHelper();

		/// <summary>
		/// Gets a string representation of this model.
		/// </summary>
		/// <returns>A string representation of this model.</returns>
		public override string ToString()
		{
			// Returns the fixed text "Radius" whatever the axis state, so two radius axes print
			// the same.
			return RadiusName;
		}

		/// <summary>
		/// Gets the control proxy kind of the radius axis control.
		/// </summary>
		public override string ControlProxyKind { get; } = "NationalInstruments.Controls.PolarRadiusAxis";

		/// <summary>
		/// Turns the model into PolarRadiusAxis XAML. Radius and Adjuster get special handling;
		/// every other property goes through AxisXamlHelper.
		/// </summary>
		private sealed class PolarRadiusAxisXamlHelper : AxisXamlHelper
		{
			/// <summary>
			/// The xaml name of the attached actual adjuster property.
			/// </summary>
			private const string ActualAdjusterAttributeName = "ScaleLegendCommandHost.ActualAdjuster";

			/// <summary>
			/// The WPF presentation xml namespace.
			/// </summary>
			private const string PresentationXmlns = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

			/// <summary>
			/// Gets the type of the control this model is backed by.
			/// </summary>
			public override Type ControlType => typeof (PolarRadiusAxis);

			/// <summary>
			/// Generates additional data on the front end model.
			/// </summary>
			/// <param name="model">The front end model to generate the additional data for.</param>
			/// <param name="uiElement">The intermediate ui element.</param>
			/// <param name="context">The <see cref="XamlGenerationContext"/>.</param>
			public override void GenerateAdditionalData(
				UIModel model,
				TypelessXamlElement uiElement,
				XamlGenerationContext context)
			{
				// The base runs first, so the ContainsKey checks below see what it has already
				// written. Entries found there are kept, not replaced.
				base.GenerateAdditionalData(model, uiElement, context);

				var axisModel = model as ScaleModel;
				NameWithNamespace name;

				// An unset label is not visited as a property. Its localized default is therefore
				// written explicitly, so the generated control still carries the name.
				if (!axisModel.IsSet(LabelSymbol))
				{
					NameWithNamespace attributeName = AttributeName(model, LabelSymbol);
					uiElement.AttributePropertyValues.Add(attributeName, axisModel.DefaultValue(LabelSymbol));
				}

				// A saved axis without major divisions gets a freshly created range-labeled
				// divisions element. An existing MajorDivisions entry is left as it is.
				if (axisModel.MajorDivisions == null)
				{
					TypelessXamlElement divisionsModelElement =
						XamlGenerationHelper.GenerateXamlForModel(
							RangeLabeledDivisionsModel.Create(null),
							context);

					var majorDivisionsAttributeName = new NameWithNamespace(
						nameof(RadialAxis.MajorDivisions),
						uiElement.ParsedType.Namespace);

					if (!uiElement.ElementPropertyValues.ContainsKey(majorDivisionsAttributeName))
					{
						uiElement.ElementPropertyValues.Add(majorDivisionsAttributeName, divisionsModelElement);
					}
				}

				// The whole adjuster block is skipped if ActualAdjuster is already present, so the
				// attached property and the binding are written together or not at all.
				if (!uiElement.AttributePropertyValues.ContainsKey(
					new NameWithNamespace(
						ActualAdjusterAttributeName,
						CommonXmlNamespaces.OldPresentationXmlns)))
				{
					NameWithNamespace actualAdjusterAttachedPropertyName =
						ScaleLegendCommandHost.ActualAdjusterProperty.GetAttachedPropertyNameWithNamespace(
							CommonXmlNamespaces.OldPresentationXmlns);
					// The attached ActualAdjuster holds the stored value, and Adjuster is then
					// bound to it on the same element. For a stored FitTightly, ActualAdjuster is
					// FitTightly and the binding's FallbackValue is "FitTightly".
					uiElement.AttributePropertyValues.Add(
						actualAdjusterAttachedPropertyName,
						((PolarRadiusAxisModel)model).Adjuster);

					MarkupExtension adjusterBinding = new MarkupExtension
					{
						Name = new NameWithNamespace(
							"Binding",
							PresentationXmlns)
					};
					// The binding path goes in with a null value, making it the binding's
					// positional argument, which names the attached ActualAdjuster property.
					adjusterBinding.Properties.Add(
						new NameWithNamespace(
							ActualAdjusterAttributeName,
							CommonXmlNamespaces.OldPresentationXmlns), null);

					MarkupExtension selfRelativeSource = new MarkupExtension
					{
						Name = new NameWithNamespace(
							"RelativeSource",
							PresentationXmlns)
					};
					// Self is added with no namespace and a null value, so it is written as the
					// positional argument of RelativeSource.
					selfRelativeSource.Properties.Add(new NameWithNamespace("Self", string.Empty), null);
					adjusterBinding.Properties.Add(
						new NameWithNamespace(
							"RelativeSource",
							PresentationXmlns),
						selfRelativeSource);
					// The fallback carries the stored value as text, so Adjuster still gets the
					// saved setting if the binding does not resolve.
					adjusterBinding.Properties.Add(
						new NameWithNamespace(
							"FallbackValue",
							PresentationXmlns),
						((PolarRadiusAxisModel)model).Adjuster.ToString());

					uiElement.AttributePropertyValues.Add(
						AttributeName(model, AdjusterSymbol),
						adjusterBinding);
				}

				// The label is always marked NeverVisible here, whatever visibility the model
				// holds.
				name = AttributeName(model, LabelVisibilitySymbol);

				uiElement.AttributePropertyValues.Add(
					name,
					SMVisibilityConverter.ToVisibility(SMVisibility.NeverVisible));
			}

			/// <summary>
			/// Returns propertyAttribute name for a given model and propertySymbol
			/// </summary>
			/// <param name="model">The <see cref="UIModel"/> instance.</param>
			/// <param name="propertyName">The property name symbol of the model.</param>
			/// <returns>The NameWithNamespace object representing the xaml attribute property.</returns>
			public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
			{
				// Radius and Adjuster use the default attribute naming instead of the base
				// mapping, so they appear as plain attributes of the axis element.
				switch (propertyName.Name)
				{
					case RadiusName:
					case AdjusterName:
						return DefaultAttributeName(propertyName);
				}

				return base.AttributeName(model, propertyName);
			}

			/// <summary>
			/// Visit a single property.
			/// </summary>
			/// <param name="model">The <see cref="UIModel"/> instance.</param>
			/// <param name="propertySymbol">The property path to visit.</param>
			/// <param name="propertyValue">The property value being visited.</param>
			/// <param name="uiElement">The <see cref="TypelessXamlElement"/> instance.</param>
			/// <param name="context">The <see cref="XamlGenerationContext"/>.</param>
			public override void VisitProperty(
				UIModel model,
				PropertySymbol propertySymbol,
				PropertyExpression propertyValue,
				TypelessXamlElement uiElement,
				XamlGenerationContext context)
			{
				switch (propertySymbol.Name)
				{
					case RadiusName:
						// Radius is written as its current value, with no conversion.
						var schemaAttribute = AttributeName(model, propertySymbol);
						uiElement.AttributePropertyValues.Add(schemaAttribute, propertyValue.CurrentValue);
						break;
					// Adjuster reaches XAML only as the binding written in GenerateAdditionalData.
					case AdjusterName:
						// The Adjuster property is not written here.
						break;
					default:
						base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
						break;
				}
			}
		}
	}
}
