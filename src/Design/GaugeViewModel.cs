/*
 * Gives design-time support for gauge controls: it names the gauge's foreground resource, builds a
 * typed gauge view matching the bound numeric type, and adds configuration-pane commands. The
 * pointer overrides and start and end angle editors depend on one feature toggle, and the
 * save-style button depends on another. The static SaveStyleCommand routes to OnSaveStyle.
 * OnSaveStyle takes the first gauge in the selection, asks the user for a file and writes a merge
 * script of the gauge model to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.CommonModel;
using NationalInstruments.Composition;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Rendering;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Core.IO;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.MocCommon.Design;
using NationalInstruments.Restricted;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using Microsoft.Win32;
using NationalInstruments.PanelCommon.Design;

namespace NationalInstruments.Controls.Design
{
    using FeatureToggles = NationalInstruments.Restricted.FeatureToggles;
    /// <summary>
    /// Design-time commands specific to gauge-type controls.
    /// </summary>
    public class GaugeViewModel : RadialNumericPointerViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GaugeViewModel"/> class.
        /// </summary>
        /// <param name="model">The model for this view model.</param>
        public GaugeViewModel(Element model) : base(model)
        {
        }

        /// <summary>
        /// Gets a URI to a dictionary containing the foreground element(s).
        /// </summary>
        protected override ResourceUri ForegroundUri
        {
            get
            {
                // A new ResourceUri is built on each read, with the resource path anchored to the
                // GaugeViewModel type.
                return new ResourceUri(typeof(GaugeViewModel), "Resources/FrontPanel/NeutralGauge");
            }
        }

        /// <summary>
        /// Creates a new <see cref="Gauge{T}"/> instance.
        /// </summary>
        /// <param name="numericType">The type of gauge instance.</param>
        /// <returns>The created instance.</returns>
        protected override FrameworkElement CreateViewForType(Type numericType)
        {
            // The type code picks the concrete closed gauge class: typeof(int) gives
            // TypeCode.Int32 and so GaugeInt32. An enum type reports the code of its underlying
            // integer type, so an int-backed enum also yields GaugeInt32.
            switch (Type.GetTypeCode(numericType))
            {
                case TypeCode.Byte:
                    return new GaugeUInt8();
                case TypeCode.SByte:
                    return new GaugeInt8();
                case TypeCode.Int16:
                    return new GaugeInt16();
                case TypeCode.UInt16:
                    return new GaugeUInt16();
                case TypeCode.Int32:
                    return new GaugeInt32();
                case TypeCode.UInt32:
                    return new GaugeUInt32();
                case TypeCode.Int64:
                    return new GaugeInt64();
                case TypeCode.UInt64:
                    return new GaugeUInt64();
                case TypeCode.Single:
                    return new GaugeSingle();
                case TypeCode.Double:
                    return new GaugeDouble();
                default:
                    // Decimal, Char, Boolean, String and any non-primitive type reach this branch
                    // and throw.
                    throw new ArgumentException("Type must be a numeric type.");
            }
        }

        /// <inheritdoc/>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // The base content is added first, and the groups below are then added to the
            // configuration pane.
            base.CreateCommandContent(context);
            using (context.AddConfigurationPaneContent())
            {
                // When this toggle is off, neither the pointer override commands nor the angle
                // editors appear.
                if (FeatureToggles.ControlsDesignFeatureToggles.IsTransparentControlCommandsEnabled)
                {
                    RadialNumericPointerCommands.AddOverridablePointerCommands(context);

                    using (context.AddGroup(MocCommonCommands.ControlDesignCommand))
                    {
                        // Both angle editors share this range, so a start of -90.0 and an end of
                        // 270.0 can be entered, while 400.0 lies outside it.
                        var angleRange = Range.Create(-360.0, 360.0);
                        context.Add(RadialNumericPointerCommands.StartAngleCommand, new NumericTextBoxFactory(NITypes.Double, angleRange));
                        context.Add(RadialNumericPointerCommands.EndAngleCommand, new NumericTextBoxFactory(NITypes.Double, angleRange));
                    }
                }

                // This toggle is checked independently of the one above, so the save-style button
                // can appear without the angle editors.
                if (FeatureToggles.ControlsDesignFeatureToggles.IsSaveControlStyleEnabled)
                {
                    using (context.AddGroup(MocCommonCommands.ControlDesignCommand))
                    {
                        context.Add(SaveStyleCommand);
                    }
                }
            }
        }

        /// <summary>
        /// Runs when SaveStyleCommand executes. The selection may hold other view models; only the
        /// first GaugeViewModel is used. Nothing happens if there is none or if its model is not a
        /// GaugeModel.
        /// </summary>
        private static void OnSaveStyle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var gauge = selection.FirstOrDefault(v => v is GaugeViewModel) as GaugeViewModel;
            if (gauge != null && gauge.Model is GaugeModel model)
            {
                var dialog = new SaveFileDialog
                {
                    DefaultExt = ControlDesignCommandProvider.ControlStyleFileExtension,
                    Filter = ControlDesignCommandProvider.ControlStyleFileFilter
                };

                // ShowDialog returns a nullable bool, and only an explicit true leads to a write;
                // false or null leaves the file system untouched.
                bool? result = dialog.ShowDialog();

                if (result == true)
                {
                    var fileName = dialog.FileName;
                    // The single model is wrapped as a one-element sequence and scripted against
                    // the gauge's own Host.
                    var mergeScript = MergeScriptBuilder.Create(model.ToEnumerable(), gauge.Host).ToString();

                    // The text goes to the exact path chosen in the dialog.
                    LongPathFile.WriteAllText(fileName, mergeScript);
                }
            }
        }

        /// <summary>
        /// Save Style design time command.
        /// </summary>
        public static readonly ICommandEx SaveStyleCommand = new ShellSelectionRelayCommand(OnSaveStyle)
        {
            LabelTitle =  Controls.Design.Resources.LocalizedStrings.GaugeViewModel_SaveStyleCommandName,
            UniqueId = "NI.GaugeCommands.SaveStyleCommand",
            UIType = "button",
            Weight = .7,
           
        };
    }

}
