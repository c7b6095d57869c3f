using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.Linking;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.RuntimeSerialization;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Compiler;
using NationalInstruments.Restricted;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// LVCheckBoxViewModel class.
    /// </summary>
    public class LVCheckBoxViewModel : PanelControlViewModel, ITextEditable
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the LVCheckBoxViewModel class.
        /// </summary>
        /// <param name="model">The LVCheckBoxModel.</param>
        public LVCheckBoxViewModel(Element model) : base(model)
        {
        }
        #endregion

        #region Private Properties

        private LVCheckBoxModel CheckBoxModel => (LVCheckBoxModel)Model;

        private LVCheckBox CheckBoxElement => ProxiedElement as LVCheckBox;

        #endregion

        #region Protected Properties

        /// <summary>
        /// Gets the uri of the foreground resource.
        /// </summary>
        /// <value>The ResourceUri value.</value>
        protected override ResourceUri ForegroundUri
        {
            get { return new ResourceUri(typeof(LVCheckBoxViewModel), "Resources/FrontPanel/NeutralCheckBox"); }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the ResizeDirections for CheckBox.
        /// </summary>
        public override ResizeDirections ResizeDirections => ResizeDirections.None;

        /// <summary>
        /// Gets a value indicating whether CheckBox is resizable.
        /// </summary>
        public override bool Resizable => false;

        /// <summary>
        /// Indicates the types of skins assigned to this viewmodel.
        /// </summary>
        public override IEnumerable<Type> SkinTypes => Enumerable.Empty<Type>();

        /// <summary>
        /// Gets the TextEntryStartPosition.
        /// </summary>
        public virtual TextEntryStartPosition HighlightStartPosition
        {
            // Editing starts with the caret at the end of the existing text.
            get { return TextEntryStartPosition.End; }
        }

        /// <summary>
        /// Gets a value indicating whether the checkbox supports gradient for checkmark or background color.
        /// </summary>
        public virtual bool SupportsCheckBoxGradient
        {
            get { return true; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the text content on the source model and resizes as necessary.
        /// </summary>
        /// <param name="textContent">The string to set.</param>
        public void SetTextContentAndResize(string textContent)
        {
            // Null or empty text returns before anything changes, so this method never clears the
            // label or resizes for it.
            if (string.IsNullOrEmpty(textContent))
            {
                return;
            }
            var view = View.AsFrameworkElement;
            // A NaN Width or Height means the view sizes itself. View and model dimensions are
            // written only when both are explicit, and the content is set either way.
            if (view != null && CheckBoxElement != null && !PlatformSupport.IsNaN(view.Width) && !PlatformSupport.IsNaN(view.Height))
            {
                var desiredSize = CalculateSizeForUpdatedTextContent(textContent);
                view.Width = desiredSize.Width;
                view.Height = desiredSize.Height;
                // The model is given the same size as the view so the stored size matches what is
                // shown.
                CheckBoxModel.Width = (float)desiredSize.Width;
                CheckBoxModel.Height = (float)desiredSize.Height;
            }

            CheckBoxModel.Content = textContent;
        }

        /// <summary>
        /// Fixed allowance on top of the measured text: 22 is added to the width, and the height is
        /// at least 16.
        /// </summary>
        private readonly SMSize _checkBoxBaseMinSize = new SMSize(22f, 16f);

        private SizeWithMinimums CalculateSizeForUpdatedTextContent(string content)
        {
            var textMinSize = FontSettingHelpers.CalculateMinSize(content, Model.Font);

            // Widths add while heights take the larger value. For example, text measuring 40.3 x
            // 14 gives 62.3 x 16, which rounds up to minimums of 63 x 16.
            var wantedMinSize = new SMSize(
                _checkBoxBaseMinSize.Width + textMinSize.Width, Math.Max(_checkBoxBaseMinSize.Height, textMinSize.Height));

            // Negative measurements are clamped to 0 before rounding up.
            var minWidth = Math.Ceiling(Math.Max(wantedMinSize.Width, 0));
            var minHeight = Math.Ceiling(Math.Max(wantedMinSize.Height, 0));

            // The current model size is kept when it is already larger, so new text only grows the
            // control. With the minimums above, a 50 x 20 model becomes 63 x 20.
            var width = Math.Ceiling(Math.Max(Model.Width, minWidth));
            var height = Math.Ceiling(Math.Max(Model.Height, minHeight));

            return new SizeWithMinimums(width, height, minWidth, minHeight);
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Handles the changed notification for model properties.
        /// </summary>
        /// <param name="modelElement">Element where the property changed.</param>
        /// <param name="propertyName">Name of the property that changed.</param>
        /// <param name="transactionItem">The TransactionItem containing the property change.</param>
        public override void ModelPropertyChanged(Element modelElement, string propertyName,
            TransactionItem transactionItem)
        {
            base.ModelPropertyChanged(modelElement, propertyName, transactionItem);
            if (propertyName == "Font")
            {
                if (ProxiedElement is LVCheckBox checkBox)
                {
                    // The MinHeight/MinWidth might truncate the size to something larger than what DesiredSize would
                    // return. Reset the MinHeight/MinWidth to 0.
                    checkBox.MinHeight = 0;
                    checkBox.MinWidth = 0;
                    // Set height and width to auto here so that the Desired size will be based on the control default style.
                    checkBox.Height = double.NaN;
                    checkBox.Width = double.NaN;
                    // With MinWidth and MinHeight cleared and the size set to auto, an infinite
                    // constraint gives the natural size for the new font. That size replaces the
                    // model size in a single transaction.
                    checkBox.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    var newHeight = checkBox.DesiredSize.Height;
                    var newWidth = checkBox.DesiredSize.Width;
                    TransactionManager.TransactViewControlsSizeBehavior("Change control height and width", () =>
                    {
                        Model.Height = (float)newHeight;
                        Model.Width = (float)newWidth;
                    });
                }
            }
        }

        /// <summary>
        /// Sets a property on the Proxied Element with the value of changed property.
        /// </summary>
        /// <param name="identifier">Name of the property that needs to be set</param>
        /// <param name="value">New value for the property specified</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            var element = ProxiedElement as LVCheckBox;
            switch (identifier.Name)
            {
                case LVCheckBoxModel.ClickModeName:
                    element.ClickMode = (ClickMode)value;
                    break;
                case BooleanControlModel.ValueName:
                    // A null value shows as unchecked. Any other non-bool value leaves the view
                    // unchanged.
                    if (value is bool)
                    {
                        element.Value = (bool)value;
                    }
                    else if (value == null)
                    {
                        element.Value = false;
                    }
                    break;
                case BooleanControlModel.ContentName:
                    element.SetValue(ContentControl.ContentProperty, value);
                    break;
                case BooleanControlModel.ContentVisibilityName:
                    element.ContentVisibility = (Visibility)value;
                    break;
                case LVCheckBoxModel.IsReadOnlyName:
                    // The IsReadOnly property on a LVCheckBox operates as an interactivity disabled property.
                    element.ChangeVisualsWhenDisabled = false;
                    break;
                // In auto-size mode the view's own size feeds the model through OnSizeChanged, so
                // model size changes are not pushed back into the view.
                case FrameworkElementExtensions.WidthName:
                case FrameworkElementExtensions.HeightName:
                    // ignore the width and height changes when view size changes to auto
                    if (!ViewAutoSize)
                    {
                        base.SetProperty(identifier, value);
                    }
                    break;
                case LVCheckBoxModel.TextAlignmentName:
                    // Alignment is set as the attached Block.TextAlignment property on the check
                    // box itself, where the text in its content can inherit it.
                    Block.SetTextAlignment(element, SMTextAlignmentConverter.ToTextAlignment((SMTextAlignment)value));
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <summary>
        /// Called when the proxied FrameworkElement is loaded.
        /// </summary>
        protected override void OnViewLoaded()
        {
            base.OnViewLoaded();

            if (LVCheckBoxThemeHelper.GetDisplayAsErrorStatus(Model))
            {
                LVCheckBoxThemeHelper.UpdateVisualForErrorStatusDisplay(ProxiedElement as LVCheckBox);
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a view for this element.
        /// </summary>
        /// <returns>Returns a instance of a Checkbox.</returns>
        public override object CreateView()
        {
            var element = new LVCheckBox();
            // All three state events share one handler, which reads the current IsChecked rather
            // than the event arguments, so the order the events fire in does not matter.
            element.Checked += ToggleButtonOnValueChanged;
            element.Unchecked += ToggleButtonOnValueChanged;
            element.Indeterminate += ToggleButtonOnValueChanged;
            return element;
        }

        /// <summary>
        /// Called when runtime process is finished.
        /// </summary>
        /// <param name="runtimeVisual">The runtime visual element </param>
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            base.OnRunFinished(runtimeVisual);
            // The runtime visual must be an LVCheckBox, or this cast throws. The helper picks
            // between the runtime content and the design-time content, and the result is stored in
            // the model.
            var element = (LVCheckBox)runtimeVisual;
            var model = (LVCheckBoxModel)Model;
            var valueToRestore = RunnableUIViewModelHelper.GetValueToRestoreToModelFromVisual(
                    runtimeVisual,
                    Model,
                    BooleanControlModel.ContentSymbol,
                    element.Content,
                    model.Content
                );
            model.Content = valueToRestore;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Called for any event that should rise a boolean value change on the model,
        /// evaluates the current value of ToggleButton and rises BooleanModelOnValueChanged
        /// </summary>
        /// <param name="sender"> the object that raises the event </param>
        /// <param name="e"> the event object</param>
        private void ToggleButtonOnValueChanged(object sender, RoutedEventArgs e)
        {
            // Indeterminate reports IsChecked as null, which GetValueOrDefault turns into false,
            // so the model only ever receives true or false.
            var currentValue = (ProxiedElement as LVCheckBox).IsChecked.GetValueOrDefault();
            BooleanModelOnValueChanged(currentValue);
        }

        /// <summary>
        /// Updates boolean value on model due to model interactivity changes
        /// </summary>
        /// <param name="newValue"> New value that the model will take </param>
        private void BooleanModelOnValueChanged(bool newValue)
        {
            var booleanModel = Model as BooleanControlModel;
            // Skips the transaction when the model already holds this value. Pushing the model
            // value into the view in SetProperty raises Checked or Unchecked again, and this check
            // keeps that echo from recording a second edit.
            if (newValue != booleanModel.Value)
            {
                booleanModel.TransactionManager.TransactWhenPossible(Strings.UpdateValueTransaction, TransactionPurpose.DataEdit,
                    () =>
                    {
                        booleanModel.Value = newValue;
                    });
            }
        }
        #endregion

        #region ITextEditable

        /// <summary>
        /// Returns a value indicating whether the visual can be text edited.
        /// </summary>
        /// <param name="source">The platform-specific visual to be edited.</param>
        /// <returns>Returns a value indicating whether the element can be edited.</returns>
        public virtual bool CanEditText(PlatformVisual source)
        {
            var textBlock = source.AsPlatformSpecificView as TextBlock;
            // Only a TextBlock showing exactly the model's content can start an edit, so other
            // text inside the template does not.
            if (textBlock != null && textBlock.Text == GetText(source))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the text from the source.
        /// </summary>
        /// <param name="source">The platform-specific visual to be edited.</param>
        /// <returns>Returns the text;null, if it could not be retrieved.</returns>
        public virtual PlatformVisual EditText(PlatformVisual source)
        {
            (ProxiedElement as LVCheckBox).CanSwitchToFastTemplateNow = false;
            // The fast-template switch turned off above stays off until FinishEdit turns it back
            // on. The source visual itself is returned as the edit target.
            return source;
        }

        /// <summary>
        /// Customizes the Text Box.
        /// </summary>
        /// <param name="box">The box.</param>
        public virtual void CustomizeTextBox(PlatformVisual box)
        {
            var shellTextBox = box.AsType<ThinTextBox>();
            if (shellTextBox != null)
            {
                // Lets Return go into the label editor, so a label can span several lines.
                shellTextBox.AcceptsReturn = true;
            }
        }
        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>Return the text.</returns>
        public virtual string GetText(PlatformVisual source)
        {
            return (Model as LVCheckBoxModel).Content as string;
        }

        /// <summary>
        /// Sets the text on the visual.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="value">The value.</param>
        public virtual void SetText(PlatformVisual source, string value)
        {
            ((ContentControl)(ProxiedElement as LVCheckBox)).Content = value;
        }

        /// <summary>
        /// Called before the visual is about to navigate.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="navigate">The navigate.</param>
        /// <returns>Returns a value indicating whether the operation was accepted or not.</returns>
        public virtual PlatformVisual EditText(PlatformVisual source, TextEditorNavigation navigate)
        {
            // Only forward navigation starts editing this label again. Every other direction
            // returns NullVisual.
            if (navigate == TextEditorNavigation.NextField || navigate == TextEditorNavigation.NextRow)
            {
                return EditText(source);
            }
            return PlatformVisual.NullVisual;
        }

        /// <summary>
        /// Finishes the edit.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="result">The result.</param>
        /// <returns>Returns a value indicating whether the operation was accepted or not.</returns>
        public virtual bool FinishEdit(PlatformVisual source, TextEntryEditResult result)
        {
            var element = (LVCheckBoxModel)Model;
            var textBlock = (TextBlock)source;
            var text = textBlock.Text;
            // The visual is first reset to the model's content. The typed text is then written to
            // the model only when the edit was not cancelled and is non-empty, so an emptied label
            // keeps its old content. Nothing is written when the text is unchanged.
            if (element.Content as string != text)
            {
                SetText(textBlock, element.Content as string);
                if (result != TextEntryEditResult.Cancel
                    && !string.IsNullOrEmpty(text))
                {
                    element.Content = text;
                }
            }
            (ProxiedElement as LVCheckBox).CanSwitchToFastTemplateNow = true;
            // Returns false only for a cancelled edit.
            return result != TextEntryEditResult.Cancel;
        }
        #endregion

        #region Design Commands
        /// <summary>
        /// Creates the command content.
        /// </summary>
        /// <param name="context">The context for command presentation.</param>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
            {
                AddColorCommandContent(context);
                using (context.AddGroup(BooleanControlCommands.ValuesSubgroupCommand))
                {
                    context.Add(new ShellCommandInstance(CommandHelpers.SeparatorItem) { Weight = 0.69 });
                    context.Add(BooleanControlCommands.ContentVisibilityCommand, CheckBoxFactory.ForConfigurationPane);
                    context.Add(BooleanControlCommands.ContentCommand);
                }

                using (context.AddGroup(ContentFontSettingCommand.ContentFontSubgroupCommand))
                {
                    context.Add(VisualModelCommands.ForegroundCommand, ColorBoxFactory.ForColorOnlyConfigurationPane);
                }
            }

            using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
            {
                context.Add(BooleanControlCommands.DefaultValueCommandInstance, ChoiceRadioGroupFactory.ForConfigurationPane);
                context.Add(CommandHelpers.SeparatorItem);
            }
        }

        private void AddColorCommandContent(ICommandPresentationContext context)
        {
            context.Add(CommandHelpers.CreateAdjacentSeparator(BooleanControlCommands.TrueStateGroupCommand, false));
            List<ColumnDefinition> columnDefinitions = new List<ColumnDefinition>
            {
                new ColumnDefinition{Width = new GridLength(1.35, GridUnitType.Star)},
                new ColumnDefinition{Width = new GridLength(1, GridUnitType.Star)}
            };
            // Appending the list to itself repeats the pair, giving four star columns of 1.35, 1,
            // 1.35 and 1, so each colour row lays out as label, box, label, box.
            columnDefinitions.AddRange(columnDefinitions);
            NColumnLayoutFactory columnLayoutFactory = new NColumnLayoutFactory
            {
                ColumnDefinitions = columnDefinitions,
            };
            var boolColorBoxFactory = new ColorBoxFactory { CreateLabel = false };
            // Without gradient support only the checkmark picker is limited to solid colours. The
            // background pickers keep the gradient-capable factory.
            var colorSelectorWithNoGradient = SupportsCheckBoxGradient ? boolColorBoxFactory : new ColorBoxFactory { CreateLabel = false, ColorOnly = true };
            using (context.AddGroup(BooleanControlCommands.TrueStateGroupCommand))
            {
                using (context.AddGroup(BooleanControlCommands.CheckBoxTrueStateStyleGroupCommand, columnLayoutFactory))
                {
                    context.Add(BooleanControlCommands.CheckBoxTrueBackgroundTextCommand, new StaticTextFactory
                    {
                        Text = BooleanControlCommands.CheckBoxTrueBackgroundCommand.LabelTitle,
                        CreateLabel = false
                    });
                    context.Add(BooleanControlCommands.CheckBoxTrueBackgroundCommand, boolColorBoxFactory);
                    context.Add(BooleanControlCommands.CheckBoxFalseBackgroundTextCommand, new StaticTextFactory
                    {
                        Text = BooleanControlCommands.CheckBoxCheckMarkBrushCommand.LabelTitle,
                        CreateLabel = false
                    });
                    context.Add(BooleanControlCommands.CheckBoxCheckMarkBrushCommand, colorSelectorWithNoGradient);
                }
            }

            // The false state has only a background colour, so its row fills just the first label
            // and box columns of the shared layout.
            using (context.AddGroup(BooleanControlCommands.FalseStateGroupCommand))
            {
                using (context.AddGroup(BooleanControlCommands.CheckBoxFalseStateStyleGroupCommand, columnLayoutFactory))
                {
                    context.Add(BooleanControlCommands.CheckBoxCheckMarkBrushTextCommand, new StaticTextFactory
                    {
                        Text = BooleanControlCommands.CheckBoxFalseBackgroundCommand.LabelTitle,
                        CreateLabel = false
                    });
                    context.Add(BooleanControlCommands.CheckBoxFalseBackgroundCommand, boolColorBoxFactory);
                }
            }
        }

        #endregion

        #region IControlEditInitialize
        /// <summary>
        /// Gets included image for placement content control.
        /// </summary>
        /// <param name="name">Name of the control.</param>
        /// <param name="bounds">Bounds of the control.</param>
        /// <returns>PlatformImage for control.</returns>
        public override PlatformImage GetContentPlaceholderImage(string name, SMRect bounds)
        {
            // Content is cast to string, so the placeholder shows the label text in the model's
            // font and foreground colour.
            return Model.CreateImageFromContent(bounds, (string)CheckBoxModel.Content, Model.Font, new SMSolidColorBrush(Model.Foreground));
        }
        #endregion

        /// <summary>
        /// Invoked when the BoundView changes for this ViewModel.
        /// </summary>
        /// <param name="oldView">The old View element, can be null.</param>
        protected override void OnBoundViewChanged(PlatformVisual oldView)
        {
            base.OnBoundViewChanged(oldView);

            // Subscribes only in auto-size mode. The old view is detached before the new one is
            // attached, so a rebound view does not report its size twice.
            if (ViewAutoSize)
            {
                if (oldView != null)
                    oldView.AsFrameworkElement.SizeChanged -= OnSizeChanged;
                if (View != null)
                    View.AsFrameworkElement.SizeChanged += OnSizeChanged;
            }
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Every layout size change of the auto-sized view is written to the model as width and
            // height together, in one size transaction.
            TransactionManager.TransactViewControlsSizeBehavior("Change checkbox's height and width", () =>
            {
                var checkBox = Model as VisualModel;
                checkBox.Width = (float)e.NewSize.Width;
                checkBox.Height = (float)e.NewSize.Height;
            });
        }

        /// <summary>
        /// Indicates whether the ViewAutoSize is false or true
        /// </summary>
        /// <value>returns the value for Auto View size</value>
        protected bool ViewAutoSize => (Model as LVCheckBoxModel).ViewAutoSize;
    }
}
