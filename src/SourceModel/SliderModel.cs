using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using System.Xml.Linq;
using Foundation;
using NationalInstruments.Controls.MocControls;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.TypeGeneration.Html;
using NationalInstruments.Controls.Implementation;
using NationalInstruments.Controls.ImplementationPrimitives;
using NationalInstruments.DynamicProperties;
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using TypeSymbol=NationalInstruments.SourceModel.TypeSymbol;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Compiler.Libraries;
using NationalInstruments.Controls.Booleans;
using NationalInstruments.Core;
using NationalInstruments.ExecutionFramework;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// This class represents a slider which is a pointer-based numeric control.
    /// </summary>
    /// <remarks>
    /// This class can be extended by implementors of custom controls, but such a subclass may not override any methods defined by this class.
    /// </remarks>
    [PreserveAttribute(AllMembers = true)]
    public class SliderModel : LinearNumericPointerModel, IHtmlGeneratorProvider
    {
        /// <summary>
        /// A protected constructor for this class.
        /// </summary>
        protected SliderModel()
        {
        }

        /// <summary>
        /// Runs once before the first use of SliderModel, so the minimum width and height defaults
        /// are in place before any slider is created or parsed. Both dimensions get the same pair
        /// of values (50 and 42, passed in the order the method name lists HTML and WPF), so the
        /// minimum does not depend on orientation.
        /// </summary>
        static SliderModel()
        {
            VisualModel.MinWidthSymbol.OverrideHtmlAndWpfDefaultValues<SliderModel>(50f, 42f);
            VisualModel.MinHeightSymbol.OverrideHtmlAndWpfDefaultValues<SliderModel>(50f, 42f);
        }

        /// <summary>
        /// The name of the element representing this model
        /// </summary>
        public override XName XmlElementName
        {
            get
            {
                // The element name must match the XmlParserFactoryMethod attribute on Create. Both
                // use SliderName, so saved slider elements parse back into this class.
                return XName.Get(SliderName, ControlsXmlNamespaces.ControlsDesignNamespace);
            }
        }

        /// <summary>
        /// Gets whether the control can show radix property
        /// </summary>
        public override bool CanShowRadix
        {
            get
            {
                // The radix property is offered only when the slider sits on an HTML panel.
                return this.IsOnHtmlPanel();
            }
        }

        /// <summary>
        /// A <see cref="String"/> representing the control design specialization kind.
        /// </summary>
        protected override string ControlDesignSpecialization
        {
            get
            {
                // Only vertical sliders get their own specialization key. Horizontal ones share
                // the base key, so that key is the one horizontal sliders use.
                if (Orientation == SMOrientation.Vertical)
                {
                    return "Vertical";
                }
                else
                {
                    return base.ControlDesignSpecialization;
                }
            }
        }

        /// <summary>
        /// Gets collection of the control parts. A control part is a collection of one or more dynamic properties.
        /// </summary>
        /// <value>
        /// A <see cref="System.Collections.Generic.IEnumerable{PartInformation}"/> containing the available parts.
        /// </value>
        public override IEnumerable<PartInformation> ControlDesignParts
        {
            get
            {
                // Each orientation has its own set of part properties. The vertical track and fill
                // are RequiredForDesigner, while the horizontal ones are BaseImage. The content
                // placeholder is hidden from properties but required by the designer in both
                // orientations.
                if (Orientation == SMOrientation.Vertical)
                {
                    return new[] { new PartInformation(NumericRenderProperties.VerticalOrientationPointerBackgroundImageProperty, 
                                LocalizedStrings.NumericRenderProperties_VerticalOrientationPointerBackgroundImageName, PartBehaviors.OmitFromDesignSkins),
                                new PartInformation(NumericRenderProperties.VerticalOrientationLinearNumericTrackImageProperty, 
                                LocalizedStrings.NumericRenderProperties_VerticalOrientationLinearNumericTrackImageName, PartBehaviors.Interactive | PartBehaviors.RequiredForDesigner),
                                new PartInformation(NumericRenderProperties.VerticalOrientationLinearNumericFillImageProperty, 
                                LocalizedStrings.NumericRenderProperties_VerticalOrientationLinearNumericFillImageName, PartBehaviors.Interactive | PartBehaviors.RequiredForDesigner),
                                new PartInformation(CommonRenderProperties.VerticalOrientationContentPlaceholderImageProperty, 
                                LocalizedStrings.NumericRenderProperties_VerticalOrientationContentPlaceholderImageName, PartBehaviors.OmitFromProperties | PartBehaviors.RequiredForDesigner )
                    };
                }
                else
                {
                    return new[] { new PartInformation(NumericRenderProperties.HorizontalOrientationPointerBackgroundImageProperty, 
                                    LocalizedStrings.NumericRenderProperties_HorizontalOrientationPointerBackgroundImageName, PartBehaviors.OmitFromDesignSkins),
                                    new PartInformation(NumericRenderProperties.HorizontalOrientationLinearNumericTrackImageProperty, 
                                    LocalizedStrings.NumericRenderProperties_HorizontalOrientationLinearNumericTrackImageName, PartBehaviors.Interactive | PartBehaviors.BaseImage),
                                    new PartInformation(NumericRenderProperties.HorizontalOrientationLinearNumericFillImageProperty, 
                                    LocalizedStrings.NumericRenderProperties_HorizontalOrientationLinearNumericFillImageName, PartBehaviors.Interactive | PartBehaviors.BaseImage),
                                    new PartInformation(CommonRenderProperties.HorizontalOrientationContentPlaceholderImageProperty, 
                                    LocalizedStrings.NumericRenderProperties_HorizontalOrientationContentPlaceholderImageName, PartBehaviors.OmitFromProperties | PartBehaviors.RequiredForDesigner)
                            };
                }
            }
        }

        /// <summary>
        /// Gets the CLI control kind under which this SM type is registered.
        /// </summary>
        public override string ControlProxyKind
        {
            get
            {
                // Follows ValueType, so a non-numeric value type throws InvalidOperationException
                // here.
                return GetControlProxyKind(ValueType);
            }
        }

        /// <summary>
        /// Factory method for the slider class. Do not call directly. Elements will create you when parsing the model.
        /// </summary>
        /// <remarks>
        /// This is an XmlParserFactoryMethod, and will be called from NationalInstruments.SourceModel.ISourceParser
        /// </remarks>
        /// <param name="info">The info used to create the slider.</param>
        /// <returns>The newly create slider.</returns>
        [XmlParserFactoryMethod(SliderName, ControlsXmlNamespaces.ControlsDesignNamespace)]
        public static SliderModel Create(IElementCreateInfo info)
        {
            var newInstance = new SliderModel();
            // Initialize applies the parsed element info before the parser receives the instance.
            newInstance.Initialize(info);
            return newInstance;
        }

        /// <summary>
        /// Gets the transaction hints for the change of a given symbol to a new value. Implementors should override this method if they want
        /// to specify their own transaction hints for a given symbol and situation.
        /// </summary>
        /// <param name="identifier">The symbol whose value is about to be changed.</param>
        /// <param name="newValue">The new value that the symbol will be changed to.</param>
        /// <returns>
        /// The set of <see cref="NationalInstruments.SourceModel.TransactionHints"/> applicable
        /// for the given symbol and new value.
        /// </returns>
        protected override TransactionHints TransactionHintsForSymbol(PropertySymbol identifier, object newValue)
        {
            // && binds tighter than ||, so this reads as (Width and Vertical) or (Height and
            // Horizontal), the cross-axis size. For example, changing the width of a vertical
            // slider is handled as a purely visual change.
            if (identifier.Name == WidthSymbol.Name && Orientation == SMOrientation.Vertical || identifier.Name == HeightSymbol.Name && Orientation == SMOrientation.Horizontal)
            {
                return TransactionHints.Visual;
            }
            return base.TransactionHintsForSymbol(identifier, newValue);
        }

        /// <summary>
        /// Determines whether the specified symbol is currently set.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <returns>
        /// true if the indicate symbol is set to a designer value.
        /// </returns>
        public override bool IsSet(PropertySymbol symbol)
        {
            // Only on non-HTML panels does the cross-axis size report as unset, even when a value
            // is stored. On HTML panels the base class decides.
            if (!this.IsOnHtmlPanel())
            {
                if (symbol.Name == WidthSymbol.Name && Orientation == SMOrientation.Vertical ||
                    symbol.Name == HeightSymbol.Name && Orientation == SMOrientation.Horizontal)
                {
                    return false;
                }
            }
            return base.IsSet(symbol);
        }

        /// <summary>
        /// <para>Gets the 'specific' kind of this model.</para>
        /// <para>For instance, on a string ends in the control model hierarchy, this overriden property will have a value of
        /// "System.String".</para>
        /// </summary>
        /// <value>A <see cref="string"/> representing the kind of this model.</value>
        public override string SpecificKind
        {
            get
            {
                // The orientation name is appended, for example base kind + "Vertical", so
                // horizontal and vertical sliders report different specific kinds.
                return base.SpecificKind + Orientation.ToString();
            }
        }

        /// <summary>
        /// The <see cref="XamlGenerationHelper"/> that provides information about this <see cref="SliderModel"/> instance.
        /// </summary>
        public override XamlGenerationHelper XamlGenerationHelper
        {
            get
            {
                // A new helper is built on every access and holds this model, so it always reads
                // the model's current state.
                return new SliderXamlHelper(this);
            }
        }

        /// <summary>
        /// Creates a model property type moderator.
        /// </summary>
        /// <returns>A <see cref="NationalInstruments.PanelCommon.SourceModel.PropertyTypeModerator"/>.</returns>
        protected override PropertyTypeModerator CreateModeratorCore()
        {
            return new SliderControlPropertyTypeModerator(this);
        }

        /// <summary>
        /// Gets the control proxy kind for the given NI type.
        /// </summary>
        /// <param name="type">The type to retrieve proxy kind for</param>
        /// <returns>The control proxy kind.</returns>
        private static string GetControlProxyKind(NIType type)
        {
            // Byte maps to the signed Int8 slider and UnsignedByte to UInt8. This table must list
            // the same ten kinds as GetControlType, and any other kind throws.
            switch (type.GetKind())
            {
                case NITypeKind.Byte:
                    return typeof(SliderInt8).FullName;
                case NITypeKind.UnsignedByte:
                    return typeof(SliderUInt8).FullName;
                case NITypeKind.Int16:
                    return typeof(SliderInt16).FullName;
                case NITypeKind.UInt16:
                    return typeof(SliderUInt16).FullName;
                case NITypeKind.Int32:
                    return typeof(SliderInt32).FullName;
                case NITypeKind.UInt32:
                    return typeof(SliderUInt32).FullName;
                case NITypeKind.Int64:
                    return typeof(SliderInt64).FullName;
                case NITypeKind.UInt64:
                    return typeof(SliderUInt64).FullName;
                case NITypeKind.Single:
                    return typeof(SliderSingle).FullName;
                case NITypeKind.Double:
                    return typeof(SliderDouble).FullName;
                default:
                    throw new InvalidOperationException("Type must be a numeric type.");
            }
        }

        /// <summary>
        /// Mirrors GetControlProxyKind but returns the Type itself. Keep both switches in step when
        /// adding a numeric kind.
        /// </summary>
        private static Type GetControlType(NIType type)
        {
            switch (type.GetKind())
            {
                case NITypeKind.UnsignedByte:
                    return typeof(SliderUInt8);
                case NITypeKind.Byte:
                    return typeof(SliderInt8);
                case NITypeKind.Int16:
                    return typeof(SliderInt16);
                case NITypeKind.UInt16:
                    return typeof(SliderUInt16);
                case NITypeKind.Int32:
                    return typeof(SliderInt32);
                case NITypeKind.UInt32:
                    return typeof(SliderUInt32);
                case NITypeKind.Int64:
                    return typeof(SliderInt64);
                case NITypeKind.UInt64:
                    return typeof(SliderUInt64);
                case NITypeKind.Single:
                    return typeof(SliderSingle);
                case NITypeKind.Double:
                    return typeof(SliderDouble);
                default:
                    throw new InvalidOperationException("Type must be a numeric type.");
            }
        }

        /// <summary>
        /// Implemented explicitly, so the generator is reachable only through
        /// IHtmlGeneratorProvider. A new generator is created on every access.
        /// </summary>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator
        {
            get { return new SliderHtmlGenerator(); }
        }

        #region Constants
        /// <summary>
        /// Shared by XmlElementName and the factory attribute. Changing it changes the element name
        /// both written and recognised when loading.
        /// </summary>
        private const string SliderName = "Slider";
        #endregion

        #region Xaml Helper
        /// <summary>
        /// Xaml generation provides information for the XAML that represents a <see cref="SliderModel"/> when it is loaded
        /// into a <see cref="PanelContainerControl"/> for rendering or editing.
        /// </summary>
        protected class SliderXamlHelper : LinearNumericPointerXamlHelper
        {
            #region Constructor
            /// <summary>
            /// A public constructor for this class.
            /// </summary>
            /// <param name="model">The associated <see cref="SliderModel"/>.</param>
            public SliderXamlHelper(SliderModel model)
            {
                // The model is kept so that ControlType follows the representation type at the
                // time of generation, not at construction.
                _model = model;
            }
            #endregion

            #region Overridden methods

            /// <summary>
            /// The <see cref="Type"/> of the control this helper is associated with.
            /// </summary>
            public override Type ControlType
            {
                get
                {
                    // Uses RepresentationType, whereas ControlProxyKind uses ValueType. A
                    // non-numeric representation throws InvalidOperationException.
                    return GetControlType(_model.RepresentationType);
                }
            }

            /// <summary>
            /// Handle generating any data that is specific to this helper. 
            /// </summary>
            /// <param name="model">The model that we are generating for..</param>
            /// <param name="uiElement">The UI element we are generating for.</param>
            /// <param name="context">The xaml generation context.</param>
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // The base data is generated first, then the attached property is added to the
                // same element.
                base.GenerateAdditionalData(model, uiElement, context);

                // Every generated slider element gets the right-fixed behaviour attached property
                // set to false.
                var variableName = XamlGenerationHelper.GetAttachedPropertyNameWithNamespace(RightFixedBehavior.EnableRightFixedBehaviorProperty, PrimitiveXmlNamespaces.Presentation);
                uiElement.AttributePropertyValues.Add(variableName, false);
            }
            #endregion

            SliderModel _model;
        }
        #endregion Xaml Helper

        /// <summary>
        /// Controls specific property type moderator.
        /// </summary>
        private sealed class SliderControlPropertyTypeModerator : NumericControlModel.NumericControlPropertyTypeModerator
        {
            /// <summary>
            /// A consructor that takes the model to moderate.
            /// </summary>
            /// <param name="model">A UIModel derive class</param>
            public SliderControlPropertyTypeModerator(SliderModel model)
                : base(model)
            {
            }

            /// <summary>
            /// Gets the control kind for a type.
            /// </summary>
            /// <param name="type">The type for which control kind is requested.</param>
            /// <returns>The corresponding control kind if the type is supported by the control model; else null.</returns>
            protected override string GetControlProxyKindBasedOnDataType(NIType type)
            {
                // Reuses the model's mapping so the moderator and ControlProxyKind always agree.
                // Non-numeric types throw instead of yielding a kind.
                return SliderModel.GetControlProxyKind(type);
            }
        }

        /// <summary>
        /// HTML Generator provides information for the HTML5 that represents a <see cref="SliderModel"/> when it is loaded
        /// into a <see cref="PanelContainerControl"/> for rendering or editing.
        /// </summary>
        protected class SliderHtmlGenerator : LinearNumericPointerHtmlGenerator
        {
            /// <summary>
            /// Gets a string that will uniquely identify the kind of model we are generating for.
            /// </summary>
            /// <remarks>
            /// This string must be registered as "model.kind" in TypeGenLib for proper JS rendering.
            ///</remarks>
            public override string JsonModelKind
            {
                get
                {
                    // Must equal the kind registered for JS rendering, as the remark above says.
                    return "niSlider";
                }
            }

            /// <summary>
            /// Gets the HTML element tag name for rendering for this control.
            /// </summary>
            public override string HtmlElementName
            {
                get
                {
                    return "jqx-slider";
                }
            }

            /// <summary>
            /// Gets reserved attribute names
            /// </summary>
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // Reserves the two attribute names this generator writes itself in
                // TryGenerateHtmlProperty.
                return base.GetReservedHtmlAttributeNames(model).Concat(new[] { "mechanical-action", "show-tooltip" });
            }

            /// <summary>
            /// Try genrate Html attribute for changed property.
            /// </summary>
            /// <param name="propertyName">name of a property</param>
            /// <param name="propertyExpression">expression of a property</param>
            /// <param name="context">HTML property generation context</param>
            /// <returns>True if the property successfully processed.</returns>
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression,
                HtmlPropertyGenerationContext context)
            {
                // The cast assumes the context holds a SliderModel; any other model throws
                // InvalidCastException.
                var sliderModel = (SliderModel)context.ControlModel;
                switch (propertyName)
                {
                    case "MechanicalAction":
                        context.AttributeName = "mechanical-action";
                        // RestoreValue is the only supported mechanical action in HTML panel.
                        context.AttributeValue = MechanicalAction.RestoreValue.SerializeMechanicalAction();
                        return true;
                    case "ShowThumbTooltip":
                        return context.GenerateBoolean("show-tooltip", sliderModel.ShowThumbTooltip);
                    default:
                        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
            }

            /// <summary>
            /// Try genrate JSON attribute for changed property.
            /// </summary>
            /// <param name="propertyName">name of a property</param>
            /// <param name="propertyExpression">expression of a property</param>
            /// <param name="context">HTML property generation context</param>
            /// <returns>True if the property successfully processed.</returns>
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression,
                JsonPropertyGenerationContext context)
            {
                var sliderModel = (SliderModel)context.ControlModel;
                switch (propertyName)
                {
                    case "MechanicalAction":
                        // RestoreValue is the only supported mechanical in HTML panel.
                        context.AttributeName = "mechanicalAction";
                        // As with the HTML attribute, the model's setting is not read here, so
                        // every slider writes the same JSON value.
                        context.AttributeValue = MechanicalAction.RestoreValue.SerializeMechanicalAction();
                        return true;
                    case "ShowThumbTooltip":
                        // JSON uses the camel-case name "showTooltip", while HTML uses
                        // "show-tooltip".
                        return context.GenerateBoolean("showTooltip", sliderModel.ShowThumbTooltip);
                    default:
                        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }
            }
        }
    }
}
