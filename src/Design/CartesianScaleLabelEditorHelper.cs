/*
 * Turns a scale label into an editable field on the design surface. SetupLabelForDesigner stores
 * the scale view-model on the Scale and assigns a label template. The template text in
 * LabelDataTemplateString marks its TextBlock with the LabelHook and Scale attached properties.
 * Setting LabelHook subscribes a preview mouse handler that selects the scale's model in the
 * selection tool and starts an AdornerHelper, which overlays a TextBox on the label. When that
 * editor closes, the FinishedEditing handler writes the label text to the Scale of the nearest
 * ScaleHost ancestor.
 */
#pragma warning disable 1591

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using NationalInstruments.Controls.Internal;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Design;

namespace NationalInstruments.Controls.Design
{
    public static class CartesianScaleLabelEditorHelper
    {
        /// <summary>
        /// Used to setup the Label within a Scale for LabVIEW Design. 
        /// </summary>
        /// <param name="scaleViewModel">View Model to attach to the provided view.</param>
        /// <param name="view">The view (PlotAxis) to receive the label.</param>
        /// <param name="labelTemplate">A string representation of a DataTemplate for use by the Scale Label.</param>
        public static void SetupLabelForDesigner(ScaleBaseViewModel scaleViewModel, Scale view, 
                                                           DataTemplate labelTemplate)
        {
            // The view-model is stored on the Scale itself, so the click handler can later reach
            // it through the label's Scale attached property.
            SetAttachedViewModel(view, scaleViewModel);
            view.LabelTemplate = labelTemplate;
        }

        /// <summary>
        /// A composite format string: the doubled braces become single braces after formatting, and
        /// {0} to {5} take the font family, size, style, weight, text decorations and foreground.
        /// The Scale binding searches upward for a ScaleHost and takes its Scale, which is how a
        /// clicked label finds its view-model.
        /// </summary>
        public static readonly string LabelDataTemplateString = @"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" xmlns:cVM=""clr-namespace:NationalInstruments.Controls.Design;assembly=NationalInstruments.Controls.Design"" xmlns:niPrim=""clr-namespace:NationalInstruments.Controls.Primitives;assembly=NationalInstruments.Controls"">
                <TextBlock Text=""{{Binding Path=., Mode=TwoWay}}"" 
                           cVM:CartesianScaleLabelEditorHelper.LabelHook=""true"" 
                           cVM:CartesianScaleLabelEditorHelper.Scale=""{{Binding RelativeSource={{RelativeSource FindAncestor, AncestorType={{x:Type niPrim:ScaleHost}}}}, Path=Scale}}"" 
                           Cursor=""IBeam"" TextAlignment=""Center""
                           FontFamily=""{0}"" FontSize=""{1}"" FontStyle=""{2}"" FontWeight=""{3}"" TextDecorations=""{4}"" Foreground=""{5}""/>
              </DataTemplate>";

        /// <summary>
        /// Filled by the template binding with the Scale whose label the TextBlock shows.
        /// </summary>
        public static readonly DependencyProperty ScaleProperty =
        DependencyProperty.RegisterAttached("Scale", typeof(Scale), typeof(CartesianScaleLabelEditorHelper), new PropertyMetadata(null));

        /// <summary>
        /// Set only through SetupLabelForDesigner and read only by the click handler.
        /// </summary>
        private static readonly DependencyProperty AttachedViewModelProperty =
            DependencyProperty.RegisterAttached("AttachedViewModel", typeof(ScaleBaseViewModel), typeof(CartesianScaleLabelEditorHelper), new PropertyMetadata(null));

        public static Scale GetScale(UIElement element)
        {
            return (Scale)element.GetValue(ScaleProperty);
        }

        public static void SetScale(UIElement element, Scale axis)
        {
            element.SetValue(ScaleProperty, axis);
        }

        private static ScaleBaseViewModel GetAttachedViewModel(DependencyObject element)
        {
            return (ScaleBaseViewModel)element.GetValue(AttachedViewModelProperty);
        }

        private static void SetAttachedViewModel(DependencyObject element, ScaleBaseViewModel viewModel)
        {
            element.SetValue(AttachedViewModelProperty, viewModel);
        }

        /// <summary>
        /// Runs one edit session for one label TextBlock; a new instance is created on each click.
        /// </summary>
        private sealed class AdornerHelper
        {
            TextBoxAdorner _adorner;
            AdornerLayer _adornerLayer;
            readonly TextBlock _elementToAdorn;
            /// <summary>
            /// True when the label sits inside a layout-transformed presenter, which makes Up and
            /// Down move the caret.
            /// </summary>
            bool _isRotated;
            /// <summary>
            /// Placement of the label's scale panel; it decides which arrow key moves the caret
            /// forward.
            /// </summary>
            RelativePosition _location;
            public event EventHandler<EventArgs> FinishedEditing;

