/*
 * Knob numeric control element. A static constructor raises its minimum width and height to 90.
 * Instances come only from the parser factory. The numeric value type picks the proxy kind string,
 * and the representation type picks the runtime control type. A BiDirectional directionality is
 * turned into a combined interaction mode, and the XAML helper writes that same combined mode back
 * out during runtime generation.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Utility.ExceptionHandling;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Source model element for a numeric knob control.
    /// </summary>
    public class KnobModel : RadialNumericPointerModel
    { 
        /// <summary>
        /// The same name is used for XmlElementName and for the parser factory attribute, so
        /// reading and writing use the same element.
        /// </summary>
        private const string KnobName = "Knob";

        /// <summary>
        /// Overrides the serializable metadata of MinWidth and MinHeight to 90 for KnobModel only;
        /// other models keep their own defaults.
        /// </summary>
        static KnobModel()
        {
            VisualModel.MinWidthSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(90f), typeof(KnobModel));
            VisualModel.MinHeightSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(90f), typeof(KnobModel));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KnobModel"/> class.
        /// </summary>
        protected KnobModel()
        {
        }

        /// <inheritdoc />
        public override XName XmlElementName => XName.Get(KnobName, ModelResolver.DesignNamespace);

        /// <summary>
        /// Creation method used by generated parser.
        /// </summary>
        /// <param name="info">Creation info from generated parser.</param>
        /// <returns>A new instance of the KnobModel.</returns>
        [XmlParserFactoryMethod(KnobName, ModelResolver.DesignNamespace)]
        public static KnobModel Create(IElementCreateInfo info)
        {
            // The constructor is protected, so this is how the parser builds a knob; Initialize
            // applies the parsed creation info before the instance is returned.
            KnobModel knob = new KnobModel();
            knob.Initialize(info);
            return knob;
        }
        
        /// <inheritdoc />
        public override string ControlProxyKind => GetControlProxyKind(ValueType);

        /// <inheritdoc />
        public override IEnumerable<PartInformation> ControlDesignParts => new[]
        {
            new PartInformation(CommonRenderProperties.BackgroundImageProperty, LocalizedStrings.CommonRenderProperties_BackgroundImageName),
            new PartInformation(NumericRenderProperties.PointerBackgroundImageProperty, LocalizedStrings.NumericRenderProperties_PointerBackgroundImageName, PartBehaviors.DisplayRecommended),
            new PartInformation(NumericRenderProperties.ScaleAreaImageProperty, LocalizedStrings.NumericRenderProperties_ScaleAreaImageName, PartBehaviors.DisplayDataBound),
            new PartInformation(CommonRenderProperties.ContentPlaceholderImageProperty, LocalizedStrings.CommonRenderProperties_ContentPlaceholderImageName, PartBehaviors.DisplayMutable),
        };

        /// <summary>
        /// Unable to use bi-directional mode in this control
        /// </summary>
        public override Directionality Directionality
        {
            get => base.Directionality;
            set
            {
                // BiDirectional is never passed to the base setter. It becomes InteractionMode =
                // Slide | VirtualJoystick | BidirectionalYAxis instead, so the getter keeps
                // reporting whatever the base last stored.
                if (value == Directionality.BiDirectional)
                {
                    InteractionMode = NumericPointerInteractionModes.Slide | NumericPointerInteractionModes.VirtualJoystick | NumericPointerInteractionModes.BidirectionalYAxis;
                }
                else
                {
                    // Any value other than BiDirectional is stored normally by the base property.
                    base.Directionality = value;
                }
            }
        }

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper => new KnobXamlHelper(this);

        /// <inheritdoc />
        protected override PropertyTypeModerator CreateModeratorCore()
        {
            // The returned moderator adds nothing to the numeric control moderator, so knobs
            // follow the same binding type rules as other numeric controls.
            return new KnobControlPropertyTypeModerator(this);
        }

        /// <summary>
        /// Supports ten kinds, from Int8 to UInt64 plus Single and Double. Any other kind throws
        /// ArgumentException, so reading ControlProxyKind throws when ValueType is not one of these
        /// numerics.
        /// </summary>
        private static string GetControlProxyKind(NIType dataType)
        {
            switch (dataType.GetKind())
            {
                case NITypeKind.Int8:
                    return "NationalInstruments.Controls.KnobInt8";
                case NITypeKind.UInt8:
                    return "NationalInstruments.Controls.KnobUInt8";
                case NITypeKind.Int16:
                    return "NationalInstruments.Controls.KnobInt16";
                case NITypeKind.UInt16:
                    return "NationalInstruments.Controls.KnobUInt16";
                case NITypeKind.Int32:
                    return "NationalInstruments.Controls.KnobInt32";
                case NITypeKind.UInt32:
                    return "NationalInstruments.Controls.KnobUInt32";
                case NITypeKind.Int64:
                    return "NationalInstruments.Controls.KnobInt64";
                case NITypeKind.UInt64:
                    return "NationalInstruments.Controls.KnobUInt64";
                case NITypeKind.Single:
                    return "NationalInstruments.Controls.KnobSingle";
                case NITypeKind.Double:
                    return "NationalInstruments.Controls.KnobDouble";
                default:
                    throw new ArgumentException("Type must be a numeric type.");
            }
        }

        /// <summary>
        /// Covers the same ten kinds as GetControlProxyKind but returns a CLR type; it is called
        /// from KnobXamlHelper with RepresentationType rather than ValueType.
        /// </summary>
        private static Type GetControlType(NIType type)
        {
            switch (type.GetKind())
            {
                case NITypeKind.UInt8:
                    return typeof(KnobUInt8);
                case NITypeKind.Int8:
                    return typeof(KnobInt8);
                case NITypeKind.Int16:
                    return typeof(KnobInt16);
                case NITypeKind.UInt16:
                    return typeof(KnobUInt16);
                case NITypeKind.Int32:
                    return typeof(KnobInt32);
                case NITypeKind.UInt32:
                    return typeof(KnobUInt32);
                case NITypeKind.Int64:
                    return typeof(KnobInt64);
                case NITypeKind.UInt64:
                    return typeof(KnobUInt64);
                case NITypeKind.Single:
                    return typeof(KnobSingle);
                case NITypeKind.Double:
                    return typeof(KnobDouble);
                default:
                    throw new ArgumentException("Type must be a numeric type.");
            }
        }

        /// <summary>
        /// Holds the owning knob so ControlType can follow the model's current RepresentationType
        /// each time it is read.
        /// </summary>
        private sealed class KnobXamlHelper : RadialNumericPointerXamlHelper
        {
            public KnobXamlHelper(KnobModel model)
            {
                _model = model;
            }

            public override Type ControlType => GetControlType(_model.RepresentationType);

            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // The hints must equal exactly DefaultValuesAsMinimalAttributes | Runtime; this is
                // an equality test, not a flag test, so any other hint set goes to the base
                // helper. In that case a stored BidirectionalYAxis is written as the same
                // three-flag combination that the Directionality setter assigns.
                if (propertySymbol.Name == "InteractionMode" && (NumericPointerInteractionModes)propertyValue.CurrentValue == NumericPointerInteractionModes.BidirectionalYAxis && context.Hints == (XamlGeneratingHints.DefaultValuesAsMinimalAttributes | XamlGeneratingHints.Runtime))
                {
                    uiElement.AttributePropertyValues.Add(DefaultAttributeName(propertySymbol), NumericPointerInteractionModes.Slide | NumericPointerInteractionModes.VirtualJoystick | NumericPointerInteractionModes.BidirectionalYAxis);
                }
                else
                {
                    // Every other property, value or hint combination uses the standard radial
                    // numeric pointer XAML generation.
                    base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                }
            }

            private readonly KnobModel _model;
        }

        /// <summary>
        /// Nested so CreateModeratorCore can return a knob-specific type while all compatibility
        /// logic comes from the numeric control moderator.
        /// </summary>
        private sealed class KnobControlPropertyTypeModerator : NumericControlModel.NumericControlPropertyTypeModerator
        {
            public KnobControlPropertyTypeModerator(KnobModel model) : base(model)
            {
            }
        }
    }
}
