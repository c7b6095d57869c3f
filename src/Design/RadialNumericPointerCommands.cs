/*
 * Defines shell commands for the radial numeric pointer's configuration pane. Three theme brush
 * override commands cover the spindle, pointer background and pointer border colors. Two selection
 * commands read and write the start and end angles of each selected model's ScaleArc.
 * AddOverridablePointerCommands places the color commands in nested groups. The angle commands
 * treat the arc as a start angle plus a sweep, so the end angle is always derived as start plus
 * sweep. Each "Can" handler fills the command parameter with the selection's current value, and
 * each "Change" handler rebuilds the ArcSweep inside a transaction.
 */
using System.Collections.Generic;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Restricted.FeatureToggles;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Commands for RadialNumericPointerViewModel.
    /// </summary>
    public static class RadialNumericPointerCommands
    {
        /// <summary>
        /// Command for pointer state group.
        /// </summary>
        public static readonly ICommandEx PointerStateGroupCommand = new ShellRelayCommand
        {
            UniqueId = "NI.RadialNumericPointerCommands:PointerStateGroupCommand",
            LabelTitle = LocalizedStrings.RadialNumericPointerCommands_PointerStateGroupName,
            Weight = 0.9,
        };

        /// <summary>
        /// Command for configuring the pointer background
        /// </summary>
        public static readonly ThemeBrushOverrideCommand PointerBackgroundCommand = new ThemeBrushOverrideCommand(RadialNumericPointerModel.PointerBackgroundSymbol)
        {
            UniqueId = "NI.RadialNumericPointerCommands:PointerBackgroundCommand",
            LabelTitle = LocalizedStrings.RadialNumericPointerCommands_PointerBackgroundCommandName,
            Weight = 0.84,
        };

        /// <summary>
        /// Command for configuring the pointer border color
        /// </summary>
        public static readonly ThemeBrushOverrideCommand PointerBorderColorCommand = new ThemeBrushOverrideCommand(RadialNumericPointerModel.PointerBorderBrushSymbol)
        {
            UniqueId = "NI.RadialNumericPointerCommands:PointerBorderColorCommand",
            LabelTitle = LocalizedStrings.RadialNumericPointerCommands_PointerBorderColorCommandName,
            Weight = 0.85,
        };

        /// <summary>
        /// Command for configuring the spindle color
        /// </summary>
        public static readonly ThemeBrushOverrideCommand SpindleColorCommand = new ThemeBrushOverrideCommand(RadialNumericPointerModel.SpindleColorSymbol)
        {
            UniqueId = "NI.RadialNumericPointerCommands:SpindleColorCommand",
            LabelTitle = LocalizedStrings.RadialNumericPointerCommands_SpindleColorCommandName,
            Weight = 0.83,
        };
        
        /// <summary>
        /// Add the parts of NumericPointer that are agnostic of its linear or radial/circular config
        /// </summary>
        /// <param name="context">The context the commands are added to.</param>
        public static void AddOverridablePointerCommands(ICommandPresentationContext context)
        {
            // When the transparent-control feature toggle is off, this method adds nothing to the
            // context.
            if (ControlsDesignFeatureToggles.IsTransparentControlCommandsEnabled)
            {
                // Each AddGroup scope lasts until its using block disposes it. As a result, the
                // spindle color lands inside the content font subgroup, which sits inside the
                // visual style group.
                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                using (context.AddGroup(ContentFontSettingCommand.ContentFontSubgroupCommand))
                {
                    context.Add(SpindleColorCommand, ColorBoxFactory.ForConfigurationPane);

                    // Nesting this group inside the subgroup keeps the background and border
                    // colors together beneath the spindle color entry.
                    using (context.AddGroup(PointerStateGroupCommand))
                    {
                        context.Add(PointerBackgroundCommand, ColorBoxFactory.ForConfigurationPane);

                        context.Add(PointerBorderColorCommand, ColorBoxFactory.ForConfigurationPane);
                    }
                }
            }
        }

        /// <summary>
        /// Command for the radial pointer StartAngle property.
        /// </summary>
        public static readonly ICommandEx StartAngleCommand = new ShellSelectionRelayCommand(ChangeStartAngle, CanChangeStartAngle)
        {
            LabelTitle = LocalizedStrings.RadialNumericPointerCommands_StartAngleCommandName,
            PopupMenuParent = StartAngleCommand,
            UniqueId = "NI.RadialNumericPointerCommands:StartAngleFillCommand",
            Weight = 0.4
        };

        /// <summary>
        /// This handler always returns true, so the command stays enabled for any selection. Its
        /// real job is to seed the parameter with the value to display.
        /// </summary>
        private static bool CanChangeStartAngle(ICommandParameter parameter,  IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            if (parameter is ValueCommandParameter valueParameter)
            {
                // The selection's StartAngle comes back as a nullable double, and that result is
                // handed to the parameter unchanged.
                double? value = ShellCommandHelpers.GetSelectedValue(selection, (RadialNumericPointerModel model) => model.ScaleArc.StartAngle);
                valueParameter.Value = value;
            }
            return true;
        }

        private static void ChangeStartAngle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Only a ValueCommandParameter leads to an edit; any other parameter leaves the models
            // untouched.
            if (parameter is ValueCommandParameter valueParameter)
            {
                ((IEnumerable<RadialNumericPointerModel>)ShellCommandHelpers.GetSelectedModels<RadialNumericPointerModel>(selection)).TransactOnElements("Change start angle", (RadialNumericPointerModel model) => {
                    // The end angle stays fixed by setting the new sweep to the old end minus the
                    // new start. For example, start 30 and sweep 240 give an end of 270. A new
                    // start of 60 then gives sweep 270 - 60 = 210, and the end is still 270.
                    model.ScaleArc = new ArcSweep((double)valueParameter.Value, model.ScaleArc.StartAngle + model.ScaleArc.SweepAngle - (double)valueParameter.Value);
                });
            }
        }

        /// <summary>
        /// Command for the radial pointer EndAngle property.
        /// </summary>
        public static readonly ICommandEx EndAngleCommand = new ShellSelectionRelayCommand(ChangeEndAngle, CanChangeEndAngle)
        {
            LabelTitle = LocalizedStrings.RadialNumericPointerCommands_EndAngleCommandName,
            PopupMenuParent = EndAngleCommand,
            UniqueId = "NI.RadialNumericPointerCommands:EndAngleFillCommand",
            Weight = 0.5
        };

        /// <summary>
        /// Like CanChangeStartAngle, this always enables the command and only fills in the
        /// displayed value.
        /// </summary>
        private static bool CanChangeEndAngle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            if (parameter is ValueCommandParameter valueParameter)
            {
                // The end angle is not stored on the model, so it is derived here. For example,
                // start 30 plus sweep 240 shows 270.
                double? value = ShellCommandHelpers.GetSelectedValue(selection, (RadialNumericPointerModel model) => model.ScaleArc.SweepAngle + model.ScaleArc.StartAngle);
                valueParameter.Value = value;
            }
            return true;
        }

        private static void ChangeEndAngle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // All selected radial pointers are edited through TransactOnElements under the label
            // "Change end angle".
            if (parameter is ValueCommandParameter valueParameter)
            {
                ((IEnumerable<RadialNumericPointerModel>)ShellCommandHelpers.GetSelectedModels<RadialNumericPointerModel>(selection)).TransactOnElements("Change end angle", (RadialNumericPointerModel model) => {
                    // The start angle stays fixed and the sweep becomes the new end minus the
                    // start. For example, start 30 with a new end of 300 gives sweep 270. An end
                    // below the start produces a negative sweep.
                    model.ScaleArc = new ArcSweep(model.ScaleArc.StartAngle, (double)valueParameter.Value - model.ScaleArc.StartAngle);
                });
            }
        }
    }
}