            public AdornerHelper(TextBlock elementToAdorn)
            {
                _elementToAdorn = elementToAdorn;
            }

            private TextBlock AdornedElement
            {
                get { return _elementToAdorn; }
            }

            private bool IsEditing { get; set; }

            TextBox _editor;
            /// <summary>
            /// The editor is created on first use and then reused for the life of this helper.
            /// </summary>
            private TextBox Editor
            {
                get
                {
                    if (_editor == null)
                        _editor = CreateTextEditor();
                    return _editor;
                }
            }

            /// <summary>
            /// Wires the key, focus-loss and visibility handlers, removes the context menu and
            /// raises the editor's z-index to 2.
            /// </summary>
            private TextBox CreateTextEditor()
            {
                var newEditor = new TextBox { TextAlignment = TextAlignment.Center };
                newEditor.PreviewKeyDown += EditorOnPreviewKeyDown;
                newEditor.KeyDown += EditorKeyDown;
                newEditor.LostKeyboardFocus += EditorLostFocus;
                newEditor.IsVisibleChanged += OnEditorIsVisibleChanged;
                newEditor.ContextMenu = null;
                Panel.SetZIndex(newEditor, 2);
                return newEditor;
            }

            public void StartTextEditor()
            {
                IsEditing = true;
                // The editor text is copied from the label before the overlay is shown.
                InitializeEditorText();
                Editor.Visibility = Visibility.Visible;
                Editor.FontFamily = _elementToAdorn.FontFamily;
                Editor.FontSize = _elementToAdorn.FontSize;
                Editor.FontStyle = _elementToAdorn.FontStyle;
                Editor.FontWeight = _elementToAdorn.FontWeight;

                // The adorner is added only when an adorner layer exists above the TextBlock.
                _adorner = new TextBoxAdorner(_elementToAdorn, Editor);
                _adornerLayer = AdornerLayer.GetAdornerLayer(_elementToAdorn);
                if (_adornerLayer != null)
                    _adornerLayer.Add(_adorner);
                // Hidden rather than Collapsed keeps the label's layout size while the editor
                // covers it.
                _elementToAdorn.Visibility = Visibility.Hidden;

                // Walks up to the first RelativeCartesianScalePanel, remembering the last
                // ContentPresenter passed; for TextBlock, presenter A, Grid, presenter B, panel,
                // the presenter kept is B.
                ContentPresenter child = null;
                RelativeCartesianScalePanel childOfChild = null;
                UIElement parent = VisualTreeHelper.GetParent(_elementToAdorn) as UIElement;
                while (parent != null && childOfChild == null)
                {
                    if (parent is ContentPresenter)
                        child = parent as ContentPresenter;
                    else if (parent is RelativeCartesianScalePanel)
                        childOfChild = parent as RelativeCartesianScalePanel;

                    parent = VisualTreeHelper.GetParent(parent) as UIElement;
                }

                // Without a panel ancestor the rotation and position stay at their defaults and
                // the editor is not focused here; the visibility handler may still focus it.
                if (childOfChild == null)
                    return;

                // Any non-identity layout transform on that presenter counts as rotated text.
                if (!child.LayoutTransform.Equals(Transform.Identity))
                    _isRotated = true;
                _location = childOfChild.Position;
                Editor.Focus();
                Editor.SelectAll();
            }

            private void InitializeEditorText()
            {
                // Makes the adorned element visible again if an adorner already exists, then
                // copies the label text into the editor.
                if (_adorner != null && _adorner.AdornedElement != null)
                    _adorner.AdornedElement.Visibility = Visibility.Visible;
                Editor.Text = _elementToAdorn.Text;
            }

            private void EndTextEditor()
            {
                // Restores the label, removes the overlay and collapses the editor; IsEditing is
                // cleared before FinishedEditing is raised.
                _elementToAdorn.Visibility = Visibility.Visible;
                _adornerLayer.Remove(_adorner);
                Editor.Visibility = Visibility.Collapsed;
                IsEditing = false;
                OnFinishedEditing();
            }

