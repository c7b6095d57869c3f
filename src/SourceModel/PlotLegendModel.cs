/*
 * Defines the legend that lists a graph's plots and keeps its height in step with them. The Height
 * setter snaps each new height to whole legend rows through UpdateHeight. When the snapped height
 * holds more rows than there are plots, it either adds plots to the owning graph through
 * AddPlotsBasedOnUpdatedHeight or trims the height back. On an HTML panel a fixed 21-unit row and
 * a zero border replace the WPF row height and border. Nested helpers emit HTML and XAML, where
 * the XAML binds a Legend to the graph's plots.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Json;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Xaml;
using System.Xaml.Schema;
using System.Xml.Linq;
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
	/// This class defines the behavior for a PlotLegend.
	/// </summary>
	public class PlotLegendModel : GraphLegendModel, IPlotLegendModel, IHtmlGeneratorProvider
	{
		/// <summary>
		/// Row height used in place of ItemHeight when the legend sits on an HTML panel.
		/// </summary>
		private const double ElementHeight = 21.0;

		/// <summary>
		/// Shared by the parser factory attribute and XmlElementName, so reading and writing use
		/// the same element name.
		/// </summary>
		public const string PlotLegendName = "PlotLegend";

		/// <summary>
		/// Creates the plot legend model.
		/// </summary>
		/// <returns>The new plot legend model.</returns>
		[XmlParserFactoryMethod(PlotLegendName, "http://www.ni.com/Controls.LabVIEW.Design")]
		public static PlotLegendModel Create(IElementCreateInfo info)
		{
			var plotLegend = new PlotLegendModel();
			// The model is initialized from the create info before it is handed to the parser.
			plotLegend.Initialize(info);
			return plotLegend;
		}

		static PlotLegendModel()
		{
			// Overrides the MinWidth defaults for HTML and WPF hosts separately, using 160 and 10.
			VisualModel.MinWidthSymbol.OverrideHtmlAndWpfDefaultValues<PlotLegendModel>(160.0f, 10.0f);

			// The PlotLegend has no top or bottom borders, so if it is fitted tight to the PlotArea
			// it has a thicker upper or lower border than sibling PlotAreas.  This thicker border is
			// intentional, but if the height is reduced too low while the height of the PlotArea is
			// increased accordingly, then at some low height the PlotLegend ends up overlapping the
			// PlotArea.  To prevent this behavior, the MinHeight property is being set absurdly low.
			VisualModel.MinHeightSymbol
				.OverrideMetadata(new SerializablePropertySymbolMetadata(10f), typeof(PlotLegendModel));
		}

		/// <summary>
		/// Must match the name in the XmlParserFactoryMethod attribute on Create, or a saved legend
		/// would not parse back through that factory.
		/// </summary>
		public override XName XmlElementName => XName.Get(PlotLegendName, "http://www.ni.com/Controls.LabVIEW.Design");

		/// <summary>
		/// Defines the <see cref="PartInformation"/> of the control's design parts.
		/// </summary>
		public override IEnumerable<PartInformation> ControlDesignParts =>
			new[]
			{
				new PartInformation(
					CommonRenderProperties.BackgroundImageProperty,
					LocalizedStrings.CommonRenderProperties_BackgroundImageName)
			};

		/// <summary>
		/// Gets the number of plots included in the Plot Legend.
		/// </summary>
		public virtual int PlotCount => (Graph as IRenderableGraphModel)?.Plots.Count ?? 0;

		/// <inheritdoc />
		public override float Height
		{
			get => base.Height;
			set
			{
				// A digital graph, or a row height that is zero, negative or NaN, skips snapping
				// and stores the height unchanged, so snapping never divides by a bad row height.
				var itemHeight = this.IsOnHtmlPanel() ? (float)ElementHeight : (float)ItemHeight;
				if ( Graph is DigitalGraphModel || !(itemHeight > 0.0) || float.IsNaN(itemHeight) )
				{
					base.Height = value;
				}
				else
				{
					base.Height = UpdateHeight(value, itemHeight);
				}
			}
		}

		/// <summary>
		/// Subclasses return false to keep plot count fixed; UpdateHeight then shrinks the height
		/// instead of adding plots.
		/// </summary>
		protected virtual bool AllowAutoPlotAdditions => true;

		public override double LegendBorderHeight
		{
			get
			{
				// HTML legends have no border, so row arithmetic in UpdateHeight uses the full
				// height.
				if ( this.IsOnHtmlPanel() )
					return 0;

				return base.LegendBorderHeight;
			}
		}

		public override bool IsSet(PropertySymbol symbol)
		{
			// Width counts as set only on an HTML panel; the XAML helper also gives Width no
			// attribute name.
			if ( symbol.Name == "Width" )
				return this.IsOnHtmlPanel();

			return base.IsSet(symbol);
		}

		private float UpdateHeight(float newHeight, float itemHeight)
		{
			// Equals 0 when the graph has no plots, otherwise 1.
			var oldItemCount = Math.Min(PlotCount, 1);

			var snappedHeight = GetSnappedHeight(newHeight, itemHeight, (float)LegendBorderHeight, oldItemCount);

			// Counts whole rows after the border. For example, with no border, 21-unit rows and a
			// snapped height of 63, (63 - 0) / 21 gives 3 rows.
			var newItemCount = (int)Math.Round(((double)snappedHeight - LegendBorderHeight) / itemHeight);

			// Only growth adds plots; if there are already more plots than rows, nothing is
			// removed.
			var numberOfItemsToAdd = Math.Max(0, newItemCount - PlotCount);

			// Continuing the example with one plot: 2 rows are missing. Either 2 plots are added,
			// or the height drops by 2 * 21 to 21 so it fits the existing plot.
			if ( numberOfItemsToAdd > 0 )
			{
				if ( AllowAutoPlotAdditions )
					AddPlotsBasedOnUpdatedHeight(numberOfItemsToAdd);
				else
					snappedHeight -= numberOfItemsToAdd * itemHeight;
			}

			return snappedHeight;
		}

		private void AddPlotsBasedOnUpdatedHeight(int numberOfPlotsToAdd)
		{
			// Cartesian graphs get plots tied to their axes; any other renderable graph gets a
			// polar plot. The hard cast throws if Graph is not renderable.
			var cartesianGraph = Graph as CartesianGraphModel;
			var renderableGraph = (IRenderableGraphModel)Graph;
			for ( var i = 0; i < numberOfPlotsToAdd; i++ )
			{
				RenderablePlotModel newPlotModel;

				if ( cartesianGraph != null )
				{
					// First throws if the graph has no horizontal or vertical axis, so a cartesian
					// graph needs one of each before rows are added.
					newPlotModel = cartesianGraph.CreatePlot(new ElementCreateInfo(Host));
					((CartesianPlotModel)newPlotModel).HorizontalScale =
						cartesianGraph.Axes.First(a => a.Orientation == SMOrientation.Horizontal);
					((CartesianPlotModel)newPlotModel).VerticalScale =
						cartesianGraph.Axes.First(a => a.Orientation == SMOrientation.Vertical);
				}
				else
				{
					newPlotModel = PolarPlotModel.Create(new ElementCreateInfo(Host));
				}

				// A unique name is assigned before each plot joins the collection, so every plot
				// added in this loop gets its own name.
				renderableGraph.AssignPlotUniqueName(newPlotModel);
				renderableGraph.Plots.Add(newPlotModel);
			}
		}

		HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator
		{
			// A new generator is returned on each access; it adds only the JSON kind and element
			// name to the graph-follower behavior.
			get { return new PlotLegendHtmlGenerator(); }
		}

		protected class PlotLegendHtmlGenerator : GraphFollowerHtmlGenerator
		{
			/// <inheritdoc />
			public override string JsonModelKind => "niPlotLegend";

			/// <inheritdoc />
			public override string HtmlElementName => "ni-plot-legend";
		}


		/// <summary>
		/// Gets Xaml generation helper.
		/// </summary>
		public override XamlGenerationHelper XamlGenerationHelper
		{
			get { return new PlotLegendXamlHelper(); }
		}

		protected class PlotLegendXamlHelper : GraphFollowerXamlHelper
		{
			/// <summary>
			/// Generates a Legend whose items source is bound to the graph's AllPlots;
			/// GetControlType is static because instance members can't be used in a
			/// base-constructor call.
			/// </summary>
			public PlotLegendXamlHelper()
				: base(GetControlType(), ItemsSourceSymbol, "AllPlots")
			{
			}

			public override bool HasSkins => false;

			public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
			{

				// No attribute name means Width is not written to the XAML.
				if ( propertyName.Name == "Width" )
					return null;

				return base.AttributeName(model, propertyName);
			}

			public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
			{
				// After the base data, the legend always gets the attached property that hooks up
				// the plot legend context menu.
				base.GenerateAdditionalData(model, uiElement, context);
				uiElement.AttributePropertyValues.Add(
					new NameWithNamespace(
						"PlotLegendCommandHost.AttachContextMenu",
						"http://schemas.ni.com/controls/2009/xaml/presentation"),
					true);
			}

			public override void VisitProperty(
				UIModel model,
				PropertySymbol propertySymbol,
				PropertyExpression propertyValue,
				TypelessXamlElement uiElement,
				XamlGenerationContext context)
			{
				base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);

				// When the Graph property is visited, item backgrounds are bound to that graph's
				// PlotAreaBackground.
				if ( propertySymbol.Name == GraphSymbol.Name )
				{
					var graphModel = (GraphBaseModel)propertyValue.CurrentValue;

					var attrName = new NameWithNamespace("ItemBackground", String.Empty);
					uiElement.
						AttributePropertyValues.
						Add(
							attrName,
							GetGraphPropertyBinding(graphModel, "PlotAreaBackground", context));
				}

				// Specify that the containing Legend shouldn't react to mouse events, the containing editor
				// will handle these events
				var hitTestProperty = new NameWithNamespace("IsLabelHitTestVisible", String.Empty);
				// VisitProperty runs once per property, so the guard adds this attribute only on
				// the first visit and keeps any value already present.
				if ( !uiElement.AttributePropertyValues.ContainsKey(hitTestProperty) )
				{
					uiElement.AttributePropertyValues.Add(hitTestProperty, false);
				}
			}

			protected override void ApplyConverterToPropertyBinding(GraphBaseModel graphModel, MarkupExtension bindingExtension, XamlGenerationContext context)
			{
				// Only digital graphs get a converter; bindings for other graphs stay unchanged.
				if ( graphModel is DigitalGraphModel )
				{
					var staticResourceExtension = new MarkupExtension { Name = new NameWithNamespace("StaticResource", "http://schemas.microsoft.com/winfx/2006/xaml/presentation") };

					// The converter is registered as a keyed resource and referenced through
					// StaticResource, then set as the binding's Converter.
					var resourceKey = context.ResourceHelper.AddKeyedResource(typeof(DigitalPlotsForLegendConverter));

					staticResourceExtension.Properties.Add(
						new NameWithNamespace(resourceKey, String.Empty),
						null);

					bindingExtension.Properties.Add(
					new NameWithNamespace(
						"Converter",
						String.Empty),
					staticResourceExtension);
				}
			}
		}

		private static Type GetControlType()
		{
			return typeof(Legend);
		}
	}
}
