/*
 * Design-time view model for boolean buttons. It builds a square, round or arrow platform button
 * from the model's Shape and rebuilds the view when Shape changes. SetProperty maps model changes
 * onto the button, wrapping foreground colors in solid brushes. Font or ContentVisibility changes
 * queue a content update on the dispatcher. In-place text editing disables the fast template, lets
 * SetText resize the view around the new text, and ends in FinishEdit, which either reverts or
 * writes content and size to the model before re-enabling the template. The minimum size comes
 * from text measurement plus padding, and the configuration pane offers shape, arrow direction
 * and, for image buttons, stretch commands.
 */
using System;
using System.Linq;
using NationalInstruments.Controls.SourceModel;
using System.Windows.Controls;
using NationalInstruments.Core;
using System.Windows;
using System.Windows.Documents;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.RuntimeSerialization;
using NationalInstruments.Restricted;
using System.Windows.Threading;
using NationalInstruments.PanelCommon.Design;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// ViewModel for BooleanButton.
    /// </summary>
    public class BooleanButtonViewModel : BooleanControlViewModel, ITextEditable
    {
        /// <summary>
        /// This padding is added around the measured text size when computing minimum and edited
        /// sizes.
        /// </summary>
        private readonly SMSize _minSizePadding = new SMSize(9, 9);

        /// <summary>
        /// This fixed minimum is used for image buttons and for buttons whose content is not
        /// visible.
        /// </summary>
        private readonly SMSize _buttonMinSize = new SMSize(13, 13);
        
        /// <summary>
        /// Initializes a new instance of the BooleanButtonViewModel class.
        /// </summary>
        /// <param name="model">The model.</param>
        public BooleanButtonViewModel(BooleanButtonModel model) : base(model)
        {
        }

        /// <inheritdoc/>
        protected override NationalInstruments.SourceModel.ResourceUri ForegroundUri
        {
            get
            {
                if (IsImageButtonModel(this))
                {
                    return new NationalInstruments.SourceModel.ResourceUri(typeof(BooleanButtonViewModel), "Resources/FrontPanel/NeutralImageButton");
                }
                return new NationalInstruments.SourceModel.ResourceUri(typeof(BooleanButtonViewModel), "Resources/FrontPanel/NeutralTextButton");
            }
        }

        /// <inheritdoc/>
        protected override void SetProperty(DynamicProperties.PropertySymbol identifier, object value)
        {
            var buttonElement = ButtonElement;
            switch (identifier.Name)
            {
                case "Shape":
                    // Shape decides which platform class CreatePlatformView builds, so a change
                    // needs a new view type rather than a property update.
                    OnViewTypeChanged();
                    break;

                case "Direction":
                    var direction = (ArrowDirection)value;
                    // Direction exists only on arrow buttons; for square and round buttons the
                    // value is ignored.
                    if (ButtonElement is ArrowButton)
                    {
                        ((ArrowButton) ButtonElement).Direction = direction;
                    }
                    break;
                
                case "TextAlignment":
                    // Alignment is set through the attached Block.TextAlignment property on the
                    // button element.
                    Block.SetTextAlignment(buttonElement, SMTextAlignmentConverter.ToTextAlignment((SMTextAlignment)value));
                    break;
                
                case "TrueForeground":
                    // Both foreground colors arrive as SMColor and are wrapped in solid brushes
                    // before conversion.
                    var trueForeground = new SMSolidColorBrush((SMColor)value) as SMBrush;
                    buttonElement.TrueForeground = trueForeground.ToBrush();
                    break;

                case "FalseForeground":
                    var falseForeground = new SMSolidColorBrush((SMColor)value) as SMBrush;
                    buttonElement.FalseForeground = falseForeground.ToBrush();
                    break;

                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        private BooleanButtonModel ButtonModel
        {
            get
            {
                return (BooleanButtonModel)Model;
            }
        }

        private BooleanButton ButtonElement
        {
            get
            {
                return ProxiedElement as BooleanButton;
            }
        }

        /// <inheritdoc/>
        protected override BooleanButton CreatePlatformView(BooleanControlModel booleanControlModel)
        {
            // For example, Round gives a RoundButton and Arrow gives an ArrowButton. Any other
            // shape falls through to the plain BooleanButton.
            switch (((BooleanButtonModel)booleanControlModel).Shape)
            {   
                case ButtonShape.Round:
                    return new RoundButton();
                case ButtonShape.Arrow:
                    return new ArrowButton();
                default:
                    return new BooleanButton();
            }
        }

        /// <inheritdoc/>
        public override void BindToView(PlatformVisual view)
        {
            // After the base binds, both foreground brushes are set from the model's current
            // colors, because SetProperty only updates them when they change.
            base.BindToView(view);
            BooleanButton buttonView = view.AsFrameworkElement as BooleanButton;
            if (buttonView != null)
            {
                buttonView.TrueForeground = new SMSolidColorBrush(ButtonModel.TrueForeground).ToBrush();
                buttonView.FalseForeground = new SMSolidColorBrush(ButtonModel.FalseForeground).ToBrush();
            }
        }

        /// <inheritdoc/>
        public virtual TextEntryStartPosition HighlightStartPosition
        {
            get
            {
                return TextEntryStartPosition.SelectAll;
            }
        }

        /// <inheritdoc/>
        public override object CreateView()
        {
            BooleanButton view = CreatePlatformView(ButtonModel);
            RegisterValueChangeFromView(view);

            // Outside-in in-place editing needs to happen in design mode
            view.IsReadOnly = false;
            // The view is returned editable so in-place text editing works in design mode.
            return view;
        }

        /// <inheritdoc/>
        public override void ModelPropertyChanged(NationalInstruments.SourceModel.Element modelElement, string propertyName, NationalInstruments.SourceModel.TransactionItem transactionItem)
         {
            base.ModelPropertyChanged(modelElement, propertyName, transactionItem);
            // Content is updated only for Font or ContentVisibility changes in the after-commit,
            // updating, undone or redone states; all other transaction states are ignored.
            if ((propertyName == "Font" || propertyName == "ContentVisibility") && (transactionItem.State == TransactionState.AfterCommit || transactionItem.State == TransactionState.Updating || transactionItem.State == TransactionState.Undone || transactionItem.State == TransactionState.Redone))
            {
                if (ProxiedElement is BooleanButton)
                {
                    BooleanButton buttonElement = (BooleanButton)ProxiedElement;

                    // If this is a Content Model, defer the update until after the Content View has been created.
                   if (ButtonModel.Content is UIModel contentModel)
                   {
                       // The child view model's view is created now, and the queued action reads
                       // model.View only when it runs.
                       var model = FindOrCreateChildViewModel(contentModel) as IUIViewModel;
                       UIViewModelHelpers.EnsureViewCreated(model);

                       buttonElement.Dispatcher.BeginInvoke(new Action(() => 
                       {
                           BooleanResizeHelper.UpdateContent(Model, buttonElement, model.View.AsPlatformSpecificView); 
                       })).IgnoreAwait();
                   }
                   else
                   {
                       // Non-UIModel content, such as a plain string, is passed to the update
                       // directly, still deferred through the dispatcher.
                       buttonElement.Dispatcher.BeginInvoke(new Action(()=> 
                       {
                           BooleanResizeHelper.UpdateContent(Model, buttonElement, ButtonModel.Content);  
                       })).IgnoreAwait();
                   }
                }
            }
        }

        /// <inheritdoc/>
        public override SMSize ViewMinimumSize
        {
            get
            {
                SMSize minSize;
                if (IsImageButtonModel(this))
                {
                    minSize = _buttonMinSize;
                }
                else if (ButtonModel.ContentVisibility == Visibility.Visible)
                {
                    // For example, text measuring 40.3 by 14.2 becomes 49.3 by 23.2 with padding,
                    // then 50 by 24 after rounding up. The result is combined with the base
                    // minimum through SMSize.Union.
                    minSize = (SMSize)FontSettingHelpers.CalculateMinSize(ButtonModel.Content as string, Model.Font) + _minSizePadding;
                    minSize = new SMSize(Math.Ceiling(minSize.Width), Math.Ceiling(minSize.Height));
                }
                else
                {
                    minSize = _buttonMinSize;
                }
                
                return SMSize.Union(minSize, base.ViewMinimumSize);
            }
        }

        /// <inheritdoc/>
        public virtual bool CanEditText(PlatformVisual source)
        {
            TextBlock textView = source.AsPlatformSpecificView as TextBlock;
            // Editing is allowed only when the source is a TextBlock showing exactly the model's
            // string content. A non-string content yields null and so never matches.
            return textView != null && textView.Text == GetText(source);
        }

        /// <inheritdoc/>
        public virtual PlatformVisual EditText(PlatformVisual source)
        {
            // The fast template switch stays off for the whole edit; FinishEdit turns it back on.
            ButtonElement.CanSwitchToFastTemplateNow = false;
            return source;
        }

        /// <inheritdoc/>
        public virtual void CustomizeTextBox(PlatformVisual box)
        {
            // Only a ThinTextBox is changed; it accepts Return so the text can span lines.
            box.AsType<ThinTextBox>().IfNotNull(tb => tb.AcceptsReturn = true);
        }

        /// <inheritdoc/>
        public virtual string GetText(PlatformVisual source)
        {
            // This returns null when the content is not a string, for example UIModel content.
            return (Model as BooleanButtonModel).Content as string;
        }

        /// <inheritdoc/>
        public virtual void SetText(PlatformVisual source, string value)
        {
            // SetText changes only the view. The model's content and size are written later by
            // FinishEdit.
            FrameworkElement view = View.AsFrameworkElement;
            if (view != null && ButtonElement != null)
            {
                // NaN width or height means the view is auto-sized, so no explicit resize is done.
                if (!view.Width.IsNaN() && !view.Height.IsNaN())
                {
                    // Recalculate and set the view to ensure button is covering the same area as the new text would cover
                    SizeWithMinimums newSize = CalculateSizeForUpdatedTextContent(value);
                    view.Width = newSize.Width;
                    view.Height = newSize.Height;
                }
                ButtonElement.Content = value;
            }
        }

        /// <inheritdoc/>
        public virtual PlatformVisual EditText(PlatformVisual source, TextEditorNavigation navigate)
        {
            // Other navigation kinds decline the edit by returning NullVisual.
            if (navigate == TextEditorNavigation.Initial || navigate == TextEditorNavigation.Navigate)
            {
                return EditText(source);
            }
            return PlatformVisual.NullVisual;
        }

        /// <inheritdoc/>
        public virtual bool FinishEdit(PlatformVisual source, TextEntryEditResult result)
        {
            BooleanButtonModel model = (BooleanButtonModel)Model;
            string contentText = ((TextBlock) source.AsFrameworkElement).Text;
            string origText = model.Content as string;

            // If edit is canceled or text is deleted, revert to original and ignore resize calculations
            if (result == TextEntryEditResult.Cancel || string.IsNullOrEmpty(contentText))
            {
                // A cancelled or emptied edit restores the original text through SetText. When the
                // original content is not a string, nothing is restored.
                if (origText != null)
                {
                    SetText(source, origText);
                }
            }
            else if ((origText != contentText) && !string.IsNullOrEmpty(contentText))
            {
                // Update content and button
                model.Content = contentText;
                // The view size that SetText computed for the new text is copied into the model,
                // narrowed to float.
                FrameworkElement view = View.AsFrameworkElement;
                if (view != null && ButtonElement != null)
                {
                    if (!view.Width.IsNaN() && !view.Height.IsNaN())
                    {
                        model.Width = (float) view.Width;
                        model.Height = (float) view.Height;
                    }
                }
            }
            
            ButtonElement.CanSwitchToFastTemplateNow = true;

            // This returns false only for Cancel. An emptied edit that was reverted still returns
            // true.
            return result != TextEntryEditResult.Cancel;
        }

        /// <inheritdoc/>
        protected override SizeWithMinimums CalculateSizeForUpdatedTextContent(string content)
        {
            // Size the view to fit the content
            FrameworkElement view = View.AsFrameworkElement;
            // The caller checks for NaN first, since Math.Max with NaN would give NaN. For
            // example, a current size of 60 by 23 and text measuring 80 by 14 gives 89 by 23 after
            // padding, so the result is width 89 and height 23.
            double currentWidth = view.Width;
            double currentHeight = view.Height;
            SMSize minSize = (SMSize)FontSettingHelpers.CalculateMinSize(content, Model.Font) + _minSizePadding;
            // Clamping at zero keeps the content minimums from going negative before rounding up.
            var contentWidth = Math.Ceiling(Math.Max(minSize.Width, 0f));
            var contentHeight = Math.Ceiling(Math.Max(minSize.Height, 0f));

            // The view only grows to fit the text; it never shrinks below its current size.
            currentWidth = Math.Ceiling(Math.Max(currentWidth, contentWidth));
            currentHeight = Math.Ceiling(Math.Max(currentHeight, contentHeight));

            // The result carries both the grown view size and the bare content size as its
            // minimums.
            return new SizeWithMinimums(currentWidth, currentHeight, contentWidth, contentHeight);
        }

        /// <inheritdoc/>
        public override void CreateCommandContent(NationalInstruments.Core.ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                {
                    // The flag passed here is true only when no selected item is an image button.
                    BooleanControlCommands.AddOverridableColorCommands(context, context.Selection.All(x => !IsImageButtonModel(x)), BooleanControlCommands.FalseBackgroundCommand, OverridableColorCommands.BorderThemeBrushCommand);
                }                              
                
                using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
                {
                    using (context.AddGroup(BooleanControlCommands.ButtonShapeCommand, ComboBoxLayoutFactory.ForConfigurationPane))
                    {
                        context.Add(BooleanControlCommands.ButtonShapeSquareCommand);
                        context.Add(BooleanControlCommands.ButtonShapeRoundCommand);
                        context.Add(BooleanControlCommands.ButtonShapeArrowCommand);
                    }

                    using (context.AddGroup(BooleanControlCommands.ArrowDirectionCommand, ComboBoxLayoutFactory.ForConfigurationPane))
                    {
                        context.Add(BooleanControlCommands.ArrowDirectionUpCommand);
                        context.Add(BooleanControlCommands.ArrowDirectionRightCommand);
                        context.Add(BooleanControlCommands.ArrowDirectionDownCommand);
                        context.Add(BooleanControlCommands.ArrowDirectionLeftCommand);
                    }

                    // Stretch modes are offered only when every selected item is an image button;
                    // a mixed selection hides them.
                    if (context.Selection.All(IsImageButtonModel))
                    {
                        using (context.AddGroup(BooleanControlCommands.StretchModeCommand, ComboBoxLayoutFactory.ForConfigurationPane))
                        {
                            context.Add(BooleanControlCommands.StretchModeNoneCommand);
                            context.Add(BooleanControlCommands.StretchModeUniformCommand);
                            context.Add(BooleanControlCommands.StretchModeUniformToFillCommand);
                            context.Add(BooleanControlCommands.StretchModeFillCommand);
                        }
                    }
                }
            }
        }
    }
}
