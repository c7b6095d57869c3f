using System;
using System.Windows;
using NationalInstruments.Compiler;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model for <see cref="Meter"/>
    /// </summary>
    public class MeterViewModel : RadialNumericPointerViewModel
    {
        /// <summary>
        /// Creates a new instance of <see cref="MeterViewModel"/>
        /// </summary>
        public MeterViewModel(Element model) : base(model)
        {
        }

        /// <summary>
        /// Static Resource URI of the large Foreground Image
        /// </summary>
        protected override ResourceUri ForegroundUri => new ResourceUri(typeof(MeterViewModel), "Resources/FrontPanel/NeutralMeter");

        /// <summary>
        /// Gets the aspect ratio behavior of the meter
        /// </summary>
        public override AspectRatioBehavior AspectRatioBehavior => AspectRatioBehavior.Unlocked;

        /// <summary>
        /// Creates the Meter view
        /// </summary>
        protected override FrameworkElement CreateViewForType(Type numericType)
        {
            // Each supported numeric type has its own concrete meter class.
            switch (Type.GetTypeCode(numericType))
            {
                case TypeCode.Byte:
                    return new MeterUInt8();
                case TypeCode.SByte:
                    return new MeterInt8();
                case TypeCode.Int16:
                    return new MeterInt16();
                case TypeCode.UInt16:
                    return new MeterUInt16();
                case TypeCode.Int32:
                    return new MeterInt32();
                case TypeCode.UInt32:
                    return new MeterUInt32();
                case TypeCode.Int64:
                    return new MeterInt64();
                case TypeCode.UInt64:
                    return new MeterUInt64();
                case TypeCode.Single:
                    return new MeterSingle();
                case TypeCode.Double:
                    return new MeterDouble();
                default:
                    // Any other type, for example Decimal, Char or Boolean, throws
                    // ArgumentException.
                    throw new ArgumentException("Type must be a numeric type.");
            }
        }

        /// <summary>
        /// Called when creating the design time configuration panel content for the view model.
        /// </summary>
        /// <param name="context">The command presentation context to use when adding content.</param>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);
            using (context.AddConfigurationPaneContent())
            {
                // The pointer commands are placed inside the configuration pane, after the base
                // content.
                RadialNumericPointerCommands.AddOverridablePointerCommands(context);
            }
        }
        
        /// <summary>
        /// Get <see cref="ResizeAdornerOptions"/>
        /// </summary>
        /// <param name="softSelect">Whether or not this item is soft selected</param>
        public override ResizeAdornerOptions GetResizeAdornerOptions(bool softSelect)
        {
            var resizeAdornerOptions = base.GetResizeAdornerOptions(softSelect);
            // The base helper is replaced so that resizing keeps height = width / 2 + lip. For
            // that reason the aspect ratio is reported as Unlocked rather than fixed at one ratio.
            resizeAdornerOptions.ResizeAdornerHelper = new MeterResizeAdornerHelper(EditControl, this);
            return resizeAdornerOptions;
        }
    }
}
