/*
 * Defines the designer's selection-driven commands for tabular controls: alternating row
 * backgrounds, grid lines, row and column headers, header colors and user column sorting. Each
 * ShellSelectionRelayCommand pairs a "can" callback with an execute callback. The "can" callback
 * reads the selected TabularControlModel instances and pushes their combined state into the
 * command parameter as a check mark or chosen item. The execute callback writes the requested
 * value back to every selected model inside a transaction. Static fields are initialized in
 * textual order, so helper fields such as the grid-line parameter and the color converter must
 * stay above the commands that use them.
 */
namespace NationalInstruments.Controls.Design
{
  using NationalInstruments.Composition;
  using NationalInstruments.Controls.Design.Resources;
  using NationalInstruments.Controls.Shell;
  using NationalInstruments.Controls.SourceModel;
  using NationalInstruments.Core;
  using NationalInstruments.MocCommon.SourceModel;
  using NationalInstruments.PanelCommon.Design;
  using NationalInstruments.Shell;
  using NationalInstruments.SourceModel;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows;

  /// <summary>
  /// Static holder for the command instances and their callbacks; it has no instance state.
  /// </summary>
  public static class TabularControlCommands
  {
    #region AlternatingRowBackgrounds
    /// <summary>
    /// Context Menu Command for AlternatingRowBackgrounds
    /// </summary>
    public static readonly ICommandEx AlternatingRowBackgroundsCommand = new ShellSelectionRelayCommand(
      OnAlternateRowBackgrounds, CanAlternateRowBackgrounds)
    {
      LabelTitle = LocalizedStrings.TabularControlCommands_AltRowBackgroundsCommandName,
      UIType = "checkBox",
      UniqueId = "NI.TabularControlCommands:AlternatingRowBackgrounds",
    };
    #endregion

    #region ShowGridLines
    /// <summary>
    /// Four grid-line choices, each pairing a GridLinesVisibilityModes value with an icon and a
    /// localized label. The icons are loaded when the class is first initialized, so this field
    /// must be declared before ShowGridLinesCommand, which passes it to SetParameter.
    /// </summary>
    private static readonly ICommandParameter ShowGridLinesCommandParameter = new ChoiceCommandParameter()
    {
      Choices = new[]
          {
            new ChoiceCommandParameterChoice(GridLinesVisibilityModes.None, NineGridParsing.LoadToImage(ResourceHelpers.MakeResourceUri(typeof(TabularControlCommands), "Resources/Gridlines_None.xml")), LocalizedStrings.TabularControlCommands_ShowGridLines_None),
            new ChoiceCommandParameterChoice(GridLinesVisibilityModes.Horizontal, NineGridParsing.LoadToImage(ResourceHelpers.MakeResourceUri(typeof(TabularControlCommands),"Resources/Gridlines_Horizontal.xml")), LocalizedStrings.TabularControlCommands_ShowGridLines_Horizontal),
            new ChoiceCommandParameterChoice(GridLinesVisibilityModes.Vertical, NineGridParsing.LoadToImage(ResourceHelpers.MakeResourceUri(typeof(TabularControlCommands), "Resources/Gridlines_Vertical.xml")), LocalizedStrings.TabularControlCommands_ShowGridLines_Vertical),
            new ChoiceCommandParameterChoice(GridLinesVisibilityModes.All, NineGridParsing.LoadToImage(ResourceHelpers.MakeResourceUri(typeof(TabularControlCommands), "Resources/Gridlines_All.xml")), LocalizedStrings.TabularControlCommands_ShowGridLines_All),
          }
    };

    /// <summary>
    /// Command for toggling the GridLineVisibility of selected models.
    /// </summary>
    public static readonly ICommandEx ShowGridLinesCommand = new ShellSelectionRelayCommand(HandleShowGridLines, CanShowGridLines)
    {
      UniqueId = "NI.TabularControlCommands:ShowGridLinesCommand",
      LabelTitle = LocalizedStrings.TabularControlCommands_ShowGridLines,
      Weight = 0.95,
    }
    .SetParameter(ShowGridLinesCommandParameter);

