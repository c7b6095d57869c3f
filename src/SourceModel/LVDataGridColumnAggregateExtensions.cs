using System;
using System.Linq;

namespace NationalInstruments.Controls.SourceModel
{
	/// <summary>
	/// Extension methods for LVDataGridColumnAggregateType
	/// </summary>
	public static class LVDataGridColumnAggregateExtensions
	{
		/// <summary>
		/// Gets the default label for each LVDataGridColumnAggregateType
		/// </summary>
		/// <param name="type">The aggregate type of the aggregate.</param>
		/// <returns>The default label as a string</returns>
		public static string GetDefaultLabel(this LVDataGridColumnAggregateType type)
		{
			// None, and any type without a case, keeps the empty label.
			string defaultLabel = string.Empty;
			switch(type)
			{
				case LVDataGridColumnAggregateType.Average:
					defaultLabel = "Avg";
					break;
				case LVDataGridColumnAggregateType.Count:
					defaultLabel = "Count";
					break;
				case LVDataGridColumnAggregateType.Minimum:
					defaultLabel = "Min";
					break;
				case LVDataGridColumnAggregateType.Maximum:
					defaultLabel = "Max";
					break;
				case LVDataGridColumnAggregateType.Sum:
					defaultLabel = "Sum";
					break;
				case LVDataGridColumnAggregateType.Product:
					defaultLabel = "Product";
					break;
				case LVDataGridColumnAggregateType.SampleStandardDeviation:
					defaultLabel = "StDev";
					break;
				case LVDataGridColumnAggregateType.PopulationStandardDeviation:
					defaultLabel = "StDevP";
					break;
				case LVDataGridColumnAggregateType.SampleVariance:
					defaultLabel = "Var";
					break;
				case LVDataGridColumnAggregateType.PopulationVariance:
					defaultLabel = "VarP";
					break;
			}
			return defaultLabel;
		}

		/// <summary>
		/// Gets the html name of the LVDataGridColumnAggregateType which is used in the generated html.
		/// </summary>
		/// <param name="type">The aggregate type of the aggregate.</param>
		/// <returns>html name of LVDataGridColumnAggregateType as a string</returns>
		public static string GetHtmlName(this LVDataGridColumnAggregateType type)
		{
			// Unlike GetDefaultLabel, there is no fallback: None or any unlisted type throws
			// NotSupportedException.
			switch (type)
			{
				case LVDataGridColumnAggregateType.Average:
					return "avg";
				case LVDataGridColumnAggregateType.Count:
					return "count";
				case LVDataGridColumnAggregateType.Minimum:
					return "min";
				case LVDataGridColumnAggregateType.Maximum:
					return "max";
				case LVDataGridColumnAggregateType.Sum:
					return "sum";
				case LVDataGridColumnAggregateType.Product:
					return "product";
				case LVDataGridColumnAggregateType.SampleStandardDeviation:
					return "stdev";
				case LVDataGridColumnAggregateType.PopulationStandardDeviation:
					return "stdevp";
				case LVDataGridColumnAggregateType.SampleVariance:
					return "var";
				case LVDataGridColumnAggregateType.PopulationVariance:
					return "varp";
				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Initializes the aggregate type and its default label to the first aggregate type and its label not already in use in the aggregates model. 
		/// Assumes that all aggregate models in the aggregates model have a unique aggregate type.
		/// </summary>
		/// <param name="aggregate">The aggregate Model to be initialized.</param>
		/// <param name="aggregates">The aggregates model which contains the aggregate model to be initialized, and uses it to ensure a unique aggregate type.</param>
		public static void InitializeToFirstUnusedAggregateType(this LVDataGridColumnAggregateModel aggregate, LVDataGridColumnAggregatesModel aggregates)
		{
			LVDataGridColumnAggregateType chosenType = LVDataGridColumnAggregateType.None;
			// If the aggregate being initialized is already in the collection, its own current
			// type counts as used. The set also absorbs duplicate types.
			var usedTypes = aggregates.Aggregates.Select(a => a.AggregateType).ToHashSet();

			// Types are tried in the order AllAggregateTypes lists them, and the first free one
			// wins.
			foreach (var type in LVDataGridColumnAggregateTypes.AllAggregateTypes)
			{
				if (!usedTypes.Contains(type))
				{
					chosenType = type;
					break;
				}
			}
			// When every type is already taken, chosenType stays None and the label becomes the
			// empty string.
			aggregate.AggregateType = chosenType;
			aggregate.Label = GetDefaultLabel(chosenType);
		}
	}
}
