using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.CommonModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// A SourceModel base class for an enum ring/selector.
    /// </summary>
    public abstract class EnumSelectorModelBase : LVSelectorModel, IEnumSelectorModel
    {
        /// <summary>
        /// Dynamic property symbol for <see cref="EnumType" />
        /// </summary>
        public static readonly PropertySymbol EnumTypeSymbol = UIModel.ExposeNonPersistedPropertySymbol<EnumSelectorModelBase>(EnumTypeName, NITypes.UInt16.DefineEnumeration().CreateType())
            .WithService(new EnumSelectorModelTypeProvider(), typeof(EnumSelectorModelBase))
            .WithService<EnumSelectorModelBase>(new HtmlPropertyGenerator("ni-type", HtmlPropertySerializers.DataTypeSerializer))
            .WithService<EnumSelectorModelBase>(new JsonPropertyGenerator("niType", JsonPropertySerializers.DataTypeSerializer));

        /// <summary>
        /// Constant corresponding to the <see cref="EnumTypeSymbol"/>.
        /// </summary>
        public const string EnumTypeName = "EnumType";

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumSelectorModelBase"/> class.
        /// </summary>
        protected EnumSelectorModelBase()
        {
        }

        /// <summary>
        /// The static constructor attaches the type provider to the inherited ValueTypeSymbol,
        /// keyed to this class, so value-type queries on an enum selector are answered from
        /// EnumType.
        /// </summary>
        static EnumSelectorModelBase()
        {
            LVSelectorModel.ValueTypeSymbol.AttachService(new EnumSelectorModelTypeProvider(), typeof(EnumSelectorModelBase));
        }

        /// <summary>
        /// Initializes the element and registers a post-parse fixup that regenerates the enum type.
        /// </summary>
        /// <param name="info">The element creation information.</param>
        protected override void Initialize(IElementCreateInfo info)
        {
            base.Initialize(info);
            if (info.ForParse)
            {
                // EnumTypeSymbol is exposed as non-persisted, so EnumType is missing after a
                // parse. It is rebuilt from the parsed model once parsing completes.
                info.FixupRegistrar.RegisterPostParseFixup(this, FixupEnumType);
            }
        }

        private static void FixupEnumType(Element element, IElementServices services)
        {
            // The fixup receives a plain Element. Any element that is not an enum selector is
            // ignored.
            var model = element as EnumSelectorModelBase;
            if (model != null)
            {
                model.EnumType = SelectorHelpers.RegenerateEnumType(model);
            }
        }

        /// <summary>
        /// Gets part information for the design view.
        /// </summary>
        /// <value>The design view part information.</value>
        public override IEnumerable<PartInformation> ControlDesignParts
        {
            get
            {
                // A new array is built on each get. Only the content placeholder part is marked as
                // embedded and content-dependent.
                return new[] {
                        new PartInformation(CommonRenderProperties.BackgroundImageProperty, LocalizedStrings.CommonRenderProperties_BackgroundImageName),
                        new PartInformation(NumericRenderProperties.IncrementBackgroundImageProperty, LocalizedStrings.NumericRenderProperties_IncrementBackgroundImageName),
                        new PartInformation(NumericRenderProperties.DecrementBackgroundImageProperty, LocalizedStrings.NumericRenderProperties_DecrementBackgroundImageName),
                        new PartInformation(LVSelectorRenderProperties.DropDownPopupBackgroundImageProperty, LocalizedStrings.LVSelectorRenderProperties_DropDownPopupBackgroundImageName),
                        new PartInformation(CommonRenderProperties.ContentPlaceholderImageProperty, LocalizedStrings.CommonRenderProperties_ContentPlaceholderImageName, PartBehaviors.Embedded | PartBehaviors.ContentDependent) };
            }
        }

        #region Control Specific SourceModel Properties

        /// <summary>
        /// The enum NIType for the enum
        /// </summary>
        public NIType EnumType
        {
            get
            {
                return ImmediateValueOrDefault<NIType>(EnumTypeSymbol);
            }

            set
            {
                // Read the old type before overwriting it so that OnTypeChanged receives both the
                // previous and the new enumeration.
                var lastType = EnumType;
                SetOrReplaceImmediateValue(EnumTypeSymbol, value);
                OnTypeChanged(lastType, value);
            }
        }

        /// <summary>
        /// Executes during QueryService (to provide services for which we're a provider)
        /// </summary>
        /// <typeparam name="T">The service type.</typeparam>
        public override QueryResult<T> QueryService<T>()
        {
            if (typeof(T) == typeof(IControlModelTypeProvider))
            {
                // A new provider is returned per query. It reads EnumType from whichever model it
                // is handed.
                return new QueryResult<T>(new EnumSelectorModelTypeProvider() as T);
            }

            if (typeof(T) == typeof(IDescribePropertyTypeProvider))
            {
                // Bound property types are described against the Value property, using the data
                // type passed in by the caller.
                return new QueryResult<T>(new PropertyTypeDescriberProvider((UIModel)this, (dataType) => new BoundPropertyTypeDescriber(ValueName, dataType)) as T);
            }

            return base.QueryService<T>();
        }

        /// <summary>
        /// Gets the default value for the specified symbol.
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        public override object DefaultValue(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case ValueName:
                    // These defaults agree with each other: value 0 as ushort, a UInt16 value
                    // type, and an enumeration over UInt16 with no members.
                    return (ushort)0;
                case ValueTypeName:
                    return NITypes.UInt16;
                case EnumTypeName:
                    return NITypes.UInt16.DefineEnumeration().CreateType();
                default:
                    return base.DefaultValue(identifier);
            }
        }

        /// <summary>
        /// Gets the valid data types the <see cref="EnumSelectorModel"/> can handle.
        /// </summary>
        /// <returns>The list of valid enum types.</returns>
        public override IList<NIType> GetValidValueTypes()
        {
            return SelectorHelpers.ValidEnumTypes;
        }

        private void AddNewInfosFromType(NIType newEnumType)
        {
            // This is a no-op when only modifiers differ. It compares against the current
            // EnumType, so it must run before EnumType is assigned.
            if (newEnumType.EqualsWithoutModifiers(EnumType))
            {
                return;
            }

            // 1. Add or remove SelectorInfos as necessary
            int oldEnumSize = EnumType.GetMembers().Count;
            int newEnumSize = newEnumType.GetMembers().Count;
            // Example: going from 3 members to 5 members appends 2 new info models at the end.
            if (oldEnumSize < newEnumSize)
            {
                int itemsToAdd = (newEnumSize - oldEnumSize);
                for (int i = 0; i < itemsToAdd; i++)
                {
                    AddSelectorInfo(CreateInfoModel());
                }
            }
            else if (oldEnumSize > newEnumSize)
            {
                // The highest value the new enumeration keeps is passed on. For example, shrinking
                // from 5 members to 2 passes 1.
                ulong largestValue = System.Convert.ToUInt64(newEnumSize - 1, CultureInfo.InvariantCulture);
                SelectorHelpers.RemoveExtraInfoItems(SelectorInfos, this, largestValue);
            }

            // 2. Update all the SelectorInfos with according to the properties of the enum type
            NIType newUnderlyingType = newEnumType.GetDataType();
            Type newUnderlyingRuntimeType = PFTypes.NITypeToRuntimeType(newUnderlyingType);
            // Members and info models are paired in order, which relies on step 1 having matched
            // their counts.
            foreach (var enumVal in EnumerableHelper.Zip<NIType, ISelectorInfoModel>(newEnumType.GetMembers(), SelectorInfos))
            {
                ISelectorInfoModel selectorInfoModel = enumVal.Value;
                selectorInfoModel.ValueType = newUnderlyingType;
                // The member value is read as UInt32 and then converted to the underlying runtime
                // type. For example, member value 3 with a UInt8 underlying type is stored as the
                // byte 3.
                selectorInfoModel.Value = System.Convert.ChangeType(enumVal.Key.GetEnumerationValue<UInt32>(), newUnderlyingRuntimeType, CultureInfo.InvariantCulture);
                selectorInfoModel.DisplayValue = enumVal.Key.GetName();
                // This runs after the member name has been assigned, so a derived override
                // replaces that name rather than being overwritten by it.
                HandleDisplayValueOverride(selectorInfoModel);
            }
        }

        /// <summary>
        /// Allows for derived types to override the display value of the selector info models
        /// </summary>
        /// <param name="infoModel">The info model to handle the setting of the display value for.</param>
        protected virtual void HandleDisplayValueOverride(ISelectorInfoModel infoModel)
        {
            // the default value is the enum's member name
        }

        #endregion

        /// <summary>
        /// Creates a <see cref="PropertyTypeModerator" />.
        /// </summary>
        /// <returns>A new <see cref="PropertyTypeModerator"/>.</returns>
        protected override PropertyTypeModerator CreateModeratorCore()
        {
            // The moderator captures EnumType at this moment, as described in its constructor.
            return new EnumSelectorPropertyTypeModerator(this);
        }

        /// <summary>
        /// Creates a <see cref="ISelectorInfoModel"/>.
        /// </summary>
        /// <returns>A new <see cref="ISelectorInfoModel"/>.</returns>
        public ISelectorInfoModel CreateInfoModel()
        {
            return EnumSelectorInfoModel.Create(ElementCreateInfo.ForNew);
        }

        /// <summary>
        /// Updates the <see cref="EnumSelectorModel" />'s data item type.
        /// </summary>
        /// <param name="type">The type.</param>
        public override void UpdateDataItemType(NIType type)
        {
            // The current enumeration is converted to the requested type, and the result is
            // applied as the new EnumType.
            var oldType = SelectorHelpers.ConvertEnumType(this, EnumType, type);
            UpdateDataType(this, oldType);
        }

        /// <summary>
        /// Updates the data type on the <see cref="ISelectorModel"/> representing a type change from the <see cref="ISelectorModel.EnumType"/> to the <paramref name="newEnumType"/>
        /// </summary>
        public void UpdateDataType(ISelectorModel selectorModel, NIType newEnumType)
        {
            // Capture the old type before assignment so the binding update can map from the old
            // enumeration to the new one. The setter raises OnTypeChanged itself.
            var oldEnumType = EnumType;
            EnumType = newEnumType;
            this.ToBindable().UpdateEnumSelectorType(ValueSymbol, oldEnumType, newEnumType);
        }

        /// <summary>
        /// Sets control-owned datatypes.
        /// </summary>
        /// <param name="dataType">The data type.</param>
        /// <param name="symbol">The symbol to set.</param>
        public override void SetOwnedDataType(NIType dataType, PropertySymbol symbol)
        {
            // EnumType is owned by this class and is handled here. All other owned types go to the
            // base class.
            if (symbol == EnumTypeSymbol)
            {
                EnumType = dataType;
            }
            else
            {
                base.SetOwnedDataType(dataType, symbol);
            }
        }

        /// <summary>
        /// Gets control-owned data types.
        /// </summary>
        public override NIType GetOwnedDataType(PropertySymbol symbol)
        {
            return symbol == EnumTypeSymbol ? EnumType : base.GetOwnedDataType(symbol);
        }

        /// <summary>
        /// Gets or sets the representation type.
        /// </summary>
        /// <remarks>
        /// This is the same as calling <see cref="IInfoModelWithTypeInfo.UpdateDataItemType"/> on the info model
        /// and the <see cref="ISelectorModel"/> </remarks>
        public NIType RepresentationType
        {
            get => EnumType;
            set
            {
                // Info models must be resized and refilled while EnumType still holds the old
                // type, because AddNewInfosFromType compares against it and measures its size.
                AddNewInfosFromType(value);
                // The value type becomes the enumeration's underlying type, for example UInt16 for
                // an enum over UInt16.
                ValueType = value.GetDataType();

                // lastType is read before assignment so the binding and change handlers see the
                // transition from old to new.
                var lastType = EnumType;
                EnumType = value;
                this.ToBindable().UpdateEnumSelectorType(ValueSymbol, lastType, value);
                OnTypeChanged(lastType, value);
            }
        }

        /// <summary>
        /// Provides custom property type behavior for enum selector.
        /// </summary>
        protected class EnumSelectorPropertyTypeModerator : LVSelectorPropertyTypeModerator
        {
            private NIType _enumType;

            /// <summary>
            /// Initializes a new instance of the <see cref="EnumSelectorPropertyTypeModerator"/> class.
            /// </summary>
            /// <param name="model">The associated <see cref="EnumSelectorModel"/>.</param>
            public EnumSelectorPropertyTypeModerator(EnumSelectorModelBase model)
                : base(model)
            {
                // The enum type is a snapshot taken at construction. Later changes to the model's
                // EnumType are not seen by this moderator.
                _enumType = model.EnumType;
            }

            /// <summary>
            /// When overridden in a derived class, provides compatibility processing logic to execute when the <see cref="EnumSelectorModel"/> is asked if it is compatible with a new behavior.
            /// </summary>
            /// <param name="propertyName">The name of the property used to query for compatibility.</param>
            /// <param name="newBehavior">The behavior to query for compatibility.</param>
            /// <returns>
            /// 	<see cref="PropertyTypeCompatibilityResult.Compatible"/> if the <paramref name="newBehavior"/> is deemed compatible with this part; otherwise <see cref="PropertyTypeCompatibilityResult.Incompatible"/>.
            /// </returns>
            protected override PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(string propertyName, PropertyBindingBehavior newBehavior)
            {
                // Only the default property is judged here. Any other property gets Unknown,
                // leaving the decision elsewhere.
                if (propertyName != DefaultProperty)
                {
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Unknown);
                }

                // The default property can bind only to enumeration types, whatever their
                // underlying integer type.
                if (!newBehavior.DataType.IsEnumeration())
                {
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Incompatible);
                }

                return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Compatible);
            }

            /// <summary>
            /// When overridden in a derived class, provides preferred behavior processing logic to execute when a preferred behavior is requested.
            /// </summary>
            /// <param name="propertyName">The name of the property to use in the check for a preferred behavior.</param>
            /// <returns>A behavior for the enum type of the default property, or <c>null</c> if there is none.</returns>
            protected override PropertyBindingBehavior GetPreferredBehaviorCore(string propertyName)
            {
                // A behavior is offered only for the default property, and only once the snapshot
                // type is known. Otherwise null is returned.
                return (propertyName == DefaultProperty && !_enumType.IsUnknown()) ? new PropertyBindingBehavior(_enumType, false) : null;
            }
        }

        #region IEnumSelectorModel Implementation

        private sealed class EnumSelectorModelTypeProvider : IControlModelTypeProvider
        {
            public NIType GetControlType(UIModel controlModel)
            {
                // The cast throws InvalidCastException if the model is not an
                // EnumSelectorModelBase.
                return ((EnumSelectorModelBase)controlModel).EnumType;
            }
        }
        #endregion // IEnumSelectorModel Implementation
    }
}