    /// <summary>
    /// Sets the check mark from the selection's AlternatingRowBackgrounds values and shows the
    /// command only when at least one tabular control is selected; otherwise it hides the command
    /// and reports it cannot run.
    /// </summary>
    private static bool CanAlternateRowBackgrounds(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
    {
      // AsEnumerable lets this sequence use both Any and the CommandHelpers.GetCheckedState
      // overload.
      var selectedModels = ShellCommandHelpers.GetSelectedModels<TabularControlModel>(selection).AsEnumerable();
      if (selectedModels.Any())
      {
        ((ICheckableCommandParameter)parameter).IsChecked = CommandHelpers.GetCheckedState(selectedModels, (tabularControl) => tabularControl.AlternatingRowBackgrounds);
        parameter.Visible = true;
        return true;
      }
      else
      {
        // Hiding the command, not just disabling it, keeps it out of menus for selections with no
        // tabular control.
        parameter.Visible = false;
        return false;
      }
    }
    /// <summary>
    /// Maps the selection's horizontal and vertical grid-line visibility onto one chosen
    /// GridLinesVisibilityModes value. It returns true even for an empty selection.
    /// </summary>
    private static bool CanShowGridLines(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
    {
      var selectedModels = ShellCommandHelpers.GetSelectedModels<TabularControlModel>(selection);

      // Each axis is reduced to a nullable check state over all selected models, so the two axes
      // are judged separately.
      var horizontalChecked = selectedModels.GetCheckedState(model => model.HorizontalGridLineVisibility == Visibility.Visible);
      var verticalChecked = selectedModels.GetCheckedState(model => model.VerticalGridLineVisibility == Visibility.Visible);

      // If either axis has no single value, no choice is marked.
      if (!horizontalChecked.HasValue || !verticalChecked.HasValue)
      {
        ChoiceCommandParameter.SetChosen(parameter, null);
      }
      else
      {
        // Each visible axis contributes its own flag. For example, horizontal visible and vertical
        // not visible gives Horizontal | None as the chosen value.
        var horizontalFlag = horizontalChecked.Value ? GridLinesVisibilityModes.Horizontal : GridLinesVisibilityModes.None;
        var verticalFlag = verticalChecked.Value ? GridLinesVisibilityModes.Vertical : GridLinesVisibilityModes.None;


        ChoiceCommandParameter.SetChosen(parameter, horizontalFlag | verticalFlag);

      }

      // Always enabled, since a choice can be applied to any tabular selection.
      return true;
    }

    /// <summary>
    /// Applies the chosen grid-line mode to every selected tabular control. Both axes are written
    /// in one transaction so a single undo restores them together.
    /// </summary>
    private static void HandleShowGridLines(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
    {
      var selectedTabularModels = ShellCommandHelpers.GetSelectedModels<TabularControlModel>(selection);
      if (selectedTabularModels.Any())
      {
        // get the new visibility values from the number value
        var flags = (GridLinesVisibilityModes)ChoiceCommandParameter.GetChosen(parameter);
        // An axis becomes Visible when the chosen value contains that axis's flag, and Collapsed
        // otherwise.
        var newHorizontalGridLineVisibility = BooleanToVisibility(flags.HasFlag(GridLinesVisibilityModes.Horizontal));
        var newVerticalGridLineVisibility = BooleanToVisibility(flags.HasFlag(GridLinesVisibilityModes.Vertical));

        // Both properties are written in the same lambda, so each model ends up consistent with
        // the one chosen mode.
        selectedTabularModels.TransactOnElements("Set visibility of horizontal & vertical gridlines", model =>
        {
          model.HorizontalGridLineVisibility = newHorizontalGridLineVisibility;
          model.VerticalGridLineVisibility = newVerticalGridLineVisibility;
        });
      }
    }
    #endregion ShowGridLines

    #region ShowRowHeaders
    /// <summary>
    /// Command for toggling the RowHeaderVisibility on a selected model.
    /// </summary>
    public static readonly ICommandEx ShowRowHeadersCommand = new ShellSelectionRelayCommand(
        HandleShowRowHeaders, HandleCanShowRowHeaders)
    {
      LabelTitle = LocalizedStrings.DataGridCommands_ShowRowHeadersCommandName,
      UIType = "checkBox",
      UniqueId = "NI.TabularControlCommands:ShowRowHeaderCommand",
      Weight = 0.55
    };

    /// <summary>
    /// Only updates the check mark, and only when the parameter is checkable; the command is always
    /// reported as runnable.
    /// </summary>
    private static bool HandleCanShowRowHeaders(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
    {
      var checkableParameter = parameter as ICheckableCommandParameter;
      if (checkableParameter != null)
      {
        var selectedModels = ShellCommandHelpers.GetSelectedModels<TabularControlModel>(selection);
        checkableParameter.IsChecked = selectedModels.GetCheckedState(
            model => model.RowHeaderVisibility == Visibility.Visible);
      }
      // Returning true with an empty selection is harmless, because HandleShowRowHeaders does
      // nothing when no tabular control is selected.
      return true;
    }

    /// <summary>
    /// Toggles row headers based on the selection's current state rather than on the parameter's
    /// check value.
    /// </summary>
    private static void HandleShowRowHeaders(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
    {
      var selectedModels = ShellCommandHelpers.GetSelectedModels<TabularControlModel>(selection);
      // Runs only when the parameter is a checkable one and at least one tabular control is
      // selected.
      if (parameter is ICheckableCommandParameter
        && selectedModels.Any())
      {

        var isChecked = selectedModels.GetCheckedState(
          model => model.RowHeaderVisibility == Visibility.Visible);
        // A null state counts as not visible. If the state is false or has no value, every model
        // becomes Visible; only when it is true do they all collapse.
        var selectedStateWasAlreadyVisible = isChecked.HasValue && isChecked.Value;
        var newVisibility = BooleanToVisibility(!selectedStateWasAlreadyVisible);

        // Every selected model receives the same value, so a selection with differing values ends
        // up uniform.
        selectedModels.TransactOnElements("Set ShowRowHeaders", model =>
            model.RowHeaderVisibility = newVisibility);
      }
    }

    #endregion ShowRowHeaders

    #region ShowColumnHeaders
    /// <summary>
    /// Command for toggling the ColumnHeaderVisibility on a selected model.
    /// </summary>
    public static readonly ICommandEx ShowColumnHeadersCommand = new ShellSelectionRelayCommand(
        HandleShowColumnHeaders, HandleCanShowColumnHeaders)
    {
      LabelTitle = LocalizedStrings.TabularControlCommands_ShowColumnHeadersCommandName,
      UIType = "checkBox",
      UniqueId = "NI.TabularControlCommands:ShowColumnHeaderCommand",
      Weight = 0.51
    };

    /// <summary>
    /// Same check-mark logic as HandleCanShowRowHeaders, applied to ColumnHeaderVisibility.
    /// </summary>
    private static bool HandleCanShowColumnHeaders(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
    {
      var checkableParameter = parameter as ICheckableCommandParameter;
      if (checkableParameter != null)
      {
        var selectedModels = ShellCommandHelpers.GetSelectedModels<TabularControlModel>(selection);
        checkableParameter.IsChecked = selectedModels.GetCheckedState(
            model => model.ColumnHeaderVisibility == Visibility.Visible);
      }
      return true;
    }

    /// <summary>
    /// Toggles column headers for all selected tabular controls; unlike the row-header handler, it
    /// does not test the parameter type.
    /// </summary>
    private static void HandleShowColumnHeaders(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
    {
      var selectedModels = ShellCommandHelpers.GetSelectedModels<TabularControlModel>(selection);
      if (selectedModels.Any())
      {
        var isChecked = selectedModels.GetCheckedState(
          model => model.ColumnHeaderVisibility == Visibility.Visible);
        // A true state collapses the headers; a false or null state makes them Visible on every
        // selected model.
        var selectedStateWasAlreadyVisible = isChecked.HasValue && isChecked.Value;
        var newVisibility = BooleanToVisibility(!selectedStateWasAlreadyVisible);

        selectedModels.TransactOnElements("Set ShowColumnHeaders", model =>
            model.ColumnHeaderVisibility = newVisibility);
      }
    }

    #endregion ShowColumnHeaders

    #region HeaderStyle
    /// <summary>
    /// Carries only an id and a weight, with no handlers, so it serves as a grouping entry for the
    /// header style commands.
    /// </summary>
    public static readonly ICommandEx HeaderStyleGroupCommand = new ShellRelayCommand()
    {
      UniqueId = "NI.TabularControlCommands:HeaderStyleGroupCommand",
      Weight = 0.9,
    };
    #endregion HeaderStyle

    #region HeaderForeground
    /// <summary>
    /// Uses a no-op handler, so invoking this text entry changes nothing.
    /// </summary>
    public static readonly ICommandEx HeaderForegroundTextCommand = new ShellRelayCommand(ShellDocumentCommandHelpers.HandleNoop)
    {
      UniqueId = "NI.TabularControlCommands:HeaderForegroundTextCommand",
    };

    /// <summary>
    /// Shared converter for HeaderForegroundCommand; it must be declared above that command, or the
    /// command would be built while this field is still null.
    /// </summary>
    private static readonly SMColorToSolidColorBrushConverter _colorConverter = new SMColorToSolidColorBrushConverter();
    /// <summary>
    /// Binds the HeaderForeground property symbol to a color editor, converting between the model's
    /// color value and a SolidColorBrush.
    /// </summary>
    public static readonly ICommandEx HeaderForegroundCommand = new PropertySymbolCommand(TabularControlModel.HeaderForegroundSymbol, UIModelPropertySymbolDataModel.GetCreator(), _colorConverter)
    {
      UniqueId = "NI.TabularControlCommands:HeaderForegroundCommand",
      LabelTitle = LocalizedStrings.TabularControlCommands_HeaderForegroundCommandName,
    };
    #endregion HeaderForeground

    #region HeaderBackground
    /// <summary>
    /// Uses a no-op handler, like HeaderForegroundTextCommand.
    /// </summary>
    public static readonly ICommandEx HeaderBackgroundTextCommand = new ShellRelayCommand(ShellDocumentCommandHelpers.HandleNoop)
    {
      UniqueId = "NI.TabularControlCommands:HeaderBackgroundTextCommand",
    };

    /// <summary>
    /// Edits HeaderBackground through a theme brush override rather than through a property
    /// converter.
    /// </summary>
    public static readonly ICommandEx HeaderBackgroundCommand = new ThemeBrushOverrideCommand(TabularControlModel.HeaderBackgroundSymbol)
    {
      UniqueId = "NI.TabularControlCommands:HeaderBackgroundCommand",
      LabelTitle = LocalizedStrings.TabularControlCommands_HeaderBackgroundCommandName,
    };
    #endregion HeaderBackground

    /// <summary>
    /// Command for toggling the CanUserSortColumns on a selected model.
    /// </summary>
    public static readonly ICommandEx CanUserSortColumnsCommand = new ShellSelectionRelayCommand(
        HandleUserSortColumns, HandleCanUserSortColumns)
    {
      LabelTitle = LocalizedStrings.TabularControlCommands_CanUserSortColumnsCommand,
      UIType = "checkBox",
      UniqueId = "NI.TabularControlCommands:CanUserSortColumnsCommand",
    };

    /// <summary>
    /// Sets AlternatingRowBackgrounds on every selected model to the parameter's check value. It
    /// does nothing when the selection is empty or the check state is null.
    /// </summary>
    private static void OnAlternateRowBackgrounds(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
    {
      var selectedModels = ShellCommandHelpers.GetSelectedModels<TabularControlModel>(selection).AsEnumerable();
      // The cast assumes a checkable parameter, which matches the checkBox UI type of this
      // command.
      var finalState = ((ICheckableCommandParameter)parameter).IsChecked;
      if (selectedModels.Any() && finalState != null)
      {
        // One transaction, opened from the first model's manager, groups the changes for all
        // models into a single undoable step.
        using (var transaction = selectedModels.First().TransactionManager.BeginTransaction(
          "Toggle Tabular Control " + TabularControlModel.AlternatingRowBackgroundsSymbol.DisplayName))
        {
          foreach (var model in selectedModels)
          {
            // Compares against the model's immediate value so that models already in the target
            // state are not written, which avoids recording needless changes.
            var immediateValue = model.ImmediateValueOrDefault(TabularControlModel.AlternatingRowBackgroundsSymbol);
            if (finalState.Value != immediateValue)
            {
              model.AlternatingRowBackgrounds = finalState.Value;
            }
          }
          // Commit happens only after every model has been visited.
          transaction.Commit();
        }
      }
    }

    /// <summary>
    /// Enables sorting only when no selected model is an output model. For any output model it
    /// clears the check mark and disables the command. An empty selection passes the All test and
    /// is enabled.
    /// </summary>
    private static bool HandleCanUserSortColumns(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
    {
      var checkableParameter = parameter as ICheckableCommandParameter;
      if (checkableParameter != null)
      {
        var selectedModels = ShellCommandHelpers.GetSelectedModels<TabularControlModel>(selection);

        // Disable the option if any of the models are output models because user sorting
        // is only available for input models.
        if (selectedModels.All(model => DirectionalityHelper.GetDirection(model) != Directionality.Output))
        {
          checkableParameter.IsChecked = selectedModels.GetCheckedState(model => model.CanUserSortColumns);
          return true;
        }
        else
        {
          // Output models show as unchecked, whatever their stored CanUserSortColumns value is.
          checkableParameter.IsChecked = false;
        }
      }
      // Also reached when the parameter is not checkable, which disables the command.
      return false;
    }

    /// <summary>
    /// Writes the parameter's check value to CanUserSortColumns on every selected model.
    /// </summary>
    private static void HandleUserSortColumns(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
    {
      // Get the selected models from the command selection
      var selectedModels = ShellCommandHelpers.GetSelectedModels<TabularControlModel>(selection);
      var checkableParameter = parameter as ICheckableCommandParameter;
      // A null check state, a non-checkable parameter or an empty selection leaves the models
      // unchanged.
      if (selectedModels.Any() && checkableParameter?.IsChecked != null)
      {
        selectedModels.TransactOnElements("Set CanUserSortColumns", model =>
            model.CanUserSortColumns = checkableParameter.IsChecked.Value);
      }
    }

    /// <summary>
    /// Shared by the header and grid-line handlers. A false value maps to Collapsed rather than
    /// Hidden, so the hidden element takes no layout space in WPF.
    /// </summary>
    public static Visibility BooleanToVisibility(bool isChecked)
    {
      return isChecked ? Visibility.Visible : Visibility.Collapsed;
    }

  }
}
