/*
 * Reports the NI types tied to a ring control whose bound property type is fixed at construction.
 * The items-and-values type is an array of clusters that pairs a String label with a Value of the
 * bound type, and it is rebuilt on every request rather than cached.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.DataTypes;

namespace NationalInstruments.Controls.DataTypes
{
    /// <summary>
    /// Describes the types associated with the Ring proxy control
    /// </summary>
    internal sealed class RingBoundPropertyTypeDescriber : IDescribePropertyType
    {
        private readonly NIType _boundPropertyType;

        public RingBoundPropertyTypeDescriber(NIType boundPropertyType)
        {
            _boundPropertyType = boundPropertyType;
        }

        public IEnumerable<NIType> DependentTypes
        {
            get
            {
                // An unset bound type yields no dependent types, so nothing is built from it.
                if (!_boundPropertyType.IsUnset())
                {
                    return CreateItemsAndValuesType(_boundPropertyType).ToEnumerable();
                }

                return Array.Empty<NIType>();
            }
        }

        public NIType GetNITypeOfProperty(string propertyName, string moderatedName)
        {
            // Only the moderated name is compared and propertyName is ignored; any other name
            // gives Unset.
            if (moderatedName == "ItemsAndValues")
            { 
                return CreateItemsAndValuesType(_boundPropertyType);
            }

            return NIType.Unset;
        }

        private NIType CreateItemsAndValuesType(NIType boundType)
        {
            var builder = NITypes.Factory.DefineCluster();
            builder.DefineField(NITypes.String, "String");
            builder.DefineField(boundType, "Value");
            return builder.CreateType().MakeArray();
        }
    }
}
