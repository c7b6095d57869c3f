using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.MocCommon.Design;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.Shell;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Editor commands of the data grid's selected column: its header (name and type), whether it is
    /// read-only, the data type of its cell control, the status indicator's text, and the shared
    /// format and font content of its cells. The selection is the data grid; the column commands
    /// are rebound to the selected column (or its cell control) through
    /// <see cref="DataGridCommandHelpers"/>, and each change runs in one transaction.
    /// </summary>
    public static class DataGridCommands
    {
        #region Column header

        /// <summary>
        /// The group of the column's header in the configuration pane: its name and its type.
        /// </summary>
        public static readonly ICommandEx ColumnHeaderGroupCommand = new ShellRelayCommand
        {
            UniqueId = "NI.DataGridCommands:ColumnHeaderGroupCommand",
            LabelTitle = LocalizedStrings.DataGridColumnsEditControl_Header
        };

        /// <summary>
        /// Shows the header of the selected column (as the label of its parameter).
        /// </summary>
        public static readonly ICommandEx ColumnNameCommand = new ShellSelectionRelayCommand(HandleNoop, CanShowColumnName)
        {
            LabelTitle = LocalizedStrings.DataGridCommands_ColumnNameCommandName,
            UniqueId = "NI.DataGridCommands:ColumnNameCommand"
        };

        /// <summary>
        /// Shows the type of the selected column, named as the grid's column types name it (as the
        /// label of its parameter).
        /// </summary>
        public static readonly ICommandEx ColumnTypeCommand = new ShellSelectionRelayCommand(HandleNoop, CanShowColumnType)
        {
            LabelTitle = LocalizedStrings.DataGridCommands_ColumnTypeCommandName,
            UniqueId = "NI.DataGridCommands:ColumnTypeCommand"
        };

        #endregion

        #region Column behavior

        /// <summary>
        /// Sets whether the selected columns are read-only. It acts on columns, so it is added
        /// through <see cref="DataGridCommandHelpers.AddColumnCommand(ICommandPresentationContext, ISelectionCommand, ICommandVisualFactory)"/>.
        /// </summary>
        public static readonly ISelectionCommand ColumnIsReadOnlyCommand = new ShellSelectionRelayCommand(SetColumnIsReadOnly, CanSetColumnIsReadOnly)
        {
            LabelTitle = LocalizedStrings.DataGridCommands_ColumnIsReadOnlyCommandName,
            UIType = "checkBox",
            UniqueId = "NI.DataGridCommands:ColumnIsReadOnlyCommand"
        };

        /// <summary>
        /// Sets whether the status indicators of the selected columns show their text. It acts on
        /// columns, so it is added through <see cref="DataGridCommandHelpers.AddColumnCommand(ICommandPresentationContext, ISelectionCommand, ICommandVisualFactory)"/>.
        /// </summary>
        public static readonly ISelectionCommand DisplayStatusIndicatorTextCommand = new ShellSelectionRelayCommand(SetDisplayStatusIndicatorText, CanSetDisplayStatusIndicatorText)
        {
            LabelTitle = LocalizedStrings.StatusIndicatorCommands_DisplayStatusTextCommandName,
            UIType = "checkBox",
            UniqueId = "NI.DataGridCommands:DisplayStatusIndicatorTextCommand"
        };

        /// <summary>
        /// The values of the selected column's status indicator; its visual edits them. Enabled
        /// while the selected column shows a status indicator.
        /// </summary>
        public static readonly ICommandEx StatusIndicatorValuesCommand = new ShellSelectionRelayCommand(HandleNoop, CanEditColumnElement<StatusIndicatorModel>)
        {
            LabelTitle = LocalizedStrings.DataGridCommands_ColumnType_StatusIndicator,
            UniqueId = "NI.DataGridCommands:StatusIndicatorValuesCommand"
        };

        #endregion

        #region Data types

        /// <summary>
        /// The type picker of a numeric text box column. Enabled while the selected column shows a
        /// numeric text box.
        /// </summary>
        public static readonly ICommandEx NumericTextBoxDataTypeCommand = new DataTypeCommand(CanSetColumnDataType<NumericTextBoxModel>)
        {
            UniqueId = "NI.DataGridCommands:NumericTextBoxDataTypeCommand"
        };

        /// <summary>
        /// The type picker of an enum selector column. Enabled while the selected column shows an
        /// enum selector.
        /// </summary>
        public static readonly ICommandEx EnumSelectorDataTypeCommand = new DataTypeCommand(CanSetColumnDataType<EnumSelectorModel>)
        {
            UniqueId = "NI.DataGridCommands:EnumSelectorDataTypeCommand"
        };

        /// <summary>
        /// The type picker of a ring selector column. Enabled while the selected column shows a
        /// ring selector.
        /// </summary>
        public static readonly ICommandEx RingSelectorDataTypeCommand = new DataTypeCommand(CanSetColumnDataType<RingSelectorModel>)
        {
            UniqueId = "NI.DataGridCommands:RingSelectorDataTypeCommand"
        };

        #endregion

        #region Fonts

        private static readonly ISelectionCommand ColumnFontFamilyCommand = new ShellSelectionRelayCommand(SetColumnFontFamily, CanSetColumnFont)
        {
            LabelTitle = LocalizedStrings.DataGridCommands_DataGridStringColumnFontCommandName,
            UIType = "textBox",
            UniqueId = "NI.DataGridCommands:ColumnFontFamilyCommand"
        };

        private static readonly ISelectionCommand ColumnFontSizeCommand = new ShellSelectionRelayCommand(SetColumnFontSize, CanSetColumnFont)
        {
            UIType = "textBox",
            UniqueId = "NI.DataGridCommands:ColumnFontSizeCommand"
        };

        /// <summary>
        /// One check box command per font style that a column may offer, in the order shown.
        /// </summary>
        private static readonly IReadOnlyList<KeyValuePair<SMFontStyles, ISelectionCommand>> ColumnFontStyleCommands = new[]
        {
            ColumnFontStyleCommand(SMFontStyles.Bold),
            ColumnFontStyleCommand(SMFontStyles.Italic),
            ColumnFontStyleCommand(SMFontStyles.Underline),
            ColumnFontStyleCommand(SMFontStyles.Strikeout)
        };

        #endregion

        #region Shared column content

        /// <summary>
        /// Adds the display format of the selected column's numeric control.
        /// </summary>
        /// <param name="context">Command presentation context to add to.</param>
        public static void AddDisplayFormatContent(ICommandPresentationContext context)
        {
            DataGridCommandHelpers.AddColumnElementCommand(context, LiteralCommands.SetDisplayFormatCommand, new ChoiceComboBoxFactory { CreateLabel = false });
        }

        /// <summary>
        /// Adds the display digits (count and type, side by side) of the selected column's numeric control.
        /// </summary>
        /// <param name="context">Command presentation context to add to.</param>
        public static void AddDisplayDigitsContent(ICommandPresentationContext context)
        {
            using (context.AddGroup(
                DataGridCommandHelpers.GetCommandForColumnElement(LiteralCommands.SetDisplayDigitsCommand),
                new TwoProportionalWidthControlsLayoutFactory { CreateLabel = false }))
            {
                DataGridCommandHelpers.AddColumnElementCommand(context, LiteralCommands.SetDigitCountCommand,
                    new NumericTextBoxFactory(NITypes.Int32) { CreateLabel = false, UseDynamicRange = true });
                DataGridCommandHelpers.AddColumnElementCommand(context, LiteralCommands.SetDigitTypeCommand,
                    new ChoiceComboBoxFactory
                    {
                        CreateLabel = false,
                        Margin = new SMThickness(5, 0, 0, 0)
                    });
            }
        }

        /// <summary>
        /// Adds the unit annotation of the selected column's numeric text box.
        /// </summary>
        /// <param name="context">Command presentation context to add to.</param>
        public static void AddUnitAnnotationContent(ICommandPresentationContext context)
        {
            DataGridCommandHelpers.AddColumnElementCommand(context, UnitAnnotationCommand, new TextBoxFactory());
        }

        /// <summary>
        /// Adds the font of the selected column's cells: family, size and a check box for each of
        /// <paramref name="fontStyles"/> (none for <see cref="SMFontStyles.None"/>).
        /// </summary>
        /// <param name="context">Command presentation context to add to.</param>
        /// <param name="fontStyles">The font styles the column offers.</param>
        public static void AddFontCommands(ICommandPresentationContext context, SMFontStyles fontStyles)
        {
            using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
            {
                using (context.AddGroup(ContentFontSettingCommand.ContentFontSubgroupCommand))
                {
                    DataGridCommandHelpers.AddColumnCommand(context, ColumnFontFamilyCommand, new TextBoxFactory());
                    DataGridCommandHelpers.AddColumnCommand(context, ColumnFontSizeCommand, new NumericTextBoxFactory(NITypes.Double, Range.Create(1.0, double.MaxValue)));
                    foreach (var styleCommand in ColumnFontStyleCommands.Where(pair => (fontStyles & pair.Key) == pair.Key))
                    {
                        DataGridCommandHelpers.AddColumnCommand(context, styleCommand.Value, CheckBoxFactory.ForConfigurationPane);
                    }
                }
            }
        }

        #endregion

        #region Command handlers

        private static readonly PropertySymbolCommand UnitAnnotationCommand = new PropertySymbolCommand(NumericTextBoxModel.UnitAnnotationSymbol, UIModelPropertySymbolDataModel.GetCreator())
        {
            UIType = "textBox",
            UniqueId = "NI.DataGridCommands:UnitAnnotationCommand"
        };

        private static void HandleNoop(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
        }

        /// <summary>
        /// The model of the column selected in the first data grid of the selection; null when none is.
        /// </summary>
        private static LVDataGridColumnModel GetSelectedColumn(IEnumerable<IViewModel> selection) =>
            selection.OfType<LVDataGridViewModelBase>().FirstOrDefault()?.SelectedColumn;

        private static bool CanShowColumnName(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var column = GetSelectedColumn(selection);
            if (column == null)
            {
                return false;
            }

            parameter.LabelTitle = column.Header;
            return true;
        }

        private static bool CanShowColumnType(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var column = GetSelectedColumn(selection);
            if (column == null)
            {
                return false;
            }

            parameter.LabelTitle = GetColumnTypeLabel(column);
            return true;
        }

        /// <summary>
        /// The name of the column's type: the label of the grid's column type whose control is the
        /// column's cell control; empty when the column has no cell control or the grid has no such type.
        /// </summary>
        internal static string GetColumnTypeLabel(LVDataGridColumnModel column)
        {
            var element = column.ColumnElement;
            if (element == null || !(column.DataGridOwner is LVDataGridModel dataGrid))
            {
                return string.Empty;
            }

            return dataGrid.DataGridColumnTypes.FirstOrDefault(columnType => columnType.ElementType == element.GetType())?.Label ?? string.Empty;
        }

        private static bool CanEditColumnElement<T>(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
            where T : VisualModel =>
            GetSelectedColumn(selection)?.ColumnElement is T;

        private static bool CanSetColumnDataType<T>(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
            where T : VisualModel
        {
            if (parameter is DataTypeCommandParameter dataTypeParameter)
            {
                // The column's cell control takes numeric types only.
                dataTypeParameter.SelectionFilter = viewModel => viewModel is LVDataGridViewModelBase;
                dataTypeParameter.ShowAuto = false;
                dataTypeParameter.ShowFixedPoint = false;
                dataTypeParameter.ShowNumericTypes = true;
                dataTypeParameter.ShowOtherTypes = false;
                dataTypeParameter.AllowBrowseForTypeDefinition = false;
            }

            return CanEditColumnElement<T>(parameter, selection, host, site);
        }

        private static bool CanSetColumnIsReadOnly(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var columns = selection.GetSelectedModels<LVDataGridColumnModel>();
            CheckableCommandParameter.SetChecked(parameter, columns.GetCheckedState(column => column.IsReadOnly));
            return columns.Any();
        }

        private static void SetColumnIsReadOnly(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var isReadOnly = (parameter as ICheckableCommandParameter)?.IsChecked;
            if (isReadOnly == null)
            {
                return;
            }

            selection.GetSelectedModels<LVDataGridColumnModel>().TransactOnElements("Set column read-only", column => column.IsReadOnly = isReadOnly.Value);
        }

        /// <summary>The status indicators the selected columns show.</summary>
        private static List<StatusIndicatorModel> GetSelectedStatusIndicators(IEnumerable<IViewModel> selection) =>
            selection.GetSelectedModels<LVDataGridColumnModel>().Select(column => column.ColumnElement).OfType<StatusIndicatorModel>().ToList();

        private static bool CanSetDisplayStatusIndicatorText(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var statusIndicators = GetSelectedStatusIndicators(selection);
            CheckableCommandParameter.SetChecked(parameter, statusIndicators.GetCheckedState(statusIndicator => statusIndicator.TextVisibility == SMVisibility.Visible));
            return statusIndicators.Any();
        }

        private static void SetDisplayStatusIndicatorText(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var displayText = (parameter as ICheckableCommandParameter)?.IsChecked;
            if (displayText == null)
            {
                return;
            }

            // Collapsed, not Hidden, so hidden text gives up its space in the cell.
            var textVisibility = displayText.Value ? SMVisibility.Visible : SMVisibility.Collapsed;
            GetSelectedStatusIndicators(selection).TransactOnElements("Set status indicator text visibility", statusIndicator => statusIndicator.TextVisibility = textVisibility);
        }

        private static bool CanSetColumnFont(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site) =>
            selection.GetSelectedModels<LVDataGridColumnModel>().Any();

        private static void SetColumnFontFamily(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            if ((parameter as IValueCommandParameter)?.Value is string family && family.Length > 0)
            {
                selection.GetSelectedModels<LVDataGridColumnModel>().TransactOnElements("Set column font family", column => column.SetContentFontFamily(family));
            }
        }

        private static void SetColumnFontSize(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var value = (parameter as IValueCommandParameter)?.Value;
            if (value != null)
            {
                var size = System.Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
                selection.GetSelectedModels<LVDataGridColumnModel>().TransactOnElements("Set column font size", column => column.SetContentFontSize(size));
            }
        }

        /// <summary>
        /// A check box command that turns <paramref name="style"/> on or off in the font of the
        /// selected columns, keeping their other styles.
        /// </summary>
        private static KeyValuePair<SMFontStyles, ISelectionCommand> ColumnFontStyleCommand(SMFontStyles style) =>
            new KeyValuePair<SMFontStyles, ISelectionCommand>(style, new ShellSelectionRelayCommand(
                (parameter, selection, host, site) =>
                {
                    var isChecked = (parameter as ICheckableCommandParameter)?.IsChecked;
                    if (isChecked == null)
                    {
                        return;
                    }

                    selection.GetSelectedModels<LVDataGridColumnModel>().TransactOnElements("Set column font style", column =>
                    {
                        var current = column.ContentFont?.Style ?? SMFontStyles.None;
                        column.SetContentFontStyle(isChecked.Value ? current | style : current & ~style, false);
                    });
                },
                (parameter, selection, host, site) =>
                {
                    var columns = selection.GetSelectedModels<LVDataGridColumnModel>();
                    CheckableCommandParameter.SetChecked(parameter, columns.GetCheckedState(column => ((column.ContentFont?.Style ?? SMFontStyles.None) & style) == style));
                    return columns.Any();
                })
            {
                LabelTitle = style.ToString(),
                UIType = "checkBox",
                UniqueId = "NI.DataGridCommands:ColumnFontStyleCommand" + style
            });

        #endregion
    }
}
