/*
 * Designer model for a waveform viewer control that shows one analog waveform value.
 * WaveformDataType stores the sample type, such as double, and RepresentationType exposes the
 * analog waveform type built from it. Setting the sample type retypes the bindable WaveformData
 * property and raises TypeChanged with the old and new waveform types. IsReadOnly backs
 * Directionality. The model is serialized as the Waveform element in the LabVIEW design namespace
 * and created through Create. The nested XAML helper adds an element template built for the
 * current sample type. In control-design mode it writes a read-only viewer as a render indicator.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DataValues;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

#pragma warning disable 618 // Suppressing obsolete warnings.
namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// The model for the waveform chart control.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "Auto-generated code requires large class hierarchy.")]
    public class WaveformViewerModel : PanelControlModel, IProvidePropertyBindingBehavior, IDataTypeReferenceOwner, IDirectionalControl, IConfigurationPaneControl, IAdaptToType
    {
        /// <summary>
        /// Name of IsReadOnly property.
        /// </summary>
        public const string IsReadOnlyName = "IsReadOnly";

        /// <summary>
        /// Spy symbol for IsReadOnly property.
        /// </summary>
        public static readonly PropertySymbol IsReadOnlySymbol = ExposePropertySymbol<WaveformViewerModel>(IsReadOnlyName, false);

        /// <summary>
        /// Name of WaveformData property.
        /// </summary>
        public const string WaveformDataName = "WaveformData";

        /// <summary>
        /// Spy symbol for WaveformData property.
        /// </summary>
        public static readonly PropertySymbol
            WaveformDataSymbol = ExposePropertySymbol<WaveformViewerModel>(WaveformDataName,
                                                      null,
                                                      NonValueExpressionSerializer.StaticInstance);

        /// <summary>
        /// Name of WaveformDataType property.
        /// </summary>
        public const string WaveformDataTypeName = "WaveformDataType";

        /// <summary>
        /// Spy symbol for WaveformDataType property.
        /// </summary>
        public static readonly PropertySymbol
            WaveformDataTypeSymbol = ExposePropertySymbol<WaveformViewerModel>(WaveformDataTypeName, NITypes.Double);

        /// <summary>
        /// Gets or sets the IsReadOnly value.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
            Justification = "Auto-generated code.")]
        public bool IsReadOnly
        {
            get
            {
                // With no value stored, this returns false, so by default the viewer acts as an
                // input, as Directionality shows.
                return ImmediateValueOrDefault<bool>(IsReadOnlySymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(IsReadOnlySymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets the WaveformData value.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
          Justification = "Auto-generated code.")]
        [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames",
          MessageId = "object", Justification = "data and later we convert this to be an AWF by nature.")]
        public object WaveformData
        {
            get
            {
                // The value is held as a plain object. GetPropertyType reports the open
                // AnalogWaveform<> type for this property.
                return ImmediateValueOrDefault<object>(WaveformDataSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(WaveformDataSymbol, value);
            }
        }

        /// <summary> Gets or sets the WaveformDataType.</summary>
        public NIType WaveformDataType
        {
            get
            {
                // This holds the sample type, not the waveform type. The registered default is
                // NITypes.Double.
                return ImmediateValueOrDefault<NIType>(WaveformDataTypeSymbol);
            }

            set
            {
                // The old representation type must be read before the new sample type is stored.
                // Otherwise the TypeChanged arguments would carry the new type twice.
                var oldType = RepresentationType;
                SetOrReplaceImmediateValue(WaveformDataTypeSymbol, value);
                var newType = RepresentationType;
                // Update data type of value property
                this.ToBindable().UpdateDataTypeOfProperty(WaveformDataSymbol, newType);
                // This is raised only after the bindable WaveformData property has been retyped,
                // so handlers see the updated binding type.
                OnTypeChanged(oldType, newType);
            }
        }

        /// <summary>
        /// Gets or sets the representation type on the diagram (abstracts away that WaveformDataType is different).
        /// </summary>
        public NIType RepresentationType
        {
            get
            {
                // An unset sample type stays unset. Any other sample type is wrapped, so a sample
                // type of double reads back as an analog waveform of double.
                return WaveformDataType.IsUnset()
                        ? NIType.Unset
                        : WaveformDataType.GetAnalogWaveformFromSample();
            }
            set
            {
                // Unwraps the waveform back to its sample type and assigns it through the
                // WaveformDataType setter. That setter retypes the binding and raises TypeChanged
                // for this path too.
                WaveformDataType = value.IsUnset() ?
                                    NIType.Unset :
                                    value.GetAnalogWaveformSampleType();
            }
        }
        #region IAdaptToType members

        /// <summary>
        /// TypeChanged event.
        /// </summary>
        public event TypeChangeEventHandler TypeChanged;

        /// <summary>
        /// Explicit inheriting by derived classes which need to know when type has changed.
        /// </summary>
        /// <param name="oldType">Old type.</param>
        /// <param name="newType">New type.</param>
        protected virtual void OnTypeChanged(NIType oldType, NIType newType)
        {
            // Copying the delegate to a local means that an unsubscribe between the null check and
            // the call cannot leave a null handler to invoke.
            var handler = TypeChanged;
            if (handler != null)
            {
                handler(this, new TypeChangeEventArgs(oldType, newType));
            }
        }
        #endregion IAdaptToType members

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Auto-generated code.")]
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case WaveformDataName:
                    // The open generic type is returned because the sample type is held separately
                    // in WaveformDataType.
                    return typeof(AnalogWaveform<>);
                case WaveformDataTypeName:
                    return typeof(NIType);
                case IsReadOnlyName:
                    return typeof(bool);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Auto-generated code.")]
        public override object DefaultValue(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case WaveformDataName:
                    {
                        // Each call builds a new double waveform with a regular 0.1 timing
                        // interval and a start time of PrecisionDateTime.Now. The default
                        // therefore depends on when it is requested.
                        var waveform = WaveformHelpers.CreateAnalogWaveform<double>(0, 0);
                        waveform.PrecisionTiming = PrecisionWaveformTiming.CreateWithRegularInterval(new PrecisionTimeSpan(0.1), PrecisionDateTime.Now);
                        return waveform;
                    }
                case WaveformDataTypeName:
                    return NITypes.Double;
                case IsReadOnlyName:
                    return false;
                default:
                    return base.DefaultValue(identifier);
            }
        }

        /// <inheritdoc/>
        public override IEnumerable<PartInformation> ControlDesignParts
        {
            get
            {
                // There are two design parts. The content placeholder image is marked as geometry
                // and resizes the content.
                return new[] {
                    new PartInformation(CommonRenderProperties.BackgroundImageProperty,
                                        LocalizedStrings.CommonRenderProperties_BackgroundImageName),
                    new PartInformation(CommonRenderProperties.ContentPlaceholderImageProperty,
                                        LocalizedStrings.CommonRenderProperties_ContentPlaceholderImageName,
                                        PartBehaviors.IsGeometry | PartBehaviors.ResizeContent),
                };
            }
        }

        #region Serialization
        /// <inheritdoc/>
        public override XName XmlElementName
        {
            // This name and namespace must stay equal to the XmlParserFactoryMethod attribute on
            // Create, or saved files will not map back to this model.
            get { return XName.Get("Waveform", "http://www.ni.com/Controls.LabVIEW.Design"); }
        }

        /// <summary>
        /// Creates a new <see cref="WaveformViewerModel"/>.
        /// </summary>
        /// <param name="info">Creation info.</param>
        /// <returns>A new WaveformViewerModel.</returns>
        [XmlParserFactoryMethod("Waveform", "http://www.ni.com/Controls.LabVIEW.Design")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Auto-generated code.")]
        public static WaveformViewerModel Create(IElementCreateInfo info)
        {
            // The model is constructed empty and then filled from the creation info.
            var retVal = new WaveformViewerModel();
            retVal.Initialize(info);
            return retVal;
        }
        #endregion Serialization

        /// <inheritdoc/>
        public override QueryResult<T> QueryService<T>()
        {
            if (typeof(T) == typeof(IDescribePropertyTypeProvider))
            {
                // The describer reports the data type under the property name "Value".
                // GenerateAdditionalData in the XAML helper queries that same name.
                return new QueryResult<T>(new PropertyTypeDescriberProvider(
                              this, dataType => new BoundPropertyTypeDescriber("Value", dataType))
                                                as T);
            }
            // Every other service query is answered by the base class.
            return base.QueryService<T>();
        }

        /// <inheritdoc/>
        public PropertyTypeModerator CreateModerator()
        {
            // The moderator copies WaveformDataType when it is constructed. A moderator made
            // before a type change keeps the old sample type for its default binding.
            return new WaveformViewerPropertyTypeModerator(this);
        }

        /// <inheritdoc/>
        public void SetOwnedDataType(NIType dataType, PropertySymbol symbol)
        {
            // The symbol is ignored because the model owns only one data type, which is the
            // waveform sample type.
            WaveformDataType = dataType;
        }

        /// <inheritdoc/>
        public NIType GetOwnedDataType(PropertySymbol symbol)
        {
            return WaveformDataType;
        }

        /// <summary>
        /// Gets or sets whether the control is used as an input or as an output.
        /// </summary>
        public Directionality Directionality
        {
            get
            {
                // A read-only viewer is an output. Anything else is an input.
                return IsReadOnly ? Directionality.Output : Directionality.Input;
            }
            set
            {
                // None cannot be represented by the IsReadOnly flag, so it throws. Any other value
                // except Output sets IsReadOnly to false.
                if (value == Directionality.None)
                {
                    throw new NotSupportedException();
                }
                IsReadOnly = value == Directionality.Output;
            }
        }

        /// <inheritdoc/>
        protected override IList<IDiagramEvent> SetupDiagramEvents()
        {
            IList<IDiagramEvent> diagramEvents = base.SetupDiagramEvents();
            // Adds a value-changed event to the diagram events that the base class sets up.
            diagramEvents.Add(new ValueChangedDiagramEvent(this));
            return diagramEvents;
        }

        /// <inheritdoc/>
        public override void SetFontSize(float fontSize)
        {
        }

        /// <inheritdoc/>
        public override void SetFontFamily(string fontFamily)
        {
        }

        /// <inheritdoc/>
        public override void SetFontStyle(SMFontStyles fontStyle, bool mergeUnderlineAndStrikeout)
        {
        }

        /// <summary>
        /// Gets the type of the runtime control.
        /// </summary>
        /// <returns>The control type.</returns>
        internal static Type GetControlType()
        {
            // The XAML helper reports this runtime type as the control type.
            return typeof(WaveformViewer);
        }

        /// <inheritdoc/>
        public override string ControlProxyKind
        {
            // The proxy kind names the runtime WaveformViewer control.
            get;
        } = "NationalInstruments.Controls.WaveformViewer";

        #region Hooks

        /// <inheritdoc/>
        public override XamlGenerationHelper XamlGenerationHelper
        {
            // All models share one stateless helper instance.
            get { return WaveformViewerXamlHelper.Singleton; }
        }

        private sealed class WaveformViewerXamlHelper : PanelControlXamlGenerationHelper
        {
            public static readonly WaveformViewerXamlHelper Singleton = new WaveformViewerXamlHelper();

            /// <inheritdoc/>
            public override Type ControlType
            {
                get
                {
                    return GetControlType();
                }
            }

            /// <summary> Indicates if the control has skins.</summary>
            public override bool HasSkins
            {
                // Returns false, so this control does not offer skins.
                get { return false; }
            }

            /// <inheritdoc/>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // WaveformData and IsReadOnly use the default attribute names. WaveformDataType
                // falls through to the base helper here, while VisitProperty gives it special
                // handling.
                switch (propertyName.Name)
                {
                    case WaveformDataName:
                    case IsReadOnlyName:
                        return DefaultAttributeName(propertyName);
                }
                return base.AttributeName(model, propertyName);
            }

            /// <summary>
            /// Inherited virtual version of VisitProperty.
            /// </summary>
            /// <param name="model">The model being visited.</param>
            /// <param name="propertySymbol">The property symbol being visited.</param>
            /// <param name="propertyValue">The property value(s) being visited.</param>
            /// <param name="uiElement">The generated xaml.</param>
            /// <param name="context">Xaml context object.</param>
            public override void VisitProperty(
                UIModel model,
                PropertySymbol propertySymbol,
                PropertyExpression propertyValue,
                TypelessXamlElement uiElement,
                XamlGenerationContext context)
            {
                // For the sample type property, an ArrayElementTemplate element is added, built by
                // the view model for the current sample type. The design-mode hint is passed
                // through. Because the later if/else tests a different name, base.VisitProperty
                // still runs for this property as well.
                if (propertySymbol.Name == WaveformDataTypeName)
                {
                    var waveformViewerModel = model as WaveformViewerModel;
                    TypelessXamlElement template = WaveformViewerViewModel.GetDataTemplateXaml(
                      waveformViewerModel, waveformViewerModel.WaveformDataType, (context.Hints == XamlGeneratingHints.AsControlDesign));
                    uiElement.ElementPropertyValues.Add(new NameWithNamespace("WaveformViewer.ArrayElementTemplate", uiElement.ParsedType.Namespace), template);
                }
                // This applies only in control-design mode with IsReadOnly true. In that case the
                // base handling is replaced by IsReadOnly set to false plus
                // ViewAppearance.RenderIndicator set to true. Every other combination goes to the
                // base helper.
                if (propertySymbol.Name == IsReadOnlyName && context.Hints == XamlGeneratingHints.AsControlDesign && (bool)propertyValue.CurrentValue)
                {
                    uiElement.AttributePropertyValues.Add(DefaultAttributeName(propertySymbol), false); // never set IsReadOnly in run-time mode
                    uiElement.AttributePropertyValues.Add(new NameWithNamespace("ViewAppearance.RenderIndicator", ReflectionHelpers.GetXmlnsFromType(typeof(ViewAppearance))), true);
                }
                else
                {
                    base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                }
            }

            /// <inheritdoc/>
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // The base data is generated first. The proxy type descriptors are then built from
                // the waveform type that the model's describer reports for "Value", the name
                // registered in QueryService.
                base.GenerateAdditionalData(model, uiElement, context);
                IDescribePropertyType describer = model.GetPropertyTypeDescriber(null);
                NIType describedWaveformType = describer.GetNITypeOfProperty(string.Empty, "Value");

                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptorsOfValueProperty(uiElement, context, describedWaveformType);
            }
        }
        #endregion Hooks
    }

    /// <summary>
    /// Model property info specific to WaveformViewer.
    /// </summary>
    [ExportModelPropertyInfo(typeof(WaveformViewerModel))]
    public class WaveformViewerModelPropertyInfo : IModelPropertyInfo
    {
        /// <inheritdoc/>
        public PropertySymbol DefaultBindableProperty
        {
            // WaveformData is the property bound by default.
            get { return WaveformViewerModel.WaveformDataSymbol; }
        }

        /// <inheritdoc/>
        public IEnumerable<PropertySymbol> NonBindableProperties
        {
            // No property is excluded from binding.
            get { return Enumerable.Empty<PropertySymbol>(); }
        }
    }
}
