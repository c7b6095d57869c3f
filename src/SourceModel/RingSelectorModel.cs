using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Controls.Converters;
using NationalInstruments.Controls.DataTypes;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.DataTypes;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using PropertyTypeModerator = NationalInstruments.PanelCommon.SourceModel.PropertyTypeModerator;

namespace NationalInstruments.Controls.SourceModel
{
    using CommonModel = NationalInstruments.CommonModel;
    using PropertyCategories = NationalInstruments.PanelCommon.DataTypes.PropertyCategories;
    /// <summary>
    /// The source model of the LabVIEW Ring control.
    /// </summary>
    [Foundation.Preserve(AllMembers = true)]
    public class RingSelectorModel : LVSelectorModel, IRingSelectorModel, IAdaptToType, IHtmlGeneratorProvider
    {
        /// <summary>
        /// The source model property symbol for AllowNonSequentialValues.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "These are immutable and public for good reason")]
        public static readonly PropertySymbol AllowNonSequentialValuesSymbol = ExposePropertySymbol<RingSelectorModel>(AllowNonSequentialValuesName, false);

        /// <summary>
        /// The source model property symbol for Maximum.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "These are immutable and public for good reason")]
        public static readonly PropertySymbol MaximumSymbol = ExposePropertySymbol<RingSelectorModel>(MaximumName, ushort.MaxValue);

        /// <summary>
        /// The source model property symbol for Minimum.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "These are immutable and public for good reason")]
        public static readonly PropertySymbol MinimumSymbol = ExposePropertySymbol<RingSelectorModel>(MinimumName, (ushort)0);

        /// <summary>
        /// The source model property symbol for NumericValueWidth.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "These are immutable and public for good reason")]
        public static readonly PropertySymbol NumericValueWidthSymbol = ExposePropertySymbol<RingSelectorModel>(NumericValueWidthName, double.NaN)
            .WithService<RingSelectorModel>(new HtmlPropertyGenerator("--ni-numeric-value-width", HtmlPropertySerializers.PixelValueSerializer, HtmlAttributeLocation.Style))
            .WithService<RingSelectorModel>(new JsonPropertyGenerator("numericValueWidth", JsonPropertySerializers.DoubleSerializer));

        /// <summary>
        /// The source model property symbol for ValueFormatter.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "These are immutable and public for good reason")]
        public static readonly PropertySymbol ValueFormatterSymbol = ExposePropertySymbol<RingSelectorModel>(ValueFormatterName, ValueFormatterConverter.LVFormatterPrefix + ValueFormatterConverter.DefaultLVFormatterSuffix);

        /// <summary>
        /// This constant is both the XML element name and the parser factory key. Renaming it would
        /// stop saved elements from matching the factory.
        /// </summary>
        private const string RingName = "RingSelector";

        /// <summary>
        /// The name of Maximum as it appears in XML.
        /// </summary>
        public const string MaximumName = "Maximum";

        /// <summary>
        /// The name of Minimum as it appears in XML.
        /// </summary>
        public const string MinimumName = "Minimum";

        /// <summary>
        /// The name of AllowNonSequentialValues as it appears in XML.
        /// </summary>
        public const string AllowNonSequentialValuesName = "AllowNonSequentialValues";

        /// <summary>
        /// The name of NumericValueWidth as it appears in XML.
        /// </summary>
        public const string NumericValueWidthName = "NumericValueWidth";

        /// <summary>
        /// The name of ValueFormatter as it appears in XML.
        /// </summary>
        public const string ValueFormatterName = "ValueFormatter";

        /// <summary>
        /// Minimum and Maximum both depend on ValueType for their runtime type, as shown in
        /// GetPropertyType.
        /// </summary>
        private readonly string[] _entangledProperties = new[] { MinimumName, MaximumName };

