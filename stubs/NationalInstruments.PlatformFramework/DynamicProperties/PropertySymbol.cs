// Stand-in for the host's property system: a symbol names one property of an element type; its
// metadata (default value or default callback, serializer) may be overridden for a derived type,
// and services (generators, ...) can be attached to it per owner type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.DynamicProperties
{
    public delegate object GetDefaultValueCallback(object target);

    public class PropertySymbolMetadata
    {
        private readonly object _defaultValue;
        private readonly GetDefaultValueCallback _defaultValueCallback;

        public PropertySymbolMetadata(object defaultValue)
        {
            _defaultValue = defaultValue;
        }

        public PropertySymbolMetadata(GetDefaultValueCallback defaultValueCallback)
        {
            _defaultValueCallback = defaultValueCallback;
        }

        public object GetDefaultValue(object target) => _defaultValueCallback != null ? _defaultValueCallback(target) : _defaultValue;
    }

    public class PropertySymbol
    {
        private readonly Dictionary<Type, PropertySymbolMetadata> _metadata = new Dictionary<Type, PropertySymbolMetadata>();
        private readonly List<KeyValuePair<Type, object>> _services = new List<KeyValuePair<Type, object>>();

        public PropertySymbol(string name, Type ownerType, PropertySymbolMetadata metadata)
        {
            Name = name;
            OwnerType = ownerType;
            _metadata[ownerType] = metadata;
        }

        public string Name { get; }

        public Type OwnerType { get; }

        /// <summary>The metadata for an element of <paramref name="type"/>: the nearest override up its base types.</summary>
        public PropertySymbolMetadata GetMetadata(Type type)
        {
            for (var current = type; current != null; current = current.BaseType)
            {
                if (_metadata.TryGetValue(current, out var metadata))
                {
                    return metadata;
                }
            }
            return _metadata[OwnerType];
        }

        public void OverrideMetadata(PropertySymbolMetadata metadata, Type forType)
        {
            _metadata[forType] = metadata;
        }

        public PropertySymbol WithService(object service) => WithService<object>(service);

        public PropertySymbol WithService<TOwner>(object service)
        {
            _services.Add(new KeyValuePair<Type, object>(typeof(TOwner), service));
            return this;
        }

        /// <summary>The services of type <typeparamref name="T"/> attached for an element of <paramref name="ownerType"/>.</summary>
        public IEnumerable<T> GetServices<T>(Type ownerType) =>
            _services.Where(pair => pair.Key.IsAssignableFrom(ownerType)).Select(pair => pair.Value).OfType<T>();

        public override string ToString() => OwnerType.Name + "." + Name;
    }
}
