/*
 * Links a design-time model element to an AttitudeIndicator view in both directions. SetProperty
 * receives model property changes and writes them onto the proxied indicator, converting null and
 * brush values on the way. OnBoundViewChanged subscribes to the indicator's roll and pitch events,
 * and the two handlers copy user-made changes back into the model inside a committed user
 * transaction. CreateView builds the indicator with every pointer interaction enabled, which is
 * what lets the user produce those interactive events.
 */
using NationalInstruments.Controls;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using static NationalInstruments.Core.SMBrush;

namespace NationalInstruments.Restricted.Controls.Design
{
    /// <include file='XMLDoc/AttitudeViewModel.cs.xml' path='AttitudeViewModel/Class/Member[@name="Class"]/docs/*'/>
    public class AttitudeViewModelOld : VisualViewModel
    {
        /// <include file='XMLDoc/AttitudeViewModel.cs.xml' path='AttitudeViewModel/Class/Member[@name="Constructor"]/docs/*'/>
        public AttitudeViewModelOld(Element model) : base(model)
        {
        }

        /// <inheritdoc />
        protected override ResourceUri ForegroundUri
        {
            get
            {
                return new ResourceUri(typeof(AttitudeViewModelOld), "Resources/FrontPanel/NeutralAttitude_40x40.xml");
            }
        }

        /// <include file='XMLDoc/AttitudeViewModel.cs.xml' path='AttitudeViewModel/Class/Member[@name="SetProperty"]/docs/*'/>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // The cast yields null when the proxied element is not an AttitudeIndicator; the cases
            // below use it without a check.
            var indicator = ProxiedElement as AttitudeIndicator;

            switch (identifier.Name)
            {
                case "Roll":
                    // A null value resets the roll to 0.0; any other value must be a boxed double,
                    // or the unboxing cast throws.
                    indicator.Roll = (value != null) ? (double)value : 0.0;
                    break;

                case "Pitch":
                    indicator.Pitch = (value != null) ? (double)value : 0.0;
                    break;

                case "LowerBackground":
                    // Backgrounds accept any SMBrush; null or a value of another type clears the
                    // indicator's brush.
                    var lowerBackgroundValue = value as SMBrush;
                    indicator.LowerBackground = (lowerBackgroundValue != null) ? lowerBackgroundValue.ToBrush() : null;
                    break;

                case "LowerForeground":
                    // Foregrounds accept only an SMColor, which is wrapped in a solid brush; any
                    // other value, including an SMBrush, clears the foreground.
                    SMBrush lowerForegroundBrush = (value is SMColor) ? new SMSolidColorBrush((SMColor)value) : null;
                    indicator.LowerForeground = (lowerForegroundBrush != null) ? lowerForegroundBrush.ToBrush() : null;
                    break;

                case "UpperBackground":
                    var upperBackgroundValue = value as SMBrush;
                    indicator.UpperBackground = (upperBackgroundValue != null) ? upperBackgroundValue.ToBrush() : null;
                    break;

                case "UpperForeground":
                    SMBrush upperForegroundBrush = (value is SMColor) ? new SMSolidColorBrush((SMColor)value) : null;
                    indicator.UpperForeground = (upperForegroundBrush != null) ? upperForegroundBrush.ToBrush() : null;
                    break;

                // Handled here so that it never reaches base.SetProperty; the indicator keeps the
                // interaction mode set in CreateView.
                case "InteractionMode":
                    break;

                // Every property name not listed above falls through to the base view model.
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <summary>
        /// Subscribes only when the bound element is an AttitudeIndicator, so any other view gets
        /// no roll or pitch handlers.
        /// </summary>
        protected override void OnBoundViewChanged(PlatformVisual oldView)
        {
            base.OnBoundViewChanged(oldView);
            var indicator = ProxiedElement as AttitudeIndicator;
            if (indicator != null)
            {
                indicator.RollChanged += OnAttitudeIndicatorRollChanged;
                indicator.PitchChanged += OnAttitudeIndicatorPitchChanged;
            }
        }

        private void OnAttitudeIndicatorPitchChanged(object sender, ValueChangedEventArgs<double> e)
        {
            // Only changes with an Interactive source are written to the model; changes from any
            // other source are ignored here.
            if (e.Source == PropertyChangeSource.Interactive)
            {
                var model = Model as AttitudeModelOld;
                double newPitch = e.NewValue;
                // Skips the transaction when the model already holds the value: dragging the pitch
                // to 10.0 while the model's Pitch is 10.0 writes nothing.
                if (newPitch != model.Pitch)
                {
                    // The assignment is wrapped in a user-purpose transaction and committed, so
                    // each drag step is recorded as its own named model change.
                    using (var transaction = model.TransactionManager.BeginTransaction("Update pitch", TransactionPurpose.User))
                    {
                        model.Pitch = newPitch;
                        transaction.Commit();
                    }
                }
            }
        }

        private void OnAttitudeIndicatorRollChanged(object sender, ValueChangedEventArgs<double> e)
        {
            if (e.Source == PropertyChangeSource.Interactive)
            {
                var model = Model as AttitudeModelOld;
                double newRoll = e.NewValue;
                // Same guard as for pitch, so an unchanged roll opens no transaction.
                if (newRoll != model.Roll)
                {
                    using (var transaction = model.TransactionManager.BeginTransaction("Update roll", TransactionPurpose.User))
                    {
                        model.Roll = newRoll;
                        transaction.Commit();
                    }
                }
            }
        }

        /// <inheritdoc />
        public override object CreateView()
        {
            // Enabling all interaction modes is what makes the Interactive roll and pitch events
            // reach the handlers above.
            return new AttitudeIndicator { InteractionMode = NumericPointerInteractionModes.All };
        }
    }
}
