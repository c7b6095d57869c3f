/*
 * Defines the fuel gauge element model, which adds two persisted properties, a warning-arc
 * percentage and a low-fuel brush, each stored under a property symbol. GetPropertyType reports
 * their CLR types, and a nested helper writes them as plain XAML attributes on a FuelGauge
 * control. Any other property falls through to the vehicle numeric base at each step. The XML
 * parser creates instances through Create, matched by element name and namespace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Represents the XML definition of a FuelGauge control: a vehicle numeric with a warning arc
    /// that covers the lowest part of its scale, drawn with the low fuel brush.
    /// </summary>
    public class FuelGaugeModel : VehicleNumericControlModel
    {
        private const string FuelGaugeName = "FuelGauge";

        /// <summary>
        /// These names both register the symbols below and serve as case labels in GetPropertyType
        /// and the XAML helper. They must be const to be case labels, and renaming one changes all
        /// of those uses together.
        /// </summary>
        public const string WarningArcPercentageName = "WarningArcPercentage";

        public const string LowFuelBrushName = "LowFuelBrush";

        /// <summary>
        /// When no immediate value is set, the getter returns 0.0.
        /// </summary>
        public static readonly PropertySymbol WarningArcPercentageSymbol =
            ExposePropertySymbol<FuelGaugeModel>(WarningArcPercentageName, 0.0);

        /// <summary>
        /// The default is null, and a brush serializer is given so the value can be persisted.
        /// </summary>
        public static readonly PropertySymbol LowFuelBrushSymbol =
            ExposePropertySymbol<FuelGaugeModel>(LowFuelBrushName, null, SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <summary>
        /// Protected, so instances come from Create, which also runs Initialize.
        /// </summary>
        protected FuelGaugeModel()
        {
        }

        public override XName XmlElementName => XName.Get(FuelGaugeName, SourceModelConstants.ControlsNamespace);

        /// <summary>
        /// The attribute's name and namespace match XmlElementName, so an element written by this
        /// model parses back through this method.
        /// </summary>
        [XmlParserFactoryMethod(FuelGaugeName, SourceModelConstants.ControlsNamespace)]
        public static FuelGaugeModel Create(IElementCreateInfo info)
        {
            var model = new FuelGaugeModel();
            model.Initialize(info);
            return model;
        }

        /// <summary>
        /// Returns an empty sequence, so no design parts are listed for this control.
        /// </summary>
        public override IEnumerable<PartInformation> ControlDesignParts => Enumerable.Empty<PartInformation>();

        /// <summary>
        /// Gets or sets the share of the scale, in percent, that the warning arc covers.
        /// </summary>
        public double WarningArcPercentage
        {
            get => ImmediateValueOrDefault<double>(WarningArcPercentageSymbol);
            set => SetOrReplaceImmediateValue(WarningArcPercentageSymbol, value);
        }

        /// <summary>
        /// Gets or sets the brush of the warning arc.
        /// </summary>
        public SMBrush LowFuelBrush
        {
            get => ImmediateValueOrDefault<SMBrush>(LowFuelBrushSymbol);
            set => SetOrReplaceImmediateValue(LowFuelBrushSymbol, value);
        }

        /// <summary>
        /// Maps the two names to their types; for example, WarningArcPercentage gives
        /// typeof(double). Every other name, including inherited properties, is resolved by the
        /// base.
        /// </summary>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case WarningArcPercentageName:
                    return typeof(double);
                case LowFuelBrushName:
                    return typeof(SMBrush);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <summary>
        /// Each read returns a new helper instance.
        /// </summary>
        public override XamlGenerationHelper XamlGenerationHelper => new FuelGaugeXamlHelper();

        private sealed class FuelGaugeXamlHelper : VehicleNumericControlXamlHelper
        {
            public override Type ControlType => typeof(FuelGauge);

            /// <summary>
            /// The two fuel gauge properties use the default attribute name. Every other property
            /// defers to the vehicle numeric helper, which may name it differently.
            /// </summary>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    case WarningArcPercentageName:
                    case LowFuelBrushName:
                        return DefaultAttributeName(propertyName);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }
        }
    }
}
