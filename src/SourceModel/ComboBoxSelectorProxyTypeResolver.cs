/*
 * Resolves the proxy type ids this resolver is exported for into data types. The items-and-values
 * id maps to an array of clusters with two string fields, String and Value, which is built on
 * first request and then cached. The items id maps to a one-dimensional string array, and any
 * other id goes to the base resolver.
 */
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.DataTypes;
using NationalInstruments.PanelCommon.SourceModel;
using System;
using System.Diagnostics.CodeAnalysis;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Type resolver for the combo box control proxy.
    /// </summary>
    [ExportDiagramTypeIdResolver("ComboBoxSelectorProxy_ItemsAndValues")]
    [ExportDiagramTypeIdResolver("ComboBoxSelectorProxy_Items")]
    public class ComboBoxSelectorProxyTypeResolver : ControlProxyPropertyTypeResolver
    {
        /// <summary>
        /// Holds the built type; Unset means it has not been built yet.
        /// </summary>
        private static NIType _itemsAndValuesProxyPropertyType = NIType.Unset;

        /// <inheritdoc/>
        public override NIType ResolveType(string typeId)
        {
            if (typeId == "ComboBoxSelectorProxy_ItemsAndValues")
            {
                // Only the first request builds the cluster array; later calls return the stored
                // type.
                if (_itemsAndValuesProxyPropertyType == NIType.Unset)
                {
                    var classBuilder = NITypes.Factory.DefineCluster();
                    classBuilder.DefineField(NITypes.String, "String");
                    classBuilder.DefineField(NITypes.String, "Value");

                    _itemsAndValuesProxyPropertyType = classBuilder.CreateType().MakeArray();
                }

                return _itemsAndValuesProxyPropertyType;
            }
            else if (typeId == "ComboBoxSelectorProxy_Items")
            {
                return NITypes.StringArray1D;
            }

            return base.ResolveType(typeId);
        }
    }
}
