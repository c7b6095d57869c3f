using System;
using System.Xml.Linq;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.DataValues;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Core;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Design-time model for the attitude indicator. Roll and Pitch are held together in one
    /// cluster under Value, and the control is written as the AttitudeIndicatorNew element.
    /// </summary>
    public class AttitudeModel : VisualModel, IDirectionalControl, IConfigurationPaneControl
    {
        /// <summary>
        /// Used as the interaction mode when Directionality is set to Readwrite. Any mode other
        /// than None reads back as Readwrite, not only this exact value.
        /// </summary>
        public const NumericPointerInteractionModes AllInteractionModes = (NumericPointerInteractionModes)15;

        /// <summary>
        /// The interaction mode of the editor's view: all modes, so roll and pitch can be dragged
        /// there whatever the model's own InteractionMode is.
        /// </summary>
        public const NumericPointerInteractionModes EditModeDefault = AllInteractionModes;
        public static readonly PropertySymbol ValueSymbol;
        public static readonly PropertySymbol InteractionModeSymbol;
        public static readonly PropertySymbol UpperForegroundSymbol;
        public static readonly PropertySymbol UpperBackgroundSymbol;
        public static readonly PropertySymbol LowerForegroundSymbol;
        public static readonly PropertySymbol LowerBackgroundSymbol;
        private const string AttitudeName = "AttitudeIndicatorNew";
        public const string ValueName = "Value";
        public const string InteractionModeName = "InteractionMode";
        public const string UpperForegroundName = "UpperForeground";
        public const string UpperBackgroundName = "UpperBackground";
        public const string LowerForegroundName = "LowerForeground";
        public const string LowerBackgroundName = "LowerBackground";

        protected AttitudeModel()
        {
        }

        static AttitudeModel()
        {
            // The default cluster has fields Roll and Pitch, both 0. DefaultValue builds the same
            // cluster, so field names, order and values must be changed in both places together.
            ValueSymbol = ExposePropertySymbol<AttitudeModel>(ValueName, new DynamicCluster(new[]
            {
                "Roll",
                "Pitch"
            }, new object[] { 0d, 0d }));
            InteractionModeSymbol = ExposePropertySymbol<AttitudeModel>(InteractionModeName,
                NumericPointerInteractionModes.None);
            // All four color and brush symbols use the brush expression serializer, including the
            // two foregrounds that are typed as SMColor.
            UpperForegroundSymbol = ExposePropertySymbol<AttitudeModel>(UpperForegroundName, null,
                SMBrushPropertyExpressionSerializer.StaticInstance);
            UpperBackgroundSymbol = ExposePropertySymbol<AttitudeModel>(UpperBackgroundName, null,
                SMBrushPropertyExpressionSerializer.StaticInstance);
            LowerForegroundSymbol = ExposePropertySymbol<AttitudeModel>(LowerForegroundName, null,
                SMBrushPropertyExpressionSerializer.StaticInstance);
            LowerBackgroundSymbol = ExposePropertySymbol<AttitudeModel>(LowerBackgroundName, null,
                SMBrushPropertyExpressionSerializer.StaticInstance);
            // OverrideMetadata sets the 250 minimum width and height for this model type only.
            MinWidthSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(250f), typeof(AttitudeModel));
            MinHeightSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(250f), typeof(AttitudeModel));
        }

        public override XName XmlElementName
        {
            get
            {
                // This name and namespace must match the parser factory attribute on Create, or
                // saved panels will not load back into this model. AttitudeModelOld uses
                // "AttitudeIndicator", so each factory handles its own element.
                return XName.Get("AttitudeIndicatorNew", "http://www.ni.com/Controls.LabVIEW.Design");
            }
        }

        [XmlParserFactoryMethod("AttitudeIndicatorNew", "http://www.ni.com/Controls.LabVIEW.Design")]
        public static AttitudeModel Create(IElementCreateInfo info)
        {
            var attitudeModel = new AttitudeModel();
            attitudeModel.Initialize(info);
            return attitudeModel;
        }

        public NumericPointerInteractionModes InteractionMode
        {
            get
            {
                return ImmediateValueOrDefault<NumericPointerInteractionModes>(InteractionModeSymbol);
            }
            set
            {
                // Directionality is read before the write so the change is announced only when the
                // mode moves between None and non-None. For example, changing 15 to 1 stays
                // Readwrite and raises no Directionality change.
                var directionality = Directionality;
                SetOrReplaceImmediateValue(InteractionModeSymbol, value);
                if (directionality != Directionality)
                {
                    TransactionRecruiter.EnlistPropertyChanged(this, IDirectionalControlConstants.DirectionalityName);
                }
            }
        }

        public ICluster Value
        {
            get
            {
                return ImmediateValueOrDefault<ICluster>(ValueSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(ValueSymbol, value);
            }
        }

        public SMColor UpperForeground
        {
            get
            {
                return ImmediateValueOrDefault<SMColor>(UpperForegroundSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(UpperForegroundSymbol, value);
            }
        }

        public SMBrush UpperBackground
        {
            get
            {
                return ImmediateValueOrDefault<SMBrush>(UpperBackgroundSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(UpperBackgroundSymbol, value);
            }
        }

        public SMColor LowerForeground
        {
            get
            {
                return ImmediateValueOrDefault<SMColor>(LowerForegroundSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(LowerForegroundSymbol, value);
            }
        }

        public SMBrush LowerBackground
        {
            get
            {
                return ImmediateValueOrDefault<SMBrush>(LowerBackgroundSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(LowerBackgroundSymbol, value);
            }
        }

        /// <summary>
        /// Each call builds a fresh Value cluster, so callers never share one default instance.
        /// Foregrounds default to black here, while backgrounds default to null.
        /// </summary>
        public override object DefaultValue(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case InteractionModeName:
                    return NumericPointerInteractionModes.None;
                case ValueName:
                    return new DynamicCluster(new[]
                    {
                        "Roll",
                        "Pitch"
                    }, new object[] { 0d, 0d });
                case UpperForegroundName:
                case LowerForegroundName:
                    return SMColors.Black;
                case UpperBackgroundName:
                case LowerBackgroundName:
                    return null;
                default:
                    return base.DefaultValue(identifier);
            }
        }

        /// <summary>
        /// The types reported here must match the getters' casts, or ImmediateValueOrDefault will
        /// see values of the wrong type.
        /// </summary>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case InteractionModeName:
                    return typeof(NumericPointerInteractionModes);
                case ValueName:
                    return typeof(ICluster);
                case UpperForegroundName:
                case LowerForegroundName:
                    return typeof(SMColor);
                case UpperBackgroundName:
                case LowerBackgroundName:
                    return typeof(SMBrush);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        public override XamlGenerationHelper XamlGenerationHelper
        {
            get
            {
                // A new helper is returned on every access, so the helper must not be relied on to
                // keep state between calls.
                return new AttitudeXamlHelper();
            }
        }

        /// <summary>
        /// Derived only from InteractionMode: None gives Indicator, and any other value gives
        /// Readwrite.
        /// </summary>
        public Directionality Directionality
        {
            get
            {
                if (InteractionMode == NumericPointerInteractionModes.None)
                {
                    return Directionality.Indicator;
                }
                return Directionality.Readwrite;
            }
            // Only Indicator and Readwrite are accepted; any other value throws
            // NotSupportedException. Setting Readwrite replaces any partial mode with
            // AllInteractionModes.
            set
            {
                switch (value)
                {
                    case Directionality.Indicator:
                        InteractionMode = NumericPointerInteractionModes.None;
                        return;
                    case Directionality.Readwrite:
                        InteractionMode = AttitudeModel.AllInteractionModes;
                        return;
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Writes the model out as runtime AttitudeIndicator markup.
        /// </summary>
        protected class AttitudeXamlHelper : PanelControlXamlGenerationHelper
        {
            public AttitudeXamlHelper()
            {
            }

            public override Type ControlType
            {
                get
                {
                    return typeof(AttitudeIndicator);
                }
            }

            public override bool HasSkins
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// These properties keep their plain attribute names. Value is not listed here because
            /// VisitProperty writes it itself.
            /// </summary>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                string name = propertyName.Name;
                if (name == InteractionModeName || name == UpperBackgroundName || name == UpperForegroundName ||
                    name == LowerBackgroundName || name == LowerForegroundName)
                {
                    return DefaultAttributeName(propertyName);
                }
                return base.AttributeName(model, propertyName);
            }
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // Value is not written as an attribute of the control. Instead it becomes a
                // binding on the AttitudeIndicatorRuntimeManager.Value attached property. Its
                // expression must be a MarkupExtensionExpression, because any other kind makes the
                // as-cast null and the call throws.
                if (propertySymbol.Name == ValueName)
                {
                    MarkupExtension item = (propertyValue as MarkupExtensionExpression).CreateBindingExpression(propertySymbol, context.Hints);
                    uiElement.AttributePropertyValues.Add(new NameWithNamespace("AttitudeIndicatorRuntimeManager.Value", "clr-namespace:NationalInstruments.PanelRuntime;assembly=NationalInstruments.PanelRuntime"), item);
                    return;
                }
                base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
            }
        }
    }
}
