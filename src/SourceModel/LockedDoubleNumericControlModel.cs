/*
 * Base for numeric controls whose Value may bind only to a scalar double. It installs a property
 * type moderator that accepts a binding behavior for "Value" only when the data type is double and
 * not an array, and rejects every other property. The static constructor also sets the foreground
 * default to white for this type.
 */
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;
using System;
using System.Diagnostics.CodeAnalysis;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// A numeric control model for which the value property is locked to Double.
    /// </summary>
    public abstract class LockedDoubleNumericControlModel : NumericControlModel
    {
        /// <inheritdoc />
        protected override PropertyTypeModerator CreateModeratorCore()
        {
            return new LockedToDoublePropertyTypeModerator(this);
        }

        static LockedDoubleNumericControlModel()
        {
            // The override is keyed to LockedDoubleNumericControlModel, so other numeric models
            // keep their own foreground default.
            ForegroundSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(SMColors.White), typeof(LockedDoubleNumericControlModel));
        }

        #region Moderator

        private sealed class LockedToDoublePropertyTypeModerator : NumericControlPropertyTypeModerator
        {
            public LockedToDoublePropertyTypeModerator(NumericControlModel model)
                : base(model)
            {
            }

            protected override NationalInstruments.CommonModel.PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(
                string propertyName,
                NationalInstruments.CommonModel.PropertyBindingBehavior newBehavior)
            {
                // For example, a double behavior on Value is Compatible, while a double array or
                // an integer type is Incompatible.
                if (propertyName == "Value")
                {
                    return new NationalInstruments.CommonModel.PropertyTypeCompatibilityResult(
                        newBehavior.DataType.IsDouble() && !newBehavior.DataType.IsArray()
                            ? NationalInstruments.CommonModel.PropertyTypeCompatibility.Compatible
                            : NationalInstruments.CommonModel.PropertyTypeCompatibility.Incompatible);
                }

                // Any property other than Value is reported Incompatible, whatever its data type.
                return new NationalInstruments.CommonModel.PropertyTypeCompatibilityResult(NationalInstruments.CommonModel.PropertyTypeCompatibility.Incompatible);
            }
        }

        #endregion
    }
}
