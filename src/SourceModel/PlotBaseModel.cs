using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Globalization;
using System.Json;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xaml;
using System.Xaml.Schema;
using System.Xml.Serialization;
using NationalInstruments;
using NationalInstruments.Compiler;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Annotations;
using NationalInstruments.Controls.Booleans;
using NationalInstruments.Controls.Converters;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Graphs;
using NationalInstruments.Controls.Industry;
using NationalInstruments.Controls.Numerics;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Events.SourceModel;
using NationalInstruments.ExecutionFramework.Communications;
using NationalInstruments.ExecutionFramework.Communications.Types;
using NationalInstruments.ExecutionFramework.SourceModel;
using NationalInstruments.Expressions.SourceModel;
using NationalInstruments.Internal.Source;
using NationalInstruments.Internal.Source.Constants;
using NationalInstruments.MocCommon;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.Models;
using NationalInstruments.NativeTarget;
using NationalInstruments.Net;
using NationalInstruments.Net.Internal;
using NationalInstruments.Net.SourceModel;
using NationalInstruments.PanelCommon.Properties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Restricted;
using NationalInstruments.RuntimeSerialization;
using NationalInstruments.ServiceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Utility;
using NationalInstruments.Verification;
using NationalInstruments.VI.Compiler;
using NationalInstruments.VI.SourceModel;
using NationalInstruments.Shared.MocCommon;
using NationalInstruments.Controls.Internal.Source;
using NationalInstruments.Editors;
using NationalInstruments.Editors.Container;
using NationalInstruments.Internal;
using NationalInstruments.DataConnections;
using NationalInstruments.ExecutionFramework;
using NationalInstruments.NetworkPublishing;
using NationalInstruments.PanelCommon;
using NationalInstruments.Shared.LabVIEW.ExecutionFramework.SourceModel;
using NationalInstruments.Editors.TunnelEditor;
using NationalInstruments.PanelCommon.CommonModeling;
using NationalInstruments.Shared.LabVIEW;

namespace NationalInstruments.Controls.SourceModel
{
	/// <summary>
	/// This class is the base class for all Plots.
	/// </summary>
	public abstract class PlotBaseModel : UIComponentModel, IXamlGeneratorProvider
	{
		/// <summary>
		/// Localized content is keyed by each plot's position in its graph's Plots collection (see
		/// MakeDictionaryKeyName), so one static service is shared by all plot instances.
		/// </summary>
		private static readonly ElementLocalizableContentService _localizableContentService =
			new ElementLocalizableContentService(MakeDictionaryKeyName);

		/// <inheritdoc />
		public abstract XamlGenerationHelper XamlGenerationHelper
		{
			get;
		}

		/// <inheritdoc />
		public override QueryResult<T> QueryService<T>()
		{
			if ( typeof(T) == typeof(ILocalizableContentService) )
				return new QueryResult<T>(_localizableContentService as T);

			// Plots never take part in search. The flag is cleared whether the service came from
			// the base query or was created here.
			if ( typeof(T) == typeof(ISearchable) )
			{
				var queryResult = base.QueryService<ISearchable>().FirstOrDefault() ?? new DefaultSearchableService(this);
				queryResult.Searchable = false;
				return new QueryResult<T>(queryResult as T);
			}

			return base.QueryService<T>();
		}

		/// <inheritdoc />
		protected override IDocumentation CreateDocumentation()
		{
			// The documentation instance name follows the plot's Label, so it changes when the
			// label changes.
			var documentation = new Documentation(base.CreateDocumentation());
			documentation.InstanceName = Label;
			return documentation;
		}

		/// <summary>
		/// Requires the element to be a PlotBaseModel whose Owner is an IGraphModel; otherwise the
		/// casts throw. The key is the plot's index written in invariant culture, so the third plot
		/// gets "2". Keys follow position, so they shift when plots are removed or reordered.
		/// </summary>
		private static string MakeDictionaryKeyName(Element element)
		{
			var plot = (PlotBaseModel)element;
			var index = ((IGraphModel)element.Owner).Plots.IndexOf(plot);
			var newKeyName = index.ToString(CultureInfo.InvariantCulture);
			return newKeyName;
		}

		/// <inheritdoc />
		public override IEnumerable<ParsableNamespaceVersionCompatibility> ParsableNamespaceVersionCompatibility =>
			base.ParsableNamespaceVersionCompatibility.Concat(
				EnumerableHelper.ToEnumerable(
					new ParsableNamespaceVersionCompatibility("http://www.ni.com/Controls.LabVIEW.Design", NamespaceSchema.VersionZero)));

		/// <inheritdoc />
		public override string ControlProxyKind { get; } = "NationalInstruments.Controls.Plot";

		/// <summary>
		/// A helper class that provides Xaml generation specific to this Control.
		/// </summary>
		/// <remarks>Allows the abstract PlotBaseModel to contain the common overrides.</remarks>
		protected abstract class PlotBaseXamlHelper : PanelControlXamlGenerationHelper
		{
			/// <inheritdoc />
			public override bool HasSkins => false;

			/// <summary>
			/// This method maps a property of the <see cref="PlotBaseModel"/> to its Xaml attribute name.
			/// </summary>
			/// <param name="model">The model whose property is being mapped.</param>
			/// <param name="propertyName">The property being mapped.</param>
			/// <returns>The attribute name of the property.</returns>
			public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
			{
				var name = propertyName.Name;

				// Label and Visibility properties exist in the source model, but are not supported by the runtime, so we need to
				// have an attribute name defined, even though we won't generate it in Xaml unless it has a value.
				if ( name == "Label" || name == "Visibility" )
				{
					return DefaultAttributeName(propertyName);
				}
				return base.AttributeName(model, propertyName);
				}

			/// <summary>
			/// Specifies the visit pattern used to visit a property.
			/// </summary>
			/// <param name="model">An instance of <see cref="PlotBaseModel"/>.</param>
			/// <param name="propertySymbol">The <see cref="PropertySymbol"/> being visited.</param>
			/// <param name="propertyValue">The <see cref="PropertyExpression"/> being visited.</param>
			/// <param name="uiElement">The <see cref="TypelessXamlElement"/> to which this property visit will generate.</param>
			/// <param name="context">An instance of <see cref="XamlGenerationContext"/> that tracks various state as Xaml is being generated.</param>
			public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
			{
				var name = propertySymbol.Name;

				// Label and Visibility properties exist in the source model, but are not supported by the runtime, so we can't
				// generate a value for these properties _unless_ their property expressions have a value.
				if ( name == "Label" || name == "Visibility" )
				{
					// A null current value produces no attribute at all, not even an empty one.
					if ( propertyValue.CurrentValue != null )
						base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
				}
				else
				{
					base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
				}
			}
		}
	}
}
