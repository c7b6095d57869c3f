using System.Windows;

namespace NationalInstruments.Controls.SourceModel
{
    using NationalInstruments.Core;
    using NationalInstruments.DataTypes;
    using NationalInstruments.PanelCommon.DataTypes;
    using NationalInstruments.PanelCommon.SourceModel;
    using NationalInstruments.SourceModel.Persistence;
    using NationalInstruments.SourceModel;
    using System;
    using NationalInstruments.CommonModel;
    using NationalInstruments.Controls.SourceModel;

    /// <summary>
    /// Provides the logic for determining type matching for content control models
    /// </summary>
    public class ContentControlPropertyTypeModerator : PropertyTypeModerator
    {
        /// <summary>
        /// Initializes a new instance of the ContentControlPropertyTypeModerator class.
        /// </summary>
        /// <param name="model">The content control model.</param>
        /// <param name="isButton">Indicates whether the model is a button.</param>
        public ContentControlPropertyTypeModerator(UIModel model, bool isButton) : base(model)
        {
            this.IsButton = isButton;
        }

        /// <inheritdoc/>
        public override string DefaultProperty
        {
            get { return "Value"; }
        }

        /// <inheritdoc/>
        protected override PropertyBindingBehavior DefaultPropertyBindingBehavior
        {
            get
            {
                // A boolean behavior is the default. The same shape is preferred for a button's
                // Value.
                return new PropertyBindingBehavior(NITypes.Boolean, false, 1, true);
            }
        }

        private bool IsButton { get; set; }

        /// <inheritdoc/>
        protected override PropertyBindingBehavior GetPreferredBehaviorCore(string propertyName)
        {
            // Content prefers a scalar string for any control. A non-button gets null for Value,
            // as does every other property.
            if (propertyName == "Content")
            {
                return new PropertyBindingBehavior(NITypes.String, false);
            }
            else if (IsButton && propertyName == this.DefaultProperty)
            {
                return new PropertyBindingBehavior(NITypes.Boolean, false, 1, true);
            }
            else
            {
                return null;
            }
        }

        /// <inheritdoc/>
        protected override PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(string propertyName, PropertyBindingBehavior newBehavior)
        {
            if (propertyName == "Content")
            {
                // Content is never rejected. A string with a buffer size of 0 or 1 is compatible,
                // and anything else only draws a warning.
                return new PropertyTypeCompatibilityResult(newBehavior.BufferSize <= 1 && newBehavior.DataType.IsString() ? PropertyTypeCompatibility.Compatible : PropertyTypeCompatibility.CompatibleWithWarning);
            }

            // Button is bool, but Tab control does not have a boolean default property.
            return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Incompatible);
        }
    }
}
