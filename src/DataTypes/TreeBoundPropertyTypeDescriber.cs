/*
 * Reports the NI types for a tree control from its bound data type and a selection flag, both set
 * at construction. DependentTypes and GetNITypeOfProperty agree with each other: the data source
 * is the bound type, the selection is a string or a string array, and the selected data is one
 * element or the whole bound type.
 */
using System.Collections.Generic;
using NationalInstruments.DataTypes;

namespace NationalInstruments.Controls.DataTypes
{
    /// <summary>
    /// Describes the types associated with the tree proxy control
    /// </summary>
    internal sealed class TreeBoundPropertyTypeDescriber : IDescribePropertyType
    {
        private readonly NIType _boundPropertyType;
        private readonly bool _isSingleSelection;

        public TreeBoundPropertyTypeDescriber(NIType boundPropertyType, bool isSingleSelection)
        {
            _boundPropertyType = boundPropertyType;
            _isSingleSelection = isSingleSelection;
        }

        public IEnumerable<NIType> DependentTypes
        {
            get
            {
                // With an unset bound type the sequence is empty.
                if (!_boundPropertyType.IsUnset())
                {
                    // The bound type is yielded first. In multi-select mode it is yielded twice,
                    // once as the data source and once as the selected data type.
                    yield return _boundPropertyType;

                    if (_isSingleSelection)
                    {
                        yield return NITypes.String;
                        yield return _boundPropertyType.GetElementType();
                    }
                    else
                    {
                        yield return NITypes.StringArray1D;
                        yield return _boundPropertyType;
                    }
                }
            }
        }


        public NIType GetNITypeOfProperty(string propertyName, string moderatedName)
        {
            // Lookup goes by moderated name only, and unknown names give Unset.
            switch (moderatedName)
            {
                case "DataSource":
                    return _boundPropertyType;

                case "Selection":
                    return _isSingleSelection
                        ? NITypes.String
                        : NITypes.StringArray1D;

                case "SelectedData":
                    return _isSingleSelection
                        ? _boundPropertyType.GetElementType()
                        : _boundPropertyType;

                default:
                    return NIType.Unset;
            }
        }
    }
}
