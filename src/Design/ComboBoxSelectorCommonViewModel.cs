using System.Windows;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Internal;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.Compiler;
using NationalInstruments.Compiler.SemanticAnalysis;
using NationalInstruments.Composition;
using NationalInstruments.ExecutionFramework;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.Shell;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model for ComboBoxSelectors.
    /// </summary>
    public class ComboBoxSelectorCommonViewModel : SecondaryElementViewModel
    {
        /// <summary>
        /// Gets the uri for the ComboBoxSelector foreground image.
        /// </summary>
        public static ResourceUri ForegroundUri => new ResourceUri(typeof(ComboBoxSelectorViewModel), "Resources/FrontPanel/NeutralComboBox");

        /// <summary>
        /// Create a ComboBoxSelectorCommonViewModel
        /// </summary>
        /// <param name="controlModel">The control this is a common view model for</param>
        /// <param name="primaryViewModel">The primary view model that owns this instance of ComboBoxSelectorCommonViewModel.</param>
        public ComboBoxSelectorCommonViewModel(ComboBoxSelectorModel controlModel, IElementViewModel primaryViewModel) 
            : base(controlModel, primaryViewModel)
        {
        }

        /// <summary>
        /// Populates the command panel with the selector command.
        /// </summary>
        /// <param name="context">Command panel context.</param>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // Base commands come first, and the items group is added after them.
            base.CreateCommandContent(context);

            // The items editor and the undefined-values option edit a single control's items, so
            // they appear only when exactly one element is selected.
            if (context.Selection.HasExactly(1))
            {
                using (context.AddConfigurationPaneContent())
                {
                    using (context.AddGroup(ConfigurationPaneCommands.ItemsGroupCommand))
                    {
                        // Combo box items hold string values. This matches the string casts in
                        // ComboBoxSelectorInfoViewModel and the String value type set after a run.
                        context.Add(EditItemsCommands.EditSelectorItemsCommand,
                            new SelectorItemsEditorVisualFactory { ValueIsString = true });
                        context.Add(LVSelectorCommands.AllowUndefinedValuesCommand, CheckBoxFactory.ForConfigurationPane);                        
                    }
                }
            }
        }
    }
}
