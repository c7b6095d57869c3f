/*
 * Connects a radio button model element to its WPF LVRadioButton view in the designer. CreateView
 * builds each view with its own group name and routes the view's check-state events back into the
 * model through a user transaction. SetProperty pushes model property changes onto the view, and a
 * Font change re-measures the view and writes the measured size back to the model. The
 * ITextEditable members let the content text be edited in place: EditText holds the button off its
 * fast template, and FinishEdit restores the template and commits the new text unless the edit was
 * canceled or left empty. CreateCommandContent adds the content, visibility and default-value
 * commands to the configuration pane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.Linking.Markup;
using NationalInstruments.Linking.Serialization;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon;
using NationalInstruments.SourceModel.SupportModel;
using NationalInstruments.SourceModel;
using NationalInstruments.Core.OperationContext;
using NationalInstruments.Controls.Design.LiveVisual;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Controls.SourceModel.DesignModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.RuntimeSerialization;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The LVRadioButtonViewModel class represents the LabVIEW RadioButton in Xaml-based Operator Interfaces
    /// </summary>
    public class LVRadioButtonViewModel : PanelControlViewModel, ITextEditable
    {
        /// <summary>
        /// Shared by every instance and incremented once per CreateView call, so each view gets a
        /// distinct default group name; the third view created gets "Group_3".
        /// </summary>
        private static long _createViewCount;

        /// <summary>
        /// Constructs an instance of the radio button
        /// </summary>
        /// <param name="model">The model corresponding to this view element</param>
        public LVRadioButtonViewModel(Element model) : base(model)
        {}

        /// <inheritdoc/>
        protected override ResourceUri ForegroundUri => new ResourceUri(typeof(LVRadioButtonViewModel), "Resources/FrontPanel/NeutralRadioButton");

        /// <inheritdoc/>
        public override ResizeDirections ResizeDirections => ResizeDirections.None;

        /// <inheritdoc/>
        public override bool Resizable => false;

        /// <inheritdoc/>
        public override IEnumerable<Type> SkinTypes => Enumerable.Empty<Type>();

        /// <inheritdoc />
        public TextEntryStartPosition HighlightStartPosition => TextEntryStartPosition.CaretAtEnd;

        /// <inheritdoc/>
        public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
        {
            base.ModelPropertyChanged(modelElement, propertyName, transactionItem);
            // The control is not resizable, so its size follows its content; a font change
            // therefore re-derives the size.
            if (propertyName == "Font")
            {
                if (ProxiedElement is LVRadioButton radioButton)
                {
                    // Clearing the minimums and setting Width and Height to NaN (auto in WPF)
                    // stops earlier sizes from constraining the measurement below.
                    radioButton.MinHeight = 0;
                    radioButton.MinWidth = 0;
                    radioButton.Height = double.NaN;
                    radioButton.Width = double.NaN;
                    // Measuring against infinite space makes DesiredSize the natural size of the
                    // content.
                    radioButton.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    var newSize = radioButton.DesiredSize;
                    // The measured size is written back inside a transaction so the model's size
                    // matches what the view will show.
                    TransactionManager.TransactViewControlsSizeBehavior("Change control height and width", () => {
                        Model.Height = (float)newSize.Height;
                        Model.Width = (float)newSize.Width;
                    });
                }
            }
        }

        /// <inheritdoc />
        protected override void SetProperty(NationalInstruments.DynamicProperties.PropertySymbol identifier, object value)
        {
            // Every case except Width, Height and default writes straight to this view.
            var radioButton = ProxiedElement as LVRadioButton;

            switch (identifier.Name)
            {
                case "ClickMode":
                    radioButton.ClickMode = (ClickMode)value;
                    break;
                case "Value":
                    {
                        // A bool is copied as is and null clears the button; any other value type
                        // leaves the view unchanged.
                        if (value is bool boolValue)
                        {
                            radioButton.Value = boolValue;
                        }
                        else if(value == null)
                        {
                            radioButton.Value = false;
                        }
                        break;
                    }
                case "Content":
                    {
                        // Content goes through BooleanResizeHelper, which receives the model
                        // together with the view.
                        BooleanResizeHelper.UpdateContent(Model, radioButton, value);
                    }
                    break;
                case "IsThreeState":
                    radioButton.IsThreeState = (bool)value;
                    break;
                case "GroupName":
                    radioButton.GroupName = (string)value;
                    break;
                case "ContentVisibility":
                    radioButton.ContentVisibility = (Visibility)value;
                    break;
                case "IsReadOnly":
                    // The incoming value is not read; any IsReadOnly change turns
                    // ChangeVisualsWhenDisabled off.
                    radioButton.ChangeVisualsWhenDisabled = false;
                    break;
                case "Width":
                case "Height":
                    {
                        //Width and height are set with autosize and values from the model will just be overwritten.
                        if (!ViewAutoSize)
                        {
                            // ViewAutoSize is true here, so model sizes reach the view only in
                            // subclasses that return false.
                            base.SetProperty(identifier, value);
                        }
                    }
                    break;
                case "TextAlignment":
                    // Maps the model alignment to a WPF TextAlignment and sets it as the Block
                    // attached property on the button.
                    System.Windows.Documents.Block.SetTextAlignment(radioButton, ((SMTextAlignment)value).ToTextAlignment());
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        //This is created during linking when instancing the control from their definition (xaml + proxy)
        /// <inheritdoc />
        public override object CreateView()
        {
            // Incremented before use, so the first view created is named "Group_1".
            _createViewCount++;
            LVRadioButton radioButton = new LVRadioButton();
            // Checked, Unchecked and Indeterminate all funnel into one handler that reads the
            // current state.
            radioButton.Checked += ToggleButtonOnValueChanged;
            radioButton.Unchecked += ToggleButtonOnValueChanged;
            radioButton.Indeterminate += ToggleButtonOnValueChanged;
            // A unique group stops checking one radio button from unchecking the others, until a
            // GroupName property value replaces it.
            radioButton.GroupName = "Group_" + _createViewCount;
            return radioButton;
        }

        private void ToggleButtonOnValueChanged(object sender, RoutedEventArgs e)
        {
            // The state is read from ProxiedElement rather than sender, and an indeterminate
            // (null) IsChecked counts as false.
            var value = ((System.Windows.Controls.Primitives.ToggleButton)(ProxiedElement as LVRadioButton)).IsChecked ?? false;
            BooleanModelOnValueChanged(value);
        }

        private void BooleanModelOnValueChanged(bool newValue)
        {
            var model = (Model as BooleanControlModel);
            // Skipping equal values avoids opening a transaction when the view change only echoes
            // the model's current value.
            if (newValue != model.Value)
            {
                // The change is recorded as a user action; if Commit is not reached, disposal ends
                // the transaction uncommitted.
                using(var transaction = model.TransactionManager.BeginTransaction("Update value", TransactionPurpose.User))
                {
                    model.Value = newValue;
                    transaction.Commit();
                }
            }
        }
        #region ITextEditable

        /// <inheritdoc />
        public bool CanEditText(PlatformVisual source)
        {
            //A different elemet type is created after switching to text edit, when we try to edit we check this element to avoid going into 
            //an edit loop from double clicking on the editing textblock
            var textBlock = source.AsPlatformSpecificView as TextBlock;
            // Editing is allowed only when the source is a TextBlock showing the same text as the
            // model's content, which excludes the editing text block itself.
            if (textBlock != null && textBlock.Text == GetText(source))
            {
                return true;
            }

            return false;
        }

        /// <inheritdoc />
        public PlatformVisual EditText(PlatformVisual source)
        {
            (ProxiedElement as LVRadioButton).CanSwitchToFastTemplateNow = false;
            // The same visual is edited in place; FinishEdit sets CanSwitchToFastTemplateNow back
            // to true.
            return source;
        }

        /// <inheritdoc />
        public void CustomizeTextBox(PlatformVisual box)
        {
            //Modify the textbox for the multi-line text we want.
            var textBox = box.AsType<ThinTextBox>();
            if (textBox != null)
            {
                // There some funky intracactions with MinHeight... and we might want to be able to
                // accept return when single line we will only have single line anyways
                textBox.AcceptsReturn = true;
            }
        }

        /// <inheritdoc />
        public string GetText(PlatformVisual source)
        {
            // Yields null when the model content is not a string.
            return (Model as LVRadioButtonModel).Content as string;
        }

        /// <inheritdoc />
        public void SetText(PlatformVisual source, string value)
        {
            (ProxiedElement as LVRadioButton).Content = value;
        }
        
        /// <inheritdoc />
        public PlatformVisual EditText(PlatformVisual source, TextEditorNavigation navigate)
        {
            // Tabbing forward or back onto this control starts an ordinary edit.
            if(navigate == TextEditorNavigation.Next || navigate == TextEditorNavigation.Previous)
            {
                return EditText(source);
            }
            // Any other navigation direction starts no edit.
            return PlatformVisual.NullVisual;
        }

        /// <inheritdoc />
        public bool FinishEdit(PlatformVisual source, TextEntryEditResult result)
        {
            var model = (LVRadioButtonModel)Model;
            // The source is expected to be the TextBlock that the edit ran on.
            var radioButton = (TextBlock)(FrameworkElement)source;
            var sourceText = radioButton.Text;
            if (model.Content as string != sourceText)
            {
                // The view is first reset to the model's text, then the model takes the edited
                // text, so a change of "On" to "Off" reaches the view again through the model; a
                // canceled or empty edit leaves the old text showing.
                SetText(radioButton, model.Content as string);
                if (result != TextEntryEditResult.Canceled && !string.IsNullOrEmpty(sourceText))
                {
                    model.Content = sourceText;
                }
            }
            //Switch it back so the button shows its normal template again
            (ProxiedElement as LVRadioButton).CanSwitchToFastTemplateNow = true;
            // Reports failure only for a canceled edit, even when empty text was discarded.
            return result != TextEntryEditResult.Canceled;
        }

        #endregion

        /// <inheritdoc/>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);
            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                {
                    using (context.AddGroup(BooleanControlCommands.ValuesSubgroupCommand))
                    {
                        // The weight places the separator among the other items of the Values
                        // subgroup.
                        context.Add(new ShellCommandInstance(CommandHelpers.SeparatorItem) { Weight = .69 });
                        context.Add(BooleanControlCommands.ContentVisibilityCommand, CheckBoxFactory.ForConfigurationPane);
                        context.Add(BooleanControlCommands.ContentCommand);
                    }
                }
                using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
                {
                    // The default value is offered as a radio group choice under Behavior.
                    context.Add(BooleanControlCommands.DefaultValueCommandInstance, ChoiceRadioGroupFactory.ForConfigurationPane);
                }
            }
        }

        /// <inheritdoc />
        public override PlatformImage GetContentPlaceholderImage(string name, SMRect bounds)
        {
            // The placeholder image is drawn from the model's content string, using the model's
            // font and foreground color within the given bounds.
            return ControlEditInitializeHelpers.CreateImageFromContent(
                Model,
                bounds, 
                (string)((LVRadioButtonModel)Model).Content,
                Model.Font,
                new SMSolidColorBrush(Model.Foreground));
        }

        /// <summary>
        /// Indicates to the view that the size should be recomputed from the size the content takes up
        /// </summary>
        protected virtual bool ViewAutoSize => true;
    }
}