            private void EditorOnPreviewKeyDown(object sender, KeyEventArgs e)
            {
                var editor = (TextBox)sender;
                // In rotated text, Up and Down move the caret one character and the keys are
                // marked handled. With AfterReference and the caret at 3, Up gives 4 and Down
                // gives 2; Math.Max stops a backward step at 0.
                if (_isRotated)
                {
                    switch (e.Key)
                    {
                        case Key.Up:
                            editor.CaretIndex = _location.Equals(RelativePosition.AfterReference)
                                                ? editor.CaretIndex + 1
                                                : Math.Max(0, editor.CaretIndex - 1);
                            e.Handled = true;
                            break;
                        case Key.Down:
                            editor.CaretIndex = _location.Equals(RelativePosition.AfterReference)
                                                ? Math.Max(0, editor.CaretIndex - 1)
                                                : editor.CaretIndex + 1;
                            e.Handled = true;
                            break;
                    }
                }
            }

            private void EditorKeyDown(object sender, KeyEventArgs e)
            {
                var editor = (TextBox)sender;
                switch (e.Key)
                {
                    case Key.Enter:
                        // Only Shift alone inserts a line break at the selection; Enter with no
                        // modifiers, or with any other combination, commits the text.
                        if (Keyboard.Modifiers == ModifierKeys.Shift)
                            editor.SelectedText = Environment.NewLine;
                        else OnEditorTextChanged();
                        break;
                    case Key.Escape:
                        // Escape closes the editor without copying its text, so the label keeps
                        // its old value.
                        EndTextEditor();
                        break;
                }
            }

            private void EditorLostFocus(object sender, RoutedEventArgs e)
            {
                // The IsEditing test stops a focus loss outside an active session from committing
                // text.
                if (IsEditing)
                    OnEditorTextChanged();
            }

            private void OnEditorTextChanged()
            {
                // The text is copied to the label before editing ends, so the FinishedEditing
                // handler reads the edited value.
                _elementToAdorn.Text = Editor.Text;
                EndTextEditor();
            }

            private void OnEditorIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
            {
                // Returns keyboard focus to the editor each time it becomes visible.
                if ((bool)e.NewValue)
                    Editor.Focus();
            }

            private void OnFinishedEditing()
            {
                // The delegate is copied to a local before the null test, and the adorned
                // TextBlock is passed as sender.
                var evt = FinishedEditing;
                if (evt != null)
                    evt(AdornedElement, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Runs on any change of LabelHook and subscribes whatever the new value is; the cast
        /// requires the target to be a TextBlock.
        /// </summary>
        private static void LabelHookChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((TextBlock)sender).PreviewMouseLeftButtonDown += LabelOnMouseLeftButtonDown;
        }

        /// <summary>
        /// The default of false means the template's LabelHook="true" is a value change and fires
        /// the callback.
        /// </summary>
        public static readonly DependencyProperty LabelHookProperty =
        DependencyProperty.RegisterAttached("LabelHook", typeof(bool), typeof(CartesianScaleLabelEditorHelper), new PropertyMetadata(false, LabelHookChanged));

        public static bool GetLabelHook(UIElement element)
        {
            return (bool)element.GetValue(LabelHookProperty);
        }

        public static void SetLabelHook(UIElement element, bool value)
        {
            element.SetValue(LabelHookProperty, value);
        }

        private static void LabelOnMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            var textBlock = sender as TextBlock;
            // The view-model is reached through the Scale attached to the label, so the template
            // binding must have resolved first.
            var viewModel = GetAttachedViewModel(GetScale(textBlock));
            if (viewModel != null)
            {
                var selTool = SelectionToolViewModel.GetSelectionTool(viewModel);
                if (selTool != null)
                    selTool.SelectItem(viewModel.Model, true);
            }

            // setup the editor and give focus
            var helper = new AdornerHelper(textBlock);
            helper.FinishedEditing += HelperOnFinishedEditing;
            helper.StartTextEditor();
            // Marking the click handled stops it from travelling further along the event route.
            mouseButtonEventArgs.Handled = true;
        }

        private static void HelperOnFinishedEditing(object sender, EventArgs eventArgs)
        {
            var textBlock = (TextBlock)sender;
            ScaleHost modifiedScaleHost = null;
            // Walks up to the first ScaleHost ancestor; if none is found, no label is written.
            var currentElement = VisualTreeHelper.GetParent(textBlock) as UIElement;
            while (currentElement != null && modifiedScaleHost == null)
            {
                if (currentElement is ScaleHost)
                    modifiedScaleHost = currentElement as ScaleHost;

                currentElement = VisualTreeHelper.GetParent(currentElement) as UIElement;
            }

            if (modifiedScaleHost != null)
                modifiedScaleHost.Scale.Label = textBlock.Text;
        }
    }
}
