/*
 * Designer model for a vehicle-style numeric control that adds five dynamic properties to the
 * locked double numeric model: scale arc, warning arc visibility, maximum value, pointer brush and
 * warning arc brush. Each property is registered as a PropertySymbol with a default value, and its
 * CLR accessor reads and writes the model's immediate value keyed by that symbol. GetPropertyType
 * and DefaultValue switch on the same name constants and hand any other name to the base class.
 * The nested XAML helper maps those names to default attribute names. When adding or changing a
 * property, keep the name constant, the symbol default, both switches and the helper in step.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Restricted.Controls.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary> Model for the VehicleNumeric control, to be used in the designer.</summary>
    public abstract class VehicleNumericControlModel : LockedDoubleNumericControlModel
    {
        /// <summary> Name of the WarningArcVisibility property. </summary>
        public const string WarningArcVisibilityName = "WarningArcVisibility";

        /// <summary> Name of the MaximumValue property. </summary>
        public const string MaximumValueName = "MaximumValue";

        /// <summary> Name of the PointerBrush property. </summary>
        public const string PointerBrushName = "PointerBrush";

        /// <summary> Name of the WarningArcBrush property. </summary>
        public const string WarningArcBrushName = "WarningArcBrush";

        /// <summary> Name of the ScaleArc property. </summary>
        public const string ScaleArcName = "ScaleArc";

        /// <summary> Symbol for the WarningArcVisibility property. </summary>
        public static readonly PropertySymbol WarningArcVisibilitySymbol = ExposePropertySymbol<VehicleNumericControlModel>(
            WarningArcVisibilityName,
            Visibility.Visible);

        /// <summary> Symbol for the MaximumValue property. </summary>
        public static readonly PropertySymbol MaximumValueSymbol = ExposePropertySymbol<VehicleNumericControlModel>(MaximumValueName, double.MaxValue);

        /// <summary> Symbol for the PointerBrush property. </summary>
        public static readonly PropertySymbol PointerBrushSymbol = ExposePropertySymbol<VehicleNumericControlModel>(
            PointerBrushName,
            (new SMSolidColorBrush(255, 255, 140, 30)),
            SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <summary> Symbol for the WarningArcBrush property. </summary>
        public static readonly PropertySymbol WarningArcBrushSymbol = ExposePropertySymbol<VehicleNumericControlModel>(
            WarningArcBrushName,
            (new SMSolidColorBrush(255, 255, 163, 75)),
            SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <summary> Symbol for the ScaleArc property. </summary>
        public static readonly PropertySymbol ScaleArcSymbol = ExposePropertySymbol<VehicleNumericControlModel>(
            ScaleArcName,
            new ArcSweep(240, -300).SafeFreeze(),
            ScaleArcPropertyExpressionSerializer.StaticInstance);

        /// <summary>
        /// Runs once, before the type is first used. It registers 10 as the minimum width and
        /// height for this model type, in place of the values inherited from VisualModel.
        /// </summary>
        static VehicleNumericControlModel()
        {
            VisualModel.MinWidthSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(10f), typeof(VehicleNumericControlModel));
            VisualModel.MinHeightSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(10f), typeof(VehicleNumericControlModel));
        }

        /// <summary> Gets or sets the ScaleArc.</summary>
        public ArcSweep ScaleArc
        {
            get
            {
                // Returns the stored arc, or the symbol's registered default when none is stored.
                // That default is an ArcSweep(240, -300) frozen through SafeFreeze.
                return ImmediateValueOrDefault<ArcSweep>(ScaleArcSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(ScaleArcSymbol, value);
            }
        }

        /// <summary> Gets or sets the WarningArcVisibility.</summary>
        public Visibility WarningArcVisibility
        {
            get
            {
                // With no value stored, this returns Visibility.Visible, so the warning arc shows
                // by default.
                return ImmediateValueOrDefault<Visibility>(WarningArcVisibilitySymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(WarningArcVisibilitySymbol, value);
            }
        }

        /// <summary> Gets or sets the MaximumValue.</summary>
        public double MaximumValue
        {
            get
            {
                // With no value stored, this returns double.MaxValue, as registered on the symbol.
                return ImmediateValueOrDefault<double>(MaximumValueSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(MaximumValueSymbol, value);
            }
        }

        /// <summary> Gets or sets the PointerBrush.</summary>
        public SMBrush PointerBrush
        {
            get
            {
                // Brush getters return the stored SMBrush, or the solid brush registered on the
                // symbol when none is stored.
                return ImmediateValueOrDefault<SMBrush>(PointerBrushSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(PointerBrushSymbol, value);
            }
        }

        /// <summary> Gets or sets the WarningArcBrush.</summary>
        public SMBrush WarningArcBrush
        {
            get
            {
                return ImmediateValueOrDefault<SMBrush>(WarningArcBrushSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(WarningArcBrushSymbol, value);
            }
        }

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Auto-generated code.")]
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Matching is by the symbol's Name string, so any PropertySymbol whose name equals one
            // of these constants gets these types. The two brush names share a case and both map
            // to SMBrush.
            switch (identifier.Name)
            {
                case ScaleArcName:
                    return typeof(ArcSweep);
                case WarningArcVisibilityName:
                    return typeof(Visibility);
                case MaximumValueName:
                    return typeof(double);
                case PointerBrushName:
                case WarningArcBrushName:
                    return typeof(SMBrush);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Auto-generated code.")]
        public override object DefaultValue(PropertySymbol identifier)
        {
            // Each call builds fresh default instances whose arguments repeat those in the symbol
            // registrations. Unlike the symbol's default, the ArcSweep built here is not passed
            // through SafeFreeze.
            switch (identifier.Name)
            {
                case ScaleArcName:
                    return new ArcSweep(240, -300);
                case WarningArcVisibilityName:
                    return Visibility.Visible;
                case MaximumValueName:
                    return double.MaxValue;
                case PointerBrushName:
                    return (new SMSolidColorBrush(255, 255, 140, 30));
                case WarningArcBrushName:
                    return (new SMSolidColorBrush(255, 255, 163, 75));
                default:
                    return base.DefaultValue(identifier);
            }
        }

        /// <summary>
        /// VehicleNumericControlXamlHelper class.
        /// </summary>
        protected abstract class VehicleNumericControlXamlHelper : NumericControlXamlHelper
        {
            /// <summary> Indicates if the control has skins.</summary>
            public override bool HasSkins
            {
                // Returns false, so this control does not offer skins.
                get { return false; }
            }

            /// <inheritdoc/>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // The five properties declared in this class use the default attribute name
                // derived from the symbol.
                switch (propertyName.Name)
                {
                    case WarningArcVisibilityName:
                    case MaximumValueName:
                    case PointerBrushName:
                    case WarningArcBrushName:
                    case ScaleArcName:
                        return DefaultAttributeName(propertyName);
                }

                // Any other property, including the inherited numeric ones, is named by the base
                // numeric helper.
                return base.AttributeName(model, propertyName);
            }
        }
    }
}
