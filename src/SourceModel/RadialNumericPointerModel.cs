/*
 * Defines the source model shared by radial numeric pointer controls, along with how it is
 * persisted and emitted. Five property symbols are registered: a scale arc and a wraparound flag
 * with fixed defaults, plus three overridable brushes that carry brush-key metadata. The typed
 * properties read and write those symbols as immediate values, while DefaultValue and
 * GetPropertyType answer for the arc and the flag by name. Nested abstract helpers map the arc and
 * the flag to XAML attribute names. They also translate ScaleVisibility and ScaleArc into HTML
 * attributes or JSON properties and fall back to the base generators for every other property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Restricted.Controls.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    public abstract class RadialNumericPointerModel : NumericPointerModel
    {
        /// <summary>
        /// These values are matched by name in DefaultValue, GetPropertyType and the nested
        /// helpers' switch statements, so changing one changes which branch a property takes.
        /// </summary>
        public const string PointerBackgroundName = "PointerBackground";
        public const string PointerBorderBrushName = "PointerBorderBrush";
        public const string SpindleColorName = "SpindleColor";
        public const string ScaleArcName = "ScaleArc";
        public const string AllowsValueWraparoundName = "AllowsValueWraparound";

        /// <summary>
        /// The default arc starts at 216 and sweeps -252. DefaultValue builds the same arc, so the
        /// two numbers must be kept equal.
        /// </summary>
        public static readonly PropertySymbol ScaleArcSymbol =
            UIModel.ExposePropertySymbol<RadialNumericPointerModel>(
                ScaleArcName,
                new ArcSweep(216, -252).SafeFreeze(),
                ScaleArcPropertyExpressionSerializer.StaticInstance);
        public static readonly PropertySymbol AllowsValueWraparoundSymbol =
            UIModel.ExposePropertySymbol<RadialNumericPointerModel>(
                AllowsValueWraparoundName,
                false);
        /// <summary>
        /// The brush symbols are persisted through the SMBrush expression serializer and carry
        /// overridable metadata plus the listed brush keys.
        /// </summary>
        public static readonly PropertySymbol PointerBackgroundSymbol =
            UIModel.ExposePropertySymbol<RadialNumericPointerModel>(
                    PointerBackgroundName,
                    serializer: SMBrushPropertyExpressionSerializer.StaticInstance)
                .WithOverridableMetadata()
                .WithBrushKeyMetadata(
                    "background_dynamic",
                    "background_pressed",
                    "background_mouseOver",
                    "background_indicator");
        public static readonly PropertySymbol PointerBorderBrushSymbol =
            UIModel.ExposePropertySymbol<RadialNumericPointerModel>(
                    PointerBorderBrushName,
                    serializer: SMBrushPropertyExpressionSerializer.StaticInstance)
                .WithOverridableMetadata()
                .WithBrushKeyMetadata(
                    "border_dynamic",
                    "border_indicator");
        public static readonly PropertySymbol SpindleColorSymbol =
            UIModel.ExposePropertySymbol<RadialNumericPointerModel>(
                    SpindleColorName,
                    serializer: SMBrushPropertyExpressionSerializer.StaticInstance)
                .WithOverridableMetadata()
                .WithBrushKeyMetadata(
                    "brush05",
                    []);

        public ArcSweep ScaleArc
        {
            get => ImmediateValueOrDefault<ArcSweep>(ScaleArcSymbol);
            set
            {
                ArcSweep val = value;
                // The incoming arc is frozen before it is stored, in the same way as the default
                // arc built with SafeFreeze.
                val.Freeze();
                SetOrReplaceImmediateValue(ScaleArcSymbol, val);
            }
        }

        public bool AllowsValueWraparound
        {
            get => ImmediateValueOrDefault<bool>(AllowsValueWraparoundSymbol);
            set => SetOrReplaceImmediateValue(AllowsValueWraparoundSymbol, value);
        }

        public SMBrush PointerBackground
        {
            get => ImmediateValueOrDefault<SMBrush>(PointerBackgroundSymbol);
            set => SetOrReplaceImmediateValue(PointerBackgroundSymbol, value);
        }
        public SMBrush PointerBorderBrush
        {
            get => ImmediateValueOrDefault<SMBrush>(PointerBorderBrushSymbol);
            set => SetOrReplaceImmediateValue(PointerBorderBrushSymbol, value);
        }
        public SMBrush SpindleColor
        {
            get => ImmediateValueOrDefault<SMBrush>(SpindleColorSymbol);
            set => SetOrReplaceImmediateValue(SpindleColorSymbol, value);
        }

        /// <summary>
        /// Only the arc and wraparound names are answered here, and a new frozen ArcSweep is built
        /// on each call. Every other symbol, including the three brushes, falls through to the base
        /// model.
        /// </summary>
        public override object DefaultValue(PropertySymbol identifier)
        {
            return identifier.Name switch
            {
                ScaleArcName => new ArcSweep(216, -252).SafeFreeze(),
                AllowsValueWraparoundName => false,
                _ => base.DefaultValue(identifier)
            };
        }

        /// <summary>
        /// Returns ArcSweep and bool for the two locally defaulted symbols; the brush symbols, like
        /// all others, are typed by the base class.
        /// </summary>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            return identifier.Name switch
            {
                ScaleArcName => typeof(ArcSweep),
                AllowsValueWraparoundName => typeof(bool),
                _ => base.GetPropertyType(identifier)
            };
        }

        protected abstract class RadialNumericPointerXamlHelper : NumericPointerXamlHelper
        {
            /// <summary>
            /// ScaleArc uses the default attribute name. The wraparound flag is written as
            /// AllowValueWraparound with an empty namespace, which differs from the property name
            /// AllowsValueWraparound.
            /// </summary>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    case ScaleArcName:
                        return DefaultAttributeName(propertyName);
                    case AllowsValueWraparoundName:
                        return new NameWithNamespace("AllowValueWraparound", string.Empty);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }
        }

        protected abstract class RadialNumericPointerHtmlGenerator : NumericPointerHtmlGenerator
        {
            /// <summary>
            /// Adds to the base reserved list the three attributes that TryGenerateHtmlProperty
            /// writes for ScaleVisibility and ScaleArc.
            /// </summary>
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                return base.GetReservedHtmlAttributeNames(model).Concat(
                    [
                        "end-angle",
                        "scale-position",
                        "start-angle",
                    ]);
            }

            protected override bool TryGenerateHtmlProperty(
                string propertyName,
                PropertyExpression propertyExpression,
                HtmlPropertyGenerationContext context)
            {
                var model = (RadialNumericPointerModel)context.ControlModel;
                switch (propertyName)
                {
                    case "ScaleVisibility":
                        // Only Visible maps to inside; every other visibility maps to none.
                        string scalePosition = model.ScaleVisibility != SMVisibility.Visible ? "none" : "inside";
                        context.AttributeName = "scale-position";
                        context.AttributeValue = JsonModelDataTypeSerializer.SerializeString(scalePosition);
                        break;
                    case ScaleArcName:
                        // start-angle receives StartAngle + SweepAngle and end-angle receives
                        // StartAngle. With the default arc of 216 and -252, that writes
                        // start-angle -36 and end-angle 216.
                        double startValue = model.ScaleArc.StartAngle;
                        double endValue = model.ScaleArc.StartAngle + model.ScaleArc.SweepAngle;

                        context.AttributeName = "start-angle";
                        context.AttributeValue = JsonModelDataTypeSerializer.SerializeDouble(endValue);

                        // The first context carries one name and value, so end-angle is written
                        // through a second context obtained from CreatePropertyContext.
                        HtmlPropertyGenerationContext contextProperty = context.CreatePropertyContext();
                        contextProperty.AttributeName = "end-angle";
                        contextProperty.AttributeValue = JsonModelDataTypeSerializer.SerializeDouble(startValue);
                        break;
                    default:
                        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }

                // Returning true reports the property as handled; names not handled here were
                // already passed to the base call.
                return true;
            }

            protected override bool TryGenerateJsonProperty(
                string propertyName,
                PropertyExpression propertyExpression,
                JsonPropertyGenerationContext context)
            {
                var model = (RadialNumericPointerModel)context.ControlModel;
                switch (propertyName)
                {
                    case "ScaleVisibility":
                        context.AttributeName = "scaleVisible";
                        // In JSON the visibility is passed through whole as scaleVisible rather
                        // than reduced to none or inside, and the arc becomes one scaleArc value
                        // instead of two angles.
                        context.AttributeValue = JsonModelDataTypeSerializer.SerializeSMVisibility(model.ScaleVisibility);
                        break;
                    case ScaleArcName:
                        context.AttributeName = "scaleArc";
                        context.AttributeValue = JsonModelDataTypeSerializer.SerializeArcSweep(model.ScaleArc);
                        break;
                    default:
                        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }

                return true;
            }
        }
    }
}
