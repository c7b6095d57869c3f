using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using NationalInstruments.Core;
using NationalInstruments.PlatformFramework;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Extension methods for the TreeControlModel
    /// </summary>
    internal static class TreeControlModelExtensions
    {
        /// <summary>
        /// Default field name for the "Path" column
        /// </summary>
        public static readonly string DefaultPathFieldName = "Path";

        /// <summary>
        /// Default field name for the "Data" column
        /// </summary>
        public static readonly string DefaultColumnFieldName = "Data";

        /// <summary>
        /// Gets the number of fields in the tree element cluster
        /// </summary>
        public static int GetTreeElementFieldCount(this TreeControlModel model)
        {
            var elementType = model.DataSourceType.GetElementTypeIfArray();
            // Returns 0 when the element is not a cluster, so UpdateColumnsForDataSourceType then
            // removes every column.
            return elementType.IsCluster() ? elementType.GetMembers().Count : 0;
        }

        /// <summary>
        /// Gets the names of fields in the tree element cluster
        /// </summary>
        public static IEnumerable<string> GetTreeElementFieldNames(this TreeControlModel model)
        {
            var elementType = model.DataSourceType.GetElementTypeIfArray();
            // Returns null, not an empty sequence, when the element is not a cluster.
            return elementType.IsCluster() ? elementType.GetMembers().Select(column => column.GetName()) : null;
        }

        /// <summary>
        /// Update column collection with appropriate default column models/types for DataSource type
        /// </summary>
        public static void UpdateColumnsForDataSourceType(this TreeControlModel model)
        {
            var columns = model.Columns;
            var curColumnCount = columns.Count;
            var newColumnCount = model.GetTreeElementFieldCount();
            var deltaColumnCount = newColumnCount - curColumnCount;
            // i steps one at a time from the current count to the new count, so the loop ends
            // exactly when the column count matches the field count.
            for (int i = curColumnCount; i != newColumnCount;)
            {
                if (deltaColumnCount > 0)
                {
                    var column = TabularControlColumnModel.Create(ElementCreateInfo.ForNew);
                    // i becomes 1 only when the column being added is at index 0, which happens
                    // only when growing from zero columns.
                    if (++i == 1)
                    {
                        // Set the width of the path column to NaN to auto us it to fit the remaining space.
                        column.Width = Double.NaN;
                    }
                    columns.Add(column);
                }
                else
                {
                    // Removing at newColumnCount repeatedly drops the tail, because later columns
                    // shift down. For example, going from 4 to 2 removes index 2 twice and keeps
                    // the first two.
                    columns.RemoveAt(newColumnCount);
                    --i;
                }
            }
        }

        /// <summary>
        /// Changes the tree element type to add or remove data columns as needed
        /// </summary>
        public static void SetColumnCount(this TreeControlModel model, int newSize)
        {
            // The element type must be a cluster, since ToArray cannot be called on a null
            // sequence of names.
            var curFieldNames = model.GetTreeElementFieldNames().ToArray();
            var newFieldNames = new string[newSize];

            var elementTypeBuilder = NITypes.Factory.DefineCluster();
            for (int i = 0; i < newSize; ++i)
            {
                // Existing names are kept by position. New fields get a unique name based on
                // "Data", checked against the names already chosen; slots not yet filled are null.
                newFieldNames[i] = (i < curFieldNames.Length) ? curFieldNames[i] :
                    UniqueNameHelpers.CreateUniqueName(newFieldNames, DefaultColumnFieldName);

                // Every field is rebuilt as String whatever its previous type, matching the only
                // column type the moderator accepts.
                elementTypeBuilder.DefineField(NITypes.String, newFieldNames[i]);
            }
            
            // Wrapped as a 1D array. Shrinking drops trailing fields and their names.
            model.DataSourceType = elementTypeBuilder.CreateType().MakeArray();
        }

        /// <summary>
        /// Get the dataSourceType in serialized and encoded form
        /// </summary>
        public static string GetSerializedAndEncodedDataSourceType(this TreeControlModel model)
        {
            // A null model or an unset type yields null instead of an encoded value.
            if (model == null || model.DataSourceType == NIType.Unset)
            {
                return null;
            }
            var json = JsonDataTypeSerializer.SerializeNIType(model.DataSourceType).ToString();
            // The JSON form is UTF-8 encoded and then base64 encoded, so the result is plain
            // ASCII.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
        }
    }
}
