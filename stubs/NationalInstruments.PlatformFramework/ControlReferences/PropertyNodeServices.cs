// Stand-in for the host: the services that let a property node work on a control reference. Type service
// providers are exported through MEF and asked, for a data type, for the service (helper, behavior) that
// handles it; property-node filters are exported with the name of the proxy type they filter.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Dfir;

namespace NationalInstruments.DataTypes
{
    /// <summary>Answers service queries for the data types it handles.</summary>
    public interface ITypeServiceProvider
    {
        QueryResult<T> QueryService<T>(NIType type) where T : class;
    }

    /// <summary>Exports a type service provider; <see cref="ServiceType"/> names the service it offers.</summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ExportTypeServiceProviderAttribute : ExportAttribute
    {
        public ExportTypeServiceProviderAttribute(Type serviceType) : base(typeof(ITypeServiceProvider))
        {
            ServiceType = serviceType;
        }

        public Type ServiceType { get; }
    }

    /// <summary>The keyword a data type must carry for the provider to be asked.</summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class RequiredKeywordAttribute : Attribute
    {
        public RequiredKeywordAttribute(string requiredKeyword)
        {
            RequiredKeyword = requiredKeyword;
        }

        public string RequiredKeyword { get; }
    }

    /// <summary>How a field can be reached: read, written, or both.</summary>
    [Flags]
    public enum NIFieldAccessPolicies
    {
        Read = 1,
        Write = 2,
        ReadWrite = Read | Write
    }

    /// <summary>Control-reference data types: a reference type made for a proxy type (see DotNetNITypeHelper).</summary>
    public static class ControlReferenceNITypes
    {
        private static readonly ConcurrentDictionary<string, Type> _proxyTypes = new ConcurrentDictionary<string, Type>();

        /// <summary>Records the proxy type a control-reference type was made for.</summary>
        internal static NIType Register(NIType referenceType, Type proxyType)
        {
            _proxyTypes[referenceType.Name] = proxyType;
            return referenceType;
        }

        /// <summary>The proxy type of a control-reference type; null for any other type.</summary>
        internal static Type GetProxyType(NIType type) =>
            type != null && type.Kind == NITypeKind.Refnum && type.Name != null && _proxyTypes.TryGetValue(type.Name, out var proxyType) ? proxyType : null;

        /// <summary>True for a reference type made for a control proxy type.</summary>
        public static bool IsControlReference(this NIType type) => GetProxyType(type) != null;
    }
}

namespace NationalInstruments.Dfir
{
    /// <summary>Chooses which properties a property node offers.</summary>
    public interface IPropertyNodeFilter
    {
        void FilterProperties(PropertyNodeInstance instance, PropertyItem[] properties);
    }

    /// <summary>The metadata a control-reference property-node filter is exported with.</summary>
    public interface IControlReferencePropertyNodeFilterMetadata
    {
        /// <summary>Full name of the proxy type the filter is for.</summary>
        string SupportedProxyTypeName { get; }

        string UniqueIdentifier { get; }
    }

    /// <summary>Gives the property-node filters for the data types it handles.</summary>
    public interface IPropertyNodeTypeHelper : ITypeServiceProvider
    {
        IPropertyNodeFilter GetDefaultFilter(NIType type);

        IEnumerable<IPropertyNodeFilter> GetFilters(NIType type, bool allFilters);

        bool HandlesType(NIType type);
    }

    /// <summary>Property-node behavior for the data types it handles.</summary>
    public interface IPropertyNodeTypeBehavior : IPropertyNodeTypeHelper
    {
        NIFieldAccessPolicies GetPreferredTerminalDirection(PropertyItem propertyItem, NIType instanceDataType);
    }
}

namespace NationalInstruments.Controls.Runtime
{
    using NationalInstruments.PanelRuntime;

    public class RadioButtonGroupProxy : ControlReferenceProxy
    {
    }

    public class RingSelectorProxy : ControlReferenceProxy
    {
    }

    public class TabControlProxy : ControlReferenceProxy
    {
    }

    public class TextProxy : ControlReferenceProxy
    {
    }

    public class TreeControlProxy : ControlReferenceProxy
    {
    }

    public class UrlImageProxy : ControlReferenceProxy
    {
    }

    public class FrontPanelCanvasProxy : ControlReferenceProxy
    {
        public object BackgroundColor { get; set; }
    }
}
