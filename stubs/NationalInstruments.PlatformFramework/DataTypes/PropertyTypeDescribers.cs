// Stand-in for the host's type system: describers of the types of a control's bound properties, and the
// service through which a control hands one out for the data type bound to it.
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DataTypes
{
    /// <summary>A control's service that makes the describer of its properties for a bound data type.</summary>
    public interface IDescribePropertyTypeProvider
    {
        IDescribePropertyType CreateDescriber(NIType boundType);
    }

    /// <summary>Makes a control's describers through the function the control gives.</summary>
    public sealed class PropertyTypeDescriberProvider : IDescribePropertyTypeProvider
    {
        private readonly Func<NIType, IDescribePropertyType> _createDescriber;

        public PropertyTypeDescriberProvider(UIModel model, Func<NIType, IDescribePropertyType> createDescriber)
        {
            Model = model;
            _createDescriber = createDescriber;
        }

        public UIModel Model { get; }

        public IDescribePropertyType CreateDescriber(NIType boundType) => _createDescriber(boundType);
    }

    /// <summary>Describes one bound property: it has the bound type, every other property is Unset.</summary>
    public sealed class BoundPropertyTypeDescriber : IDescribePropertyType
    {
        private readonly string _propertyName;
        private readonly NIType _boundType;

        public BoundPropertyTypeDescriber(string propertyName, NIType boundType)
        {
            _propertyName = propertyName;
            _boundType = boundType ?? NIType.Unset;
        }

        public IEnumerable<NIType> DependentTypes => _boundType.IsUnset() ? Enumerable.Empty<NIType>() : new[] { _boundType };

        public NIType GetNITypeOfProperty(string propertyName, string moderatedName) =>
            moderatedName == _propertyName ? _boundType : NIType.Unset;
    }
}
