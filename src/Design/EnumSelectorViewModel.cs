using System;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments;
using NationalInstruments.CommonModel;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.Core.IO;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.MocCommon.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.Shell;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Provides design-time support for enum selector controls.
    /// </summary>
    public class EnumSelectorViewModel : LVSelectorViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EnumSelectorViewModel"/> class.
        /// </summary>
        /// <param name="model">The model for this view model.</param>
        public EnumSelectorViewModel(EnumSelectorModelBase model) : base(model)
        {
        }

        /// <summary>
        /// Gets a URI to a dictionary containing the foreground element(s).
        /// </summary>
        protected override ResourceUri ForegroundUri
        {
            get { return new ResourceUri(typeof(EnumSelectorViewModel), "Resources/FrontPanel/NeutralEnumControl"); }
        }

        /// <summary>
        /// Gets whether the selector is compatible with the given <see cref="DataTypeOption"/>s.
        /// </summary>
        /// <param name="dataTypeOption">The data types for which the compatibility is to be checked.</param>
        /// <returns>A <see cref="PropertyTypeCompatibility"/> indicating compatibility.</returns>
        protected override PropertyTypeCompatibility IsItCompatible(DataTypeOption dataTypeOption)
        {
            // If user selects an unsigned data type, reject the type for enum control
            if (dataTypeOption is NITypeDataTypeOption && dataTypeOption.DataType.IsUnsignedInteger() && !dataTypeOption.DataType.IsUInt64())
            {
                // Unsigned integer types picked as an explicit type are rejected. UInt64 is
                // excluded from this check, so it falls through to the checks below and is
                // otherwise accepted.
                return PropertyTypeCompatibility.Incompatible;
            }

            // The automatic option is rejected when the control is an output or has no default
            // property binding. Either condition is enough.
            if (dataTypeOption is AutoDataTypeOption)
            {
                // Enum Selector can be excluded in a case
                // if it is not a input type and doesn't have a default property binding.
                var lvSelectorControlModel = Model;
                // This is null for models that do not implement IDirectionalControl, so such
                // models are judged only on their default property binding.
                var directionalLvselectorControlModel = lvSelectorControlModel as IDirectionalControl;
                if((directionalLvselectorControlModel != null &&
                    directionalLvselectorControlModel.Directionality == Directionality.Output) ||
                    !((UIModel)lvSelectorControlModel).ToBindable().HasDefaultPropertyBinding())
                {
                    return PropertyTypeCompatibility.Incompatible;
                }
            }
            // Every other option is accepted: signed types, UInt64, and anything that is not an NI
            // type or the automatic option.
            return PropertyTypeCompatibility.Compatible;
        }

        /// <summary>
        /// Creates a <see cref="LVSelector"/>.
        /// </summary>
        /// <param name="selectorType">The generic type of the enum selector.</param>
        /// <returns>The created LVSelector.</returns>
        protected override FrameworkElement CreateViewForType(Type selectorType)
        {
            // selectorType is not used, so every data type gets the same non-generic LVSelector.
            var element = new LVSelector();
            SetupNewView(element);
            return element;
        }

        /// <summary>
        /// Creates the command content.
        /// </summary>
        /// <param name="context">The command presentation context.</param>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // The base content goes in first, so the groups below come after whatever the base
            // class adds.
            base.CreateCommandContent(context);
            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.RepresentationGroupCommand))
                {
                    // The same data type command is offered both as a weighted picker inside the
                    // group and as a drop-down header picker.
                    context.AddTypePicker(LVSelectorCommands.EnumSelectorDataTypeCommand.SetWeight(0.1));
                    context.AddDropDownHeaderTypePicker(LVSelectorCommands.EnumSelectorDataTypeCommand);
                }
                // The items editor is offered only for a single selection whose selector is in
                // Normal visual mode. This relies on Model being an LVSelectorModel.
                if (context.Selection.HasExactly(1) && ((LVSelectorModel)Model).VisualMode == SelectorVisualMode.Normal)
                {
                    using (context.AddGroup(ConfigurationPaneCommands.ItemsGroupCommand))
                    {
                        // The value column is hidden, so enum items are edited without showing
                        // their values.
                        context.Add(
                            EditItemsCommands.EditSelectorItemsCommand,
                            new SelectorItemsEditorVisualFactory { ShowValueColumn = false });
                    }
                }
            }
        }

        /// <summary>
        /// Called when the <see cref="IVisualViewModel.CreateContextMenu"/> event is raised.
        /// </summary>
        /// <param name="args">The <see cref="CreateContextMenuRoutedEventArgs"/> instance representing
        /// the event args.</param>
        protected override void OnCreateContextMenu(CreateContextMenuRoutedEventArgs args)
        {
            // The type picker appears in the context menu only when the control configuration
            // commands are allowed for this menu.
            if (ContextMenuCommandsHelper.CanShowControlConfigurationCommands(this, args))
            {
                args.AddContextMenuTypePicker(LVSelectorCommands.EnumSelectorDataTypeCommand, EditSite);
            }
        }

        /// <summary>
        /// Gets the image used to draw the content of the control.
        /// </summary>
        /// <param name="name">The name of the content element.</param>
        /// <param name="bounds">The current bounds of the whole control.</param>
        /// <returns>A platform image containing the rendering of the enum text.</returns>
        public override PlatformImage GetContentPlaceholderImage(string name, SMRect bounds)
        {
            // The placeholder shows the text of the current value, drawn with the model's font and
            // foreground color.
            var stringValue = ((LVSelectorModel)Model).Value.ToString();
            return ControlEditInitializeHelpers.CreateImageFromContent(Model, bounds, stringValue,
                Model.Font, new SMSolidColorBrush(Model.Foreground));
        }
    }
}
