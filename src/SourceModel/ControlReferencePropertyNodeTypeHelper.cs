using NationalInstruments.Dfir;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;
using NationalInstruments.Core;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using NationalInstruments.Controls;
using NationalInstruments.PanelCommon;
using NationalInstruments.PanelCommon.Common;

namespace NationalInstruments.Controls.SourceModel
{
	/// <summary>
	/// This helper provides the hook to treat property nodes of control references as a native property node with additional drilldown nodes if provided.
	/// </summary>
	[ExportTypeServiceProvider(typeof(IPropertyNodeTypeHelper))]
	[RequiredKeyword("ReferenceType")]
	[Obsolete("2020-07-28: ControlReferencePropertyNodeTypeHelper is obsolete. Use ControlReferencePropertyNodeTypeBehavior instead.")]
	public class ControlReferencePropertyNodeTypeHelper : IPropertyNodeTypeHelper
	{
		/// <summary>
		/// Import the attached filters that provide the filtering behavior.
		/// </summary>
		[ImportMany]
		public IEnumerable<Lazy<IPropertyNodeFilter, IControlReferencePropertyNodeFilterMetadata>> ControlPropertyFilters { get; set; }

		#region IPropertyNodeTypeHelper Implementation

		/// <summary>
		/// Gets the default filter.
		/// </summary>
		/// <param name="type">The data type.</param>
		/// <returns>The primary filter.</returns>
		public IPropertyNodeFilter GetDefaultFilter(NIType type)
		{
			return GetApplicableFilter(type);
		}

		/// <summary>
		/// Gets the filter instances for a given type.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="allFilters">True if all filters should be retrieved. If false, only default filters will be returned.</param>
		/// <returns>The individual filters.</returns>
		public IEnumerable<IPropertyNodeFilter> GetFilters(NIType type, bool allFilters)
		{
			// allFilters is ignored. Either way, the result is built from the single applicable
			// filter.
			return GetApplicableFilter(type).ToEnumerable();
		}

		/// <summary>
		/// Gets the applicable filter for the given type.
		/// </summary>
		/// <param name="type">The type to get the applicable filter for.</param>
		/// <returns>The applicable filter.</returns>
		private IPropertyNodeFilter GetApplicableFilter(NIType type)
		{
			var runtimeType = PFTypes.NITypeToRuntimeType(type);
			var runtimeTypeName = runtimeType.FullName;
			// The cache is keyed by the runtime type's full name. A null result is cached too, so
			// a type with no matching filter is never searched again.
			if (!_typeIdentifierToApplicableFilterCache.ContainsKey(runtimeTypeName))
			{
				IPropertyNodeFilter applicableFilter = null;
				var currentProxyType = runtimeType;

				// The walk goes from the exact runtime type up through its base types, so the most
				// derived type with a filter wins. For example, a type derived from B, with a
				// filter only for B, gets B's filter. It stops after System.Object, whose BaseType
				// is null.
				while (applicableFilter == null && currentProxyType != null)
				{
					// Names are compared ordinally. If several filters name the same type, the
					// first in import order wins, and only the matched filter's Lazy value is
					// created.
					applicableFilter = ControlPropertyFilters.FirstOrDefault(propertyFilter => propertyFilter.Metadata.SupportedProxyTypeName.Equals(currentProxyType.FullName))?.Value;
					currentProxyType = currentProxyType.BaseType;
				}

				// Two threads may both compute a filter. TryAdd keeps the first one stored, and
				// both return it below.
				_typeIdentifierToApplicableFilterCache.TryAdd(runtimeTypeName, applicableFilter);
			}

			return _typeIdentifierToApplicableFilterCache[runtimeTypeName];
		}

		#endregion

		#region ITypeServiceProvider implementation

		/// <summary>
		/// Gets a service interface from a given instance.
		/// </summary>
		/// <typeparam name="T">The interface type being queried.</typeparam>
		/// <param name="type">Type requesting the behavior.</param>
		/// <returns>The interface from the service query, or null if it was not found or there was an error.</returns>
		public QueryResult<T> QueryService<T>(NIType type)
			where T : class
		{
			// Only control reference types queried for IPropertyNodeTypeHelper get this instance
			// back.
			if (type.IsControlReference() && typeof (T) == typeof (IPropertyNodeTypeHelper))
			{
				return new QueryResult<T>(this as T);
			}

			return new QueryResult<T>();
		}

		#endregion

		/// <summary>
		/// Gets if the type can be handled.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns>True if this helper can handle a particular type.</returns>
		public bool HandlesType(NIType type)
		{
			return type.IsControlReference();
		}

		/// <summary>
		/// Cache of current attempts to get the applicable filter for a given type.
		/// </summary>
		private ConcurrentDictionary<string, IPropertyNodeFilter> _typeIdentifierToApplicableFilterCache = new ConcurrentDictionary<string, IPropertyNodeFilter>();
	}
}
