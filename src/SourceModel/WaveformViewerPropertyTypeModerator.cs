using NationalInstruments.CommonModel;
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Moderates the types of properties of a <see cref="WaveformViewerModel"/>.
    /// </summary>
    public class WaveformViewerPropertyTypeModerator : PropertyTypeModerator
    {
        /// <summary>
        /// Constructs an instance of the <see cref="WaveformViewerPropertyTypeModerator"/> class
        /// given control.
        /// </summary>
        /// <param name="model">Control whose property types are being moderated.</param>
        public WaveformViewerPropertyTypeModerator(WaveformViewerModel model) : base(model)
        {
            // The sample type is captured once, so this moderator does not see later changes to
            // WaveformDataType. CreateModerator builds a new one on each call.
            _sampleType = model.WaveformDataType;
        }

        /// <summary>
        /// Gets the name of the default property.
        /// </summary>
        public override string DefaultProperty
        {
            get
            {
                return WaveformViewerModel.WaveformDataName;
            }
        }

        /// <summary>
        /// Gets the default property binding when the default property is left unbound.
        /// </summary>
        protected override PropertyBindingBehavior DefaultPropertyBindingBehavior { get { return new PropertyBindingBehavior(_sampleType.GetAnalogWaveformFromSample(), true); } }

        /// <summary>
        /// Determines if the candidate binding is compatible given the type of the control.
        /// </summary>
        /// <param name="propertyName">Name of the property being evaluated.</param>
        /// <param name="newBehavior">Candidate property binding.</param>
        /// <returns>True if the candidate type is semantically compatible. False if it is incompatible.</returns>
        protected override PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(string propertyName, PropertyBindingBehavior newBehavior)
        {
            // The waveform data is limited to AnalogWaveform only.
            if (propertyName == WaveformViewerModel.WaveformDataName)
            {
                // Analog waveforms of any sample type are accepted for the data property, but only
                // as contextually compatible, not as fully compatible. Every other property
                // accepts any type.
                return new PropertyTypeCompatibilityResult(
                    newBehavior.DataType.IsAnalogWaveform() ?
                    PropertyTypeCompatibility.ContextuallyCompatible :
                    PropertyTypeCompatibility.Incompatible);
            }

            return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Compatible);
        }

        private readonly NIType _sampleType;
    }
}
