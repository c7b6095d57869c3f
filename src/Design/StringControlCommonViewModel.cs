using System;
using System.Globalization;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.Restricted.FeatureToggles;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model for the StringControl.
    /// </summary>
    public class StringControlCommonViewModel : SecondaryElementViewModel
    {
        private const float _baseMinHeight = 8;        // Give us room to draw a shadow around the text

        /// <summary>
        /// Initializes a new instance of the StringControlCommonViewModel class.
        /// </summary>
        /// <param name="controlModel">The model of the Control.</param>
        /// <param name="primaryViewModel">The primary view model.</param>
        public StringControlCommonViewModel(StringControlModel controlModel, IElementViewModel primaryViewModel)
            : base(controlModel, primaryViewModel)
        {
        }

        /// <summary>
        /// Get the foreground uri for a given StringControlModel.
        /// </summary>
        /// <param name="model">The StringControlModel whose uri is wanted.</param>
        /// <returns>The ResourceUri for the StringControlModel.</returns>
        public static ResourceUri GetForegroundUri(StringControlModel model)
        {
            // The path uses the invariant culture so the resource name does not depend on the
            // user's locale. Each Directionality value selects its own NeutralString resource.
            return new ResourceUri(typeof(StringControlCommonViewModel), string
                .Format(CultureInfo.InvariantCulture, "Resources/FrontPanel/NeutralString{0}", model.Directionality));
        }

        /// <summary>
        /// Gets the minimum size that should be used by the view.
        /// </summary>
        /// <remarks>
        /// This is intended to be used as part of overriding the ViewMinimumSize property.
        /// </remarks>
        /// <param name="font">The font setting.</param>
        /// <param name="originalMinimumSize">The minimum size that was reported by the view.</param>
        /// <returns>The minimum view size.</returns>
        public static SMSize GetViewMinimumSize(SMFont font, SMSize originalMinimumSize)
        {
            // The ceiling is taken after adding the shadow margin. For example, a font minimum of
            // 15.3 gives 15.3 + 8 = 23.3, which rounds up to 24.
            double minHeight = Math.Ceiling(FontSettingHelpers.CalculateMinHeight(font) + _baseMinHeight);

            // The width is 0, so only a height floor is added to what the view already reported.
            return SMSize.Union(new SMSize(0, minHeight), originalMinimumSize);
        }

        /// <inheritdoc/>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
                {
                    context.Add(StringCommands.BindStringDefaultValueCommand, new TextBoxFactory() {Height = 53, LabelOrientation = System.Windows.Controls.Orientation.Vertical});
                    context.Add(StringCommands.EnterKeyBehaviorCommandInstance, ChoiceRadioGroupFactory.ForConfigurationPane);
                    context.Add(StringCommands.TypeToReplaceCommand, CheckBoxFactory.ForConfigurationPane);
                    context.Add(CommandHelpers.SeparatorItem);
                }

                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                {
                    using (context.AddGroup(ContentFontSettingCommand.ContentFontSubgroupCommand))
                    {
                        context.Add(StringCommands.WrappingCommand, CheckBoxFactory.ForConfigurationPane);
                    }
                }

                using (context.AddGroup(ConfigurationPaneCommands.FormatGroupCommand))
                {
                    context.Add(StringCommands.EscapeTextCommand, CheckBoxFactory.ForConfigurationPane);
                }

                using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
                {
                    context.Add(StringCommands.HorizontalScrollBarVisibilityCommand, ChoiceRadioGroupFactory.ForConfigurationPane);
                    context.Add(StringCommands.VerticalScrollBarVisibilityCommand, ChoiceRadioGroupFactory.ForConfigurationPane);
                }
            }
        }

        /// <inheritdoc/>
        public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
        {
            base.ModelPropertyChanged(modelElement, propertyName, transactionItem);
            var controlModel = (VisualModel)Model;

            // Only changes to the font can alter the minimum height or the text decorations. Every
            // other property stops here.
            if (propertyName != "Font" && propertyName != "FontFamily" && propertyName != "FontSize" && propertyName != "FontStyle")
            {
                return;
            }

            if (transactionItem.State != TransactionState.AboutToRollback && transactionItem.State != TransactionState.Executing && transactionItem is PropertyTransactionItem)
            {
                // Sometimes when nested transactions are commiting, we process the property changed for non-committed states
                // In those cases the cached oldValue will not be applicable
                SMFont oldFont = FontSettingHelpers.GetOldFontWhenFontChanged(transactionItem, controlModel);
                // If the font did not really change, the height and the decorations are left as
                // they are.
                if (oldFont == controlModel.Font)
                {
                    return;
                }

                // This uses the same formula as GetViewMinimumSize, so the comparison in
                // ShouldUpdateModelHeight is made against the same rounded values.
                float oldMinHeight = (float)Math.Ceiling(FontSettingHelpers.CalculateMinHeight(oldFont) + _baseMinHeight);
                float newMinHeight = (float)Math.Ceiling(FontSettingHelpers.CalculateMinHeight(controlModel.Font) + _baseMinHeight);

                if (ShouldUpdateModelHeight(oldMinHeight, newMinHeight))
                {
                    // need this for add kit to ignore this change
                    TransactionManager.TransactViewControlsSizeBehavior("Change control height", () =>
                    {
                        controlModel.Height = newMinHeight;
                    });
                }

                // if the font-style get changed, set the TextDecorations respectivly
                if (propertyName == "Font" || propertyName == "FontStyle")
                {
                    var stringControl = ((VisualViewModel)PrimaryViewModel).ProxiedElement as StringControl;

                    // The primary view may not be a StringControl yet, and then there is nothing
                    // to update.
                    if (stringControl != null)
                    {
                        stringControl.TextDecorations = controlModel.Font.AsWpfTextDecorations;
                    }
                }
            }
        }

        /// <summary>
        /// A control that can show several lines only ever grows, and only when it is below the new
        /// minimum. A single-line control also follows the font when its height is exactly the old
        /// minimum, so it can shrink too. For example, at height 24 with an old minimum of 24 and a
        /// new one of 20, it becomes 20.
        /// </summary>
        private bool ShouldUpdateModelHeight(float oldMinHeight, float newMinHeight)
        {
            var stringControlModel = (VisualModel)Model;
            return CanContainMultipleLines() ? stringControlModel.Height < newMinHeight : stringControlModel.Height == oldMinHeight || stringControlModel.Height < newMinHeight;
        }

        private bool CanContainMultipleLines()
        {
            var stringControlModel = (StringControlModel)Model;
            // A newline in the text counts as multi-line even when wrapping is off.
            return stringControlModel.WordWrap || stringControlModel.Text.Contains("\n");
        }
    }
}
