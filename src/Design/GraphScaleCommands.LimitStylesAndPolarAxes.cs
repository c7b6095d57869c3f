/*
 * Designer command handlers for graph axes: the stroke style, stroke width, fill opacity and value
 * of range limits on Cartesian axes, the markers and fonts of intensity-graph color scales, and
 * the inversion, division count, format and major grid line color of axes. Most commands are a
 * pair. The Can- method reads the current value from the selection into the command parameter so
 * the UI can show it, then returns whether the command is enabled. The action method reads the
 * parameter and writes that value to every selected model inside one named transaction. Upper and
 * lower variants share one implementation, selected by the isUpperLimit flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Common.Internal;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Controls.SourceModel.Internal;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.Restricted;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.VI.DesignModel.Properties;

namespace NationalInstruments.Controls.Design
{
    public static partial class GraphScaleCommands
    {
        /// <summary>
        /// Gets the upper or lower range limit models of the selection and writes their stroke
        /// style into Chosen, with null passed as GetSelectedValue's first argument. The command is
        /// enabled only when every limit model is Enabled; because LINQ All returns true for an
        /// empty sequence, an empty selection also counts as enabled.
        /// </summary>
        private static bool CanSetAxisLimitStrokeStyleImplementation(ICommandParameter parameter, IEnumerable<IViewModel> selection, bool isUpperLimit)
        {
            var selectedRangeLimitModels = GetSelectedRangeLimitModels(selection, isUpperLimit);
            ((IChoiceCommandParameter)parameter).Chosen = selectedRangeLimitModels.GetSelectedValue(null, m => m.StrokeStyle);
            return selectedRangeLimitModels.All(m => m.Enabled);
        }

        /// <summary>
        /// This wrapper and the three below it pass true for the upper limit or false for the lower
        /// limit, and otherwise forward unchanged to the shared width implementation.
        /// </summary>
        private static void SetAxisUpperLimitStrokeWidth(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            SetAxisLimitStrokeWidthImplementation(parameter, selection, true);
        }

        private static bool CanSetAxisUpperLimitStrokeWidth(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            return CanSetAxisLimitStrokeWidthImplementation(parameter, selection, true);
        }

        private static void SetAxisLowerLimitStrokeWidth(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            SetAxisLimitStrokeWidthImplementation(parameter, selection, false);
        }

        private static bool CanSetAxisLowerLimitStrokeWidth(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            return CanSetAxisLimitStrokeWidthImplementation(parameter, selection, false);
        }

        private static void SetAxisLimitStrokeWidthImplementation(ICommandParameter parameter, IEnumerable<IViewModel> selection, bool isUpperLimit)
        {
            // Chosen is unboxed straight to double, so it must hold a boxed double; any other
            // boxed type throws InvalidCastException before any axis is touched.
            var m = ((IChoiceCommandParameter)parameter).Chosen;
            var strokeWidth = (double)m;
            var cartesianAxisModels = selection.GetSelectedModels<CartesianAxisModel>();
            // The width is read once before the transaction, so every selected Cartesian axis
            // receives the same value in a single undoable edit; the third argument to
            // GetRangeLimitModelFromAxisModel is true here and in every other write in this file.
            cartesianAxisModels.TransactOnElements("Change axis limit stroke width", axisModel =>
            {
                var rangeLimitModel = GetRangeLimitModelFromAxisModel(axisModel, isUpperLimit, true);
                rangeLimitModel.StrokeWidth = strokeWidth;
            });
        }

        /// <summary>
        /// Same pattern as the stroke style query, but it reports StrokeWidth into Chosen, which is
        /// the property the setter later reads back.
        /// </summary>
        private static bool CanSetAxisLimitStrokeWidthImplementation(ICommandParameter parameter, IEnumerable<IViewModel> selection, bool isUpperLimit)
        {
            var selectedRangeLimitModels = GetSelectedRangeLimitModels(selection, isUpperLimit);
            ((IChoiceCommandParameter)parameter).Chosen = selectedRangeLimitModels.GetSelectedValue(null, m => m.StrokeWidth);
            return selectedRangeLimitModels.All(m => m.Enabled);
        }

        /// <summary>
        /// Opacity commands follow the same upper and lower wrapper pattern. Their implementation
        /// exchanges percentage labels instead of raw numbers.
        /// </summary>
        private static void SetAxisUpperLimitOpacity(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            SetAxisLimitOpacityImplementation(parameter, selection, true);
        }

        private static bool CanSetAxisUpperLimitOpacity(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            return CanSetAxisLimitOpacityImplementation(parameter, selection, true);
        }

        private static void SetAxisLowerLimitOpacity(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            SetAxisLimitOpacityImplementation(parameter, selection, false);
        }

        private static bool CanSetAxisLowerLimitOpacity(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            return CanSetAxisLimitOpacityImplementation(parameter, selection, false);
        }

        private static void SetAxisLimitOpacityImplementation(ICommandParameter parameter, IEnumerable<IViewModel> selection, bool isUpperLimit)
        {
            // The setter reads Value from the concrete ChoiceCommandParameter and treats it as a
            // label string, while the query writes a label into Chosen through the interface.
            var choiceCommandParameter = (ChoiceCommandParameter)parameter;
            var opacity = choiceCommandParameter.Value.ToString();
            // The label is converted to a percentage, and dividing by 100 stores opacity as a
            // fraction of one, which is the scale the query below multiplies back out.
            var chosenOpacity = VisualModelCommands.ConvertFromLabelToPercentValue(opacity) / 100;
            var cartesianAxisModels = selection.GetSelectedModels<CartesianAxisModel>();
            cartesianAxisModels.TransactOnElements("Change axis limit fill opacity", axisModel =>
            {
                var rangeLimitModel = GetRangeLimitModelFromAxisModel(axisModel, isUpperLimit, true);
                rangeLimitModel.Opacity = chosenOpacity;
            });
        }

        private static bool CanSetAxisLimitOpacityImplementation(ICommandParameter parameter, IEnumerable<IViewModel> selection, bool isUpperLimit)
        {
            var selectedRangeLimitModels = GetSelectedRangeLimitModels(selection, isUpperLimit);
            ((IChoiceCommandParameter)parameter).Chosen = selectedRangeLimitModels.GetSelectedValueClass(m => VisualModelCommands.ConvertFromPercentValueToLabel((m.Opacity) * 100));
            return selectedRangeLimitModels.All(m => m.Enabled);
        }

        /// <summary>
        /// Value commands repeat the upper and lower wrapper pattern, but they carry a numeric
        /// ValueCommandParameter instead of a choice.
        /// </summary>
        private static void SetAxisUpperLimitValue(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            SetAxisLimitValueImplementation(parameter, selection, true);
        }

        private static bool CanSetAxisUpperLimitValue(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            return CanSetAxisLimitValueImplementation(parameter, selection, true);
        }

        private static void SetAxisLowerLimitValue(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            SetAxisLimitValueImplementation(parameter, selection, false);
        }

        private static bool CanSetAxisLowerLimitValue(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            return CanSetAxisLimitValueImplementation(parameter, selection, false);
        }

        private static void SetAxisLimitValueImplementation(ICommandParameter parameter, IEnumerable<IViewModel> selection, bool isUpperLimit)
        {
            var valueCommandParameter = (ValueCommandParameter)parameter;
            // Value is unboxed to double, so the parameter must hold a boxed double. The number is
            // applied unchanged as the limit's position on every selected Cartesian axis.
            var chosenValue = (double)valueCommandParameter.Value;
            var cartesianAxisModels = selection.GetSelectedModels<CartesianAxisModel>();
            cartesianAxisModels.TransactOnElements("Change axis limit value", axisModel =>
            {
                var rangeLimitModel = GetRangeLimitModelFromAxisModel(axisModel, isUpperLimit, true);
                rangeLimitModel.Value = chosenValue;
            });
        }

        private static bool CanSetAxisLimitValueImplementation(ICommandParameter parameter, IEnumerable<IViewModel> selection, bool isUpperLimit)
        {
            var selectedRangeLimitModels = GetSelectedRangeLimitModels(selection, isUpperLimit);
            ((ValueCommandParameter)parameter).Value = selectedRangeLimitModels.GetSelectedValue(null, m => m.Value);
            return selectedRangeLimitModels.All(m => m.Enabled);
        }

        private static void ApplyMarkerTheme(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // The parameter's payload must be an SMLinearGradientBrush, or the cast throws.
            var theme = (SMLinearGradientBrush)parameter.Parameter;
            // Only the first selected item is used. It must be a ColorScaleViewModel: First throws
            // on an empty selection, and Cast throws if the first item is another type.
            var colorScaleViewModel = selection.Cast<ColorScaleViewModel>().First();
            var newColorScaleModel = (ColorScaleModel)colorScaleViewModel.Element;

            // The brush is assigned to the existing element object, not a copy, and no
            // TransactOnElements call is made. The view model and the model are then passed to
            // InitializeProxiedObject.
            newColorScaleModel.Markers = theme;
            UIViewModelHelpers.InitializeProxiedObject(colorScaleViewModel, newColorScaleModel);
        }

        private static IEnumerable<ColorScaleModel> GetColorScaleModels(IEnumerable<IViewModel> selection)
        {
            // Keeps only view models whose Model is an IntensityGraphModel with a non-null
            // ColorScale, so other controls in a mixed selection are skipped. The query is lazy
            // and runs again on each enumeration.
            return selection.Select(viewModel => (viewModel.Model as IntensityGraphModel)?.ColorScale).WhereNotNull();
        }

        /// <summary>
        /// All six color-scale font commands delegate to ContentFontSettingCommand with the
        /// filtered color-scale models and pass true as the last argument. The query and the action
        /// therefore see the same set of models.
        /// </summary>
        private static bool CanSetColorScaleFontSize(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var colorScaleModels = GetColorScaleModels(selection);
            return ContentFontSettingCommand.CanSetFontSizeOnUIComponentModels(parameter, colorScaleModels, true);
        }

        private static void SetColorScaleFontSize(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var colorScaleModels = GetColorScaleModels(selection);
            ContentFontSettingCommand.SetFontSizeOnUIComponentModels(parameter, colorScaleModels, true);
        }

        private static bool CanSetColorScaleFontFamily(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var colorScaleModels = GetColorScaleModels(selection);
            return ContentFontSettingCommand.CanSetFontFamilyOnUIComponentModels(parameter, colorScaleModels, true);
        }

        private static void SetColorScaleFontFamily(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var colorScaleModels = GetColorScaleModels(selection);
            ContentFontSettingCommand.SetFontFamilyOnUIComponentModels(parameter, colorScaleModels, true);
        }

        private static bool CanSetColorScaleFontStyle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var colorScaleModels = GetColorScaleModels(selection);
            return ContentFontSettingCommand.CanSetFontStyleOnUIComponentModels(parameter, colorScaleModels, true);
        }

        private static void SetColorScaleFontStyle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var colorScaleModels = GetColorScaleModels(selection);
            ContentFontSettingCommand.SetFontStyleOnUIComponentModels(parameter, colorScaleModels, true);
        }

        private static bool CanInvertPolarAngularScale(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Combines IsInverted across the selected polar angular axes for the check mark. The
            // label title is set on every query, and the method returns true, so the command is
            // always enabled.
            var isInverted = selection.GetSelectedValue((PolarAngularAxisModel m) => m.ScaleKind.IsInverted);
            parameter.LabelTitle = LocalizedStrings.GraphCommands_PolarAngularInvertScaleName;
            ((CheckableCommandParameter)parameter).IsChecked = isInverted;

            return true;
        }

        private static void InvertPolarAngularScale(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // Only the selected polar angular axes are changed inside the transaction.
            var polarAngularAxisModels = selection.GetSelectedModels<PolarAngularAxisModel>();
            // A null IsChecked becomes false, so an indeterminate state removes inversion rather
            // than adding it.
            var isInverted = ((CheckableCommandParameter)parameter).IsChecked.GetValueOrDefault();

            // Each element is cast to PolarAngularAxisModel inside the lambda because
            // TransactOnElements hands the lambda its element type.
            polarAngularAxisModels.TransactOnElements("invert/un-invert scale on Polar Angular axis", m => ChangeScaleKindWhenInvertScale((PolarAngularAxisModel)m, isInverted));
        }

        /// <summary>
        /// Builds a new custom scale kind from the current range minimum, range maximum and tick
        /// symbol, changing only the inversion flag. The new object replaces ScaleKind instead of
        /// editing it in place.
        /// </summary>
        private static void ChangeScaleKindWhenInvertScale(PolarAngularAxisModel model, bool isInverted)
        {
            var scaleKind = model.ScaleKind;
            model.ScaleKind = AngularScaleKind.CreateCustomScaleKind(scaleKind.Range.Minimum, scaleKind.Range.Maximum, scaleKind.TickSymbol, isInverted);
        }

        /// <summary>
        /// The mode is CreateCountMode(1 + count), so the menu values 4, 8 and 12 become counts of
        /// 5, 9 and 13. The mode is applied to every selected AxisModel, not only to polar angular
        /// ones. Writes pass true to GetMajorDivisionsFromAxisModel.
        /// </summary>
        private static void SetAxisDivisionsMode(IEnumerable<IViewModel> selection, int count)
        {
            var axisModels = selection.GetSelectedModels<AxisModel>();
            axisModels.TransactOnElements("modify scale division mode", axisModel =>
            {
                var majorDivisionsModel = GetMajorDivisionsFromAxisModel(axisModel, true);
                majorDivisionsModel.Mode = RangeDivisionsMode.CreateCountMode(1 + count);
            });
        }

        /// <summary>
        /// Returns false when TryGetSelectedAxis finds no axis. Otherwise it rebuilds the mode with
        /// the same 1 + count rule and compares it by Equals, so the check mark agrees with what
        /// SetAxisDivisionsMode writes; this read passes false to GetMajorDivisionsFromAxisModel.
        /// </summary>
        private static bool CheckAxisDivisionsModeMatches(IEnumerable<IViewModel> selection, int count)
        {
            AxisModel axisModel;
            if (!TryGetSelectedAxis(selection, out axisModel))
            {
                return false;
            }

            var mode = RangeDivisionsMode.CreateCountMode(1 + count);
            var majorDivisionsModel = GetMajorDivisionsFromAxisModel(axisModel, false);
            return mode.Equals(majorDivisionsModel.Mode);
        }

        /// <summary>
        /// Checked when the selected axis has a count mode of 5, which matches what the paired
        /// setter writes. The command is always enabled; the 8 and 12 variants below follow the
        /// same pattern.
        /// </summary>
        private static bool CanSetPolarAngularAxisDivisions4(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            ((ICheckableCommandParameter)parameter).IsChecked = CheckAxisDivisionsModeMatches(selection, 4);
            return true;
        }

        private static void SetPolarAngularAxisDivisions4(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            SetAxisDivisionsMode(selection, 4);
        }

        private static bool CanSetPolarAngularAxisDivisions8(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            ((ICheckableCommandParameter)parameter).IsChecked = CheckAxisDivisionsModeMatches(selection, 8);
            return true;
        }

        private static void SetPolarAngularAxisDivisions8(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            SetAxisDivisionsMode(selection, 8);
        }

        private static bool CanSetPolarAngularAxisDivisions12(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            ((ICheckableCommandParameter)parameter).IsChecked = CheckAxisDivisionsModeMatches(selection, 12);
            return true;
        }

        private static void SetPolarAngularAxisDivisions12(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            SetAxisDivisionsMode(selection, 12);
        }

        private static bool CanChangeAngularAxisFormat(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // A command without an AngularScaleKind payload is disabled. The method returns before
            // the casts below could throw.
            if (parameter.Parameter == null)
            {
                return false;
            }

            var scaleKind = (AngularScaleKind)parameter.Parameter;
            // The selected axis is cast to PolarAngularAxisModel, so this query expects a polar
            // angular axis to be selected.
            var selectedScaleKind = ((PolarAngularAxisModel)GetSelectedAxis(selection)).ScaleKind;

            // Only range and tick symbol are compared, and inversion is ignored. An inverted axis
            // therefore still shows its format as checked, which matches how
            // ChangeScaleKindAndMaintainIsInverted applies formats.
            var isChecked = selectedScaleKind.Range == scaleKind.Range && selectedScaleKind.TickSymbol == scaleKind.TickSymbol;
            ((ICheckableCommandParameter)parameter).IsChecked = isChecked;

            return true;
        }

        private static void ChangeAngularAxisFormat(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // The payload is cast without a null check; the matching query disables the command
            // when the payload is null.
            var scaleKind = (AngularScaleKind)parameter.Parameter;
            var polarAngularAxisModels = selection.GetSelectedModels<PolarAngularAxisModel>();
            polarAngularAxisModels.TransactOnElements(
                "modify angular axis format",
                model => ChangeScaleKindAndMaintainIsInverted(model, scaleKind));
        }

        /// <summary>
        /// If the axis is inverted, a custom kind is built from the new format's range and tick
        /// symbol with inversion set to true. Otherwise the given scale kind object is assigned as
        /// it is, so the current inversion state survives a format change.
        /// </summary>
        private static void ChangeScaleKindAndMaintainIsInverted(PolarAngularAxisModel model, AngularScaleKind scaleKind)
        {
            model.ScaleKind = model.ScaleKind.IsInverted ?
                AngularScaleKind.CreateCustomScaleKind(scaleKind.Range.Minimum, scaleKind.Range.Maximum, scaleKind.TickSymbol, isInverted: true) :
                scaleKind;
        }

        private static bool CanSetMajorGridLinesColor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            // An axis with no MajorGridLines reports the default value from
            // GridLinesModel.ColorSymbol's metadata instead of null, so it takes part in the
            // combined color like any other axis.
            var color = selection.GetSelectedValue(
                (AxisModel m) => m.MajorGridLines == null ? (SMColor)GridLinesModel.ColorSymbol.DefaultMetadata.DefaultValue : m.MajorGridLines.Color);

            ((ColorCommandParameter)parameter).Value = color.HasValue ? new SMSolidColorBrush(color.Value) : null;

            return true;
        }
    }
}