        /// <summary>
        /// The ring accepts only these value types. The moderator keeps this list and rejects a
        /// Value binding of any other type. Each entry needs a matching case in GetControlProxyKind
        /// and GetControlType, because both throw for any other kind.
        /// </summary>
        private NIType[] _validValueTypes = new NIType[]
        {
            NITypes.UInt64,
            NITypes.UInt32,
            NITypes.UInt16,

            NITypes.Int64,
            NITypes.Int32,
            NITypes.Int16,

            NITypes.UInt8,
            NITypes.Int8,

            NITypes.Single,
            NITypes.Double,
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="RingSelectorModel"/> class.
        /// </summary>
        protected RingSelectorModel()
        {
        }

        /// <summary>
        /// The XName for RingSelectorModel.
        /// </summary>
        public override XName XmlElementName => XName.Get(RingName, PropertyCategories.LabVIEWNamespace);

        /// <summary>
        /// Creation method for creating a new instance of this class.
        /// </summary>
        /// <param name="info">The IElementCreateInfo to initialize the model.</param>
        /// <returns>An instance of the RingSelectorModel object created.</returns>
        [XmlParserFactoryMethod(RingName, PropertyCategories.LabVIEWNamespace)]
        public static new RingSelectorModel Create(IElementCreateInfo info)
        {
            // The constructor is protected, so the XML parser creates RingSelector elements
            // through this factory. Initialize applies the create info before the model is
            // returned.
            RingSelectorModel ringSelectorModel = new RingSelectorModel();
            ringSelectorModel.Initialize(info);
            return ringSelectorModel;
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Performance", "CA1818:DoNotConcatenateStringsInsideLoops", Justification = "Doesn't apply now that we're not using DataTemplateString.")]
        public override IEnumerable<PartInformation> ControlDesignParts => new[]
            {
                new PartInformation(CommonRenderProperties.BackgroundImageProperty, LocalizedStrings.CommonRenderProperties_BackgroundImageName),
                new PartInformation(NumericRenderProperties.IncrementBackgroundImageProperty, LocalizedStrings.NumericRenderProperties_IncrementBackgroundImageName),
                new PartInformation(NumericRenderProperties.DecrementBackgroundImageProperty, LocalizedStrings.NumericRenderProperties_DecrementBackgroundImageName),
                new PartInformation(LVSelectorRenderProperties.DropDownPopupBackgroundImageProperty, LocalizedStrings.LVSelectorRenderProperties_DropDownPopupBackgroundImageName),
                new PartInformation(CommonRenderProperties.ContentPlaceholderImageProperty, LocalizedStrings.CommonRenderProperties_ContentPlaceholderImageName, PartBehaviors.UseSkinImageIfBehaviorNotChanged)
            };

        /// <summary>
        /// Gets the control proxy kind.
        /// </summary>
        /// <value>The control proxy kind.</value>
        public override string ControlProxyKind => GetControlProxyKind(ValueType);

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "These cases cannot easily be condensed.")]
        public override QueryResult<T> QueryService<T>()
        {
            // Handle DynamicProperty Metadata types
            if (typeof(T) == typeof(IControlModelTypeProvider))
            {
                // A new provider is created per query. It keeps no state and reads ValueType from
                // whichever model it is given.
                return new QueryResult<T>(new RingSelectorModelTypeProvider() as T);
            }

            if (typeof(T) == typeof(IDescribePropertyTypeProvider))
            {
                // Passes this model together with a factory that wraps each data type in a
                // RingBoundPropertyTypeDescriber.
                return new QueryResult<T>(new PropertyTypeDescriberProvider(this, (dataType) => new RingBoundPropertyTypeDescriber(dataType)) as T);
            }

            return base.QueryService<T>();
        }

        /// <summary>
        /// Returns the static type for the given dynamic property on this
        /// type of Symbol.
        /// </summary>
        /// <param name="identifier">
        /// DynamicProperty to get the type of.
        /// </param>
        /// <returns>The property type.</returns>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case MaximumName:
                case MinimumName:
                    {
                        // Minimum and Maximum take the runtime type of ValueType. For example, an
                        // Int32 ring reports int and a Double ring reports double.
                        return PFTypes.NITypeToRuntimeType(ValueType);
                    }

                case AllowNonSequentialValuesName:
                case AllowUndefinedValueEntryName:
                    {
                        return typeof(bool);
                    }

                case NumericValueWidthName:
                    {
                        return typeof(double);
                    }

                case ValueFormatterName:
                    {
                        return typeof(string);
                    }

