/*
 * Design-time view model for the tank, a linear numeric pointer. It picks the tank view class that
 * matches the value's numeric type and points at the neutral tank foreground resource. When a
 * feature toggle is on, it also adds background and border color editors to the configuration
 * pane.
 */
using NationalInstruments.Controls;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.Restricted;
using NationalInstruments.SourceModel;
using NationalInstruments.PanelCommon.Design;
using System;
using System.Windows;
using NationalInstruments.Restricted.FeatureToggles;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// ViewModel for Tank.
    /// </summary>
    public class TankViewModel : LinearNumericPointerViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TankViewModel"/> class.
        /// </summary>
        /// <param name="model">Model element.</param>
        public TankViewModel(Element model)
            : base(model)
        {
        }

        /// <inheritdoc/> 
        protected override ResourceUri ForegroundUri
        {
            get
            {
                return new ResourceUri(typeof(TankViewModel), "Resources/FrontPanel/NeutralTank");
            }
        }

        /// <inheritdoc/>
        protected override FrameworkElement CreateViewForType(Type numericType)
        {
            // Dispatches on the type code, so typeof(int) gives TypeCode.Int32 and a TankInt32;
            // any type code outside the ten numeric ones listed, such as Decimal or Boolean,
            // reaches the default case and throws.
            switch (Type.GetTypeCode(numericType))
            {
                case TypeCode.Byte:
                    return new TankUInt8();
                case TypeCode.SByte:
                    return new TankInt8();
                case TypeCode.Int16:
                    return new TankInt16();
                case TypeCode.UInt16:
                    return new TankUInt16();
                case TypeCode.Int32:
                    return new TankInt32();
                case TypeCode.UInt32:
                    return new TankUInt32();
                case TypeCode.Int64:
                    return new TankInt64();
                case TypeCode.UInt64:
                    return new TankUInt64();
                case TypeCode.Single:
                    return new TankSingle();
                case TypeCode.Double:
                    return new TankDouble();
                default:
                    // Non-numeric types raise an error instead of falling back to a default view.
                    throw new ArgumentException("Type must be a numeric type.");
            }
        }

        /// <inheritdoc/>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // Base configuration content comes first; this override only appends to it.
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            {
                // Without the toggle, the tank adds nothing of its own to the pane.
                if (ControlsDesignFeatureToggles.IsTransparentControlCommandsEnabled)
                {
                    // The color boxes are nested in the content font subgroup inside the visual
                    // style group.
                    using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                    using (context.AddGroup(ContentFontSettingCommand.ContentFontSubgroupCommand))
                    {
                        // Background and border use overridable theme brush commands, shown as
                        // configuration-pane color boxes.
                        context.Add(NationalInstruments.PanelCommon.Design.OverridableColorCommands.BackgroundThemeBrushCommand, ColorBoxFactory.ForConfigurationPane);
                        context.Add(NationalInstruments.PanelCommon.Design.OverridableColorCommands.BorderThemeBrushCommand, ColorBoxFactory.ForConfigurationPane);
                    }
                }
            }
        }
    }
}
