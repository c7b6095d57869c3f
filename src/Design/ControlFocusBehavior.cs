using System.Windows;
using System.Windows.Input;
using NationalInstruments.Core;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Controls the focus behavior.
    /// </summary>
    internal static class ControlFocusBehavior
    {
        /// <summary>
        /// Gets the is attached control behavior property.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns>Return the NationalInstruments.Core.PlatformVisual.</returns>
        public static PlatformVisual GetIsAttachedControlFocusBehavior(FrameworkElement control)
        {
            return (PlatformVisual)control.GetValue(IsAttachedControlFocusBehaviorProperty);
        }

        /// <summary>
        /// Sets the is attached control behavior property.
        /// </summary>
        /// <param name="control">the control.</param>
        /// <param name="value">The value.</param>
        public static void SetIsAttachedControlFocusBehavior(FrameworkElement control, PlatformVisual value)
        {
            control.SetValue(IsAttachedControlFocusBehaviorProperty, value);
        }

        /// <summary>
        /// Gets the modifier requirement.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns>Returns bool value.</returns>
        public static bool GetModifierRequirement(FrameworkElement control)
        {
            return (bool)control.GetValue(ModifierRequirementProperty);
        }

        /// <summary>
        /// Sets the modifier requirement.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="value">You need to pass a bool value.</param>
        public static void SetModifierRequirement(FrameworkElement control, bool value)
        {
            control.SetValue(ModifierRequirementProperty, value);
        }

        /// <summary>
        /// Called when [is attached control behavior changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The System.Windows.DependencyPropertyChangedEventArgs.</param>
        private static void OnIsAttachedControlBehaviorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only FrameworkElement targets are handled, matching the typed accessors; setting the
            // property on any other DependencyObject has no effect.
            var element = d as FrameworkElement;
            if (element == null)
            {
                return;
            }

            // Any non-null visual subscribes the key handler, and clearing it to null
            // unsubscribes. Passing true lets the handler run even after the focused control has
            // already marked the key as handled.
            if (e.NewValue != null) // if value was set
            {
                element.AddHandler(UIElement.KeyDownEvent, new KeyEventHandler(OnControlKeyDown), true);
            }
            else
            {
                // Two delegates for the same static method compare equal, so this fresh delegate
                // removes the one added above.
                element.RemoveHandler(UIElement.KeyDownEvent, new KeyEventHandler(OnControlKeyDown));
            }
        }

        /// <summary>
        /// Called when [control key down].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The System.Windows.Input.KeyEventArgs.</param>
        private static void OnControlKeyDown(object sender, KeyEventArgs e)
        {
            var frameworkElement = sender as FrameworkElement;
            // ModifierRequirement defaults to false, so unless it is set, a plain Enter moves
            // focus.
            var modifierRequirement = GetModifierRequirement(frameworkElement);

            // Escape always moves focus. Enter moves it only when no modifier is required or Ctrl
            // is held. The mask test also accepts Ctrl+Shift+Enter, because other modifiers are
            // ignored.
            if ((e.Key == Key.Enter && (!modifierRequirement || (Keyboard.Modifiers & ModifierKeys.Control) != 0))
                || e.Key == Key.Escape)
            {
                var control = GetIsAttachedControlFocusBehavior(frameworkElement);
                if (control != null)
                {
                    control.Focus();
                }
            }
        }

        /// <summary>
        ///  Identifies the <see cref="IsAttachedControlFocusBehaviorProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsAttachedControlFocusBehaviorProperty =
            DependencyProperty.RegisterAttached(
                "IsAttachedControlFocusBehavior",
                typeof(PlatformVisual),
                typeof(ControlFocusBehavior),
                new UIPropertyMetadata(default(PlatformVisual), OnIsAttachedControlBehaviorChanged));

        /// <summary>
        ///  Identifies the <see cref="ModifierRequirementProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ModifierRequirementProperty =
            DependencyProperty.RegisterAttached(
                "ModifierRequirement",
                typeof(bool),
                typeof(ControlFocusBehavior),
                new PropertyMetadata(false));
    }
}
