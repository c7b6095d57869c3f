// Stand-in for the host: type moderation of panel controls. A control that can be bound to data hands out
// a moderator; the moderator names the control's default property, proposes binding behaviours, judges
// proposed ones, and keeps the behaviour bound to each property.
using System;
using System.Collections.Generic;
using NationalInstruments.CommonModel;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;

namespace NationalInstruments.PanelCommon.SourceModel
{
    /// <summary>Moderates the data types of one control's bindable properties.</summary>
    public abstract class PropertyTypeModerator
    {
        private readonly Dictionary<string, PropertyBindingBehavior> _behaviors = new Dictionary<string, PropertyBindingBehavior>();

        protected PropertyTypeModerator(UIModel model)
        {
            Model = model;
        }

        /// <summary>The control moderated.</summary>
        public UIModel Model { get; }

        /// <summary>The property bound when the control is bound as a whole; none by default.</summary>
        public virtual string DefaultProperty => null;

        /// <summary>The behaviour of the default property while none has been bound to it; none by default.</summary>
        protected virtual PropertyBindingBehavior DefaultPropertyBindingBehavior => null;

        /// <summary>The behaviour bound to <paramref name="propertyName"/>; for the default property, its default until one is bound.</summary>
        public PropertyBindingBehavior GetBehavior(string propertyName)
        {
            if (_behaviors.TryGetValue(propertyName, out var behavior))
            {
                return behavior;
            }
            return propertyName == DefaultProperty ? DefaultPropertyBindingBehavior : null;
        }

        /// <summary>
        /// Binds <paramref name="behavior"/> to <paramref name="propertyName"/> when the moderator does not
        /// find it incompatible; returns the moderator's judgement either way.
        /// </summary>
        /// <summary>
        /// Binds <paramref name="behavior"/> to the property when it is compatible. A control that
        /// adapts to its data then takes the bound type of its default property as its own.
        /// </summary>
        public PropertyTypeCompatibilityResult SetBehavior(string propertyName, PropertyBindingBehavior behavior)
        {
            var result = IsCompatibleBehavior(propertyName, behavior);
            if (result.Compatibility != PropertyTypeCompatibility.Incompatible)
            {
                _behaviors[propertyName] = behavior;
                if (propertyName == DefaultProperty && Model is IAdaptToType adapting)
                {
                    adapting.RepresentationType = behavior.DataType;
                }
            }
            return result;
        }

        /// <summary>The behaviour the control would like <paramref name="propertyName"/> bound with; null for no preference.</summary>
        public PropertyBindingBehavior GetPreferredBehavior(string propertyName) => GetPreferredBehaviorCore(propertyName);

        /// <summary>By default only the default property has a preference: its default behaviour.</summary>
        protected virtual PropertyBindingBehavior GetPreferredBehaviorCore(string propertyName) =>
            propertyName == DefaultProperty ? DefaultPropertyBindingBehavior : null;

        /// <summary>How well <paramref name="newBehavior"/> fits <paramref name="propertyName"/>.</summary>
        public PropertyTypeCompatibilityResult IsCompatibleBehavior(string propertyName, PropertyBindingBehavior newBehavior)
        {
            if (newBehavior == null)
            {
                throw new ArgumentNullException(nameof(newBehavior));
            }
            return IsCompatibleBehaviorCore(propertyName, newBehavior);
        }

        /// <summary>By default a behaviour fits only a property already bound to (or defaulting to) the same data type.</summary>
        protected virtual PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(string propertyName, PropertyBindingBehavior newBehavior)
        {
            var current = GetBehavior(propertyName);
            return new PropertyTypeCompatibilityResult(current != null && current.DataType == newBehavior.DataType
                ? PropertyTypeCompatibility.Compatible
                : PropertyTypeCompatibility.Incompatible);
        }

        /// <summary>The runtime control kind the control becomes for data of <paramref name="type"/>.</summary>
        public string GetControlProxyKind(NIType type) => GetControlProxyKindBasedOnDataType(type);

        /// <summary>By default the kind does not depend on the data type: none.</summary>
        protected virtual string GetControlProxyKindBasedOnDataType(NIType type) => null;

        /// <summary>True when values of <paramref name="managedType"/> can be wrapped for native code; none can by default.</summary>
        public virtual bool SupportsNativeDataWrapper(Type managedType) => false;
    }

    /// <summary>A control that can be bound to data: it makes its type moderator.</summary>
    public interface IProvidePropertyBindingBehavior
    {
        PropertyTypeModerator CreateModerator();
    }

    /// <summary>Carries the old and the new data type of a control whose type changed.</summary>
    public class TypeChangeEventArgs : EventArgs
    {
        public TypeChangeEventArgs(NIType oldType, NIType newType)
        {
            OldType = oldType;
            NewType = newType;
        }

        public NIType OldType { get; }

        public NIType NewType { get; }
    }

    public delegate void TypeChangeEventHandler(object sender, TypeChangeEventArgs e);

    /// <summary>A control whose data type follows the data bound to it.</summary>
    public interface IAdaptToType
    {
        NIType RepresentationType { get; set; }

        event TypeChangeEventHandler TypeChanged;
    }

    /// <summary>A value-type property, its current type, and the properties whose type follows it.</summary>
    public class ValueTypePropertyInformation
    {
        public ValueTypePropertyInformation(PropertySymbol valueTypeProperty, NIType valueType, IEnumerable<PropertySymbol> dependentProperties)
        {
            ValueTypeProperty = valueTypeProperty;
            ValueType = valueType;
            DependentProperties = new List<PropertySymbol>(dependentProperties ?? Array.Empty<PropertySymbol>());
        }

        public PropertySymbol ValueTypeProperty { get; }

        public NIType ValueType { get; }

        public IReadOnlyList<PropertySymbol> DependentProperties { get; }
    }

    /// <summary>A control that tells which of its properties holds its value type.</summary>
    public interface IQueryValueProperty
    {
        IEnumerable<ValueTypePropertyInformation> ValuePropertyAndValueTypeProperty { get; }
    }

    /// <summary>Tells the data type of a control (a service a control model answers through QueryService).</summary>
    public interface IControlModelTypeProvider
    {
        NIType GetControlType(UIModel controlModel);
    }

    /// <summary>Marks the model of a control (as opposed to a part of one).</summary>
    public interface IControlModel
    {
    }
}
