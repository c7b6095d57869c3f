using NationalInstruments.Dfir;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;
using NationalInstruments.Core;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using NationalInstruments.Controls;
using NationalInstruments.PanelCommon;
using NationalInstruments.PanelCommon.Common;

namespace NationalInstruments.Controls.SourceModel
{
	/// <summary>
	/// A behavior for providing the hook to treat property nodes of control references as a native property node with additional drilldown nodes if provided.
	/// </summary>
	[ExportTypeServiceProvider(typeof(IPropertyNodeTypeBehavior))]
	[RequiredKeyword("ReferenceType")]
	public class ControlReferencePropertyNodeTypeBehavior : ControlReferencePropertyNodeTypeHelper, IPropertyNodeTypeBehavior
	{
		#region IPropertyNodeTypeBehavior Implementation

		/// <summary>
		/// Gets the preferred data flow direction for the given type.
		/// </summary>
		/// <param name="propertyItem">The property item being inuqired.</param>
		/// <param name="instanceDataType">The instance type.</param>
		/// <returns>The preferred data flow direction.</returns>
		public NIFieldAccessPolicies GetPreferredTerminalDirection(PropertyItem propertyItem, NIType instanceDataType)
		{
			// Both arguments are ignored, so every property on a control reference is offered as
			// read-write.
			return NIFieldAccessPolicies.ReadWrite;
		}

		#endregion

		#region ITypeServiceProvider implementation

		/// <summary>
		/// Gets a service interface from a given instance.
		/// </summary>
		/// <typeparam name="T">The interface type being queried.</typeparam>
		/// <param name="type">Type requesting the behavior.</param>
		/// <returns>The interface from the service query, or null if it was not found or there was an error.</returns>
		public new QueryResult<T> QueryService<T>(NIType type)
			where T : class
		{
			// The `new` modifier hides the base method. A call made through a variable typed as
			// the base class still runs the base version, which answers only for
			// IPropertyNodeTypeHelper.
			if (type.IsControlReference() && typeof (T) == typeof (IPropertyNodeTypeBehavior))
			{
				return new QueryResult<T>(this as T);
			}

			// An empty result tells the caller this provider does not handle the type or
			// interface.
			return new QueryResult<T>();
		}

		#endregion
	}
}
