/*
 * Connects an attitude model to its AttitudeIndicator view in both directions. Model property
 * changes arrive in SetProperty and are pushed onto the indicator: the Value cluster is split into
 * roll (element 0) and pitch (element 1), and color values are turned into brushes. Once a view is
 * bound, the indicator's roll and pitch change events are handled, and interactive changes are
 * rebuilt into a two-element Roll/Pitch cluster. That cluster is written back to the model inside
 * a user-action transaction. The view is created with every interaction mode, and SetProperty
 * ignores the model's InteractionMode so that setting stays in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using AttitudeModel = NationalInstruments.Controls.SourceModel.AttitudeModel;
using NationalInstruments.DataValues;
using System.Globalization;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// ViewModel for AttitudeIndicatorModel.
    /// </summary>
    public class AttitudeViewModel : NationalInstruments.Design.VisualViewModel
    {
        /// <summary>
        /// Initializes a new instance of the AttitudeViewModel class.
        /// </summary>
        /// <param name="model"> Model associated with the view </param>
        public AttitudeViewModel(NationalInstruments.SourceModel.Element model) : base(model)
        {
        }  
        
        /// <inheritdoc/>
        protected override NationalInstruments.SourceModel.ResourceUri ForegroundUri
        {
            get
            {
                // With an empty argument array and no placeholders, string.Format returns the
                // resource path unchanged.
                return new NationalInstruments.SourceModel.ResourceUri(typeof(AttitudeViewModel), string.Format(CultureInfo.InvariantCulture, "Resources/FrontPanel/NeutralAttitude", Array.Empty<object>()));
            }
        }
        
        /// <inheritdoc/>
        public override IEnumerable<Type> SkinTypes
        {
            get { return Enumerable.Empty<Type>(); }
        }

        /// <inheritdoc/>
        protected override void SetProperty(DynamicProperties.PropertySymbol identifier, object value)
        {
            // ProxiedElement is the indicator built by CreateView; each case below writes straight
            // onto it.
            AttitudeIndicator attitudeIndicator = ProxiedElement as AttitudeIndicator;

            switch (identifier.Name)
            {                   
                case "Value":
                    // Element 0 is roll and element 1 is pitch. Both change handlers below write
                    // the cluster back in this same order.
                    DataValues.ICluster valueCluster = value as DataValues.ICluster;
                    attitudeIndicator.Roll = (double)valueCluster[0];
                    attitudeIndicator.Pitch = (double)valueCluster[1];
                    break;

                case "LowerBackground":
                    attitudeIndicator.LowerBackground = (value as SMBrush)?.ToBrush();
                    break;
                    
                case "LowerForeground":
                    // The lower foreground arrives as a plain SMColor rather than a brush, so it
                    // is wrapped in a solid brush. Any other value type yields null, which clears
                    // the indicator's brush.
                    var lowerForegroundValue = value is SMColor ? new SMSolidColorBrush((SMColor)value) : null;
                    attitudeIndicator.LowerForeground = lowerForegroundValue?.ToBrush();
                    break;

                case "UpperBackground":
                    attitudeIndicator.UpperBackground = (value as SMBrush)?.ToBrush();
                    break;

                case "UpperForeground":
                    // Same wrapping as LowerForeground: an SMColor becomes a solid brush, and
                    // anything else clears the brush.
                    var upperForegroundValue = value is SMColor ? new SMSolidColorBrush((SMColor)value) : null;
                    attitudeIndicator.UpperForeground = upperForegroundValue?.ToBrush();
                    break;

                // InteractionMode must be ignored in favor of the default IndicatorInteractionModes
                case "InteractionMode":
                    break;

                default:
                    // Every property not matched above, such as size or font, is handled by the
                    // base view model.
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        protected override void OnBoundViewChanged(PlatformVisual oldView)
        {
            // The base runs first, and the handlers are then attached to whatever indicator
            // ProxiedElement holds afterwards.
            base.OnBoundViewChanged(oldView);
            AttitudeIndicator attitudeIndicator = ProxiedElement as AttitudeIndicator;
            if (attitudeIndicator != null)
            {
                attitudeIndicator.RollChanged += OnAttitudeIndicatorRollChanged;
                attitudeIndicator.PitchChanged += OnAttitudeIndicatorPitchChanged;
            }
        }

        private void OnAttitudeIndicatorPitchChanged(object sender, ValueChangedEventArgs<double> e)
        {
            // Only changes whose source is Interactive are written to the model; changes from any
            // other source leave it untouched.
            if (e.Source == PropertyChangeSource.Interactive)
            {
                SourceModel.AttitudeModel attitudeModel = Model as SourceModel.AttitudeModel;
                double newPitch = e.NewValue;
                DataValues.ICluster oldValueCluster = attitudeModel.Value;
                // An equal pitch skips the transaction. For example, a model value of (10, 5) and
                // a new pitch of 5 does nothing.
                if (newPitch != (double)oldValueCluster[1])
                {
                    using (NationalInstruments.SourceModel.IActiveTransaction newTransaction = attitudeModel.TransactionManager.BeginTransaction("Update pitch", NationalInstruments.SourceModel.TransactionPurpose.UserAction))
                    {
                        // A new cluster replaces the old one, and roll is copied unchanged from
                        // element 0. For example, old (10, 5) with a new pitch of 7 becomes (10,
                        // 7).
                        attitudeModel.Value = new DynamicCluster(new[] { "Roll", "Pitch" },
                                                new[] { oldValueCluster[0], newPitch});
                        newTransaction.Commit();
                    }
                }
            }
        }
        private void OnAttitudeIndicatorRollChanged(object sender, ValueChangedEventArgs<double> e)
        {
            if (e.Source == PropertyChangeSource.Interactive)
            {
                SourceModel.AttitudeModel attitudeModel = Model as SourceModel.AttitudeModel;
                double newRoll = e.NewValue;
                DataValues.ICluster oldValueCluster = attitudeModel.Value;
                // This mirrors the pitch handler. For example, old (10, 5) with a new roll of 10
                // is skipped, while a new roll of 12 writes (12, 5) with pitch kept from element
                // 1.
                if (newRoll != (double)oldValueCluster[0])
                {
                    using (NationalInstruments.SourceModel.IActiveTransaction newTransaction = attitudeModel.TransactionManager.BeginTransaction("Update roll", NationalInstruments.SourceModel.TransactionPurpose.UserAction))
                    {
                        attitudeModel.Value = new DynamicCluster(new[] { "Roll", "Pitch" },
                                                new[] { newRoll, oldValueCluster[1]});
                        newTransaction.Commit();
                    }
                }
            }
        }

        /// <inheritdoc/>
        public override object CreateView()
        {
            // The indicator gets AttitudeModel.AllInteractionModes. SetProperty never applies the
            // model's InteractionMode, so this setting is not overwritten later.
            return new AttitudeIndicator() { InteractionMode = AttitudeModel.AllInteractionModes };
        }
    }
}
