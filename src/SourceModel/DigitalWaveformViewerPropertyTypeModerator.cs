using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.CommonModel;
using NationalInstruments.DataTypes;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// PropertyTypeModerator for the DigitalWaveformViewer.
    /// </summary>
    public class DigitalWaveformViewerPropertyTypeModerator : PropertyTypeModerator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalWaveformViewerPropertyTypeModerator" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public DigitalWaveformViewerPropertyTypeModerator(DigitalWaveformViewerModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Gets the name of the default property for the control.
        /// </summary>
        public override string DefaultProperty
        {
            // This must name the same property that DigitalViewerBaseModelPropertyInfo exposes as
            // the default bindable symbol.
            get { return DigitalViewerModelBase.DigitalDataName; }
        }

        /// <summary>
        /// Gets the default binding behavior for the control.
        /// </summary>
        protected override PropertyBindingBehavior DefaultPropertyBindingBehavior
        {
            // New bindings on the default property start as NITypes.DigitalWaveform.
            get { return new PropertyBindingBehavior(NITypes.DigitalWaveform, true); }
        }

        /// <summary>
        /// Tests whether a control can have '<param name="propertyName" />' be of type specified by '<param name="newBehavior" />'.
        /// </summary>
        /// <param name="propertyName">Name of the property to validate.</param>
        /// <param name="newBehavior">The new property binding behavior.</param>
        /// <returns>
        /// The result of the compatibility test.
        /// </returns>
        protected override PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(string propertyName, PropertyBindingBehavior newBehavior)
        {
            // Only DigitalData is type-checked, and it accepts digital waveforms only. Any other
            // property name is reported as Compatible for every type.
            if (propertyName == DefaultProperty)
            {
                if (!newBehavior.DataType.IsDigitalWaveform())
                {
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.WrongWiringValueType);
                }
            }

            return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Compatible);
        }
    }
}
