using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments.Controls.NativeTarget.SourceModel;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataInfrastructure.Primitives;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.MocCommon;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Restricted;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View Model for RadioButtonGroup
    /// </summary>
    public class RadioButtonGroupViewModel : EnumSelectorViewModel, ITextEditable, IChainedService, IWeightedService
    {
        private ISelectorInfoModel _selectorInfoToEdit;
        private NIType _infoType;
        private ContentPresenter _contentPresenter;

        /// <summary>
        /// Initializes a new instance of the <see cref="RadioButtonGroupViewModel"/> class.
        /// </summary>
        /// <param name="model">The <see cref="RadioButtonGroupModel"/>.</param>
        public RadioButtonGroupViewModel(RadioButtonGroupModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Gets the direction(s) in which this RadioButtonGroup can be resized.
        /// </summary>
        public override ResizeDirections ResizeDirections
        {
            get
            {
                // Only horizontal resizing is offered while text wraps, because the wrapped text
                // then sets the height. Without wrapping the group sizes itself and cannot be
                // resized.
                return ((RadioButtonGroupModel)Model).WrapRadioButtonText ? ResizeDirections.ResizeLeft | ResizeDirections.ResizeRight : ResizeDirections.None;
            }
        }

        /// <summary>
        /// Gets the view size mode of this RadioButtonGroup.
        /// </summary>
        public override ViewSizeMode ViewSizeMode
        {
            // Wrapping lets the width scale independently of the height; otherwise the control
            // sizes itself to its content.
            get { return ((RadioButtonGroupModel)Model).WrapRadioButtonText ? ViewSizeMode.NonUniformScaling : ViewSizeMode.AutoSizeFixed; }
        }

        /// <summary>
        /// default uri for the Selection Model resource.
        /// </summary>
        protected override ResourceUri ForegroundUri
        {
            get { return new ResourceUri(typeof(RadioButtonGroupViewModel), "Resources/FrontPanel/NeutralRadioButton"); }
        }

        /// <summary>
        /// Create the view used to visual the specified selector type
        /// </summary>
        /// <param name="selectorType">Type of the selector.</param>
        /// <returns></returns>
        protected override FrameworkElement CreateViewForType(Type selectorType)
        {
            var radioButtonGroup = new RadioButtonGroup();
            SetupNewView(radioButtonGroup);
            return radioButtonGroup;
        }

        /// <summary>
        /// Called when the bound view changes, the listeners are unhooked from the old
        /// view and new ones are hooked into the new.
        /// </summary>
        /// <param name="oldView">The previously bound view.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Framework is not annotated, null arg is allowed.")]
        protected override void OnBoundViewChanged(PlatformVisual oldView)
        {
            base.OnBoundViewChanged(oldView);
            // Unhook the old view before hooking the new one, so a detached view can no longer
            // write its size into the model.
            if (oldView != null)
            {
                oldView.AsFrameworkElement.SizeChanged -= ViewSizeChanged;
            }

            if (View != null)
            {
                View.AsFrameworkElement.SizeChanged += ViewSizeChanged;
            }
        }

        /// <summary>
        /// If the Radio Button Group's size has changed from within the control, update the
        /// model's size.
        /// </summary>
        /// <param name="sender">Either the control or the view model.</param>
        /// <param name="e">Not used.</param>
        protected virtual void ViewSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateModelBoundsIfNecessary();
        }

        /// <summary>
        /// Sets the value of the property and update the proxied element accordingly
        /// </summary>
        /// <param name="identifier">The identifier of the property to set.</param>
        /// <param name="value">The new value for the property</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            switch (identifier.Name)
            {
                case "ShowBackground":
                    ((RadioButtonGroup)SelectorElement).ShowBackground = (bool)value;
                    break;
                case "WrapRadioButtonText":
                    bool wrapText = (bool) value;
                    ((RadioButtonGroup)SelectorElement).WrapRadioButtonText = wrapText;
                    // ViewSizeMode is read from the model's WrapRadioButtonText flag. A NaN width
                    // lets WPF size the view to its content, while a fixed width comes from the
                    // model.
                    if (ViewSizeMode.HasFlag(ViewSizeMode.AutoSizeWidth))
                    {
                        View.AsFrameworkElement.Width = double.NaN;
                    }
                    else
                    {
                        View.AsFrameworkElement.Width = Model.Width;
                    }
                    // Adorners are redrawn because the view's width may have just changed.
                    SelectionToolViewModel.RefreshAdorners(View);
                    break;
                case "Orientation":
                    ((RadioButtonGroup)SelectorElement).Orientation = (Orientation)value;
                    break;
                case "Width":
                    // A model width is applied only while text wraps; otherwise the control keeps
                    // its own width.
                    if (((RadioButtonGroupModel)Model).WrapRadioButtonText)
                    {
                        base.SetProperty(identifier, value);
                        View.AsFrameworkElement.Width = ((float)value);
                    }
                    break;
                // Height is never pushed to the view; the view's actual height flows back to the
                // model through ViewSizeChanged.
                case "Height":
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        #region ITextEditable Members

        /// <summary>
        /// Determines whether this instance can edit text.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>
        /// <c>true</c> if the specified source can edit text; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool CanEditText(PlatformVisual source)
        {
            var radioButton = (source.AsPlatformSpecificView as TextBlock);
            // Editing is allowed only on a TextBlock that shows the item's override label, and
            // never when the entry is externally managed.
            return (radioButton != null && radioButton.Text == GetText(source) &&
                !Entry.IsExternallyManaged);
        }

        /// <summary>
        /// Edits the text.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>TextBox child found inside the source</returns>
        public virtual PlatformVisual EditText(PlatformVisual source)
        {
            var contentPresenter = source.FindAncestorOfType<LVRadioButton>();
            if (contentPresenter != null)
            {
                _contentPresenter = VisualTreeWalker.FindVisualChild<ContentPresenter>(contentPresenter);
                if (_contentPresenter != null)
                {
                    // In TruncateToFit mode the presenter is stretched so the edit box gets the
                    // full width. FinishEdit sets it back to Left.
                    if (ViewSizeMode == ViewSizeMode.TruncateToFit)
                    {
                        _contentPresenter.HorizontalAlignment = HorizontalAlignment.Stretch;
                    }
                }

                // Fast template switching stays off for the whole edit and is turned back on in
                // FinishEdit.
                contentPresenter.CanSwitchToFastTemplateNow = false;
                var content = (SelectorInfo)contentPresenter.Content;
                // The edited item is found by Value, not by reference. First throws if no model
                // item has that value.
                _selectorInfoToEdit = ((RadioButtonGroupModel)Model).SelectorInfos.First(x => x.Value.Equals(content.Value));
                _infoType = _selectorInfoToEdit.ValueType;
            }
            return source;
        }

        /// <summary>
        /// Customize the edit box.
        /// </summary>
        /// <param name="box">The text box.</param>
        public virtual void CustomizeTextBox(PlatformVisual box)
        {
            var boxAsTextBoxBase = box.AsType<ThinTextBox>();
            if (boxAsTextBoxBase != null)
            {
                boxAsTextBoxBase.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                boxAsTextBoxBase.AcceptsReturn = false;
            }
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>String value in the source textblock to be used in editing</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Bug in the corresponding FxCop rule.")]
        public virtual string GetText(PlatformVisual source)
        {
            // Returns null when the override is not a string.
            return source.DataContext == null ? string.Empty : ((SelectorInfo)source.DataContext).DisplayValueOverride as string;
        }

        /// <summary>
        /// Sets the text.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="value">The value.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Bug in the corresponding FxCop rule.")]
        public virtual void SetText(PlatformVisual source, string value)
        {
            if (source.DataContext != null)
            {
                ((SelectorInfo)source.DataContext).DisplayValueOverride = value;
                // When AllowDifferentText is false, the display value follows the override so both
                // labels stay equal.
                if (!((RadioButtonGroupModel)Model).AllowDifferentText && _selectorInfoToEdit.DisplayValue != _selectorInfoToEdit.DisplayValueOverride)
                {
                    ((SelectorInfo)source.DataContext).DisplayValue = value;
                }
            }
        }

        /// <summary>
        /// Starts the editing mode of the text block that is pointed by the source parameter and navigate using the element, working only if the navigation mode is
        /// next or previous.
        /// </summary>
        /// <param name="source">The source text block to start editing.</param>
        /// <param name="navigate">The element to do the navigation.</param>
        /// <returns>The new source text block.</returns>
        public virtual PlatformVisual EditText(PlatformVisual source, TextEditorNavigation navigate)
        {
            // Only next and previous navigation move to another label; any other mode ends
            // navigation with NullVisual.
            if (navigate == TextEditorNavigation.NextElement || navigate == TextEditorNavigation.PreviewElement)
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
        /// <returns>
        ///   <c>true</c> if editing is complete; otherwise, <c>false</c>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Framework is not annotated, null arg is allowed.")]
        public virtual bool FinishEdit(PlatformVisual source, TextEntryEditResult result)
        {
            var radioButtonModel = (RadioButtonGroupModel)Model;
            var sourceTextBlock = (TextBlock)(FrameworkElement)source;
            // Validation runs only after EditText has chosen an item.
            if (_selectorInfoToEdit != null)
            {
                ValidateTextEditing(result, sourceTextBlock.Text, radioButtonModel, sourceTextBlock);
            }
            var contentPresenter = source.FindAncestorOfType<LVRadioButton>();
            if (contentPresenter != null)
            {
                contentPresenter.CanSwitchToFastTemplateNow = true;
                // Uses the presenter captured by the last EditText call.
                _contentPresenter.HorizontalAlignment = HorizontalAlignment.Left;
            }
            // Any result other than Cancel reports the edit as complete.
            return !(result == TextEntryEditResult.Cancel);
        }


        private void ValidateTextEditing(TextEntryEditResult result, string sourceContent, RadioButtonGroupModel radioButtonGroupModel, TextBlock textBlock)
        {
            // Unchanged text needs no validation and no change to the enum type.
            if (_selectorInfoToEdit.DisplayValueOverride as string == sourceContent)
                return;
            // Cancel or an empty label puts back the previous override, so an empty label is never
            // stored.
            if (result == TextEntryEditResult.Cancel || string.IsNullOrEmpty(sourceContent))
            {
                SetText(textBlock, _selectorInfoToEdit.DisplayValueOverride as string);
                return;
            }
            // Kept so that a rejected label can be rolled back.
            object originalValue = _selectorInfoToEdit.DisplayValueOverride;

            //Check for uniqueness
            _selectorInfoToEdit.DisplayValueOverride = sourceContent;
            // The new text is already in place on the edited item, so this snapshot holds the
            // proposed labels for the validator.
            var dataModel = new Collection<SelectorInfoDataModel>(BackingCollection.Select(info =>
                                       new SelectorInfoDataModel(info.DisplayValue, info.DisplayValueOverride,
                                                                 info.Value, info.IsEnabled)).ToList());
            DataModelErrorInfo errorInfo = SelectorInfoValidator.ValidateDataCore(radioButtonGroupModel,
                    _infoType.GetSelectorControlOperations(), dataModel);
            // A duplicate or invalid label is handled by whether the item had a label before. An
            // item with no previous label gets a unique variant of the typed text; an item that
            // had one is restored to it.
            if (errorInfo.Error.HasFlag(SelectorInfoError.IllegalOverride) || errorInfo.Error.HasFlag(SelectorInfoError.InvalidFiniteDataType))
            {
                if (originalValue == null || originalValue.ToString().IsEmpty())
                {
                    _selectorInfoToEdit.DisplayValueOverride = SelectorHelpers.GetNextUniqueDisplayValue(radioButtonGroupModel.SelectorInfos,
                                                                                    _selectorInfoToEdit.DisplayValueOverride.ToString(), true);
                    //Since we made the value unique we don't have to check errors
                    errorInfo = SelectorInfoValidator.NoError;
                }
                else
                {
                    _selectorInfoToEdit.DisplayValueOverride = originalValue;
                    SetText(textBlock, _selectorInfoToEdit.DisplayValueOverride as string);
                }
            }
            // The enum type is rebuilt and pushed to the model only when the labels passed
            // validation.
            if (errorInfo.Error == SelectorInfoError.NoError)
            {
                if (!radioButtonGroupModel.AllowDifferentText &&
                    _selectorInfoToEdit.DisplayValue != _selectorInfoToEdit.DisplayValueOverride)
                {
                    _selectorInfoToEdit.DisplayValue = _selectorInfoToEdit.DisplayValueOverride as string;
                }
                NIType newType = radioButtonGroupModel.RegenerateEnumType();

                radioButtonGroupModel.UpdateDataType(radioButtonGroupModel, newType);
            }
            // Clears the edit target so a repeated FinishEdit does not validate again.
            _selectorInfoToEdit = null;
        }

        /// <summary>
        /// Gets the position at which text highlighting starts when editing.
        /// </summary>
        public virtual TextEntryStartPosition HighlightStartPosition
        {
            get { return TextEntryStartPosition.Beginning; }
        }

        #endregion

        /// <summary>
        /// Create the command content.
        /// </summary>
        /// <param name="context">The context.</param>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);
            using (context.AddConfigurationPaneContent())
            {
                // The items editor is offered only when exactly one control is selected.
                if (context.Selection.HasExactly(1))
                {
                    using (context.AddGroup(ConfigurationPaneCommands.ItemsGroupCommand))
                    {
                        context.Add(EditItemsCommands.EditSelectorItemsCommand,
                                new SelectorItemsEditorVisualFactory
                                { ShowDisplayValueOverrideColumns = true, ShowDisplayColumns = false, ShowValueColumn = false });
                    }
                }

                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                {
                    // Adds a separator ahead of the first color box in this group.
                    context.Add(LVSelectorCommands.SelectedRadioButtonBackgroundCommand.CreateAdjacentSeparator(false));
                    context.Add(LVSelectorCommands.SelectedRadioButtonBackgroundCommand, ColorBoxFactory.ForConfigurationPane);
                    context.Add(LVSelectorCommands.UnselectedRadioButtonBackgroundCommand, ColorBoxFactory.ForConfigurationPane);
                    context.Add(LVSelectorCommands.ShowBackgroundCommand);
                    using (context.AddGroup(ContentFontSettingCommand.ContentFontSubgroupCommand))
                    {
                        context.Add(VisualModelCommands.ForegroundCommand, ColorBoxFactory.ForColorOnlyConfigurationPane);
                        context.Add(LVSelectorCommands.WrapRadioButtonTextCommand);
                    }
                }

                using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
                {
                    context.Add(LVSelectorCommands.SetRadioButtonOrientationCommand);
                }
            }
        }

        /// <summary>
        /// Updates the model bounds given a radio button group.
        /// </summary>
        private void UpdateModelBoundsIfNecessary()
        {
            var radioButtonGroup = ProxiedElement as RadioButtonGroup;
            var model = Model;

            // The model is written only when the float-rounded actual size differs. This keeps a
            // layout pass with no change from opening a transaction.
            if (model.Height != (float)radioButtonGroup.ActualHeight ||
                model.Width != (float)radioButtonGroup.ActualWidth)
            {
                // Height and width change together inside one transaction.
                TransactionManager.TransactViewControlsSizeBehavior("Update radio button group model height", () =>
                {
                    model.Height = (float)radioButtonGroup.ActualHeight;
                    model.Width = (float)radioButtonGroup.ActualWidth;
                });
            }
        }
    }
}
