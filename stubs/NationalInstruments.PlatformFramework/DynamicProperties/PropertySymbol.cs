// Stand-in for the host's property system: a symbol names one property of an element type; its
// metadata (default value or default callback, serializer) may be overridden for a derived type,
// and services (generators, ...) can be attached to it per owner type.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using NationalInstruments.SourceModel.Persistence;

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

        /// <summary>The default value (for no particular element).</summary>
        public object DefaultValue => GetDefaultValue(null);
    }

    /// <summary>Metadata of a property that is saved: its default, and the serializer that writes it, if any.</summary>
    public class SerializablePropertySymbolMetadata : PropertySymbolMetadata
    {
        public SerializablePropertySymbolMetadata(object defaultValue, BasePropertySerializer serializer = null) : base(defaultValue)
        {
            Serializer = serializer;
        }

        public SerializablePropertySymbolMetadata(GetDefaultValueCallback defaultValueCallback, BasePropertySerializer serializer = null)
            : base(defaultValueCallback)
        {
            Serializer = serializer;
        }

        public BasePropertySerializer Serializer { get; }
    }

    public class PropertySymbol
    {
        private static readonly List<PropertySymbol> _allSymbols = new List<PropertySymbol>();

        // Static constructors of element types write these while elements of other types read them.
        private readonly ConcurrentDictionary<Type, PropertySymbolMetadata> _metadata = new ConcurrentDictionary<Type, PropertySymbolMetadata>();
        private readonly ConcurrentDictionary<Type, PropertySymbolMetadata> _htmlMetadata = new ConcurrentDictionary<Type, PropertySymbolMetadata>();
        private readonly List<KeyValuePair<Type, object>> _services = new List<KeyValuePair<Type, object>>();

        public PropertySymbol(string name, Type ownerType, PropertySymbolMetadata metadata)
        {
            Name = name;
            OwnerType = ownerType;
            _metadata[ownerType] = metadata;
            lock (_allSymbols)
            {
                _allSymbols.Add(this);
            }
        }

        public string Name { get; }

        /// <summary>The name shown to the user: the symbol's name.</summary>
        public string DisplayName => Name;

        public Type OwnerType { get; }

        /// <summary>The type of the property's values: that of its default value; object when the default is null.</summary>
        public Type ValueType => DefaultMetadata.DefaultValue?.GetType() ?? typeof(object);

        /// <summary>The symbols an element of <paramref name="elementType"/> has: those of the type and of its base types.</summary>
        public static IReadOnlyList<PropertySymbol> GetSymbols(Type elementType)
        {
            for (var type = elementType; type != null; type = type.BaseType)
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            }
            lock (_allSymbols)
            {
                return _allSymbols.Where(symbol => symbol.OwnerType.IsAssignableFrom(elementType)).ToList();
            }
        }

        /// <summary>The metadata for an element of <paramref name="type"/>: the nearest override up its base types.</summary>
        /// <summary>The metadata the symbol was exposed with (for its owner type).</summary>
        public PropertySymbolMetadata DefaultMetadata => GetMetadata(OwnerType);

        public PropertySymbolMetadata GetMetadata(Type type, bool onHtmlPanel = false)
        {
            for (var current = type; current != null; current = current.BaseType)
            {
                if (onHtmlPanel && _htmlMetadata.TryGetValue(current, out var htmlMetadata))
                {
                    return htmlMetadata;
                }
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

        public void OverrideMetadata<TOwner>(PropertySymbolMetadata metadata) => OverrideMetadata(metadata, typeof(TOwner));

        /// <summary>Gives elements of <typeparamref name="TOwner"/> another default, keeping the serializer.</summary>
        public void OverrideDefaultValue<TOwner>(object defaultValue)
        {
            OverrideMetadata(new SerializablePropertySymbolMetadata(defaultValue, Serializer), typeof(TOwner));
        }

        /// <summary>Gives elements of <typeparamref name="TOwner"/> that sit on a web panel another default.</summary>
        public void OverrideHtmlDefaultValue<TOwner>(object defaultValue)
        {
            _htmlMetadata[typeof(TOwner)] = new SerializablePropertySymbolMetadata(defaultValue, Serializer);
        }

        public void OverrideHtmlAndWpfDefaultValues<TOwner>(object htmlDefaultValue, object wpfDefaultValue)
        {
            OverrideHtmlDefaultValue<TOwner>(htmlDefaultValue);
            OverrideDefaultValue<TOwner>(wpfDefaultValue);
        }

        /// <summary>The serializer of the symbol's own metadata, if it names one.</summary>
        public BasePropertySerializer Serializer => (_metadata[OwnerType] as SerializablePropertySymbolMetadata)?.Serializer;

        public PropertySymbol WithService(object service) => WithService<object>(service);

        public PropertySymbol WithService(object service, Type ownerType)
        {
            lock (_services)
            {
                _services.Add(new KeyValuePair<Type, object>(ownerType, service));
            }
            return this;
        }

        public PropertySymbol WithService<TOwner>(object service) => WithService(service, typeof(TOwner));

        /// <summary>The services of type <typeparamref name="T"/> attached for an element of <paramref name="ownerType"/>.</summary>
        public IEnumerable<T> GetServices<T>(Type ownerType) =>
            ServicesSnapshot().Where(pair => pair.Key.IsAssignableFrom(ownerType)).Select(pair => pair.Value).OfType<T>();

        private KeyValuePair<Type, object>[] ServicesSnapshot()
        {
            lock (_services)
            {
                return _services.ToArray();
            }
        }

        /// <summary>Marks a property whose differences are not shown to the user.</summary>
        public PropertySymbol WithDifferenceNotSupportedMetadata(string reason) => this;

        /// <summary>The default of the property for <paramref name="target"/>, an element or null for the owner type's default.</summary>
        public object GetDefaultValue(object target) =>
            target is NationalInstruments.SourceModel.Element element ? element.DefaultValue(this) : GetMetadata(OwnerType).GetDefaultValue(target);

        /// <summary>Names the theme brushes the property takes its value from.</summary>
        public PropertySymbol WithBrushKeyMetadata(string brushKey, params string[] otherBrushKeys) => this;

        /// <summary>Names the theme brushes the property takes its value from in elements of <typeparamref name="TOwner"/>.</summary>
        public void OverrideBrushKeyMetadata<TOwner>(string brushKey, params string[] otherBrushKeys)
        {
        }

        /// <summary>Lets derived types override the metadata.</summary>
        public PropertySymbol WithOverridableMetadata() => this;

        public override string ToString() => OwnerType.Name + "." + Name;
    }

    /// <summary>A property that is saved with its element.</summary>
    public class SerializablePropertySymbol : PropertySymbol
    {
        public SerializablePropertySymbol(string name, Type ownerType, SerializablePropertySymbolMetadata metadata)
            : base(name, ownerType, metadata)
        {
        }
    }
}
