/*
 * Defines a tachometer control model on top of VehicleNumericControlModel with two extra stored
 * properties: a label that defaults to "RPM" and a warning arc threshold that defaults to 0.0.
 * Saved elements are rebuilt through Create, which constructs the model and then calls Initialize
 * with the parser's creation info. GetPropertyType and DefaultValue report the same types and
 * defaults as the two property symbols. For XAML output, a nested helper names Tachometer as the
 * control type and maps the two properties to attribute names, passing every other property to the
 * base helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.Controls.SourceModel
{
    public class TachometerModel : VehicleNumericControlModel
    {
        private const string TachometerName = "Tachometer";
        public const string WarningArcThresholdName = "WarningArcThreshold";
        public const string TachometerLabelName = "TachometerLabel";

        /// <summary>
        /// The constructor is protected, so code outside the class and its subclasses obtains
        /// instances through Create, which also calls Initialize.
        /// </summary>
        protected TachometerModel() { }

        #region General Properties
        /// <inheritdoc />
        public override XName XmlElementName
        {
            get
            {
                return XName.Get(TachometerName, "http://www.ni.com/Controls.LabVIEW.Design");
            }
        }

        /// <summary>
        /// The element name and namespace here match XmlElementName, so an element saved by this
        /// model is parsed back into a TachometerModel.
        /// </summary>
        [XmlParserFactoryMethod(TachometerName, "http://www.ni.com/Controls.LabVIEW.Design")]
        public static TachometerModel Create(IElementCreateInfo info)
        {
            var tachometer = new TachometerModel();
            tachometer.Initialize(info);
            return tachometer;
        }

        public override IEnumerable<PartInformation> ControlDesignParts
        {
            // An empty sequence is returned, so this control exposes no design parts.
            get { return Enumerable.Empty<PartInformation>(); }
        }

        #endregion
        /// <summary>
        /// The default "RPM" is repeated in DefaultValue; changing only one makes the two defaults
        /// disagree.
        /// </summary>
        public static readonly PropertySymbol TachometerLabelSymbol =
         ExposePropertySymbol<TachometerModel>(TachometerLabelName, "RPM");

        /// <summary>
        /// Gets or sets the label of the Tachometer.
        /// </summary>
        public object TachometerLabel
        {
            get { return ImmediateValueOrDefault<object>(TachometerLabelSymbol); }
            set { SetOrReplaceImmediateValue(TachometerLabelSymbol, value); }
        }

        /// <summary>
        /// Backing property symbol for <see cref="WarningArcThreshold"/>
        /// </summary>
        public static readonly PropertySymbol WarningArcThresholdSymbol =
            ExposePropertySymbol<TachometerModel>(WarningArcThresholdName, 0.0);

        /// <summary>
        /// Gets or sets the Threshold of WarningArc.
        /// </summary>
        public double WarningArcThreshold
        {
            get { return ImmediateValueOrDefault<double>(WarningArcThresholdSymbol); }
            set { SetOrReplaceImmediateValue(WarningArcThresholdSymbol, value); }
        }
        #region Type
        /// <summary>
        /// Only the two properties declared here are handled; any other name is passed to the base
        /// model.
        /// </summary>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case WarningArcThresholdName:
                    return typeof(double);
                case TachometerLabelName:
                    return typeof(object);
                default:
                    return base.GetPropertyType(identifier);
            }
        }
        #endregion
        #region Default Value
        /// <summary>
        /// Returns the same defaults as the symbols, 0.0 for the threshold and "RPM" for the label.
        /// </summary>
        public override object DefaultValue(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case WarningArcThresholdName:
                    return 0.0;
                case TachometerLabelName:
                    return "RPM";
                default:
                    return base.DefaultValue(identifier);
            }
        }
        #endregion

        public override XamlGenerationHelper XamlGenerationHelper
        {
            // A new helper is created on every read of this property.
            get { return new TachometerXamlHelper(); }
        }

        protected class TachometerXamlHelper : VehicleNumericControlModel.VehicleNumericControlXamlHelper
        {
            public TachometerXamlHelper()
            { }

            public override Type ControlType
            {
                get
                {
                    return typeof(Tachometer);
                }
            }

            /// <summary>
            /// A property named TachometerLabel is written under the unqualified attribute name
            /// Label, while WarningArcThreshold keeps its default attribute name.
            /// </summary>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    case WarningArcThresholdName:
                        return DefaultAttributeName(propertyName);
                    case TachometerLabelName:
                        return new NameWithNamespace("Label", String.Empty);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }
        }
    }
}
