using System;
using System.Windows;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The view model of a <see cref="KnobModel"/>: the view is the knob for the model's value type.
    /// </summary>
    public class KnobViewModel : RadialNumericPointerViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KnobViewModel"/> class.
        /// </summary>
        /// <param name="model">The knob model.</param>
        public KnobViewModel(Element model)
            : base(model)
        {
        }

        /// <inheritdoc />
        protected override ResourceUri ForegroundUri => new ResourceUri(typeof(KnobViewModel), "Resources/FrontPanel/NeutralKnob");

        /// <inheritdoc />
        protected override FrameworkElement CreateViewForType(Type numericType)
        {
            // An enum maps to the knob of its underlying type.
            switch (Type.GetTypeCode(numericType))
            {
                case TypeCode.Byte:
                    return new KnobUInt8();
                case TypeCode.SByte:
                    return new KnobInt8();
                case TypeCode.Int16:
                    return new KnobInt16();
                case TypeCode.UInt16:
                    return new KnobUInt16();
                case TypeCode.Int32:
                    return new KnobInt32();
                case TypeCode.UInt32:
                    return new KnobUInt32();
                case TypeCode.Int64:
                    return new KnobInt64();
                case TypeCode.UInt64:
                    return new KnobUInt64();
                case TypeCode.Single:
                    return new KnobSingle();
                case TypeCode.Double:
                    return new KnobDouble();
                default:
                    throw new ArgumentException("Type must be a numeric type.");
            }
        }
    }
}
