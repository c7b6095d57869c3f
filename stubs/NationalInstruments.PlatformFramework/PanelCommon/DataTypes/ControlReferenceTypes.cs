// Stand-in for the host: the data type of a reference to a control, made from its proxy's .NET type, and
// the describer used when a control's properties need no bound types.
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.DataTypes;

namespace NationalInstruments.DataTypes
{
    public static class DotNetNITypeHelper
    {
        /// <summary>A reference type named after <paramref name="proxyType"/>: equal for the same proxy type.</summary>
        public static NIType CreateControlReferenceNITypeForDotNetType(Type proxyType, IDescribePropertyType describer, ICompositionHost host) =>
            ControlReferenceNITypes.Register(NITypes.Factory.DefineRefnum(proxyType.FullName), proxyType);
    }
}

namespace NationalInstruments.PanelCommon.DataTypes
{
    /// <summary>Names of the property categories and the namespace their documents use.</summary>
    public static class PropertyCategories
    {
        public const string LabVIEWNamespace = NationalInstruments.SourceModel.NamespaceConstants.ControlsNamespace;
    }

    /// <summary>Describes no property types: no dependent types, and Unset for every property.</summary>
    public sealed class DefaultPropertyTypeDescriber : IDescribePropertyType
    {
        public static readonly DefaultPropertyTypeDescriber Instance = new DefaultPropertyTypeDescriber();

        private DefaultPropertyTypeDescriber()
        {
        }

        public IEnumerable<NIType> DependentTypes => Enumerable.Empty<NIType>();

        public NIType GetNITypeOfProperty(string propertyName, string moderatedName) => NIType.Unset;
    }
}
