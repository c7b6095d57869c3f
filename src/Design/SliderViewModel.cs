/*
 * Makes the slider for the model's value type when CreateView asks for one, and adds a Show
 * Tooltip check box to the configuration pane's Behavior group after the pointer's inherited
 * commands. The switch goes by the type code, so it must keep one case for every numeric code that
 * CreateView's value type can have.
 */
using System;
using System.Windows;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The view model of a <see cref="SliderModel"/>: the view is the slider for the model's value
    /// type.
    /// </summary>
    public class SliderViewModel : LinearNumericPointerViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SliderViewModel"/> class.
        /// </summary>
        /// <param name="model">The slider model.</param>
        public SliderViewModel(Element model)
            : base(model)
        {
        }

        /// <inheritdoc />
        protected override ResourceUri ForegroundUri => new ResourceUri(typeof(SliderViewModel), "Resources/FrontPanel/NeutralSlider");

        /// <inheritdoc />
        protected override FrameworkElement CreateViewForType(Type numericType)
        {
            // An enum maps to the slider of its underlying type.
            switch (Type.GetTypeCode(numericType))
            {
                // Byte is unsigned and SByte signed, so Byte maps to the UInt8 slider and SByte to
                // the Int8 slider.
                case TypeCode.Byte:
                    return new SliderUInt8();
                case TypeCode.SByte:
                    return new SliderInt8();
                case TypeCode.Int16:
                    return new SliderInt16();
                case TypeCode.UInt16:
                    return new SliderUInt16();
                case TypeCode.Int32:
                    return new SliderInt32();
                case TypeCode.UInt32:
                    return new SliderUInt32();
                case TypeCode.Int64:
                    return new SliderInt64();
                case TypeCode.UInt64:
                    return new SliderUInt64();
                case TypeCode.Single:
                    return new SliderSingle();
                case TypeCode.Double:
                    return new SliderDouble();
                // Decimal, Char, Boolean, DateTime, String and Object codes land here; CreateView
                // passes double when the model is not a numeric control model.
                default:
                    throw new ArgumentException("Type must be a numeric type.");
            }
        }

        /// <inheritdoc />
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // The base adds its commands first, so the slider's own commands come after them.
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            {
                // The group is opened inside the pane scope and disposed before it, so the check
                // box lands in that pane's Behavior group.
                using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
                {
                    context.Add(SliderCommands.ShowTooltipCommand, CheckBoxFactory.ForConfigurationPane);
                }
            }
        }
    }
}
