using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.Design;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// An abstract view model base from which all boolean button view models should derive.
    /// </summary>
    public abstract class BooleanControlViewModel : PanelControlViewModel
    {
        #region Constructor

        /// <summary>
        /// The constructor that instantiates the BooleanControlViewModel object.
        /// </summary>
        /// <param name="model">the SourceModel associated with the ViewModel</param>
        /// <exception cref="ArgumentNullException">model cannot be null</exception>
        protected BooleanControlViewModel(BooleanControlModel model)
            : base(model)
        {
        }

        /// <inheritdoc />
        public override IEnumerable<Type> SkinTypes => Enumerable.Empty<Type>();

        #endregion

        #region Protected Properties

        /// <summary>
        /// The BooleanModel that is associated with this view model.
        /// </summary>
        private BooleanControlModel BooleanModel => (BooleanControlModel)Model;

        /// <summary>
        /// The BooleanButton that is used by this ViewModel.
        /// </summary>
        private BooleanButton BooleanElement => ProxiedElement as BooleanButton;

        #endregion

        /// <summary>
        /// Creates a new BooleanButton using CreateSingleView(), and replaces the current
        /// BooleanButton with the new one.
        /// </summary>
        protected void OnViewTypeChanged()
        {
            // A new view is built only so its type can be compared with the current one. The
            // current view is replaced only when the two types differ.
            var newView = CreateView() as BooleanButton;

            // If the view is the same type, do nothing.
            if (ProxiedElement.GetType() == newView.GetType()) return;

            // The selection tool is read before the view is swapped, so the new view can be
            // selected in its place afterwards.
            var selectionTool = SelectionToolViewModel.GetSelectionTool(this);

            // BooleanElement is read on both sides of ReplaceView. This moves the cursor handler
            // from the outgoing element to the new one, so only the current view carries it.
            UnregisterQueryCursor(BooleanElement);
            ReplaceView(newView);
            RegisterQueryCursor(BooleanElement);

            if (selectionTool != null)
                selectionTool.SelectItem(newView, false);
        }

        /// <summary>
        /// Determines if the visual is an image button.
        /// </summary>
        /// <param name="viewModel">The visual to determine the type</param>
        /// <returns>True if the visual is an image button</returns>
        protected static bool IsImageButtonModel(IViewModel viewModel)
        {
            // This returns false when the model is not a BooleanControlModel, because the
            // null-conditional gives null and a null is never an ImageModel.
            return (viewModel.Model as BooleanControlModel)?.Content is ImageModel;
        }

        /// <summary>
        /// Determines if the visual is a text button.
        /// </summary>
        /// <param name="viewModel">The visual to determine the type</param>
        /// <returns>True if the visual is a text button</returns>
        protected static bool IsTextButtonModel(IViewModel viewModel)
        {
            // This returns false for a non-boolean model and for null content, so a button with no
            // content counts as neither a text nor an image button.
            return (viewModel.Model as BooleanControlModel)?.Content is string;
        }
        
        /// <summary>
        /// Sets the string on the text content of this model, and resizes accordingly, if the model
        /// has text content.
        /// </summary> 
        public void SetTextContentAndResize(string textContent)
        {
            // The setter writes the content straight onto the model and opens no transaction of
            // its own.
            SetTextContentAndResize(textContent, content => { BooleanModel.Content = content; });
        }

        /// <summary>
        /// Sets the string on the text content of this model, and resizes accordingly, if the model
        /// has text content. The caller is required to handle setting and transacting the content on the model.
        /// </summary>
        /// <param name="textContent"></param>
        /// <param name="modelContentSetter"></param>
        protected void SetTextContentAndResize(string textContent, Action<string> modelContentSetter)
        {
            // Null or empty text leaves both the size and the content unchanged, so text cannot be
            // cleared through this path.
            if (string.IsNullOrEmpty(textContent))
                return;

            var element = View.AsFrameworkElement;

            // Resizing happens only when the view has an explicit Width and Height. An auto-sized
            // (NaN) view keeps its layout-driven size and only receives the new content.
            if (element != null && BooleanElement != null
               && !PlatformSupport.IsNaN(element.Width) && !PlatformSupport.IsNaN(element.Height))
            {
                // The size is worked out from the new text before that text is set. The view is
                // resized first, then the same size is stored on the model as float so model and
                // view agree.
                var newSize = CalculateSizeForUpdatedTextContent(textContent);
                ResizeView(newSize);

                BooleanModel.Width = (float)newSize.Width;
                BooleanModel.Height = (float)newSize.Height;
            }

            // The content is set last and is set even when the resize was skipped.
            modelContentSetter(textContent);
        }

        /// <summary>
        /// Changes the size properties of the the view.
        /// </summary>
        protected void ResizeView(SizeWithMinimums newSize)
        {
            // Callers must make sure BooleanElement exists. SetTextContentAndResize checks it
            // before calling. The minimums go on the button and the width and height on the view's
            // framework element.
            var view = View.AsFrameworkElement;

            BooleanElement.MinWidth = newSize.MinWidth;
            BooleanElement.MinHeight = newSize.MinHeight;

            view.Width = newSize.Width;
            view.Height = newSize.Height;
        }
        #region Property Support

        /// <summary>
        /// The CreateView function.
        /// </summary>
        /// <param name="booleanControlModel"></param>
        /// <returns></returns>
        protected abstract BooleanButton CreatePlatformView(BooleanControlModel booleanControlModel);

        /// <summary>
        /// The CalculateSizeForUpdatedTextContent function.
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        protected abstract SizeWithMinimums CalculateSizeForUpdatedTextContent(string content);

        /// <summary>
        /// The SetProperty function.
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="value"></param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            switch (identifier.Name)
            {
                case "ClickMode":
                    // Direct casts throw InvalidCastException if the value has the wrong type.
                    BooleanElement.ClickMode = (ClickMode) value;
                    break;

                case "IsMomentary":
                    BooleanElement.IsMomentary = (bool)value;
                    break;

                case "Value":
                    // A null or non-bool value becomes false instead of throwing.
                    BooleanElement.Value = value as bool? ?? false;
                    break;

                case "Content":
                    // UI model content needs its child view model and view created first, so that
                    // the button hosts the platform view rather than the model object. Any other
                    // value, such as a string, is assigned as is.
                    var uiModel = value as UIModel;
                    if (uiModel != null)
                    {
                        IUIViewModel childViewModel =
                            (IUIViewModel)FindOrCreateChildViewModel(uiModel);

                        UIViewModelHelpers.EnsureViewCreated(childViewModel);
                        BooleanElement.SetValue(ContentControl.ContentProperty, childViewModel.View.AsPlatformSpecificView);
                    }
                    else
                    {
                        BooleanElement.SetValue(ContentControl.ContentProperty, value);
                    }
                    break;

                    case "ContentVisibility":
                    BooleanElement.ContentVisibility = (Visibility)value;
                    break;

                // IsReadOnly is consumed with no effect, so it never reaches base.SetProperty.
                case "IsReadOnly":
                    break;

                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        #endregion

        #region IUIViewModel

        /// <summary>
        /// The AddComponent function.
        /// </summary>
        /// <param name="componentViewModel"></param>
        public override void AddComponent(IUIViewModel componentViewModel)
        {
            // Only image children are handled, and they are made non-selectable. Other component
            // types are ignored and are not passed to the base class.
            var child = componentViewModel as ImageViewModel;
            child?.SetSelectable(false);
        }

        #endregion

        #region Run

        /// <summary>
        /// Updates the source model that represents a boolean button.
        /// When called at the end of a run, it transfers values from the visual instance to the source model so they persist. This step is necessary on
        /// buttons because some of their properties are not represented by a runtime dependency property, and therefore are not tracked in the runtime libraries.
        /// </summary>
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            base.OnRunFinished(runtimeVisual);

            // This throws InvalidCastException if the runtime visual is not a BooleanButton.
            var booleanVisual = (BooleanButton)(FrameworkElement)runtimeVisual;

            // Image buttons handle content differently so they will be taken care of in their
            // respective OnRunFinished. However do all other properties here so everything is covered.
            if (!IsImageButtonModel(this))
            {
                // Content is controlled by the run start/finish when it's a string.
                            BooleanModel.Content = RunnableUIViewModelHelper.GetValueToRestoreToModelFromVisual(
                  runtimeVisual,
                  (UIModel)Model,
                  BooleanControlModel.ContentSymbol,
                  booleanVisual.Content,
                  BooleanModel.Content);
            }
        }

        /// <summary>
        /// The RegisterValueChangeFromView function.
        /// </summary>
        /// <param name="view"></param>
        protected void RegisterValueChangeFromView(BooleanButton view)
        {
            // View value changes, including those made at run time, flow back to the model through
            // BooleanButtonOnValueChanged.
            view.ValueChanged += BooleanButtonOnValueChanged;
        }

        private void OnQueryCursor(object sender, QueryCursorEventArgs e)
        {
            // Unless control has a definition with a Text property, it won't be editable.
            // This behavior should match BooleanButtonBase.SetCursor.
            if (!TypeDefinitionSupport.HasControlDefinitionDependency(BooleanModel))
            {
                // The type is compared exactly, so a class derived from TextBlock or TextBox gets
                // the arrow, not the I-beam.
                var originalSourceType = e.OriginalSource.GetType();
                if (originalSourceType == typeof(TextBlock) || originalSourceType == typeof(TextBox))
                {
                    e.Cursor = Cursors.IBeam;
                    // The event is marked handled in every branch, which stops parent elements
                    // from choosing their own cursor.
                    e.Handled = true;
                    return;
                }
            }

            e.Cursor = Cursors.Arrow;
            e.Handled = true;
        }

        #endregion

        /// <summary>
        /// Unregister query cursor for a specific view and register it on the new platform visual.
        /// </summary>
        protected override void OnBoundViewChanged(PlatformVisual oldView)
        {
            base.OnBoundViewChanged(oldView);

            // oldView may be null. The wrapper skips it in that case.
            UnregisterQueryCursor(oldView);
            RegisterQueryCursor(BooleanElement);
        }

        /// <summary>
        /// Unregister query cursor method wrapper. Ensures view isn't null.
        /// </summary>
        private void UnregisterQueryCursor(PlatformVisual view)
        {
            // Removing a handler that was never attached has no effect, so unregistering twice
            // does no harm.
            if (view != null)
                view.AsFrameworkElement.QueryCursor -= OnQueryCursor;
        }

        /// <summary>
        /// Register query cursor method wrapper. Ensures view isn't null.
        /// </summary>
        private void RegisterQueryCursor(PlatformVisual view)
        {
            if (view != null)
                view.AsFrameworkElement.QueryCursor += OnQueryCursor;
        }

        /// <summary>
        /// Sets the value of this view model to the <paramref name="args"/> new value.
        /// </summary>
        protected virtual void BooleanButtonOnValueChanged(object sender, RoutedPropertyChangedEventArgs<bool> args)
        {
            BooleanModelOnValueChanged(args.NewValue);
        }

        private void BooleanModelOnValueChanged(bool newValue)
        {
            // The equality check stops a view change that repeats the model's current value from
            // opening a transaction.
            if (newValue != BooleanModel.Value)
            {
                // The write is recorded with the NonUser transaction purpose.
                using (var transaction = BooleanModel.TransactionManager.BeginTransaction("Update value", TransactionPurpose.NonUser))
                {
                    BooleanModel.Value = newValue;
                    transaction.Commit();
                }
            }
        }

        #region Command Context

        /// <summary>
        /// Adds nodes to the given command presentation context.
        /// </summary>
        /// <param name="context">The context to which to add commands.</param>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
                {
                    using (context.AddGroup(
                           BooleanControlCommands.MechanicalActionCommand,
                           ComboBoxLayoutFactory.ForConfigurationPane))
                    {
                        context.Add(BooleanControlCommands.MechanicalActionSwitchWhenPressedCommand);
                        context.Add(BooleanControlCommands.MechanicalActionSwitchWhenReleasedCommand);
                        context.Add(BooleanControlCommands.MechanicalActionSwitchUntilReleasedCommand);
                        context.Add(BooleanControlCommands.MechanicalActionLatchWhenPressedCommand);
                        context.Add(BooleanControlCommands.MechanicalActionLatchWhenReleasedCommand);
                    }

                    context.Add(BooleanControlCommands.DefaultValueCommandInstance, ChoiceRadioGroupFactory.ForConfigurationPane);
                    context.Add(CommandHelpers.SeparatorItem);
                }

                // We still need this check, since Push Button also inherits BooleanControlViewModel.
                if (!(Model is BooleanContentButtonModel))
                {
                    using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                    {
                        // Want this more toward the bottom, since the Values subgroup is effectively empty unless 
                        // an image/text button model is selected.
                        context.Add(new ShellCommandInstance(CommandHelpers.SeparatorItem) { Weight = 0.69 });

                        using (context.AddGroup(BooleanControlCommands.ValuesSubgroupCommand))
                        {
                            // All() is true for an empty selection, so no selection shows the
                            // image commands. A mixed selection of image and text buttons shows
                            // neither set.
                            if (context.Selection.All(IsImageButtonModel))
                            {
                                context.Add(BooleanControlCommands.ImageVisibilityCommand, CheckBoxFactory.ForConfigurationPane);
                                context.Add(
                                  BooleanControlCommands.ContentGlyphCommand,
                                  new ButtonFactory
                                  {
                                      Large = true,
                                      ImageSize = new Size(32.0, 32.0),
                                      ImageStretch = System.Windows.Media.Stretch.Uniform,
                                      RenderImageAsMask = false
                                  });
                            }
                            else if (context.Selection.All(IsTextButtonModel))
                            {
                                context.Add(BooleanControlCommands.ContentVisibilityCommand, CheckBoxFactory.ForConfigurationPane);
                                context.Add(BooleanControlCommands.ContentCommand);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region IViewModelContentPlaceholder Impl

        /// <summary>
        /// Gets the Content Placeholder image representing the model's content.
        /// Returns the content of this model, up to the given bounds.
        /// </summary>
        /// <param name="name">The name of the content image that's being obtained.</param>
        /// <param name="bounds">The requested bounds of the content. </param>
        /// <returns>A content placeholder image of the model's content (name is ignored, as this returns a single image)</returns>
        public override PlatformImage GetContentPlaceholderImage(string name, SMRect bounds)
        {
            // Text content is rendered as text. An image with a source is built from its stored
            // data. An image with no source, or any other content, gets an image drawn with empty
            // text within the given bounds.
            PlatformImage image = (PlatformImage)null;

            var content = ((BooleanControlModel)Model).Content;
            if (content is string)
            {
                image = ControlEditInitializeHelpers.CreateImageFromContent(Model, bounds,
                (string)((BooleanControlModel)Model).Content, Model.Font,
                new SMSolidColorBrush(Model.Foreground));
            }
            else if (content is ImageModel)
            {
                var imageModel = (ImageModel)content;
                if (imageModel.ImageSource != null)
                {
                    image = PlatformImage.CreateFromXml(imageModel.ImageSource.ImageData);
                }
                else
                {
                    image = ControlEditInitializeHelpers.CreateImageFromContent(Model, bounds,
                       string.Empty, Model.Font, new SMSolidColorBrush(Model.Foreground));
                }
            }
            else
            {
                image = ControlEditInitializeHelpers.CreateImageFromContent(Model, bounds,
                   string.Empty, Model.Font, new SMSolidColorBrush(Model.Foreground));
            }

            return image;
        }

        #endregion
    }
}