                default:
                    {
                        return base.GetPropertyType(identifier);
                    }
            }
        }

        /// <summary>
        /// Asks the component for the default value of a persistable property.
        /// </summary>
        /// <param name="identifier">
        /// The dynamic property to query.
        /// </param>
        /// <returns>The default value.</returns>
        public override object DefaultValue(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case MaximumName:
                    {
                        // The defaults are the ushort values 0 and 65535, the full UInt16 range,
                        // whatever ValueType is. They match the defaults given to MinimumSymbol
                        // and MaximumSymbol.
                        return ushort.MaxValue;
                    }

                case MinimumName:
                    {
                        return (ushort)0;
                    }

                case AllowNonSequentialValuesName:
                    {
                        return false;
                    }

                case AllowUndefinedValueEntryName:
                    {
                        return false;
                    }

                case NumericValueWidthName:
                    {
                        // Reported default width. It is serialized as pixels into the
                        // --ni-numeric-value-width style.
                        return double.NaN;
                    }

                case ValueTypeName:
                    {
                        // Int32 is the default representation and appears in _validValueTypes, so
                        // GetControlProxyKind resolves it to RingSelectorInt32.
                        return NITypes.Int32;
                    }

                case ValueFormatterName:
                    {
                        return ValueFormatterConverter.LVFormatterPrefix + ValueFormatterConverter.DefaultLVFormatterSuffix;
                    }

                // The default is a boxed int whatever ValueType is.
                case ValueName:
                    // LVSelectors are non-nullable, valued at 0, so return 0 as default.
                    return 0;

                default:
                    {
                        return base.DefaultValue(identifier);
                    }
            }
        }

        /// <summary>
        /// Determines what part of the specified replaced control type should be transferred to the model.
        /// </summary>
        /// <param name="replaced">The type of control that has been replaced.</param>
        /// <param name="replacement">The type of control to be used as replacement.</param>
        /// <returns>True if the control types are compatible and it's OK to transfer, false otherwise.</returns>
        public override bool ShouldTransferComponents(UIModel replaced, UIModel replacement)
        {
            // Transfer is allowed only when neither control depends on a type definition and the
            // replaced control is an enum selector. Every other case returns false.
            if (!replaced.HasTypeDefinitionDependency() && !replacement.HasTypeDefinitionDependency())
            {
                // Since the ring uses the enumSelector's data, we need to allow transfer of data.
                if (replaced is EnumSelectorModel)
                {
                    return true;
                }
            }

            return false;
        }

        /// <inheritdoc/>
        public override XamlGenerationHelper XamlGenerationHelper => new RingXamlHelper(this);

        /// <inheritdoc/>
        public override IList<string> EntangledProperties
        {
            get
            {
                base.EntangledProperties.AddRange(_entangledProperties);
                return base.EntangledProperties;
            }
        }

        /// <inheritdoc />
        public override IList<NIType> GetValidValueTypes()
        {
            return _validValueTypes;
        }

        /// <inheritdoc/>
        protected override PropertyTypeModerator CreateModeratorCore()
        {
            return new RingSelectorPropertyTypeModerator(this);
        }

        /// <inheritdoc/>
        public NIType RepresentationType
        {
            get
            {
                return ValueType;
            }

            // ValueType is set first and the data item type is then updated with the same value,
            // so both follow the new representation. A kind outside the ten numeric kinds makes
            // ControlProxyKind and XAML generation throw.
            set
            {
                ValueType = value;
                UpdateDataItemType(value);
            }
        }

        /// <inheritdoc/>
        public ISelectorInfoModel CreateInfoModel()
        {
            // Each call creates a fresh info model from ElementCreateInfo.ForNew.
            return RingSelectorInfoModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc/>
        public NIType ModelType => ValueType;

        #region Unsupported ValueFormatter and NumericValueFormatter features

        /// <summary>
        /// Gets or sets whether or not to show the radix.
        /// </summary>
        /// <remarks>
        /// This is needed for the Value Format Dialog, but accepts no other features.
        /// </remarks>
        public SMVisibility RadixVisibility
        {
            get
            {
                // Reads always return Collapsed, which matches CanShowRadix being false.
                return SMVisibility.Collapsed;
            }

            // Writes are discarded, so the format dialog can bind here without changing the ring.
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the value of the radix.
        /// </summary>
        /// <remarks>
        /// This is needed for the Value Format Dialog, but accepts no other features.
        /// </remarks>
        public RadixBase Radix
        {
            get
            {
                // Reads always return Decimal, and the setter ignores writes.
                return RadixBase.Decimal;
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the value of the unit annotation.
        /// </summary>
        /// <remarks>
        /// This is needed for the Value Format Dialog, but accepts no other features.
        /// </remarks>
        public string UnitAnnotation
        {
            get
            {
                // Reads always return an empty annotation, matching CanShowUnitAnnotation being
                // false. The setter ignores writes.
                return string.Empty;
            }

            set
            {
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets the LabVIEW compliant value format string for this control.
        /// </summary>
        public string ValueFormatter
        {
            get
            {
                return (string)ImmediateValueOrDefault<object>(ValueFormatterSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(ValueFormatterSymbol, value);
            }
        }

        /// <summary>
        /// Gets the <see cref="NumericValueFormatterModel"/> object representation of the LabVIEW value format string.
        /// </summary>
        public NumericValueFormatterModel NumericValueFormatter
        {
            get
            {
                NumericValueFormatterModel formatModel;
                // A formatter string that fails to parse falls back to GetDefaultValueFormatter
                // instead of surfacing a parse error.
                if (!NumericValueFormatterParser.TryParse(ValueFormatter, out formatModel))
                {
                    formatModel = this.GetDefaultValueFormatter();
                }

                return formatModel;
            }
        }

        /// <inheritdoc/>
        public bool CanShowRadix => false;

        /// <inheritdoc/>
        public bool CanShowUnitAnnotation => false;

        /// <summary>
        /// Gets or sets the minimum value to be shown in the LabVIEW Ring control.
        /// </summary>
        public object Minimum
        {
            get
            {
                // The value is returned boxed. GetPropertyType reports its type as the runtime
                // type of ValueType.
                return ImmediateValueOrDefault<object>(MinimumSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(MinimumSymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets the maximum value to be shown in the LabVIEW Ring control.
        /// </summary>
        public object Maximum
        {
            get
            {
                return ImmediateValueOrDefault<object>(MaximumSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(MaximumSymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets a Boolean value that indicates whether values between the specified minimum and
        /// maximum are allowed.
        /// </summary>
        public bool AllowNonSequentialValues
        {
            get
            {
                return ImmediateValueOrDefault<bool>(AllowNonSequentialValuesSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(AllowNonSequentialValuesSymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets the width of the numeric indicator portion of the ring.
        /// </summary>
        public double NumericValueWidth
        {
            get
            {
                return ImmediateValueOrDefault<double>(NumericValueWidthSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(NumericValueWidthSymbol, value);
            }
        }

        /// <inheritdoc />
        public virtual bool HasFixedValuesAndNames => false;

        /// <summary>
        /// Runs once, before the type is first used. Each attachment on the inherited
        /// ValueTypeSymbol names RingSelectorModel as its owner type.
        /// </summary>
        static RingSelectorModel()
        {
            // LVSelectorModel has a protectedsymbol for its value type. We change its metadata service provider to ours.
            ValueTypeSymbol.AttachService(new RingSelectorModelTypeProvider(), typeof(RingSelectorModel));

            // Publishes the value type as the "ni-type" HTML attribute and the "niType" JSON
            // property, so the page receives the numeric representation.
            ValueTypeSymbol.AttachService(new HtmlPropertyGenerator("ni-type", HtmlPropertySerializers.DataTypeSerializer), typeof(RingSelectorModel));
            ValueTypeSymbol.AttachService(new JsonPropertyGenerator("niType", JsonPropertySerializers.DataTypeSerializer), typeof(RingSelectorModel));

            // Rings should default to a minimum size, or they're auto-hidden on render and can't be brought back.
            VisualModel.MinWidthSymbol.OverrideHtmlDefaultValue<RingSelectorModel>(50f);
            VisualModel.MinHeightSymbol.OverrideHtmlDefaultValue<RingSelectorModel>(16f);
        }

        /// <summary>
        /// Returns control proxy kind name for the specified type.
        /// </summary>
        /// <param name="dataType">The data type.</param>
        /// <returns>Control proxy kind name.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "These cases cannot easily be condensed due to control naming inconsistencies.")]
        private static string GetControlProxyKind(NIType dataType)
        {
            // Maps each of the ten numeric kinds to a per-type proxy name. Any other kind throws
            // ArgumentException, so ControlProxyKind throws when ValueType is not one of them.
            switch (dataType.GetKind())
            {
                case NITypeKind.Int8:
                    return "NationalInstruments.Controls.RingSelectorInt8";
                case NITypeKind.UInt8:
                    return "NationalInstruments.Controls.RingSelectorUInt8";
                case NITypeKind.Int16:
                    return "NationalInstruments.Controls.RingSelectorInt16";
                case NITypeKind.UInt16:
                    return "NationalInstruments.Controls.RingSelectorUInt16";
                case NITypeKind.Int32:
                    return "NationalInstruments.Controls.RingSelectorInt32";
                case NITypeKind.UInt32:
                    return "NationalInstruments.Controls.RingSelectorUInt32";
                case NITypeKind.Int64:
                    return "NationalInstruments.Controls.RingSelectorInt64";
                case NITypeKind.UInt64:
                    return "NationalInstruments.Controls.RingSelectorUInt64";
                case NITypeKind.Single:
                    return "NationalInstruments.Controls.RingSelectorSingle";
                case NITypeKind.Double:
                    return "NationalInstruments.Controls.RingSelectorDouble";
                default: // unsupported type, throw
                    throw new ArgumentException("Type must be a numeric type.");
            }
        }

        /// <summary>
        /// Covers the same ten kinds as GetControlProxyKind. A kind added to one switch must also
        /// go into the other and into _validValueTypes, or generation throws for a type the
        /// moderator accepts.
        /// </summary>
        private static Type GetControlType(NIType type)
        {
            switch (type.GetKind())
            {
                case NITypeKind.UInt8: return typeof(RingSelectorUInt8);
                case NITypeKind.Int8: return typeof(RingSelectorInt8);
                case NITypeKind.Int16: return typeof(RingSelectorInt16);
                case NITypeKind.UInt16: return typeof(RingSelectorUInt16);
                case NITypeKind.Int32: return typeof(RingSelectorInt32);
                case NITypeKind.UInt32: return typeof(RingSelectorUInt32);
                case NITypeKind.Int64: return typeof(RingSelectorInt64);
                case NITypeKind.UInt64: return typeof(RingSelectorUInt64);
                case NITypeKind.Single: return typeof(RingSelectorSingle);
                case NITypeKind.Double: return typeof(RingSelectorDouble);

                default:
                    throw new System.ArgumentException("Type must be a numeric type.");
            }
        }

        /// <summary>
        /// Provides helper methods for serializing and deserializing RingSelectorModel model.
        /// </summary>
        protected class RingXamlHelper : LVSelectorXamlHelper
        {
            private readonly RingSelectorModel _ringModel;

            /// <summary>
            /// Initializes a new instance of the <see cref="RingXamlHelper"/> class.
            /// Associates the xaml helper with a specific source model.
            /// </summary>
            /// <param name="model">The source model to help produce xaml for.</param>
            public RingXamlHelper(RingSelectorModel model)
            {
                _ringModel = model;
            }

            /// <inheritdoc />
            public override Type ControlType => GetControlType(_ringModel.ValueType);

            /// <inheritdoc />
            public override bool HasSkins => false;

            /// <summary>
            /// Determines the Xaml name of the specified source model property.
            /// </summary>
            /// <param name="model">The source model containing the property.</param>
            /// <param name="propertyName">The property to get the name for.</param>
            /// <returns>
            /// The localname and namespace of the attribute or element to produce, in the correct format for a QualifiedName.
            /// </returns>
            [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Attribute count is high because source model has a lot of properties.", Scope="type", Target="RingSelectorModel+RingXamlHelper")]
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    case MinimumName:
                    case MaximumName:
                    case ValueFormatterName:
                    case NumericValueWidthName:
                        // These four use their default attribute names. VisitProperty writes
                        // ValueFormatter and NumericValueWidth itself.
                        return DefaultAttributeName(propertyName);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            /// <summary>
            /// Generates xaml code for a part of the source model, doing clever things to handle any special things about the source model.
            /// </summary>
            /// <param name="model">The source model for the xaml being generated.</param>
            /// <param name="propertySymbol">The property being scanned at this moment, the context of the visitation.</param>
            /// <param name="propertyValue">The value that the property should be serialized as.</param>
            /// <param name="uiElement">The element being scanned that contains the property and will be serialized.</param>
            /// <param name="context">Additional context for the scanning process, provides access to helper classes.</param>
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                switch (propertySymbol.Name)
                {
                    case "ValueType":
                        {
                            // ValueType needs to labeled with the namespace of the LvSelectorGenerationName in order for the runtime
                            // to associate the LvSelectors VM with the DataTemplate
                            TypelessXamlElement dataTemplateStyle = RingSelectorViewModel.GetDataTemplateXaml(ControlType, _ringModel.ValueType);

                            // The template is built for the current ControlType and ValueType. It
                            // is stored as the LVSelector.NumericValueTemplate property element in
                            // the element's own namespace.
                            uiElement.ElementPropertyValues.Add(new NameWithNamespace("LVSelector.NumericValueTemplate", uiElement.ParsedType.Namespace), dataTemplateStyle);

                            // ItemsAndValues descriptors are produced only when the context has a
                            // type serializer. Without one, only the data template is added.
                            if (context.TypeSerializer != null)
                            {
                                IDescribePropertyType propertyTypeDescriber = model.GetPropertyTypeDescriber();
                                // The ItemsAndValues type comes from the model's property-type
                                // describer, unlike Items, which is always a one-dimensional
                                // string array.
                                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(uiElement, context, propertyTypeDescriber.GetNITypeOfProperty(string.Empty, "ItemsAndValues"), typeof(RuntimeAttachedProperties), "ItemsAndValues", "ItemsAndValuesProxyTypeDescriptor");
                            }

                            break;
                        }

                    case ValueFormatterName:
                        {
                            // The attribute holds the view formatter from
                            // GetViewNumericValueFormatter, not the raw ValueFormatter string, and
                            // is written with no namespace.
                            string localizedFormatterString = _ringModel.GetViewNumericValueFormatter();
                            uiElement.AttributePropertyValues.Add(new NameWithNamespace(ValueFormatterName, string.Empty), localizedFormatterString);
                            break;
                        }

                    case NumericValueWidthName:
                        {
                            // Written as an unqualified attribute holding the model's current
                            // width.
                            uiElement.AttributePropertyValues.Add(new NameWithNamespace(NumericValueWidthName, string.Empty), _ringModel.NumericValueWidth);
                            break;
                        }

                    default:
                        base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                        break;
                }
            }

            /// <inheritdoc />
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // Base data is generated first. The Items descriptor then uses the fixed
                // StringArray1D type, the same type RingSelectorProxyTypeResolver returns for
                // "RingSelectorProxy_Items".
                base.GenerateAdditionalData(model, uiElement, context);
                // Add a new TD for the Items list
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(uiElement, context, NITypes.StringArray1D, typeof(RuntimeAttachedProperties), "Items", "ItemsProxyTypeDescriptor");
            }
        }

        /// <summary>
        /// Model moderator for LVSelectorModel.
        /// </summary>
        protected class RingSelectorPropertyTypeModerator : LVSelectorPropertyTypeModerator
        {
            private readonly IList<NIType> _validValueTypes;

            /// <summary>
            /// Initializes a new instance of <see cref="RingSelectorPropertyTypeModerator"/>.
            /// </summary>
            /// <param name="model">The RingSelectorModel to operate upon.</param>
            public RingSelectorPropertyTypeModerator(LVSelectorModel model)
                : base(model)
            {
                // Keeps the list returned by GetValidValueTypes at construction time.
                _validValueTypes = model.GetValidValueTypes();
            }

            /// <summary>
            /// Determines if the model is valid for certain PropertyBindingBehavior.
            /// This is called by <see cref="PropertyTypeModerator.IsCompatibleBehavior(string, CommonModel.PropertyBindingBehavior)"/>.
            /// </summary>
            /// <param name="propertyName">The property name that is being changed (could be empty string).</param>
            /// <param name="newBehavior">Proposed PropertyBindingBehavior.</param>
            /// <returns>PropertyTypeCompatibilityResult structure. The 0 value (PropertyTypeCompatibility.Compatible) means it's safe.</returns>
            protected override CommonModel.PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(string propertyName, CommonModel.PropertyBindingBehavior newBehavior)
            {
                // Only the Value property can be rebound. Any other name, including an empty
                // string, is reported Incompatible.
                if (propertyName == "Value")
                {
                    // Enumerations return EnumRequiresUpdate before the numeric check, so they are
                    // reported separately instead of as plainly Incompatible.
                    if (newBehavior.DataType.IsEnumeration())
                    {
                        return new CommonModel.PropertyTypeCompatibilityResult(CommonModel.PropertyTypeCompatibility.EnumRequiresUpdate);
                    }

                    // Compatible needs all three conditions: the type is numeric, it is not an
                    // array, and it is an exact member of the valid list. For example, Double
                    // passes but an array of Double is Incompatible.
                    var model = newBehavior.DataType.IsNumeric() && !newBehavior.DataType.IsArray() && _validValueTypes.Contains(newBehavior.DataType) ?
                        CommonModel.PropertyTypeCompatibility.Compatible :
                        CommonModel.PropertyTypeCompatibility.Incompatible;

                    return new CommonModel.PropertyTypeCompatibilityResult(model);
                }
                else
                {
                    return new CommonModel.PropertyTypeCompatibilityResult(CommonModel.PropertyTypeCompatibility.Incompatible);
                }
            }

            /// <inheritdoc />
            protected override string GetControlProxyKindBasedOnDataType(NIType type)
            {
                // Uses the same mapping as the model's ControlProxyKind, so it throws for kinds
                // outside the ten numeric ones.
                return GetControlProxyKind(type);
            }
        }

        #region Type Providers
        private sealed class RingSelectorModelTypeProvider : IControlModelTypeProvider
        {
            /// <inheritdoc />
            public NIType GetControlType(UIModel controlModel)
            {
                // The cast throws InvalidCastException for a model that is not a
                // RingSelectorModel.
                return ((RingSelectorModel)controlModel).ValueType;
            }
        }
        #endregion

        #region PreAppearance

        /// <summary>
        /// Provides helper methods for serializing and deserializing RingSelectorModel model to and from HTML.
        /// </summary>
        protected class RingSelectorHtmlGenerator : LVSelectorHtmlGenerator
        {
            /// <summary>
            /// Gets the JSON model kind property name.
            /// </summary>
            public override string JsonModelKind => "niRingSelector";

            /// <inheritdoc />
            public override string HtmlElementName => "ni-ring-selector";

            /// <inheritdoc />
            public override string HtmlReadOnlyName => "read-only";

            /// <summary>
            /// Optionally overridden to generate any additional information on the native proxy element needed by html in the model.
            /// </summary>
            /// <param name="model">The model with additional information.</param>
            /// <param name="proxyElement">The proxy element to fill.</param>
            /// <param name="context">The proxy gen context.</param>
            public override void GenerateAdditionalNativeProxyData(VisualModel model, TypelessXamlElement proxyElement, XamlGenerationContext context)
            {
                base.GenerateAdditionalNativeProxyData(model, proxyElement, context);
                // The cast throws for any model that is not a RingSelectorModel. This generator is
                // handed out only by RingSelectorModel's HtmlGenerator property.
                var modelAsRingSelectorModel = (RingSelectorModel)model;
                IDescribePropertyType propertyTypeDescriber = modelAsRingSelectorModel.GetPropertyTypeDescriber();
                // These are the same two descriptors that XAML generation produces: ItemsAndValues
                // from the describer, and Items fixed to StringArray1D.
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(proxyElement, context, propertyTypeDescriber.GetNITypeOfProperty(string.Empty, "ItemsAndValues"), typeof(RuntimeAttachedProperties), "ItemsAndValues", "ItemsAndValuesProxyTypeDescriptor");
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(proxyElement, context, NITypes.StringArray1D, typeof(RuntimeAttachedProperties), "Items", "ItemsProxyTypeDescriptor");
            }
        }

        /// <summary>
        /// Returns the HtmlGenerator for this source model.
        /// </summary>
        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new RingSelectorHtmlGenerator();

        #endregion
    }

    /// <summary>
    /// The custom proxy type resolver for RingSelectorProxy_Items, which resolves to a one-dimensional string array.
    /// </summary>
    [ExportDiagramTypeIdResolver("RingSelectorProxy_Items")]
    public class RingSelectorProxyTypeResolver : ControlProxyPropertyTypeResolver
    {
        /// <summary>
        /// Resolve the type based on the specified string.
        /// </summary>
        /// <param name="typeId">The string used to determine the resolved type.</param>
        /// <returns>The resolved NIType.</returns>
        public override NIType ResolveType(string typeId)
        {
            // Only the exact id "RingSelectorProxy_Items" resolves here. Every other id falls
            // through to the base resolver.
            if (typeId == "RingSelectorProxy_Items")
            {
                return NITypes.StringArray1D;
            }
            return base.ResolveType(typeId);
        }
    }
}
