using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Json;
using NationalInstruments.Controls;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;
using NationalInstruments.Common;
using NationalInstruments.PanelCommon.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
	/// <summary>
	/// Provides helper methods for design-time LVDataGridColumnModel.
	/// </summary>
	public static class LVDataGridColumnModelExtensions
	{
		/// <summary>
		/// Used for serialize <see cref="LVDataGridColumnModel.FieldName"/> and <see cref="LVDataGridColumnModel.Index"/>
		/// symbols if <see cref="RuntimeExposurePolicy.Index"/> is implied.
		/// </summary>
		/// <remarks>
		/// <see cref="LVDataGridColumnModel.MetaData.GetPersistenceValue(string, MockModelDocumentSerializationContext)"/> doesn't work  
		/// when <see cref="RuntimeExposurePolicy.Index"/> is implied. A valid runtime identifier is required for
		/// <see cref="LVDataGridColumnModel.Index"/> serialization, but the runtime identifier provider is unavailable.
		/// </remarks>
        public static JsonObject SerializeIndexAndFieldName(this LVDataGridColumnModel columnModel)
        {
            // Both properties are written with this one context, so they share the same hints and
            // the column's runtime identifier provider.
            HtmlGenerationContext htmlGenerationContext = new HtmlGenerationContext(HtmlGenerationHints.SerializeAsIntended, columnModel.GetRuntimeIdentifierProvider());
			HtmlGenerator.TryGeneratePropertyJson(columnModel,
				LVDataGridColumnModel.IndexSymbol,
				htmlGenerationContext,
				out JsonObject indexJson);
			// The field name is looked up by its string name with no property expression, unlike
			// the index, which goes through its symbol.
			HtmlGenerator.TryGeneratePropertyJson(columnModel, 
				"fieldName", 
				(PropertyExpression)null, 
				htmlGenerationContext, 
				out JsonObject fieldNameJson);
			// Merges the field name entries into the index object, so the caller gets one JSON
			// object holding both properties.
			indexJson.AddRange(fieldNameJson);

			return indexJson;
		}

		/// <summary>
		/// Determines whether column shows aggregates.
		/// </summary>
		/// <param name="columnModel">The column.</param>
		/// <returns><c>true</c> if column shows aggregates; otherwise <c>false</c>.</returns>
		public static bool CanShowAggregates(this LVDataGridColumnModel columnModel)
        {
            var columnElement = columnModel.ColumnElement;

            // A column without an element never shows aggregates.
            if (columnElement == null)
                return false;

            // The element type alone is not enough; the value type must also be a supported
            // number.
            if (columnElement is NumericControlModel || columnElement is LVProgressBarModel)
                return CanShowAggregates(columnModel.ValueType);

            return false;
        }

		/// <summary>
		/// Determines whether the specified column type can show aggregates.
		/// </summary>
		/// <param name="columnType">Type of the column.</param>
		/// <returns>true if column can show aggregates.</returns>
		public static bool CanShowAggregates(NIType columnType)
        {
            // Only double, single and 8 to 32 bit signed or unsigned integers qualify; any other
            // kind returns false.
            switch (columnType.GetKind())
            {
                case NITypeKind.Double:
                case NITypeKind.Single:
                case NITypeKind.Int8:
                case NITypeKind.Int16:
                case NITypeKind.Int32:
                case NITypeKind.UInt8:
                case NITypeKind.UInt16:
                case NITypeKind.UInt32:
                    return true;

                default:
                    return false;
            }
        }
	}
}
