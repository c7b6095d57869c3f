using System;
using System.Collections.Generic;
using NationalInstruments.Core;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.Controls.Design
{
	/// <summary>
	/// Creates <see cref="PropertySymbolDataModel"/> using <see cref="IntervalPropertySymbolDataModel"/>.
	/// </summary>
	public class IntervalPropertySymbolModelCreator : PropertySymbolDataModelCreator
	{
		/// <summary>
		/// Constructs a <see cref="PropertySymbolDataModel"/> from a collection of elements and their property symbol.
		/// </summary>
		/// <param name="models">The elements.</param>
		/// <param name="property">The property symbol.</param>
		/// <param name="propertyType">The type of the property.</param>
		/// <param name="startTransaction">Whether to start a transaction or not.</param>
		protected override PropertySymbolDataModel ConstructDataModel(IEnumerable<Element> models, PropertySymbol property, Type propertyType, bool startTransaction)
		{
			// The interval data model is built from the elements and the property symbol alone, so
			// the property type and transaction flag do not change what is returned here.
			return new IntervalPropertySymbolDataModel(models, property);
		}
	}
}
