/*
 * Defines the configuration-pane commands that edit the selected picture controls: horizontal and
 * vertical scroll bar visibility, zoom factor and the erase-first flag. Each command pairs a
 * can-execute handler with an execute handler. The can-execute handler reads the current value
 * from the selection into the command parameter so the pane can show it, and always reports the
 * command as enabled. The execute handler reads the chosen value back and writes it to the
 * selected PictureControlModel instances through TransactOnElements under a descriptive label.
 * Both scroll bar commands share one choice parameter object, and the zoom choices are built once
 * and cached in a static field.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Composition;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Commands for the PictureControl.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline",
        Justification = "We use a static constructor to create commands")]
    public static class PictureControlCommands
    {
        #region ScrollBarVisibility

        /// <summary>
        /// Parameter representing the checkbox used with the ScrollBarVisibility Commands
        /// </summary>
        public static readonly ICommandParameter ScrollBarCommandParameter = new ChoiceCommandParameter
        {
            Choices = new[]
            {
                new ChoiceCommandParameterChoice(
                    ScrollBarVisibility.Hidden,
                    null,
                    LocalizedStrings.PictureControlCommands_ScrollBarVisibilityHiddenName),
                new ChoiceCommandParameterChoice(
                    ScrollBarVisibility.Auto,
                    null,
                    LocalizedStrings.PictureControlCommands_ScrollBarVisibilityAutoName),
            }
        };

        /// <summary>
        /// Command to change the horizontal visibility of the scroll bar
        /// </summary>
        public static readonly ICommandEx HorizontalScrollBarVisibilityCommand = new ShellCommandInstance(new ShellSelectionRelayCommand(HandleSetHorizontalScrollBarVisibility, HandleCanSetHorizontalScrollBarVisibility)
        {
            LabelTitle = LocalizedStrings.PictureControlCommands_HorizontalScrollBarVisibilityCommandName,
            UniqueId = "NI.PictureControlCommands:HorizontalScrollBarVisibilityCommand",
        }, ScrollBarCommandParameter);

        /// <summary>
        /// Applies the scroll bar choice picked in the pane to the selected models; the WPF
        /// ScrollBarVisibility held by the choice is converted to the source-model enum before it
        /// is assigned.
        /// </summary>
        private static void HandleSetHorizontalScrollBarVisibility(
            ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            ICompositionHost host,
            DocumentEditSite site)
        {
            // The parameter must be a ChoiceCommandParameter, because any other type makes the
            // as-cast yield null and the next line throw.
            var chosenParameter = parameter as ChoiceCommandParameter;
            var newVisibility = (ScrollBarVisibility)chosenParameter.Chosen;
            var models = selection.GetSelectedModels<Controls.SourceModel.PictureControlModel>();
            // The setter runs on each model returned by GetSelectedModels, and the string labels
            // the edit.
            models.TransactOnElements("Set Horizontal ScrollBar Visibility",
                model => model.HorizontalScrollBarVisibility = ScrollBarVisibilityHelper.GetSMScrollBarVisibility(newVisibility));
        }

        /// <summary>
        /// Always reports the command as enabled; its real work is writing the horizontal
        /// visibility of the selection into Chosen so the radio group marks the current setting.
        /// </summary>
        private static bool HandleCanSetHorizontalScrollBarVisibility(
            ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            ICompositionHost host,
            DocumentEditSite site)
        {
            var chosenParameter = parameter as ChoiceCommandParameter;
            chosenParameter.Chosen = selection.GetSelectedValue<Controls.SourceModel.PictureControlModel, SMScrollBarVisibility>(model =>
                {
                    return model.HorizontalScrollBarVisibility;
                });
            return true;
        }

        /// <summary>
        /// Command to change the vertical visibility of the scroll bar
        /// </summary>
        public static readonly ICommandEx VerticalScrollBarVisibilityCommand = new ShellCommandInstance(new ShellSelectionRelayCommand(HandleSetVerticalScrollBarVisibility, HandleCanSetVerticalScrollBarVisibility)
        {
            LabelTitle = LocalizedStrings.PictureControlCommands_VerticalScrollBarVisibilityCommandName,
            UniqueId = "NI.PictureControlCommands:VerticalScrollBarVisibilityCommand",
        }, ScrollBarCommandParameter);

        /// <summary>
        /// Vertical counterpart of the horizontal handler; because both commands hold the same
        /// ScrollBarCommandParameter object, Chosen holds whatever the handler that ran last wrote
        /// into it.
        /// </summary>
        private static void HandleSetVerticalScrollBarVisibility(
            ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            ICompositionHost host,
            DocumentEditSite site)
        {
            var chosenParameter = parameter as ChoiceCommandParameter;
            var newVisibility = (ScrollBarVisibility)chosenParameter.Chosen;
            var models = selection.GetSelectedModels<Controls.SourceModel.PictureControlModel>();
            models.TransactOnElements("Set Vertical ScrollBar Visibility",
                model => model.VerticalScrollBarVisibility = ScrollBarVisibilityHelper.GetSMScrollBarVisibility(newVisibility));
        }

        /// <summary>
        /// Writes the selection's vertical visibility into the shared parameter and, like its
        /// horizontal counterpart, always returns true.
        /// </summary>
        private static bool HandleCanSetVerticalScrollBarVisibility(
            ICommandParameter parameter,
            IEnumerable<IViewModel> selection,
            ICompositionHost host,
            DocumentEditSite site)
        {
            var chosenParameter = parameter as ChoiceCommandParameter;
            chosenParameter.Chosen = selection.GetSelectedValue<Controls.SourceModel.PictureControlModel, SMScrollBarVisibility>(model =>
            {
                return model.VerticalScrollBarVisibility;
            });
            return true;
        }

        #endregion ScrollBarVisibility

        #region ZoomFactor

        /// <summary>
        /// Cache for the zoom choices; it stays null until GetZoomValueChoices first runs, which
        /// happens while ZoomFactorCommandParameter is being initialized.
        /// </summary>
        private static IEnumerable<ChoiceCommandParameterChoice> _zoomValueChoices;

        /// <summary>
        /// Parameter representing the ZoomFactor commands of the PictureControl
        /// </summary>
        public static readonly ICommandParameter ZoomFactorCommandParameter = new ChoiceCommandParameter
        {
            Choices = GetZoomValueChoices()
        };

        /// <summary>
        /// Builds the zoom choice list on the first call and returns the same list on later calls.
        /// Each percentage becomes a choice whose value is the double itself and whose label is its
        /// current-culture text followed by a percent sign, so 25 shows as 25% and 1000 as 1000%.
        /// </summary>
        private static IEnumerable<ChoiceCommandParameterChoice> GetZoomValueChoices()
        {
            if (_zoomValueChoices == null)
            {
                var choices = new List<ChoiceCommandParameterChoice>();
                new List<double>
                {
                    // Zoom levels in percent, in ascending order from a quarter size up to ten
                    // times.
                    25, 33, 50, 67, 75, 100, 125, 150, 200, 250, 500, 750, 1000
                }.ForEach(zoomValue => choices.Add(new ChoiceCommandParameterChoice(
                    zoomValue,
                    null,
                    zoomValue.ToString(System.Globalization.CultureInfo.CurrentCulture) + "%")));
                // Once cached, every later call returns this same list instance instead of
                // building a new one.
                _zoomValueChoices = choices;
            }
            return _zoomValueChoices;
        }

        /// <summary>
        /// Command to zoom from PictureControl.
        /// </summary>
        public static readonly ICommandEx ZoomFactorCommand = new ShellCommandInstance(new ShellSelectionRelayCommand(SetZoomFactor, CanSetZoomFactor)
        {
            UniqueId = "NI.PictureControlCommands:ZoomFactorCommand",
            UIType = "comboBox",
            LabelTitle = LocalizedStrings.PictureControlCommands_ZoomFactorCommandName,
        }, ZoomFactorCommandParameter);

        /// <summary>
        /// Reports the zoom of the selected picture controls into Chosen; unlike the scroll bar
        /// handlers, it first narrows the selection to PictureControlViewModel instances.
        /// </summary>
        private static bool CanSetZoomFactor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var chosenParameter = parameter as ChoiceCommandParameter;
            chosenParameter.Chosen = selection.OfType<PictureControlViewModel>().GetSelectedValue<PictureControlModel, double>(model =>
                {
                    return model.ZoomFactor;
                }
                );
            return true;
        }

        /// <summary>
        /// Chosen must hold a boxed double, as every zoom choice does; any other boxed type makes
        /// the cast throw.
        /// </summary>
        private static void SetZoomFactor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var chosenParameter = parameter as ChoiceCommandParameter;
            var zoomValue = (double)chosenParameter.Chosen;
            selection.GetSelectedModels<PictureControlModel>().TransactOnElements("Set Zoom Factor", controlModel => controlModel.ZoomFactor = zoomValue);
        }

        #endregion ZoomFactor

        #region EraseFirst

        /// <summary>
        /// Command to set the EraseFirst property on the Picture Control.
        /// </summary>
        public static readonly ICommandEx EraseFirstCommand = new ShellSelectionRelayCommand(SetEraseFirst, CanSetEraseFirst)
        {
            UniqueId = "NI.PictureControlCommands:EraseFirstCommand",
            LabelTitle = LocalizedStrings.PictureControlCommands_EraseFirstCommandName,
            UIType = "checkBox",
        };

        /// <summary>
        /// Keeps the checkbox in step with the selection's EraseFirst value; the parameter must
        /// implement ICheckableCommandParameter, or the assignment throws.
        /// </summary>
        private static bool CanSetEraseFirst(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var checkParam = parameter as ICheckableCommandParameter;
            checkParam.IsChecked = selection.GetSelectedValue<PictureControlModel, bool>(model => { return model.EraseFirst; });
            return true;
        }

        /// <summary>
        /// Toggles EraseFirst across the whole selection from the models' current state, without
        /// reading the checkbox parameter.
        /// </summary>
        private static void SetEraseFirst(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var models = selection.GetSelectedModels<PictureControlModel>();
            // With no selected picture models, nothing is toggled and no transaction is started.
            if (models.Any())
            {
                var checkedState = models.GetCheckedState(model => { return model.EraseFirst; });
                // Only a definite true counts as checked: if the state is true, setChecked is true
                // and every model gets false; if the state is false or has no value, every model
                // gets true.
                var setChecked = (checkedState.HasValue && checkedState.Value);
                models.TransactOnElements("Set Erase First", model => model.EraseFirst = !setChecked);
            }
        }

        #endregion EraseFirst
    }
}
