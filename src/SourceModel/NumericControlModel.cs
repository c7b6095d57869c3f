using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Globalization;

using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using System.Json;
using NationalInstruments.SourceModel.Persistence;

using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.CommonModel;
using NationalInstruments.DataValues;
using NationalInstruments.DataInfrastructure.Descriptors;

using IDataTypeReferenceOwner = NationalInstruments.SourceModel.IDataTypeReferenceOwner;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Defines a common model for numeric controls.
    /// </summary>
    public abstract class NumericControlModel : PanelControlModel, IAdaptToType, IProvidePropertyBindingBehavior, IDataTypeReferenceOwner, IConfigurationPaneControl, IQueryValueProperty
    {
        /// <summary>
        /// string property to access
        /// </summary>
        public const string IntervalName = "Interval";

        /// <summary>
        /// string property to access
        /// </summary>
        public const string MaximumName = "Maximum";

        /// <summary>
        /// string property to access
        /// </summary>
        public const string MinimumName = "Minimum";

        /// <summary>
        /// property to access
        /// </summary>
        public const string RadixBaseName = "RadixBase";

        /// <summary>
        /// string property to access
        /// </summary>
        public const string ValueName = "Value";

        /// <summary>
        /// string property to access
        /// </summary>
        public const string ValueTypeName = "ValueType";

        /// <summary>
        /// Defines the <see cref="Interval"/> property.
        /// </summary>
        public static readonly PropertySymbol IntervalSymbol = ExposePropertySymbol<NumericControlModel>(
            IntervalName,
            new GetDefaultValueCallback(GetIntervalDefaultValue),
            NumericValueSerializer.StaticSerializer);

        /// <summary>
        /// Defines the <see cref="Maximum"/> property.
        /// </summary>
        public static readonly PropertySymbol MaximumSymbol = ExposePropertySymbol<NumericControlModel>(
            MaximumName,
            new GetDefaultValueCallback(GetMaximumDefaultValue),
            NumericValueSerializer.StaticSerializer);

        /// <summary>
        /// Defines the <see cref="Minimum"/> property.
        /// </summary>
        public static readonly PropertySymbol MinimumSymbol = ExposePropertySymbol<NumericControlModel>(
            MinimumName,
            new GetDefaultValueCallback(GetMinimumDefaultValue),
            NumericValueSerializer.StaticSerializer);

        /// <summary>
        /// Defines the <see cref="Radix"/> property.
        /// </summary>
        public static readonly PropertySymbol RadixBaseSymbol = ExposePropertySymbol<NumericTextBoxModel>(
            RadixBaseName,
            INumericModelExtensions.DefaultRadixBase);

        /// <summary>
        /// Defines the <see cref="Value"/> property.
        /// </summary>
        public static readonly PropertySymbol ValueSymbol = ExposePropertySymbol<NumericControlModel>(
            ValueName,
            0d,
            NumericValueSerializer.StaticSerializer);

        /// <summary>
        /// Defines the <see cref="ValueType"/> property.
        /// </summary>
        public static readonly PropertySymbol ValueTypeSymbol = ExposePropertySymbol<NumericControlModel>(ValueTypeName, NITypes.Double)
            .WithService(new NumericControlModelTypeProvider(), typeof(NumericControlModel))
            .WithService<NumericControlModel>(new HtmlPropertyGenerator("ni-type", HtmlPropertySerializers.StringSerializer))
            .WithService<NumericControlModel>(new JsonPropertyGenerator("niType", JsonPropertySerializers.StringSerializer))
            .WithDifferenceNotSupportedMetadata("This value is displayed via the DataItem.DataType property");

        /// <summary>
        /// The zero must be boxed as the exact CLR type of the NIType. Boxed values of different
        /// types are never Equal, so a (double)0 would not match an int Value.
        /// </summary>
        internal static object GetDefaultValue(NIType valueType)
        {
            if (valueType.IsInt8())
            {
                return (sbyte)0;
            }

            if (valueType.IsInt16())
            {
                return (short)0;
            }

            if (valueType.IsInt32())
            {
                return 0;
            }

            if (valueType.IsInt64())
            {
                return (long)0;
            }

            if (valueType.IsUInt8())
            {
                return (byte)0;
            }

            if (valueType.IsUInt16())
            {
                return (ushort)0;
            }

            if (valueType.IsUInt32())
            {
                return (uint)0;
            }

            if (valueType.IsUInt64())
            {
                return (ulong)0;
            }

            if (valueType.IsDouble())
            {
                return (double)0;
            }

            if (valueType.IsSingle())
            {
                return (float)0;
            }

            if (valueType.IsComplexDouble())
            {
                return new ComplexDouble(0, 0);
            }

            if (valueType.IsComplexSingle())
            {
                return new ComplexSingle(0, 0);
            }

            //In case the NI Type is a non-primitive numeric type (all fixed point types)
            Type valueTypeAsRuntimeType = PFTypes.NITypeToRuntimeType(valueType);

            // IsSubclassOf excludes the type itself, hence the extra equality check.
            if (valueTypeAsRuntimeType.IsSubclassOf(typeof(Number)) || valueTypeAsRuntimeType == typeof(Number))
            {
                return Number.Zero;
            }
            if (valueTypeAsRuntimeType.IsSubclassOf(typeof(ComplexNumber)) || valueTypeAsRuntimeType == typeof(ComplexNumber))
            {
                return ComplexNumber.Zero;
            }

            // Any type not recognised above is treated as a double.
            return (double)0;
        }

        /// <summary>
        /// Overrides the behavior of the Query Service function with respect to providing a control model type
        /// processor capable of correctly determining the control type.
        /// </summary>
        /// <typeparam name="T">The type of query.</typeparam>
        /// <returns>A value indicating the results of the query.</returns>
        public override QueryResult<T> QueryService<T>()
        {
            if (typeof(T) == typeof(IControlModelTypeProvider))
            {
                return new QueryResult<T>((T)(object)new NumericControlModelTypeProvider());
            }

            if (typeof(T) == typeof(IDescribePropertyTypeProvider))
            {
                return new QueryResult<T>((T)(object)new PropertyTypeDescriberProvider(this, dataType => new BoundPropertyTypeDescriber(ValueName, dataType)));
            }

            return base.QueryService<T>();
        }

        #region Property Transfer

        /// <summary>
        /// Called when this _UIModel_ is dropped onto another _UIModel_ (e.g. an empty _CompositeUIModel_)
        /// Allows conditional transfer of symbols, since different controls in LabVIEW have different properties.
        /// </summary>
        public override bool ShouldTransferProperty(PropertySymbol symbol, PropertyExpression valueToTransfer, UIModel fromControl)
        {
            // Value and RadixBase transfer regardless of type. Limits and interval transfer only
            // when they hold neither fixed-point, complex fixed-point nor time values.
            return base.ShouldTransferProperty(symbol, valueToTransfer, fromControl) &&
                // Don't transfer the data type
                (symbol != ValueTypeSymbol) &&
                // Don't transfer limiting symbols if they're num/imaginary types because the starting type is always
                // DBL, and those values wouldn't make any sense.
                ((symbol != MaximumSymbol && symbol != MinimumSymbol && symbol != IntervalSymbol) ||
                 (!(valueToTransfer.ImmediateValue is Number) &&
                  !(valueToTransfer.ImmediateValue is ComplexNumber) &&
                  !(valueToTransfer.ImmediateValue is PrecisionDateTime) &&
                  !(valueToTransfer.ImmediateValue is PrecisionTimeSpan)));
        }
        #endregion

        #region Value Type

        /// <summary>
        /// Gets/Sets the <see cref="NITypes">NI Type</see> that defines the type of this control.
        /// </summary>
        /// <value>The control type tell us everything we need to know about our
        /// control - our native layout, our Value property type, and the translation
        /// to from our value property to our simple value property</value>
        public NIType ValueType
        {
            get
            {
                return ImmediateValueOrDefault<NIType>(ValueTypeSymbol);
            }
            set
            {
                // Entangled conversion and TypeChanged run only on an actual change. Assigning the
                // same type still reaches SetValueType below.
                if (!ValueType.Equals(value))
                {
                    NIType oldNIType = ValueType;
                    // The new type must be stored before the entangled update. The Minimum,
                    // Maximum and Interval default callbacks read model.ValueType. The range check
                    // and the fixed-point interval coercion read those defaults, so they must
                    // already be of the new type.
                    SetOrReplaceImmediateValue(ValueTypeSymbol, value);
                    // Update the data type of the value as well
                    this.ToBindable().UpdateDataTypeOfProperty(ValueSymbol, value);

                    //If we are the target of a containment event, only update the current value of the
                    //entangled properties on to the new type.  This will allow the entangled properties(max/min)
                    //to fall back to their defaults when changing types, which is a preferred UX.
                    var shouldUpdateValue = (!HasOwner || !(Owner is IClusterModel));

                    UpdateEntangledProperties(oldNIType, value, shouldUpdateValue);
                    OnTypeChanged(oldNIType, value);

                }
                // For composite models, sets the default of the sub properties
                SetValueType(value);
            }
        }

        /// <summary>
        /// Sets the control type to <paramref name="value"/>.
        /// </summary>
        /// <param name="value">The new control type.</param>
        /// <remarks>This should only be called someone knows
        /// what they are doing. The implementation might keep a
        /// backup of the old type for example.</remarks>
        public virtual void SetValueType(NIType value)
        {
            // do nothing
        }
        #endregion

        #region Common Properties between control and its skin properties

        /// <summary>
        /// Gets/Sets the minimum.
        /// </summary>
        public object Minimum
        {
            get
            {
                return ImmediateValueOrDefault<object>(MinimumSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(MinimumSymbol, value);
            }
        }

        static private object GetMinimumDefaultValue(object target)
        {
            NumericControlModel model = (NumericControlModel)target;
            return model.GetDefaultMinimum(model.ValueType);
        }

        /// <summary>
        /// Gets/Sets the maximum.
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

        static private object GetMaximumDefaultValue(object target)
        {
            NumericControlModel model = (NumericControlModel)target;
            return model.GetDefaultMaximum(model.ValueType);
        }

        /// <summary>
        /// Gets/Sets the value.
        /// </summary>
        public object Value
        {
            get
            {
                return ImmediateValueOrDefault<object>(ValueSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(ValueSymbol, value);
            }
        }

        /// <summary>
        /// Gets/Sets the interval.
        /// </summary>
        public virtual object Interval
        {
            get
            {
                return ImmediateValueOrDefault<object>(IntervalSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(IntervalSymbol, value);
            }
        }

        static private object GetIntervalDefaultValue(object target)
        {
            NumericControlModel model = (NumericControlModel)target;
            return model.GetDefaultInterval(model.ValueType);
        }

        /// <summary>
        /// Gets/Sets the radix property.
        /// </summary>
        public virtual RadixBase Radix
        {
            get
            {
                return ImmediateValueOrDefault<RadixBase>(RadixBaseSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(RadixBaseSymbol, value);
            }
        }

        /// <summary>
        /// Gets the property that indicates whether or not fixed point is supported.
        /// </summary>
        /// <value>True if fixed point is supported. False otherwise.</value>
        public bool SupportsFixedPoint
        {
            get
            {
                // Fixed point is offered only when the control is not on an HTML panel.
                return (!this.IsOnHtmlPanel());
            }
        }
        #endregion

        #region UIModel
        /// <summary>
        /// Returns appropriate default values, given an identifier.
        /// </summary>
        /// <remarks>
        /// The primary use for this is in the propertiespane, to show greyed
        /// out values for properties with a default value.
        /// </remarks>
        /// <param name="identifier">Get the default value associated with the Value property.</param>
        /// <returns>The default value associated with the given property name.</returns>
        /// @nitodoc
        /// @nitodooptions visibility=self
        public override object DefaultValue(PropertySymbol identifier)
        {
            // Only Value is handled here. Minimum, Maximum and Interval get their defaults from
            // the callbacks given to their PropertySymbols.
            if (identifier.Name == ValueName)
            {
                return GetDefaultValue(ValueType);
            }
            return base.DefaultValue(identifier);
        }
        #endregion

        #region Store
        /// <summary>
        /// Gets a data type
        /// based on the name of the property provided.
        /// </summary>
        /// <param name="identifier">Type of property to return</param>
        /// <returns>The expected display type for the specified property.</returns>
        /// @nitodoc
        /// @nitodooptions visibility=self
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case ValueTypeName:
                    return typeof(NIType);

                case MinimumName:
                case MaximumName:
                case IntervalName:
                case ValueName:
                    // Value, the limits and the interval all share the runtime type of ValueType,
                    // so all four are Number for any real fixed-point type.
                    return PFTypes.NITypeToRuntimeType(ValueType);

                case RadixBaseName:
                    return typeof(RadixBase);

                default:
                    return base.GetPropertyType(identifier);
            }
        }
        #endregion

        #region Default Min, Max and Interval Values

        /// <summary>
        /// Provides the way to get default minimum values
        /// of the sub properties.
        /// </summary>
        /// <param name="valueType">Type of the value</param>
        /// <returns>Default value return the minimum value of primitive
        /// data types like int, float based on the value passes</returns>
        protected virtual object GetDefaultMinimum(NIType valueType)
        {
            //Signed Integer Primitive Types
            if (valueType.IsInt8())
            {
                return (sbyte)0;
            }
            if (valueType.IsInt16())
            {
                return (short)0;
            }
            if (valueType.IsInt32())
            {
                return 0;
            }
            if (valueType.IsInt64())
            {
                return (long)0;
            }

            //Unsigned Integer Primitive Types
            if (valueType.IsUInt8())
            {
                return (byte)0;
            }
            if (valueType.IsUInt16())
            {
                return (ushort)0;
            }
            if (valueType.IsUInt32())
            {
                return (uint)0;
            }
            if (valueType.IsUInt64())
            {
                return (ulong)0;
            }

            //Floating Point Primitive Types
            if (valueType.IsDouble())
            {
                return (double)0;
            }
            if (valueType.IsSingle())
            {
                return (float)0;
            }

            //Complex Floating Point Primitive Types
            if (valueType.IsComplexDouble())
            {
                return new ComplexDouble(0, 0);
            }
            if (valueType.IsComplexSingle())
            {
                return new ComplexSingle(0, 0);
            }

            //Fixed Point Types
            if (valueType.IsAnyRealFixedPoint())
            {
                var valueToCoerce = Number.Zero;
                return Numbers.Coerce(valueToCoerce, valueType);
            }
            if (valueType.IsAnyComplexFixedPoint())
            {
                var valueToCoerce = ComplexNumber.Create(Number.Zero, Number.Zero);
                return ComplexNumbers.Coerce(valueToCoerce, valueType);
            }

            // Default
            return (double)0;
        }

        /// <summary>
        /// Provides the way to get default maximum values
        /// of the sub properties.
        /// </summary>
        /// <param name="valueType">Type of the value</param>
        /// <returns>Default value return the maximum value of primitive
        /// data types like int, float based on the value passes</returns>
        protected virtual object GetDefaultMaximum(NIType valueType)
        {
            //Signed Integer Primitive Types
            if (valueType.IsInt8())
            {
                return (sbyte)10;
            }
            if (valueType.IsInt16())
            {
                return (short)10;
            }
            if (valueType.IsInt32())
            {
                return 10;
            }
            if (valueType.IsInt64())
            {
                return (long)10;
            }

            //Unsigned Integer Primitive Types
            if (valueType.IsUInt8())
            {
                return (byte)10;
            }
            if (valueType.IsUInt16())
            {
                return (ushort)10;
            }
            if (valueType.IsUInt32())
            {
                return (uint)10;
            }
            if (valueType.IsUInt64())
            {
                return (ulong)10;
            }

            //Floating Point Primitive Types
            if (valueType.IsDouble())
            {
                return (double)10;
            }
            if (valueType.IsSingle())
            {
                return (float)10;
            }

            //Complex Floating Point Primitive Types
            if (valueType.IsComplexDouble())
            {
                return new ComplexDouble(10, 10);
            }
            if (valueType.IsComplexSingle())
            {
                return new ComplexSingle(10, 10);
            }

            //Fixed Point Types
            if (valueType.IsAnyRealFixedPoint())
            {
                var valueToCoerce = Number.Create(10.0);
                return Numbers.Coerce(valueToCoerce, valueType);
            }
            if (valueType.IsAnyComplexFixedPoint())
            {
                var valueToCoerce = Number.Create(10.0);
                return ComplexNumbers.Coerce(ComplexNumber.Create(valueToCoerce, valueToCoerce), valueType);
            }

            // Default
            return (double)10;
        }

        /// <summary>
        /// Provides the way to get default interval values
        /// of the sub properties.
        /// </summary>
        /// <param name="valueType">Type of the value</param>
        /// <returns>Default value return the interval value of primitive
        /// data types like int, float based on the value passes</returns>
        protected virtual object GetDefaultInterval(NIType valueType)
        {
            //Signed Integer Primitive Types
            if (valueType.IsInt8())
            {
                return (sbyte)1;
            }
            if (valueType.IsInt16())
            {
                return (short)1;
            }
            if (valueType.IsInt32())
            {
                return 1;
            }
            if (valueType.IsInt64())
            {
                return (long)1;
            }

            //Unsigned Integer Primitive Types
            if (valueType.IsUInt8())
            {
                return (byte)1;
            }
            if (valueType.IsUInt16())
            {
                return (ushort)1;
            }
            if (valueType.IsUInt32())
            {
                return (uint)1;
            }
            if (valueType.IsUInt64())
            {
                return (ulong)1;
            }

            //Floating Point Primitive Types
            if (valueType.IsDouble())
            {
                return (double)1;
            }
            if (valueType.IsSingle())
            {
                return (float)1;
            }

            //Complex Floating Point Primitive Types
            if (valueType.IsComplexDouble())
            {
                return new ComplexDouble(1, 0);
            }
            if (valueType.IsComplexSingle())
            {
                return new ComplexSingle(1, 0);
            }

            //Fixed Point Types
            if (valueType.IsAnyRealFixedPoint())
            {
                // The fixed-point step is built from 1 and the type's MinBitPosition instead of a
                // literal 1.
                return Number.Create(1L, (int)valueType.MinBitPosition());
            }
            if (valueType.IsAnyComplexFixedPoint())
            {
                return ComplexNumber.Create(Number.Create(1L, (int)valueType.MinBitPosition()), Number.Create(1L, (int)valueType.MinBitPosition()));
            }

            // Default
            return (double)0;
        }
        #endregion
        #region Entangled Representation Type Members

        /// <summary>
        /// Gets or sets the underlying representation type.
        /// </summary>
        /// <remarks>
        /// Use the ValueType property instead.
        /// </remarks>
        [Obsolete("Use the ValueType property instead")]
        public virtual NIType RepresentationType
        {
            get { return this.ValueType; }
            set { this.ValueType = value; }
        }

        // Event for notifying attached monitors when this model type is changed
        public event TypeChangeEventHandler TypeChanged;
        /// <summary>
        /// Raises the NumericControlModel.TypeChanged event
        /// </summary>
        /// <param name="oldType">The previous value type.</param>
        /// <param name="newType">The new value type.</param>
        protected virtual void OnTypeChanged(NIType oldType, NIType newType)
        {
            // The handler receives the old and new types after the value, limits and interval have
            // already been converted.
            if (TypeChanged != null)
            {
                TypeChanged(this, new TypeChangeEventArgs(oldType, newType));
            }
        }

        private List<NIType> _validValueTypes = new List<NIType>
        {
            NITypes.UInt64,
            NITypes.UInt32,
            NITypes.UInt16,
            NITypes.UInt8,
            NITypes.Int64,
            NITypes.Int32,
            NITypes.Int16,
            NITypes.UInt8,
            NITypes.Int8,
            NITypes.Single,
            NITypes.Double,
        };

        #region Helpers
        struct EntangledFlags
        {
            public bool IsMaximumProperty;
            public bool IsMinimumProperty;
            public bool IsRangeProperty;
            public bool IsIntervalProperty;
        }

        /// <summary>
        /// Make takes the new runtime type first and the old one second, matching
        /// UpdateEntangledValue&lt;TNewValue, TOldValue&gt;. The lambda only names the generic
        /// method to close over those types.
        /// </summary>
        static readonly IGenericMaker<Func<object, NumericControlModel, EntangledFlags, NIType, NIType, object>> _updateEntangledValue =
            GenericMemberUtility.CreateMethodMaker<object, NumericControlModel, EntangledFlags, NIType, NIType, object>(
                () => UpdateEntangledValue<object, object>(null, null, default(EntangledFlags), NIType.Unset, NIType.Unset));

        /// <summary>
        /// The order is Value, then the range, then Interval. Interval comes last because
        /// CoerceIntervalForFixedPointTypes reads the already converted Maximum and Minimum and
        /// casts them to the new fixed-point runtime type.
        /// </summary>
        protected virtual void UpdateEntangledProperties(NIType oldNIType, NIType newNIType, bool updateCurrentValue)
        {
            // First update the current value
            var updateValue = CreateUpdateValueMethod(oldNIType, newNIType);

            // Value is converted only when it holds an immediate value. An unset Value needs no
            // work, because DefaultValue returns a zero of whatever type is current.
            if (this.IsPropertySet(NumericControlModel.ValueSymbol) && updateCurrentValue)
            {
                var flags = new EntangledFlags { IsIntervalProperty = false, IsRangeProperty = false };
                var newValue = updateValue(Value, this, flags, oldNIType, newNIType);
                if (!Equals(Value, newValue))
                {
                    Value = newValue;
                }
            }

            // Now update the Min/Max (or Range)
            object newMinimum = null;
            // Minimum and Maximum are converted separately and then applied together. This lets
            // the pair be checked as one range in the new type.
            if (this.IsPropertySet(NumericControlModel.MinimumSymbol))
            {
                newMinimum = CalculateNewMinimum(oldNIType, newNIType, updateValue, this.Minimum);
            }
            object newMaximum = null;
            if (this.IsPropertySet(NumericControlModel.MaximumSymbol))
            {
                newMaximum = CalculateNewMaximum(oldNIType, newNIType, updateValue, this.Maximum);
            }

            // When neither limit was set, nothing is written, and both keep following the defaults
            // of the new type.
            if (newMinimum != null || newMaximum != null)
            {
                ApplyNewRange(oldNIType, newNIType, newMinimum, newMaximum, updateValue);
            }

            // Finally update the interval
            var oldPairedTypes = GetPairedGenericArgs(oldNIType);
            var args = GetPairedGenericArgs(newNIType);
            var oldType = ConvertNITypeToType(oldPairedTypes[1]);
            var type = ConvertNITypeToType(args[1]);
            object newInterval = this.Interval;

            var upEntangledValue = _updateEntangledValue.Make(type, oldType);
            if (this.IsPropertySet(NumericControlModel.IntervalSymbol))
            {
                var flags = new EntangledFlags { IsIntervalProperty = true, IsRangeProperty = false };
                newInterval = upEntangledValue(this.Interval, this, flags, oldNIType, newNIType);
            }
            // Interval is written on every type change, even when it was not set. After this call
            // it always holds an immediate value.
            this.Interval = CoerceIntervalForFixedPointTypes(newNIType, newInterval);
        }

        /// <summary>
        /// Sets the new range to the Min/Max.
        /// </summary>
        /// <remarks>Some controls (like Scale) can't have their min and max values set
        /// in a single shot. Therefore, we need to provide a way to set the range in a
        /// single shot so that we can avoid issues with invalid ranges or issues with
        /// the binding engine. Note that the named parameters are "minimum/maximum"
        /// since that's the same names as used in the control change memento. That memento
        /// is used for tracking changes done on the panel.</remarks>
        /// <param name="minimum">Minimum value of the range.</param>
        /// <param name="maximum">Maximum value of the range.</param>
        public void SetRange(object minimum, object maximum)
        {
            //Extract the actual runtime types of the args (not the C# type)
            var minimumType = minimum.GetNIType();
            var maximumType = maximum.GetNIType();

            //Assert they are the same in case the caller of the function incorrectly passed args with different nitypes
            Log.Assert(1400529261u, minimumType == maximumType, string.Format(CultureInfo.InvariantCulture, "The types of the minimum and maximum parameters should match. Min type: {0}, Max type: {1}", minimumType, maximumType));

            // The minimum's type stands in for the old type. Both limits are converted into the
            // current ValueType, and RepresentationType is only its alias. The assert logs a
            // mismatch but does not stop the call.
            var updateValue = CreateUpdateValueMethod(minimumType, this.RepresentationType);
            var newMinimum = CalculateNewMinimum(minimumType, this.RepresentationType, updateValue, minimum);
            var newMaximum = CalculateNewMaximum(minimumType, this.RepresentationType, updateValue, maximum);

            // The limits are applied as a pair, so a converted range with minimum >= maximum
            // clears both limits instead of storing either one.
            ApplyNewRange(minimumType, this.RepresentationType, newMinimum, newMaximum, updateValue);
        }

        /// <summary>
        /// The returned delegate converts any value from oldNIType's runtime type to newNIType's.
        /// The same delegate serves Value, Minimum, Maximum and the range check.
        /// </summary>
        private static Func<object, NumericControlModel, EntangledFlags, NIType, NIType, object> CreateUpdateValueMethod(NIType oldNIType, NIType newNIType)
        {
            Type oldType = ConvertNITypeToType(oldNIType);
            Type newType = ConvertNITypeToType(newNIType);

            var updateValue = _updateEntangledValue.Make(newType, oldType);
            return updateValue;
        }

        private object CalculateNewMinimum(NIType oldNIType, NIType newNIType, Func<object, NumericControlModel, EntangledFlags, NIType, NIType, object> updateValue, object minimum)
        {
            var flags = new EntangledFlags { IsIntervalProperty = false, IsRangeProperty = true, IsMinimumProperty = true };
            var result = updateValue(minimum, this, flags, oldNIType, newNIType);
            return result;
        }

        private object CalculateNewMaximum(NIType oldNIType, NIType newNIType, Func<object, NumericControlModel, EntangledFlags, NIType, NIType, object> updateValue, object maximum)
        {
            var flags = new EntangledFlags { IsIntervalProperty = false, IsRangeProperty = true, IsMaximumProperty = true };
            return updateValue(maximum, this, flags, oldNIType, newNIType);
        }

        /// <summary>
        /// On a rejected range both limits are cleared and return to the new type's defaults.
        /// Otherwise only non-null limits are written, so an unset partner keeps following its
        /// default.
        /// </summary>
        private void ApplyNewRange(NIType oldNIType, NIType newNIType, object newMinimum, object newMaximum, Func<object, NumericControlModel, EntangledFlags, NIType, NIType, object> updateValue)
        {
            var flags = new EntangledFlags { IsIntervalProperty = false, IsRangeProperty = true, IsMinimumProperty = true, IsMaximumProperty = true };
            var result = updateValue(Tuple.Create(newMinimum, newMaximum), this, flags, oldNIType, newNIType);

            if (result == null)
            {
                ClearProperty(NumericControlModel.MinimumSymbol);
                ClearProperty(NumericControlModel.MaximumSymbol);
            }
            else
            {
                if (newMinimum != null)
                {
                    this.Minimum = newMinimum;
                }
                if (newMaximum != null)
                {
                    this.Maximum = newMaximum;
                }
            }
        }

        /// <summary>
        /// The interval for fixed-point types is coerced to the type, and a zero step becomes the
        /// type's Delta. A step above Maximum, or equal to it while the interval was unset, is
        /// replaced by Maximum. If Maximum is zero, |Minimum| is used instead. Example: maximum 0,
        /// minimum -4 and interval 1 give interval 4.
        /// </summary>
        private object CoerceIntervalForFixedPointTypes(NIType newNIType, object interval)
        {
            //Coerce fixed point types
            object newInterval = interval;
            if (newNIType.IsAnyRealFixedPoint())
            {
                var opComparison = DataTypeDescriptors.GetDescriptorInstance<Number>() as IOpComparison<Number>;
                var opNumeric = DataTypeDescriptors.GetDescriptorInstance<Number>() as IOpNumeric<Number>;
                var opSigned = DataTypeDescriptors.GetDescriptorInstance<Number>() as IOpSigned<Number>;
                var newMax = (Number)this.Maximum;
                var newMin = (Number)this.Minimum;

                newInterval = Numbers.Coerce((Number)interval, newNIType);
                if (opComparison.Compare((Number)newInterval, opNumeric.Zero) == 0)
                {
                    newInterval = newNIType.Delta();
                }
                int result = opComparison.Compare(newMax, (Number)newInterval);
                // IsPropertySet is read before Interval is assigned, so it still reflects whether
                // the caller had set the interval explicitly.
                if (result < 0 || (result == 0 && !this.IsPropertySet(IntervalSymbol)))
                {
                    if (opComparison.Compare(newMax, opNumeric.Zero) != 0)
                    {
                        newInterval = newMax;
                    }
                    else
                    {
                        newInterval = opSigned.AbsoluteValue(newMin);
                    }
                }
            }
            else if (newNIType.IsAnyComplexFixedPoint())
            {
                var opComparison = DataTypeDescriptors.GetDescriptorInstance<ComplexNumber>() as IOpComparison<ComplexNumber>;
                var opNumeric = DataTypeDescriptors.GetDescriptorInstance<ComplexNumber>() as IOpNumeric<ComplexNumber>;
                var opSigned = DataTypeDescriptors.GetDescriptorInstance<Number>() as IOpSigned<Number>;
                var newMax = (ComplexNumber)this.Maximum;
                var newMin = (ComplexNumber)this.Minimum;

                newInterval = ComplexNumbers.Coerce((ComplexNumber)interval, newNIType);
                if (opComparison.Compare((ComplexNumber)newInterval, opNumeric.Zero) == 0)
                {
                    newInterval = (ComplexNumber)newNIType.Delta();
                }
                int result = opComparison.Compare(newMax, (ComplexNumber)newInterval);
                if (result < 0 || (result == 0 && !this.IsPropertySet(IntervalSymbol)))
                {
                    if (opComparison.Compare(newMax, opNumeric.Zero) != 0)
                    {
                        newInterval = newMax;
                    }
                    else
                    {
                        // For complex fixed point the fallback step uses only |Minimum.Real|,
                        // given as a single-argument ComplexNumber.Create.
                        newInterval = ComplexNumber.Create(opSigned.AbsoluteValue(newMin.Real));
                    }
                }
            }
            // Types that are not fixed-point return the interval unchanged.
            return newInterval;
        }

        private static Type ConvertNITypeToType(NIType oldType)
        {
            return PFTypes.NITypeToRuntimeType(oldType);
        }

        /// <summary>
        /// The three exceptions that Convert.ChangeType raises for an unconvertible, unparsable or
        /// out-of-range value each fall back to a per-property value for the new type. Any other
        /// exception propagates.
        /// </summary>
        private static object TryConvertValue<TNewValue, TOldValue>(
            TOldValue oldValue, NumericControlModel model, EntangledFlags flags, NIType newNIType)
        {
            TNewValue newValue;
            try
            {
                newValue = (TNewValue)ConvertValue<TNewValue, TOldValue>(oldValue);
            }
            catch (InvalidCastException)
            {
                newValue = GetEntangledValueOfNewType<TNewValue>(model, flags, newNIType);
            }
            catch (FormatException)
            {
                newValue = GetEntangledValueOfNewType<TNewValue>(model, flags, newNIType);
            }
            catch (OverflowException)
            {
                newValue = GetEntangledValueOfNewType<TNewValue>(model, flags, newNIType);
            }
            return newValue;
        }

        /// <summary>
        /// Flag order matters: interval is checked first, then maximum, then minimum. With no flag
        /// set, which is the case for Value, the result is default(TNewValue): zero for numeric
        /// structs and null for reference types such as Number.
        /// </summary>
        private static TNewValue GetEntangledValueOfNewType<TNewValue>(NumericControlModel model, EntangledFlags flags, NIType newNIType)
        {
            TNewValue newValue = default(TNewValue);
            if (flags.IsIntervalProperty)
            {
                // GetIntervalDefaultValue reads model.ValueType, which already holds the new type.
                newValue = (TNewValue)GetIntervalDefaultValue(model);
            }
            else if (flags.IsMaximumProperty)
            {
                // Maximum falls back to the top of the new type's range, and minimum to the bottom
                // of it.
                newValue = (TNewValue)Convert.ChangeType(newNIType.RangeMax(), typeof(TNewValue), CultureInfo.InvariantCulture);
            }
            else if (flags.IsMinimumProperty)
            {
                newValue = (TNewValue)Convert.ChangeType(newNIType.RangeMin(), typeof(TNewValue), CultureInfo.InvariantCulture);
            }
            return newValue;
        }

        /// <summary>
        /// Convert a value
        /// </summary>
        /// <typeparam name="TNewValue">New type</typeparam>
        /// <typeparam name="TOldValue">Old type</typeparam>
        /// <param name="oldValue">old value</param>
        /// <returns>New value</returns>
        /// <remarks>This function will take care of converting between complex and fixed point types.
        /// Otherwise it will rely on the underlying's API explicit or implicit casting operators</remarks>
        protected static object ConvertValue<TNewValue, TOldValue>(TOldValue oldValue)
        {
            TNewValue newValue = default(TNewValue);

            // The rounding rule applies only from a type with continuous operations into a type
            // without them, such as floating point to integer. Number and ComplexNumber targets
            // are excluded because fixed-point values are coerced later instead.
            var opOldNumeric = DataTypeDescriptors.GetDescriptorInstance<TOldValue>() as IOpContinuous<TOldValue>;
            var opNewNumeric = DataTypeDescriptors.GetDescriptorInstance<TNewValue>() as IOpContinuous<TNewValue>;

            //If we are converting from a valid TOldValue to non valid type TNewValue, Assume newValue is a typeless control.
            if (opOldNumeric != null && (opNewNumeric == null 
                                         && !typeof(TNewValue).IsAssignableTo(typeof(ComplexNumber))
                                         && !typeof(TNewValue).IsAssignableTo(typeof(Number))))
            {
                oldValue = opOldNumeric.Round(oldValue);
            }

            // A descriptor converter takes precedence. Its TryConvert result is not checked, so
            // newValue is whatever it writes to the out parameter. Convert.ChangeType is used only
            // when no converter exists.
            var converter = DataTypeDescriptors.GetConverter<TOldValue, TNewValue>();
            if (converter != null)
            {
                converter.TryConvert(oldValue, out newValue);
            }
            else
            {
                newValue = (TNewValue)Convert.ChangeType(oldValue, typeof(TNewValue), CultureInfo.InvariantCulture);
            }
            return newValue;
        }

        private static object UpdateEntangledValue<TNewValue, TOldValue>(object oldModelPropertyValue,
            NumericControlModel model, EntangledFlags flags, NIType oldNIType, NIType newNIType)
        {
            bool isRangeProperty = flags.IsRangeProperty;
            bool isIntervalProperty = flags.IsIntervalProperty;
            bool isMinProperty = flags.IsMinimumProperty;
            bool isMaxProperty = flags.IsMaximumProperty;
            // Converting between two different real fixed-point types forces re-coercion even
            // though the runtime type does not change. needsComplexConversion is the same rule for
            // complex fixed point.
            bool needsConversion =
                oldNIType.IsAnyRealFixedPoint() && newNIType.IsAnyRealFixedPoint() &&
                !oldNIType.Equals(newNIType);
            bool needsComplexConversion =
                oldNIType.IsAnyComplexFixedPoint() && newNIType.IsAnyComplexFixedPoint() &&
                !oldNIType.Equals(newNIType);

            // A value that is already of the new runtime type is returned unchanged. All
            // fixed-point types share one runtime type, so a change between two different
            // fixed-point types must skip this shortcut. Otherwise the value would keep the old
            // word length instead of being re-coerced below.
            if ((oldModelPropertyValue != null) &&
                typeof(TNewValue).IsAssignableFrom(oldModelPropertyValue.GetType()) && !needsConversion && !needsComplexConversion)
            {
                return oldModelPropertyValue;
            }

            // The maker is created on first use and shared by all instances.
            if (_numericOperationsMaker == null)
            {
                _numericOperationsMaker = GenericMemberUtility.CreateTypeMaker<object>(typeof(Restricted.Controls.SourceModel.NumericOperations<,>));
            }
            var getOldOp = _numericOperationsMaker.Make(typeof(TOldValue));
            var getNewOp = _numericOperationsMaker.Make(typeof(TNewValue));

            // AssertType is a plain cast. An InvalidCastException here is thrown outside
            // TryConvertValue and is not caught by it.
            var oldOps = AssertType<Restricted.Controls.SourceModel.INumericOperations<TOldValue>>(getOldOp());
            var newOps = AssertType<Restricted.Controls.SourceModel.INumericOperations<TNewValue>>(getNewOp());

            object newModelPropertyValue;

            // Range mode is reached only from ApplyNewRange, with a Tuple of the converted minimum
            // and maximum. A null item means that limit was not set, so the model property
            // supplies the new type's default (ValueType is already stored). The tuple is returned
            // only when minimum < maximum. Equal or inverted limits, for example 5 and 5, return
            // null.
            if (isMinProperty && isMaxProperty)
            {
                var tuple = AssertType<Tuple<object, object>>(oldModelPropertyValue);
                var newMinimum = (TNewValue)(tuple.Item1 ?? model.Minimum);
                var newMaximum = (TNewValue)(tuple.Item2 ?? model.Maximum);
                if (newOps.Compare(newMinimum, newMaximum) >= 0)
                {
                    // A null result tells ApplyNewRange to clear both limits rather than store an
                    // empty or inverted range.
                    tuple = null;
                }
                return tuple;
            }

            // The stored value is first brought to TOldValue, so the comparisons below work on the
            // old type even when the boxed value is of another CLR type.
            var convertedOldValue = (TOldValue)Convert.ChangeType(oldModelPropertyValue, typeof(TOldValue), CultureInfo.InvariantCulture);

            // Limits at the extreme of the old type are treated as unbounded, not as numbers. This
            // keeps an "infinite" limit infinite across a type change instead of turning it into a
            // huge finite value.
            if (isRangeProperty)
            {
                var isOldMaximum = false;
                var isOldMinimum = false;
                var isOldMaximumReal = false;
                var isOldMaximumImag = false;
                var isOldMinimumReal = false;
                var isOldMinimumImag = false;

                // For real fixed point, extreme means equal to the old type's RangeMax or
                // RangeMin.
                if (oldNIType.IsAnyRealFixedPoint())
                {
                    var opComparison = DataTypeDescriptors.GetDescriptorInstance<Number>() as IOpComparison<Number>;
                    var oldValueAsNumber = (Number)Convert.ChangeType(oldModelPropertyValue, typeof(Number), CultureInfo.InvariantCulture);
                    var oldMax = oldNIType.RangeMax();
                    var oldMin = oldNIType.RangeMin();
                    isOldMaximum = (opComparison.Compare(oldValueAsNumber, oldMax) == 0);
                    isOldMinimum = (opComparison.Compare(oldValueAsNumber, oldMin) == 0);
                }
                else if (oldNIType.IsComplex())
                {
                    // For complex types, each part is tested on its own. For complex floats, both
                    // infinity and MaxValue or MinValue count as extreme. The real and imaginary
                    // flags are combined with OR for isOldMaximum and isOldMinimum.
                    if (oldNIType.IsAnyComplexFixedPoint())
                    {
                        var opComparison = DataTypeDescriptors.GetDescriptorInstance<ComplexNumber>();
                        var oldValueAsComplex = (ComplexNumber)Convert.ChangeType(oldModelPropertyValue, typeof(ComplexNumber), CultureInfo.InvariantCulture);
                        var oldMax = oldNIType.RangeMax();
                        var oldMin = oldNIType.RangeMin();
                        isOldMaximumReal = (oldValueAsComplex.Real == oldMax);
                        isOldMinimumReal = (oldValueAsComplex.Real == oldMin);
                        isOldMaximumImag = (oldValueAsComplex.Imaginary == oldMax);
                        isOldMinimumImag = (oldValueAsComplex.Imaginary == oldMin);
                    }
                    else if (oldNIType.IsComplexDouble())
                    {
                        ComplexDouble valueAsComplexDouble = (ComplexDouble)Convert.ChangeType(oldModelPropertyValue,
                                                                                                typeof(ComplexDouble),
                                                                                                CultureInfo.InvariantCulture);

                        isOldMaximumReal = ((valueAsComplexDouble.Real == double.PositiveInfinity)
                                            || (valueAsComplexDouble.Real == double.MaxValue));
                        isOldMinimumReal = ((valueAsComplexDouble.Real == double.NegativeInfinity)
                                            || (valueAsComplexDouble.Real == double.MinValue));
                        isOldMaximumImag = ((valueAsComplexDouble.Imaginary == double.PositiveInfinity)
                                            || (valueAsComplexDouble.Imaginary == double.MaxValue));
                        isOldMinimumImag = ((valueAsComplexDouble.Imaginary == double.NegativeInfinity)
                                            || (valueAsComplexDouble.Imaginary == double.MinValue));
                    }
                    else if(oldNIType.IsComplexSingle())
                    {
                        ComplexSingle valueAsComplexSingle = (ComplexSingle)Convert.ChangeType(oldModelPropertyValue,
                                                                                                typeof(ComplexSingle),
                                                                                                CultureInfo.InvariantCulture);
                        isOldMaximumReal = ((valueAsComplexSingle.Real == float.PositiveInfinity)
                                            || (valueAsComplexSingle.Real == float.MaxValue));
                        isOldMinimumReal = ((valueAsComplexSingle.Real == float.NegativeInfinity)
                                            || (valueAsComplexSingle.Real == float.MinValue));
                        isOldMaximumImag = ((valueAsComplexSingle.Imaginary == float.PositiveInfinity)
                                            || (valueAsComplexSingle.Imaginary == float.MaxValue));
                        isOldMinimumImag = ((valueAsComplexSingle.Imaginary == float.NegativeInfinity)
                                            || (valueAsComplexSingle.Imaginary == float.MinValue));
                    }
                    isOldMaximum = (isOldMaximumReal || isOldMaximumImag);
                    isOldMinimum = (isOldMinimumReal || isOldMinimumImag);
                }
                else
                {
                    // For other real types, only an exact match with the old operations' Infinity
                    // or NegativeInfinity counts as extreme.
                    isOldMaximum = (oldOps.Compare(oldOps.Infinity, convertedOldValue) == 0);
                    isOldMinimum = (oldOps.Compare(oldOps.NegativeInfinity, convertedOldValue) == 0);
                }

                // When the new type is complex, a limit always becomes Infinity or
                // NegativeInfinity of the new type, whatever its old value was.
                if ((newNIType.IsComplex() && (isMaxProperty || isMinProperty)))
                {
                    newModelPropertyValue = (isMaxProperty ? newOps.Infinity : newOps.NegativeInfinity);
                }
                else if (oldNIType.IsComplex() && !(isOldMaximumReal && isOldMaximumImag) && !(isOldMinimumReal && isOldMinimumImag))
                {
                    newModelPropertyValue = (TNewValue)TryConvertValue<TNewValue, TOldValue>(convertedOldValue, model, flags, newNIType);
                }
                else
                {
                    // Only limits at an old extreme reach GetExtentValue. Any other value is
                    // converted plainly.
                    if (isOldMaximum)
                    {
                        newModelPropertyValue = GetExtentValue<TNewValue, TOldValue>(model, convertedOldValue,
                            true, newOps, flags, newNIType);
                    }
                    else if (isOldMinimum)
                    {
                        newModelPropertyValue = GetExtentValue<TNewValue, TOldValue>(model, convertedOldValue,
                            false, newOps, flags, newNIType);
                    }
                    else
                    {
                        newModelPropertyValue = (TNewValue)TryConvertValue<TNewValue, TOldValue>(convertedOldValue, model, flags, newNIType);
                    }
                }
            }
            else
            {
                newModelPropertyValue = (TNewValue)TryConvertValue<TNewValue, TOldValue>(convertedOldValue, model, flags, newNIType);
            }

            // coerce the value based on the representation type
            newModelPropertyValue = CoerceToValidFixedPointValue<TNewValue>(newNIType, (TNewValue)newModelPropertyValue);
            
            // Interval rules: a step that is not greater than SmallestPositiveValue is raised to
            // it, so the step stays positive. An infinite step, or any change to or from fixed
            // point, resets to the model's default interval for the new type.
            if (isIntervalProperty)
            {
                var opNumeric = DataTypeDescriptors.GetDescriptorInstance<TNewValue>() as IOpNumeric<TNewValue>;
                var opComparison = opNumeric as IOpComparison<TNewValue>;
                if (opComparison != null)
                {
                    // Compare(...) < 1 means the step is less than or equal to
                    // SmallestPositiveValue.
                    if ((opNumeric != null) && (opComparison.Compare((TNewValue)newModelPropertyValue,
                        opNumeric.SmallestPositiveValue) < 1))
                    {
                        newModelPropertyValue = opNumeric.SmallestPositiveValue;
                    }
                    else if (opComparison.IsInfinite((TNewValue)newModelPropertyValue) || newNIType.IsAnyFixedPoint() || oldNIType.IsAnyFixedPoint())
                    {
                        newModelPropertyValue = GetEntangledValueOfNewType<TNewValue>(model, flags, newNIType);
                    }
                }
            }
            return newModelPropertyValue;
        }

        private static TNewValue GetExtentValue<TNewValue, TOldValue>(NumericControlModel model, TOldValue oldValue,
                                                                      bool isLargestValue,
                                                                      Restricted.Controls.SourceModel.INumericOperations<TNewValue> newOps, EntangledFlags flags,
                                                                      NIType newNIType)
        {
            // Only NumericTextBoxModel keeps unbounded limits as Infinity or NegativeInfinity of
            // the new type. Other models convert the old extreme value, which may overflow and
            // fall back to the new type's RangeMax or RangeMin in TryConvertValue.
            bool isNumericModel = (model is NumericTextBoxModel);
            if (isLargestValue)
            {
                if (isNumericModel)
                {
                    return newOps.Infinity;
                }
                else
                {
                    return (TNewValue)TryConvertValue<TNewValue, TOldValue>(oldValue, model, flags, newNIType);
                }
            }
            else
            {
                if (isNumericModel)
                {
                    return newOps.NegativeInfinity;
                }
                else
                {
                    return (TNewValue)TryConvertValue<TNewValue, TOldValue>(oldValue, model, flags, newNIType);
                }
            }
        }

        /// <summary>
        /// The value is coerced through Number or ComplexNumber and then changed back to TNewValue.
        /// Types that are not fixed-point pass through unchanged.
        /// </summary>
        private static TNewValue CoerceToValidFixedPointValue<TNewValue>(NIType newNIType, TNewValue originalValue)
        {
            //Fixed point data types need to be coerced so that they match the representation format requirement.
            if (newNIType.IsAnyComplexFixedPoint())
            {
                originalValue = (TNewValue)Convert.ChangeType(
                    ComplexNumbers.Coerce((ComplexNumber)Convert.ChangeType(originalValue, typeof(ComplexNumber), CultureInfo.InvariantCulture), newNIType), typeof(TNewValue), CultureInfo.InvariantCulture);
            }
            else if (newNIType.IsAnyRealFixedPoint())
            {
                originalValue = (TNewValue)Convert.ChangeType(
                Numbers.Coerce((Number)Convert.ChangeType(originalValue, typeof(Number), CultureInfo.InvariantCulture), newNIType), typeof(TNewValue), CultureInfo.InvariantCulture);
            }
            return originalValue;
        }

        private static IGenericMaker<Func<object>> _numericOperationsMaker;

        private static TValue AssertType<TValue>(object value, params string[] info)
        {
            return (TValue)value;
        }
        #endregion

        /// <summary>
        /// Returns valid value types supported by the underlying control
        /// </summary>
        /// <returns>List of valid value types</returns>
        public virtual IList<NIType> GetValidValueTypes()
        {
            // This returns the instance's own list, not a copy.
            return _validValueTypes;
        }

        /// <summary>
        /// Returns an array of valid NI Types for modeling the control.  The array
        /// is copied to contain the runtime and edit time representations of the value type.
        /// </summary>
        /// <remarks>
        /// For NIType: T, we return {T,T}.  
        /// For NIType: [T] (or [T, m..n]), we return {[T], T} because the value type
        /// is dependent on other controls to determine its size.
        /// </remarks>
        /// <param name="valueType">The value type of the control.</param>
        /// <returns>The runtime and edit time representations of the value type.</returns>
        public virtual NIType[] GetPairedGenericArgs(NIType valueType)
        {
            // Index 0 is the runtime representation and index 1 is the edit-time one.
            // UpdateEntangledProperties uses index 1 for Interval.
            return new[] { valueType, valueType };
        }

        #endregion

        /// <summary>
        /// Factory method for creating a PTM for a NumericControlModel
        /// </summary>
        /// <returns>The property type moderator.</returns>
        public PropertyTypeModerator CreateModerator()
        {
            return CreateModeratorCore();
        }

        /// <summary>
        /// Common implementation of CreateModerator for NumericControlModel
        /// </summary>
        /// <returns>The property type moderator.</returns>
        protected virtual PropertyTypeModerator CreateModeratorCore()
        {
            return new NumericControlPropertyTypeModerator(this);
        }

        /// <summary>
        /// Returns a collection of entangled properties, e.g. Min/Max/Interval/Value
        /// </summary>
        public IEnumerable<string> EntangledProperties
        {
            get
            {
                return _entangledProperties;
            }
        }
        /// <summary>
        /// EntangledProperties hands out this array itself.
        /// </summary>
        private readonly string[] _entangledProperties = new[] { ValueName, IntervalName, MinimumName, MaximumName };

        /// <summary>
        /// Creates an instance of <see cref="NumericControlModel"/>.
        /// </summary>
        protected NumericControlModel()
        {
        }
      
        #region Common NumericControl XamlHelpers

        /// <summary>
        /// Define common helpers for Rational, Boolean, Complex Control XamlGeneration. Each data type's
        /// NumericControl need to either derive this class or follow the pattern for a
        /// consistent behavior.
        /// </summary>
        protected abstract class NumericControlXamlHelper : PanelControlXamlGenerationHelper
        {
            public override bool HasSkins
            {
                get { return false; }
            }

            #region AttributeName

            /// <summary>
            /// Determines the name of XAML attribute to use for the particular property.
            /// </summary>
            /// <param name="model">The model being serialized.</param>
            /// <param name="propertyName">The property symbol to get the name for.</param>
            /// <returns>The name of XAML attribute to use for the particular property.</returns>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // Min/Max use DefaultAttributeName because min and max don't have a skin equivalent
                // and we can't put max as an attribute of a child element
                switch (propertyName.Name)
                {
                    case IntervalName:
                    case ValueName:
                    case MinimumName:
                    case MaximumName:

                        return DefaultAttributeName(propertyName);
                }
                return base.AttributeName(model, propertyName);
            }

            #endregion

            #region VisitProperty
            /// <summary>
            /// Visits a PropertyNode.
            /// </summary>
            /// <param name="model">The model to visit.</param>
            /// <param name="propertySymbol">The property name bound.</param>
            /// <param name="propertyValue">The expression.</param>
            /// <param name="uiElement">element to which XAML properties were added for the element type being visited.</param>
            /// <param name="context">The xaml generation context</param>
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue,
                TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // Minimum and Maximum are written together as one Range attribute built from the
                // model's current values. Visiting either one rewrites it.
                if (propertySymbol.Name == MaximumName || propertySymbol.Name == MinimumName)
                {
                    var numModel = model as NumericControlModel;
                    // Range is formatted with "S" and the invariant culture, so the markup does
                    // not depend on the machine's locale.
                    var range = ((IFormattable)Range.Create(numModel.Minimum, numModel.Maximum)).ToString("S", CultureInfo.InvariantCulture);
                    if (!uiElement.HasNamedAttribute("Range"))
                    {
                        uiElement.AttributePropertyValues.Add(_rangeName, range);
                    }
                    else
                    {
                        //Remove the Range attribute to make sure we update it correctly since it's being used by MIN and MAX Properties
                        uiElement.AttributePropertyValues.Remove(_rangeName);
                        uiElement.AttributePropertyValues.Add(_rangeName, range);
                    }
                }
                else
                {
                    base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                }
            }

            /// <summary>
            /// Returns a property value that is converted to a typeless control runtime
            /// </summary>
            /// <remarks>
            /// Floating point types, Number and complex values are formatted with "R" so they round trip.
            /// </remarks>
            private static string GetConvertedValue(object propertyValue)
            {
                // Floating, Number and complex values use "R" so they parse back to the same
                // value. Values that are not IFormattable fall back to ToString.
                if ((propertyValue is double) || (propertyValue is float) || (propertyValue is Number) ||
                    (propertyValue is ComplexNumber) || (propertyValue is ComplexDouble) ||
                    (propertyValue is ComplexSingle))
                {
                    IFormattable value = (propertyValue as IFormattable);
                    if (value == null)
                    {
                        return propertyValue.ToString();
                    }
                    return value.ToString("R", CultureInfo.InvariantCulture);
                }
                else
                {
                    IFormattable value = (propertyValue as IFormattable);
                    if (value == null)
                    {
                        return propertyValue.ToString();
                    }
                    return value.ToString(null, CultureInfo.InvariantCulture);
                }
            }
            #endregion
            static readonly NameWithNamespace _rangeName = new NameWithNamespace("Range", string.Empty);
        }
        #endregion

        #region PropertyTypeModerator

        /// <summary>
        /// This class abstracts all of our behavioral logic about the native types that compose NumericControlModel.
        /// </summary>
        protected class NumericControlPropertyTypeModerator : PropertyTypeModerator
        {
            private readonly NIType _valueType;

            /// <summary>
            /// Initializes a new instance of NumericControlPropertyTypeModerator for the supplied _UIModel.
            /// </summary>
            /// <param name="model">The model that supports the moderated properties.</param>
            public NumericControlPropertyTypeModerator(NumericControlModel model)
                : base(model)
            {
                // The type is captured when the moderator is created. A moderator made before a
                // type change still reports the old type.
                _valueType = model.ValueType;
            }

            /// <summary>
            /// Gets the name of the default property
            /// </summary>
            public override string DefaultProperty
            {
                get { return NumericControlModel.ValueName; }
            }

            /// <summary>
            /// Gets the behavior to be used for the default property when there is not behavior currently associated
            /// with the default property.
            /// </summary>
            protected override PropertyBindingBehavior DefaultPropertyBindingBehavior
            {
                get
                {
                    // An unknown value type yields no default binding behavior.
                    if (_valueType.IsUnknown())
                    {
                        // For numerics, if value type is unknown return no behavior.
                        return null;
                    }

                    return new PropertyBindingBehavior(_valueType, true);
                }
            }

            /// <summary>
            /// Evaluates a new behavior and determines if its eligible to be associated
            /// with the current NumericControlModel.
            /// </summary>
            /// <param name="propertyName">The name of the property that requires the new behavior.</param>
            /// <param name="newBehavior">The new behavior that is under consideration.</param>
            /// <returns>
            /// A value indicating the compatibility between the NumericControlModel and
            /// the new behavior for the specified property.
            /// </returns>
            protected override PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(string propertyName, PropertyBindingBehavior newBehavior)
            {
                if (propertyName == NumericControlModel.ValueName)
                {
                    // Enumerations can bind to Value only through conversion. Only plain numeric
                    // types that are not arrays, fixed-point or complex are directly compatible.
                    if (newBehavior.DataType.IsEnumeration())
                    {
                        return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.NeedConversion);
                    }
                    if (newBehavior.DataType.IsNumeric() && !newBehavior.DataType.IsArray() &&
                        !newBehavior.DataType.IsAnyFixedPoint() && !newBehavior.DataType.IsComplex())
                    {
                        return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Compatible);
                    }

                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Incompatible);
                }

                // Incompatible by default
                return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Incompatible);
            }
        }
        #endregion // PropertyTypeModerator

        #region ControlTypeProvider

        private sealed class NumericControlModelTypeProvider : IControlModelTypeProvider
        {
            public NIType GetControlType(UIModel controlModel)
            {
                var model = (NumericControlModel)controlModel;
                return model.ValueType;
            }
        }
        #endregion

        #region HTML Helpers

        /// <summary>
        /// Defines common helpers for Rational, Boolean, Complex Control Html Generation. Each data type's
        /// NumericControl now need to either derive this class or follow the pattern for a
        /// consistent behavior.
        /// </summary>
        protected abstract class NumericControlHtmlGenerator : PanelControlHtmlGenerator
        {
            /// <summary>
            /// Gets the name associated with read-only mode. 
            /// </summary>
            public override string HtmlReadOnlyName
            {
                get
                {
                    return "readonly";
                }
            }

            #region GetReservedHtmlAttributeNames

            /// <summary>
            /// Gets the reserved attribute names.
            /// </summary>
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // These names are written by this generator, and "validation" is written by
                // GenerateAdditionalData.
                return base.GetReservedHtmlAttributeNames(model).Concat(new string[] {
                    "interval",
                    "max",
                    "min",
                    "value",
                    "word-length",
                    "validation"
            });
            }
            #endregion
            #region TryGenerateXXProperty

            /// <summary>
            /// Tries to generates a simple HTML property.
            /// </summary>
            /// <param name="propertyName">The property name with a resource namespace.</param>
            /// <param name="propertyExpression">The value associated with the property name provided.</param>
            /// <param name="context">The context with which to generate the HTML property.</param>
            /// <returns>'True' if generation was able to occur as specified, false otherwise.</returns>
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                var model = (NumericControlModel)context.ControlModel;

                switch (propertyName)
                {
                    case IntervalName:
                        // The HTML attributes use "max" and "min", while the JSON below uses
                        // "maximum" and "minimum". Keep the reserved names in step with the HTML
                        // ones.
                        return context.GenerateNumeric("interval", propertyExpression.CurrentValue, model.ValueType);
                    case MaximumName:
                        return context.GenerateNumeric("max", propertyExpression.CurrentValue, model.ValueType);
                    case MinimumName:
                        return context.GenerateNumeric("min", propertyExpression.CurrentValue, model.ValueType);
                    case ValueName:
                        return context.GenerateNumeric("value", propertyExpression.CurrentValue, model.ValueType);
                    default:
                        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
            }

            /// <summary>
            /// Tries to generates a simple Json property.
            /// </summary>
            /// <param name="propertyName">The property name with a resource namespace.</param>
            /// <param name="propertyExpression">The value associated with the property name provided.</param>
            /// <param name="context">The context with which to generate the Json property.</param>
            /// <returns>'True' if generation was able to occur as specified, false otherwise.</returns>
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                var model = (NumericControlModel)context.ControlModel;

                switch (propertyName)
                {
                    case IntervalName:
                        return context.GenerateNumeric("interval", propertyExpression.CurrentValue, model.ValueType);
                    case MaximumName:
                        return context.GenerateNumeric("maximum", propertyExpression.CurrentValue, model.ValueType);
                    case MinimumName:
                        return context.GenerateNumeric("minimum", propertyExpression.CurrentValue, model.ValueType);
                    case ValueName:
                        return context.GenerateNumeric("value", propertyExpression.CurrentValue, model.ValueType);
                    default:
                        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }
            }

            #endregion
            #region GenerateAdditionalData

            public override void GenerateAdditionalData(UIModel model, TypelessHtmlElement uiElement, IHtmlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);
                // The validation attribute is emitted only when the InteractionValidation hint is
                // set.
                if (context.Hints.AreFlagsSet(HtmlGenerationHints.InteractionValidation))
                {
                    // ATTENTION - This should be wrapped in quotes - validation:'interaction'
                    uiElement.AddHtmlAttribute("validation", (JsonValue)"interaction");
                }
            }
            #endregion
        }
        #endregion

        #region IAdaptToType Implementation

        /// <summary>
        /// Returns the owned data type provided the corresponding propertysymbol
        /// </summary>
        /// <param name="symbol">The propertySymbol for the subproperty set by the PTM that we are dealing with.</param>
        /// <returns>Represents an NIType object with the unique type for the subproperty. It may or may not match the Null(Unset or WellKnown) or Any NIType.</returns>
        public NIType GetOwnedDataType(PropertySymbol symbol)
        {
            // The same ValueType is returned whatever symbol is asked for.
            return this.ValueType;
        }

        /// <summary>
        /// Sets the suggested data type in an NIType object from the subproperty command.
        /// </summary>
        /// <param name="dataType">The suggested data type.</param>
        /// <param name="symbol">The property symbol of the subproperty.</param>
        public void SetOwnedDataType(NIType dataType, PropertySymbol symbol)
        {
            // This bypasses the ValueType setter, so the value, limits and interval are not
            // converted, and neither TypeChanged nor SetValueType runs.
            SetOrReplaceImmediateValue(NumericControlModel.ValueTypeSymbol, dataType); //Directly set the ValueType symbol.
        }

        #endregion
        
         /// <summary>
         /// Lists the information on the value type property and the property whose 
         /// data type is redetermined by the value type property value.    
         /// </summary>
         public virtual IEnumerable<ValueTypePropertyInformation> ValuePropertyAndValueTypeProperty
         {
             // A new collection is built on every read. Maximum, Minimum and Interval are listed
             // as following ValueType.
             get { return new Collection<ValueTypePropertyInformation> { new ValueTypePropertyInformation(ValueTypeSymbol, ValueType, new Collection<PropertySymbol> { MaximumSymbol, MinimumSymbol, IntervalSymbol })}; }
         }

         protected override IList<IDiagramEvent> SetupDiagramEvents()
         {
             IList<IDiagramEvent> events = base.SetupDiagramEvents();
             // ValueChangedDiagramEvent is added after the base events.
             events.Add(new ValueChangedDiagramEvent(this));
             return events;
         }

        #region ParsableNameSpaceVersionCompatibility Property

        /// <summary>
        /// Gets a parsable namespace and version mapping for legacy namespaces that are backward compatible with the version at which 
        ///     the namespace was replaced.   
        /// </summary>
        public override IEnumerable<ParsableNamespaceVersionCompatibility> ParsableNamespaceVersionCompatibility
        {
            get
            {

                // Documents saved under the older design namespace are still parsed, and treated
                // as VersionZero.
                return
                    base.ParsableNamespaceVersionCompatibility.Concat(
                        EnumerableHelper.ToEnumerable(new ParsableNamespaceVersionCompatibility("http://www.ni.com/Controls.LabVIEW.Design",
                                                                                                  NamespaceSchema.VersionZero)));
            }
        }
        #endregion
    }
}
