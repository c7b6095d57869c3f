/*
 * Connects a two-state button's source model to its displayed element and lets the user edit the
 * true and false captions in place. Model property changes reach the element through SetProperty.
 * Editing runs CanEditText, then EditText, then GetText and SetText while typing, then FinishEdit,
 * which commits the text and size to the model. EditingTrueContent is the state these steps share,
 * so it must be set by EditText or a SetXTextContentAndResize method before GetText, SetText or
 * FinishEdit run. OnRunFinished copies captions changed at runtime back to the model, and
 * CreateCommandContent adds caption commands to the configuration pane for non-switch models.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using NationalInstruments.Core;
using NationalInstruments.MocCommon;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.RuntimeSerialization;
using NationalInstruments.SourceModel;
using NationalInstruments.Utility;
using NationalInstruments.DynamicProperties;
using NationalInstruments.FuseWrapper;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.MocCommon.ViewModel;
using NationalInstruments.Design;
using NationalInstruments.ControlModel;
using NationalInstruments.Controls.Shell;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Defines a view model that can be used to provide functionalities of a 
    /// control that displays content in two different states of boolean
    /// </summary>
    public abstract class BooleanContentButtonViewModel : BooleanControlViewModel, ITextEditable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BooleanContentButtonViewModel"/> class.        
        /// </summary>
        /// <param name="model">Source model for the view model.</param>
        protected BooleanContentButtonViewModel(BooleanContentButtonModel model) : base(model)
        {                    
        }

        /// <summary>
        /// A hard cast, so it throws if Model is not a BooleanContentButtonModel, unlike the
        /// element accessor below.
        /// </summary>
        private BooleanContentButtonModel BooleanContentModel => (BooleanContentButtonModel)Model;

        /// <summary>
        /// Uses as, so this is null when the proxied element is not a BooleanContentButton;
        /// SetProperty and SetText read it, but only SetText checks for null.
        /// </summary>
        private BooleanContentButton BooleanContentElement => ProxiedElement as BooleanContentButton;

        /// <summary>
        /// Gets the position of the cursor when starting the editing process.
        /// </summary>
        /// <returns>Position of the cursor when starting the editing process.</returns>
        public virtual TextEntryStartPosition HighlightStartPosition
        {
            // Selects the whole caption when the editor opens; subclasses may override this.
            get { return TextEntryStartPosition.SelectAll; }
        }

        /// <summary>
        /// Called when text is entered for the FalseContent
        /// </summary>
        /// <param name="falseContent"></param>
        public void SetFalseTextContentAndResize(string falseContent)
        {
            // Set first so that GetText and SetText, which branch on this flag, address the false
            // caption from here on.
            EditingTrueContent = false;
            SetTextContentAndResize(falseContent,
                content =>
                {
                    // The lambda ignores its argument and stores the captured falseContent in the
                    // model.
                    BooleanContentModel.FalseContent = falseContent;
                });
        }

        /// <summary>
        /// Called when text is entered for the TrueContent
        /// </summary>
        /// <param name="trueContent"></param>
        public void SetTrueTextContentAndResize(string trueContent)
        {
            // Set first so that GetText and SetText address the true caption from here on.
            EditingTrueContent = true;
            SetTextContentAndResize(trueContent,
                content =>
                {
                    BooleanContentModel.TrueContent = trueContent;
                });
        }

        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // Maps model property changes onto the element; names not handled here go to the base
            // class.
            switch (identifier.Name)    
            {                
                case nameof(BooleanContentButtonModel.TrueContent):
                    // The value is cast to string, so a non-string value throws
                    // InvalidCastException.
                    BooleanContentElement.TrueContent = (string)value;
                    break;
                case nameof(BooleanContentButtonModel.FalseContent):
                    BooleanContentElement.FalseContent = (string)value;
                    break;
                case "TextAlignment":
                    // The model's SMTextAlignment is converted to the WPF TextAlignment and
                    // applied as the Block attached property on the element.
                    Block.SetTextAlignment(BooleanContentElement, ((SMTextAlignment)value).ToTextAlignment());
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <summary>
        /// Called when a front panel run finishes. This overload sets TrueContent and FalseContent from the runtime element's
        /// TrueContent and FalseContent.
        /// </summary>
        /// <param name="runtimeVisual">The runtime visual.</param>
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            base.OnRunFinished(runtimeVisual);
    
            // Casts through FrameworkElement to the button type, so a runtime visual of any other
            // type throws.
            var element = (BooleanContentButton)(FrameworkElement)runtimeVisual;
            BooleanContentButtonModel model = (BooleanContentButtonModel)Model;
            // The pre-run model values are read before any write, so each restore call compares
            // against what the model held before the run.
            string modelTrueContent = model.TrueContent;
            string modelFalseContent = model.FalseContent;
    
            // A caption that is not a string yields null here, so the model keeps its own value
            // for that caption.
            string runtimeTrueContent = element.TrueContent as string;
            if (runtimeTrueContent != null)
            {
                // The helper chooses between the runtime and model values, and its result is
                // stored as the new caption.
                model.TrueContent = (string)runtimeVisual.GetValueToRestoreToModelFromVisual(
                    Model,
                    BooleanContentButtonModel.TrueContentSymbol,
                    runtimeTrueContent,
                    modelTrueContent);
            }
    
            string runtimeFalseContent = element.FalseContent as string;
            if (runtimeFalseContent != null)
            {
                model.FalseContent = (string)runtimeVisual.GetValueToRestoreToModelFromVisual(
                    Model,
                    BooleanContentButtonModel.FalseContentSymbol,
                    runtimeFalseContent,
                    modelFalseContent);
            }
        }

        /// <summary>
        /// True if the editor is in TrueContent mode, false if we're editing FalseContent
        /// </summary>
        protected bool EditingTrueContent { private set; get; }

        /// <inheritdoc />
        public virtual bool CanEditText(PlatformVisual source)
        {
            // Editing is allowed only on a TextBlock whose text equals one of the two captions,
            // for example a TextBlock showing "Off" when the false caption is "Off".
            BooleanContentButton content = ProxiedElement as BooleanContentButton;
            System.Windows.Controls.TextBlock platformSource = source.AsPlatformSpecificView as System.Windows.Controls.TextBlock;
            return content != null && platformSource != null && (platformSource.Text.Equals(content.TrueContent) || platformSource.Text.Equals(content.FalseContent));
        }

        /// <inheritdoc />
        public virtual PlatformVisual EditText(PlatformVisual source)
        {
            if (BooleanContentElement != null)
            {
                // A hard cast, so the element must also be a BooleanButton.
                var booleanButton = (BooleanButton)BooleanContentElement;

                // The fast template stays off for the whole edit; FinishEdit turns it back on.
                booleanButton.CanSwitchToFastTemplateNow = false;
                System.Windows.Controls.TextBlock textBlock = source.AsPlatformSpecificView as System.Windows.Controls.TextBlock;
                if (textBlock != null)
                {
                    // Searches the text block's ancestors with IsEditingTrueContent and also
                    // passes a test for BooleanContentButton; a non-null result means the text is
                    // inside the true-content part.
                    var ancestor = VisualTreeWalker.FindAncestorOfType<FrameworkElement>(
                        textBlock,
                        true,
                        IsEditingTrueContent,
                        visual => visual.AsType<BooleanContentButton>() != null);
                    // When the source is not a TextBlock, the flag keeps whatever value it had
                    // before.
                    EditingTrueContent = (ancestor != null);
                }
            }
            // The same visual is returned in every case.
            return source;
        }

        private static bool IsEditingTrueContent(PlatformVisual visual)
        {
            FrameworkElement visualAsFrameworkElement = visual.AsType<FrameworkElement>();
            // Case-sensitive ordinal match against the template part name.
            return visualAsFrameworkElement != null && string.CompareOrdinal(visualAsFrameworkElement.Name, "PART_ContentTrue") == 0;
        }

        /// <summary>
        /// Customize the textbox which will be used to edit text on this control.
        /// </summary>
        /// <param name="box">The UI element that will hold the edited text</param>
        public virtual void CustomizeTextBox(PlatformVisual box)
        {
            ThinTextBox textBox = box.AsType<ThinTextBox>();
            if (textBox != null)
            {
                // Lets Enter insert a line break, so a caption can span several lines.
                textBox.AcceptsReturn = true;
            }
        }

        /// <inheritdoc />
        public virtual string GetText(PlatformVisual source)
        {
            // Reads the model, not the element, so while the user types this still returns the
            // last committed caption.
            if (EditingTrueContent)
            {
                return ((BooleanContentButtonModel)Model).TrueContent;
            }
            else
            {
                return ((BooleanContentButtonModel)Model).FalseContent;
            }
        }

        /// <inheritdoc />
        public virtual void SetText(PlatformVisual source, string value)
        {
            FrameworkElement view = View.AsFrameworkElement;

            if (view != null && BooleanContentElement != null)
            {
                // Resizes only when the view has an explicit width and height; an auto-sized view,
                // whose size is NaN, is left alone.
                if (!PlatformSupport.IsNaN(view.Width) && !PlatformSupport.IsNaN(view.Height))
                {
                    var preferredSize = CalculateSizeForUpdatedTextContent(value);

                    view.Width = preferredSize.Width;
                    view.Height = preferredSize.Height;
                }

                // Writes only to the element; the model is not changed until FinishEdit.
                if (EditingTrueContent)
                {
                    BooleanContentElement.TrueContent = value;
                }
                else
                {
                    BooleanContentElement.FalseContent = value;
                }
            }
        }

        /// <inheritdoc />
        public virtual PlatformVisual EditText(PlatformVisual source, TextEditorNavigation navigate)
        {
            // Only label navigation, forward or backward, re-enters editing; any other navigation
            // ends it with NullVisual.
            switch (navigate)
            {
                case TextEditorNavigation.NavigateToLabelForward:
                case TextEditorNavigation.NavigateToLabelBackward:
                    return this.EditText(source);
                default:
                    return PlatformVisual.NullVisual;
            }
        }

        /// <inheritdoc />
        public virtual bool FinishEdit(PlatformVisual source, TextEntryEditResult result)
        {
            var model = (BooleanContentButtonModel)Model;
            // The source must be a TextBlock, or the cast throws; its text is used exactly as
            // read.
            string trimmedText = ((System.Windows.Controls.TextBlock)(FrameworkElement)source).Text;
            // Cancel or empty text puts the committed model caption back through SetText, so a
            // caption can never be cleared to empty.
            if (result == TextEntryEditResult.Canceled || String.IsNullOrEmpty(trimmedText))
            {
                SetText(source, EditingTrueContent ? model.TrueContent : model.FalseContent);
            }
            else if (GetText(source) != trimmedText && !String.IsNullOrEmpty(trimmedText))
            {
                // The model is written only when the text differs from its caption; if the model
                // holds "On" and "On" is typed, nothing changes.
                if (EditingTrueContent)
                {
                    model.TrueContent = trimmedText;
                }
                else
                {
                    model.FalseContent = trimmedText;
                }
                // Copies the view's explicit size into the model so that a resize made by SetText
                // persists with the new caption.
                FrameworkElement views = View.AsFrameworkElement;

                if (views != null && !PlatformSupport.IsNaN(views.Width) && !PlatformSupport.IsNaN(views.Height))
                {
                    model.Width = (float)views.Width;
                    model.Height = (float)views.Height;
                }
            }
            // Runs on every path, including cancel, so the fast template turned off by EditText is
            // always turned back on.
            var booleanButton = (BooleanButton)BooleanContentElement;

            booleanButton.CanSwitchToFastTemplateNow = true;
            // Returns false only on cancel; empty text that was not canceled returns true even
            // though nothing was saved.
            return result != TextEntryEditResult.Canceled;
        }

        /// <inheritdoc/>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);

            // Add command content for non-switch controls.
            if (!(Model is BooleanSwitchModel))
            {
                // Each using scope nests the commands one level deeper, from the configuration
                // pane to the visual style group to the values subgroup, and closes that level
                // when disposed.
                using (context.AddConfigurationPaneContent())
                {
                    using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                    {
                        using (context.AddGroup(BooleanControlCommands.ValuesSubgroupCommand))
                        {
                            // Caption visibility is shown as a check box in the pane.
                            context.Add(BooleanControlCommands.ContentVisibilityCommand, CheckBoxFactory.ForConfigurationPane);
                            AddValueCommandContent(context);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds value specific configuration pane commands. Override this method to add a subclass specific 
        /// command to the configuration pane.
        /// </summary>
        /// <param name="context">Command presentation context</param>
        protected virtual void AddValueCommandContent(ICommandPresentationContext context)
        {
            // By default the true-caption command is added before the false one; overrides may
            // replace both.
            context.Add(BooleanControlCommands.TrueContentCommand);
            context.Add(BooleanControlCommands.FalseContentCommand);
        }
    }
}
