using System;
using System.Xml.Linq;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Represents the XML definition of a Gauge control: a radial numeric pointer whose runtime
    /// control follows the numeric representation (GaugeDouble, GaugeInt32, ...).
    /// </summary>
    public class GaugeModel : RadialNumericPointerModel
    {
        private const string GaugeName = "Gauge";

        protected GaugeModel()
        {
        }

        public override XName XmlElementName => XName.Get(GaugeName, SourceModelConstants.ControlsNamespace);

        [XmlParserFactoryMethod(GaugeName, SourceModelConstants.ControlsNamespace)]
        public static GaugeModel Create(IElementCreateInfo info)
        {
            var model = new GaugeModel();
            model.Initialize(info);
            return model;
        }

        /// <summary>
        /// The proxy kind names the runtime gauge of the value type, for example
        /// "NationalInstruments.Controls.GaugeDouble".
        /// </summary>
        public override string ControlProxyKind => GetControlType(ValueType).FullName;

        public override XamlGenerationHelper XamlGenerationHelper => new GaugeXamlHelper(this);

        /// <summary>
        /// The runtime gauge of a numeric type. Any other type, such as complex, throws.
        /// </summary>
        private static Type GetControlType(NIType type)
        {
            switch (type.GetKind())
            {
                case NITypeKind.Int8:
                    return typeof(GaugeInt8);
                case NITypeKind.UInt8:
                    return typeof(GaugeUInt8);
                case NITypeKind.Int16:
                    return typeof(GaugeInt16);
                case NITypeKind.UInt16:
                    return typeof(GaugeUInt16);
                case NITypeKind.Int32:
                    return typeof(GaugeInt32);
                case NITypeKind.UInt32:
                    return typeof(GaugeUInt32);
                case NITypeKind.Int64:
                    return typeof(GaugeInt64);
                case NITypeKind.UInt64:
                    return typeof(GaugeUInt64);
                case NITypeKind.Single:
                    return typeof(GaugeSingle);
                case NITypeKind.Double:
                    return typeof(GaugeDouble);
                default:
                    throw new ArgumentException("Type must be a numeric type.");
            }
        }

        private sealed class GaugeXamlHelper : RadialNumericPointerXamlHelper
        {
            private readonly GaugeModel _model;

            public GaugeXamlHelper(GaugeModel model)
            {
                _model = model;
            }

            public override Type ControlType => GetControlType(_model.RepresentationType);
        }
    }
}
