/*
 * Edits the text of a StringControl on the design surface and keeps it in step with its
 * StringControlModel in both directions. Model property changes reach the view through
 * SetProperty. User edits travel back through a TextBoxListener, which is bound two-way to the
 * view's unformatted-string attached property and calls UpdateTextFromView, where the model text
 * is written inside a transaction. After a run, OnRunFinished copies view values that may have
 * changed at runtime back into the model. During a resize drag, the control is forced to show its
 * interactive template.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using NationalInstruments.Common;
using NationalInstruments.Common.Design;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.ReflectionServices;
using NationalInstruments.Restricted;
using NationalInstruments.Restricted.FeatureToggles;
using NationalInstruments.RuntimeSerialization;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model for the StringControl.
    /// </summary>
    public class StringControlViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Set in CreateView to a new listener for the view just created, so it always serves the
        /// most recent view.
        /// </summary>
        private TextBoxListener _listener;

        /// <summary>
        /// Initializes a new instance of the <see cref="StringControlViewModel"/> class.
        /// </summary>
        /// <param name="model">The model for this view model.</param>
        public StringControlViewModel(Element model)
            : base(model)
        {
            // The attached common view model shares this model and uses this object as its primary
            // view model, so it can reach the view through PrimaryViewModel.
            AttachService(new StringControlCommonViewModel((StringControlModel)model, this));
        }

        /// <summary>
        /// Gets the ResourceUri for the Foreground of a StringControl.
        /// </summary>
        protected override ResourceUri ForegroundUri
        {
            get
            {
                // The resource path ends in the model's Directionality, so each directionality
                // value selects its own foreground resource.
                return StringControlCommonViewModel.GetForegroundUri((StringControlModel)Model);
            }
        }

        /// <inheritdoc/>
        public override IEnumerable<Type> SkinTypes => Enumerable.Empty<Type>();

        /// <summary>
        /// Creates a ResizeAdorner.
        /// </summary>
        /// <param name="softSelect">A value which indicates whether soft selection should be used.</param>
        /// <returns>A ResizeAdorner.</returns>
        public override ResizeAdorner CreateResizeAdorner(bool softSelect)
        {
            // These handlers are subscribed on every adorner creation, so each new ResizeControl
            // gets its own pair.
            var resizeOptions = GetResizeAdornerOptions(softSelect);
            var resizeControl = new ResizeControl(resizeOptions);
            resizeControl.DragStarted += ResizeControlDragStarted;
            resizeControl.DragCompleted += ResizeControlDragCompleted;

            return new ResizeAdorner(View, EditControl, resizeOptions, resizeControl);
        }

        /// <summary>
        /// Ends the forced template that ResizeControlDragStarted set; when the proxied element is
        /// not a StringControl it does nothing.
        /// </summary>
        private void ResizeControlDragCompleted(object sender, DragCompletedEventArgs e)
        {
            var editControl = ProxiedElement as StringControl;
            if (editControl != null)
            {
                InteractiveTemplateBehavior.SetForceInteractiveTemplate(editControl, false);
            }
        }

        private void ResizeControlDragStarted(object sender, DragStartedEventArgs e)
        {
            var editControl = ProxiedElement as StringControl;
            if (editControl != null)
            {
                InteractiveTemplateBehavior.SetForceInteractiveTemplate(editControl, true);
            }
        }

        /// <inheritdoc />
        public override SMSize ViewMinimumSize => StringControlCommonViewModel.GetViewMinimumSize(Model.Font, base.ViewMinimumSize);

        /// <inheritdoc/>
        public override object CreateView()
        {
            var view = new StringControl();
            StringControlBehavior.SetUseStringControlExtensions(view, true);
            StringControlBehavior.SetTextDisplayMode(view, TextDisplayMode.Default);
            StringControlBehavior.SetUseNewLineForLineEndings(view, true);

            // The constructor's initial Text assignment runs while ViewModel is still null, so
            // OnTextChanged ignores it; only later changes reach UpdateTextFromView.
            _listener = new TextBoxListener(view);
            _listener.ViewModel = this;

            // When there is no EditControl, null is passed as the focus reference.
            PlatformVisual referenceControl = null;
            if (EditControl != null)
            {
                referenceControl = EditControl.EditPanel;
            }

            ControlFocusBehavior.SetIsAttachedControlFocusBehavior(view, referenceControl);

            SMFont font = Model.Font;
            // Applied here because the common view model updates TextDecorations only when a font
            // property changes, not when the view is first built.
            view.TextDecorations = font.AsWpfTextDecorations;

            return view;
        }

        /// <inheritdoc />
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                {
                    using (context.AddGroup(ContentFontSettingCommand.ContentFontSubgroupCommand))
                    {
                        // The foreground, background and border colour commands appear only when
                        // this feature toggle is on.
                        if (ControlsDesignFeatureToggles.IsTransparentControlCommandsEnabled)
                        {
                            context.Add(VisualModelCommands.ForegroundCommand.CreateAdjacentSeparator(false));
                            context.Add(VisualModelCommands.ForegroundCommand, ColorBoxFactory.ForColorOnlyConfigurationPane);
                            context.Add(OverridableColorCommands.BackgroundThemeBrushCommand, ColorBoxFactory.ForConfigurationPane);
                            context.Add(OverridableColorCommands.BorderThemeBrushCommand, ColorBoxFactory.ForConfigurationPane);
                        }
                    }
                }
            }
        }

        private void UpdateTextFromView(string newText)
        {
            var model = (StringControlModel)Model;
            var view = (StringControl)ProxiedElement;

            // Returning early on equal text avoids an empty transaction. This covers the echo that
            // occurs when SetProperty pushes the model's own Text into the bound view.
            if (newText != model.Text)
            {
                using (var transaction = ((Element)model).TransactionManager.BeginTransactionIfNecessary("Update value", TransactionPurpose.User))
                {
                    model.Text = newText;
                    // The null-conditional commit covers the case where
                    // BeginTransactionIfNecessary returns no transaction.
                    transaction?.Commit();
                }
            }
        }

        /// <inheritdoc/>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // Each property name handled here is mapped onto the view. Any other name falls
            // through to the base implementation.
            var view = ProxiedElement as StringControl;
            switch (identifier.Name)
            {
                case "VerticalScrollBarVisibility":
                    view.VerticalScrollBarVisibility = ScrollBarVisibilityHelper.GetScrollBarVisibility((SMScrollBarVisibility)value);
                    break;
                case "HorizontalScrollBarVisibility":
                    view.HorizontalScrollBarVisibility = ScrollBarVisibilityHelper.GetScrollBarVisibility((SMScrollBarVisibility)value);
                    break;
                case "Text":
                    // Text is written to the attached unformatted string, which is the listener's
                    // binding target. The listener then sees the change, but UpdateTextFromView
                    // finds it equal to the model and does nothing.
                    StringControlBehavior.SetUnformattedString(view, (string)value);
                    break;
                case "IsReadOnly":
                    view.IsReadOnly = (bool)value;
                    // The render indicator follows the read-only state, so it is set from the
                    // value just applied.
                    ViewAppearance.SetRenderIndicator(view, view.IsReadOnly);
                    break;
                case "AcceptsReturn":
                    view.AcceptsReturn = (bool)value;
                    // The modifier requirement mirrors AcceptsReturn: true when Return inserts
                    // lines, false otherwise.
                    if (view.AcceptsReturn)
                    {
                        ControlFocusBehavior.SetModifierRequirement(view, true);
                    }
                    else
                    {
                        ControlFocusBehavior.SetModifierRequirement(view, false);
                    }

                    break;
                case "SelectionBrush":
                    var brush = value as SMBrush;
                    // A null or non-SMBrush value clears the selection brush.
                    view.SelectionBrush = brush != null ? brush.ToBrush() : null;
                    break;
                case "TypeToReplace":
                    // TypeToReplace is realised as selecting all text when the control gains
                    // focus.
                    view.SelectOnFocus = (bool)value;
                    break;
                case "WordWrap":
                    view.TextWrapping = (bool)value ? TextWrapping.Wrap : TextWrapping.NoWrap;
                    // The view is redrawn so the change in wrapping takes effect at once.
                    view.InvalidateVisual();
                    break;
                case "TextDisplayMode":
                    // Only SMTextDisplayMode.Escaped gives Escaped. Any other value, including
                    // null, gives Default.
                    StringControlBehavior.SetTextDisplayMode(view, (SMTextDisplayMode.Escaped).Equals(value) ? TextDisplayMode.Escaped : TextDisplayMode.Default);
                    break;
                case "TextAlignment":
                    view.TextAlignment = SMTextAlignmentConverter.ToTextAlignment((SMTextAlignment)value);
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <inheritdoc/>
        public override PlatformImage GetContentPlaceholderImage(string name, SMRect bounds)
        {
            // The placeholder is drawn from the model's text, font and foreground colour, always
            // left-aligned whatever the model's TextAlignment.
            return ControlEditInitializeHelpers.CreateImageFromContent(Model, bounds, ((StringControlModel)Model).Text, Model.Font, new SMSolidColorBrush(Model.Foreground), TextAlignment.Left);
        }

        /// <inheritdoc/>
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            base.OnRunFinished(runtimeVisual);
            var view = (StringControl)runtimeVisual;
            var model = (StringControlModel)Model;

            // Scroll bar visibility, type-to-replace and display mode can change while running, so
            // they are read back from the runtime view.
            model.VerticalScrollBarVisibility = ScrollBarVisibilityHelper.GetSMScrollBarVisibility(view.VerticalScrollBarVisibility);
            model.HorizontalScrollBarVisibility = ScrollBarVisibilityHelper.GetSMScrollBarVisibility(view.HorizontalScrollBarVisibility);
            model.TypeToReplace = view.SelectOnFocus;

            model.TextDisplayMode = StringControlBehavior.GetTextDisplayMode(view).Equals(TextDisplayMode.Escaped) ?
                SMTextDisplayMode.Escaped : SMTextDisplayMode.Default;

            // The foreground is copied only when the view's brush converts to a solid colour;
            // other brush kinds leave the model colour unchanged.
            var viewForeground = SMBrush.FromBrush(view.Foreground) as SMSolidColorBrush;
            if (viewForeground != null)
            {
                model.Foreground = viewForeground.Color;
            }
        }

        /// <summary>
        /// Derives from DependencyObject so that its Text can be a binding source with a change
        /// callback.
        /// </summary>
        private sealed class TextBoxListener : DependencyObject
        {
            public TextBoxListener(TextBox textBox)
            {
                // Text is seeded with the view's current string before binding. Because a two-way
                // binding first pushes the source into the target, this keeps the existing text
                // from being replaced.
                Text = StringControlBehavior.GetUnformattedString(textBox);

                var binding = new Binding("Text");
                binding.Source = this;
                binding.Mode = BindingMode.TwoWay;

                textBox.SetBinding(StringControlBehavior.UnformattedStringProperty, binding);
                // On focus loss any pending text binding is pushed to its source.
                textBox.LostKeyboardFocus += OnTextBoxLostFocus;
            }

            /// <summary>
            /// OnTextChanged is registered as the change callback, so every new Text value is
            /// forwarded to the view model.
            /// </summary>
            public static readonly DependencyProperty TextProperty =
                    DependencyProperty.Register("Text", typeof(string), typeof(TextBoxListener), new PropertyMetadata(OnTextChanged));

            public string Text
            {
                get => (string)GetValue(TextProperty);
                set => SetValue(TextProperty, value);
            }

            public StringControlViewModel ViewModel
            {
                get;
                set;
            }

            private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                // Changes are dropped while no view model is assigned.
                if (d is TextBoxListener listener && listener.ViewModel != null)
                {
                    listener.ViewModel.UpdateTextFromView((string)e.NewValue);
                }
            }

            private void OnTextBoxLostFocus(object sender, RoutedEventArgs e)
            {
                if (ViewModel != null)
                {
                    var textBox = sender as TextBox;
                    if (textBox != null)
                    {
                        // This looks up the binding on TextBox.TextProperty. When that property
                        // has no binding expression, nothing is updated.
                        var bindingExpression = textBox.GetBindingExpression(TextBox.TextProperty);
                        if (bindingExpression != null)
                        {
                            bindingExpression.UpdateSource();
                        }
                    }
                }
            }
        }
    }
}
