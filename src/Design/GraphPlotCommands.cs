/*
 * Builds the designer commands that edit plots on graphs: visibility, interpolation, plot style,
 * fill baseline, color, bar outline, line thickness and style, point shape, axis assignment, and
 * several digital plot settings. Most commands pair two methods. A Can method reads the selection,
 * writes the value the UI should show into the shared parameter (Chosen, IsChecked or Value) and
 * returns whether the command is enabled. A Set method applies the user's choice to the selected
 * models inside one transaction. Style changes go through the SetXxxPlotStyleCore helpers, which
 * give a renderer one kind of brush and clear the others. Which of LineStroke, PointFill, BarFill
 * and AreaFill are non-null is what the Can methods later read back as the current style. The
 * parameter objects are static and survive across requeries, and some Can methods replace their
 * Choices as the selection changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Converters;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Rendering;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.MocCommon.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
	/// <summary>
	/// Commands for plots on a graph.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Necessary complex data structure")]
	public static class GraphPlotCommands
	{
		#region Private fields

		/// <summary>
		/// Shared prefix for command UniqueId values; each command appends its own name to it.
		/// </summary>
		private static readonly string _uniqueIdPrefix = "NI.GraphPlotCommands:";

		#endregion

		#region Visibility

		/// <summary>
		/// Command instance to change the visibility (IsVisible) of a plot on a graph.  Parameterized to visible or not visible.
		/// </summary>
		public static readonly ICommandEx SetPlotVisibilityCommand = new ShellSelectionRelayCommand(SetPlotVisibility, CanSetPlotVisibility)
		{
			LabelTitle = LocalizedStrings.GraphCommands_SetPlotVisibilityCommandName,
			UniqueId = _uniqueIdPrefix + "SetPlotVisibilityCommand",
			Weight = 0.5,
			SmallImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_16x16.png"),
			LargeImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_32x32.png"),
			UIType = "checkBox"
		};

		/// <summary>
		/// The check box shows checked only when every selected plot is Visible, so one Collapsed
		/// plot unchecks it. With no plots selected, All returns true and the box shows checked.
		/// The command is never disabled.
		/// </summary>
		private static bool CanSetPlotVisibility(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			// Only models that are PlotBaseModel are considered; other selected items do not
			// affect the check state.
			var plotModels = ShellCommandHelpers.GetSelectedModels<PlotBaseModel>(selection);
			((ICheckableCommandParameter)parameter).IsChecked = plotModels.All(m => m.Visibility == SMVisibility.Visible);
			return true;
		}

		private static void SetPlotVisibility(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			var plotModels = ShellCommandHelpers.GetSelectedModels<PlotBaseModel>(selection);
			// A null IsChecked is treated as unchecked. Checked maps to Visible and unchecked to
			// Collapsed, so this command never produces any other visibility value.
			var visible = ((CheckableCommandParameter)parameter).IsChecked ?? false;
			// All selected plots change in one transaction, so a single undo restores their
			// previous visibility.
			plotModels.TransactOnElements("modify plot visibility", model =>
				model.Visibility = visible ? SMVisibility.Visible : SMVisibility.Collapsed);
		}

		#endregion

		#region Interpolation

		/// <summary>
		/// Choices carry SMInterpolation values, and SetInterpolation unboxes Chosen to that type.
		/// The None value is offered under the linear label, so "no interpolation" here means
		/// straight segments between points.
		/// </summary>
		private static readonly ICommandParameter _interpolationCommandParameter = new ChoiceCommandParameter
		{
			Choices = new[]
			{
				new ChoiceCommandParameterChoice(SMInterpolation.None, LocalizedStrings.GraphCommands_SetInterpolationLinear),
				new ChoiceCommandParameterChoice(SMInterpolation.Horizontal, LocalizedStrings.GraphCommands_SetInterpolationHorizontal),
				new ChoiceCommandParameterChoice(SMInterpolation.Vertical, LocalizedStrings.GraphCommands_SetInterpolationVertical),
				new ChoiceCommandParameterChoice(SMInterpolation.CenteredHorizontal, LocalizedStrings.GraphCommands_SetInterpolationCenteredHorizontally),
			},
		};

		/// <summary>
		/// Command instance to change the interpolation of plot line.  Keeps the current line, area, and bar styles.
		/// Parameter is interpolation type.
		/// </summary>
		public static readonly ICommandEx InterpolationCommand = ((ICommandEx)new ShellSelectionRelayCommand(SetInterpolation, CanSetInterpolation)
		{
			// The command has no execute-time choice of its own. It takes the static
			// _interpolationCommandParameter, whose Chosen is written by CanSetInterpolation and
			// read back by SetInterpolation.
			LabelTitle = LocalizedStrings.GraphCommands_InterpolationCommandName,
			UniqueId = _uniqueIdPrefix + "InterpolationCommand",
		}).SetParameter(_interpolationCommandParameter);

		/// <summary>
		/// Reads the interpolation from the part of the renderer that is drawn. Area fill takes
		/// precedence over the line. Example: a plot with AreaFill set and AreaInterpolation
		/// Horizontal returns Horizontal, whatever LineInterpolation holds. This matches
		/// SetInterpolation and the style helpers, which keep the value only on the active part.
		/// </summary>
		private static SMInterpolation GetInterpolation(RenderablePlotModel plotModel)
		{
			// Uses the graph's renderer for the plot rather than plotModel.Renderer, so the
			// reported value is the one the graph actually draws with.
			var renderer = ((IRenderableGraphModel)plotModel.Owner).GetRendererForPlot(plotModel);
			return renderer.AreaFill == null ? renderer.LineInterpolation : renderer.AreaInterpolation;
		}

		private static bool CanSetInterpolation(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			// Only renderable plots are gathered. First is taken on the next line, so at least one
			// such plot must be selected.
			var plotModels = ShellCommandHelpers.GetSelectedModels<RenderablePlotModel>(selection);
			var firstInterpolation = GetInterpolation(plotModels.First());
			// Enabled only when every selected plot draws a line or an area. A point-only or
			// bar-only plot disables the command, because interpolation applies only to connected
			// segments.
			var allHaveInterpolation = plotModels.All(plotModel =>
			{
				var renderer = ((IRenderableGraphModel)plotModel.Owner).GetRendererForPlot(plotModel);
				return renderer.LineStroke != null || renderer.AreaFill != null;
			});

			var choiceParameter = (IChoiceCommandParameter)parameter;
			// Shows a choice only when all plots share one interpolation and the command is
			// enabled. Example: one Horizontal and one Vertical plot give null, so no entry is
			// highlighted. Two Vertical plots show Vertical.
			choiceParameter.Chosen = plotModels.All(plotModel => GetInterpolation(plotModel) == firstInterpolation) && allHaveInterpolation ? (SMInterpolation?)firstInterpolation : null;
			return allHaveInterpolation;
		}

		private static void SetInterpolation(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			// Chosen must be a boxed SMInterpolation from the choices above; the unboxing cast
			// fails on any other value.
			var interpolation = (SMInterpolation)((ChoiceCommandParameter)parameter).Chosen;

			var plotModels = ShellCommandHelpers.GetSelectedModels<RenderablePlotModel>(selection);
			plotModels.TransactOnElements("Set Interpolation", plotModel =>
			{
				// Writes to the plot's own renderer (plotModel.Renderer), not the graph renderer
				// that the Can method inspected.
				var renderer = plotModel.Renderer;
				// If no LineStroke is set, then we need to apply one or this command will do nothing.
				if (renderer.LineStroke == null && renderer.AreaFill == null)
				{
					// Gives the plot a line in the graph's color for this plot, so the plot then
					// has a part the interpolation can apply to.
					ApplyDefaultLineStroke(renderer, plotModel);
				}

				// The value is written only to the parts that are drawn, and the unused part is
				// cleared back to its default. Example: a line-only plot gets LineInterpolation
				// set and AreaInterpolation cleared. A plot with both line and area gets both set.
				if (renderer.AreaFill != null)
				{
					renderer.AreaInterpolation = interpolation;
				}
				else
				{
					// Clearing the unused interpolation keeps GetInterpolation consistent. It
					// reads AreaInterpolation only when AreaFill is set.
					renderer.ClearProperty(PlotRendererModel.AreaInterpolationSymbol);
				}

				if (renderer.LineStroke != null)
				{
					renderer.LineInterpolation = interpolation;
				}
				else
				{
					renderer.ClearProperty(PlotRendererModel.LineInterpolationSymbol);
				}
			});
		}

		#endregion

		#region PlotStyle

		/// <summary>Plot Style.</summary>
		public enum PlotStyle
		{
			/// <summary>Line style.</summary>
			Line = 1,
			/// <summary>Point style.</summary>
			Point = 2,
			/// <summary>Line and point style.</summary>
			LineAndPoint = 3,
			/// <summary>Bar style.</summary>
			Bar = 4,
			/// <summary>Area Style.</summary>
			Area = 5,
		}

		/// <summary>
		/// Command instance to change the plot style on a graph.  Parameter is the plot style.
		/// </summary>
		public static readonly ICommandEx CartesianPlotStyleCommand = new GalleryCommand(CanSetPlotStyle, SetPlotStyle, new[]
			{
				new ChoiceCommandParameterChoice(PlotStyle.Line, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/LineStyle.png"), LocalizedStrings.GraphCommands_LinePlotStyleCommandName),
				new ChoiceCommandParameterChoice(PlotStyle.Point, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/PointStyle.png"), LocalizedStrings.GraphCommands_PointPlotStyleCommandName),
				new ChoiceCommandParameterChoice(PlotStyle.LineAndPoint, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/LineAndPointStyle.png"), LocalizedStrings.GraphCommands_LineAndPointPlotStyleCommandName),
				new ChoiceCommandParameterChoice(PlotStyle.Bar, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/BarStyle.png"), LocalizedStrings.GraphCommands_BarPlotStyleCommandName),
				new ChoiceCommandParameterChoice(PlotStyle.Area, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/FillToZeroStyle.png"), LocalizedStrings.GraphCommands_AreaPlotStyleCommandName),
			})
			{
				// The gallery choices carry PlotStyle values, which SetPlotStyle switches on. The
				// polar gallery below lists the same entries without Bar.
				LabelTitle = LocalizedStrings.GraphCommands_PlotStyleCommandName,
				UniqueId = _uniqueIdPrefix + "CartesianPlotStyleCommand"
			};

		/// <summary>
		/// Command instance to change the plot style on a polar graph.  Parameter is the plot style.
		/// </summary>
		public static readonly ICommandEx PolarPlotStyleCommand = new GalleryCommand(CanSetPlotStyle, SetPlotStyle, new[]
			{
				new ChoiceCommandParameterChoice(PlotStyle.Line, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/LineStyle.png"), LocalizedStrings.GraphCommands_LinePlotStyleCommandName),
				new ChoiceCommandParameterChoice(PlotStyle.Point, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/PointStyle.png"), LocalizedStrings.GraphCommands_PointPlotStyleCommandName),
				new ChoiceCommandParameterChoice(PlotStyle.LineAndPoint, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/LineAndPointStyle.png"), LocalizedStrings.GraphCommands_LineAndPointPlotStyleCommandName),
				new ChoiceCommandParameterChoice(PlotStyle.Area, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/FillToZeroStyle.png"), LocalizedStrings.GraphCommands_AreaPlotStyleCommandName),
			})
			{
				// Same handlers as the Cartesian gallery; only the choices and the UniqueId
				// differ.
				LabelTitle = LocalizedStrings.GraphCommands_PlotStyleCommandName,
				UniqueId = _uniqueIdPrefix + "PolarPlotStyleCommand"
			};

		/// <summary>
		/// Derives the highlighted style from which brushes the renderer has set, looking only at
		/// the plot returned by GetSelectedPlot, not at every selected plot. The command is always
		/// enabled.
		/// </summary>
		private static bool CanSetPlotStyle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			// Chosen is written here and read back by SetPlotStyle when the user picks an entry.
			var choiceParameter = (ChoiceCommandParameter)parameter;
			var plot = GetSelectedPlot(selection);
			var renderer = ((IRenderableGraphModel)plot.Owner).GetRendererForPlot(plot);
			// Line is the fallback. Any combination not matched below keeps it, for example line
			// plus area, or a plot with no renderer.
			choiceParameter.Chosen = PlotStyle.Line;
			if (renderer != null)
			{
				bool hasLine = renderer.LineStroke != null;
				bool hasPoint = renderer.PointFill != null;
				bool hasBar = renderer.BarFill != null;
				bool hasArea = renderer.AreaFill != null;

				// Exactly one brush kind set maps to that style. Example: LineStroke null,
				// PointFill set, BarFill and AreaFill null selects Point. Line and point together,
				// with nothing else, is the only mixed combination recognized.
				if (!hasLine && hasPoint && !hasBar && !hasArea)
				{
					choiceParameter.Chosen = PlotStyle.Point;
				}
				else if (!hasLine && !hasPoint && hasBar && !hasArea)
				{
					choiceParameter.Chosen = PlotStyle.Bar;
				}
				else if (!hasLine && !hasPoint && !hasBar && hasArea)
				{
					choiceParameter.Chosen = PlotStyle.Area;
				}
				else if (hasLine && hasPoint && !hasBar && !hasArea)
				{
					choiceParameter.Chosen = PlotStyle.LineAndPoint;
				}
			}

			return true;
		}

		private static void SetPlotStyle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			var choiceParameter = (ChoiceCommandParameter)parameter;
			// Every selected renderable plot gets the same style, even though the Can method only
			// looked at one plot.
			var plotModels = ShellCommandHelpers.GetSelectedModels<RenderablePlotModel>(selection);
			plotModels.TransactOnElements("Modify plot style", plotModel =>
			{
				// Chosen is read inside the per-plot callback, so every plot in the transaction
				// sees the same value.
				var chosen = choiceParameter.Chosen;
				// A Chosen value that is not a PlotStyle, such as null, leaves each plot unchanged
				// while the transaction still runs.
				if (!(chosen is PlotStyle))
				{
					return;
				}

				// Each case uses the plot-level overload, which colors the new part with the
				// graph's color for that plot. Bar and Area get the default Zero baseline, because
				// no baseline is passed.
				switch ((PlotStyle)chosen)
				{
					case PlotStyle.Line:
						SetLinePlotStyleCore(plotModel);
						break;
					case PlotStyle.Point:
						SetPointPlotStyleCore(plotModel);
						break;
					case PlotStyle.LineAndPoint:
						SetLineAndPointPlotStyleCore(plotModel);
						break;
					case PlotStyle.Bar:
						SetBarPlotStyleCore(plotModel);
						break;
					case PlotStyle.Area:
						SetFillPlotStyleCore(plotModel);
						break;
				}
			});
		}

		/// <summary>
		/// Graph-wide style choices expressed as Renderers flags. Line and point together is the
		/// combined flag value. The array is shared by DefaultCartesianPlotStyleCommand and
		/// NegativeInfinityPlotStyleCommand, so both galleries show the same entries.
		/// </summary>
		private static readonly ChoiceCommandParameterChoice[] CartesianPlotStyles =
		{
			new ChoiceCommandParameterChoice(Renderers.Line, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/LineStyle.png"), LocalizedStrings.GraphCommands_LinePlotStyleCommandName),
			new ChoiceCommandParameterChoice(Renderers.Point, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/PointStyle.png"), LocalizedStrings.GraphCommands_PointPlotStyleCommandName),
			new ChoiceCommandParameterChoice(Renderers.Point | Renderers.Line, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/LineAndPointStyle.png"), LocalizedStrings.GraphCommands_LineAndPointPlotStyleCommandName),
			new ChoiceCommandParameterChoice(Renderers.Bar, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/BarStyle.png"), LocalizedStrings.GraphCommands_BarPlotStyleCommandName),
			new ChoiceCommandParameterChoice(Renderers.Area, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/FillToZeroStyle.png"), LocalizedStrings.GraphCommands_AreaPlotStyleCommandName),
		};

		/// <summary>
		/// Command to set the style for Plots for the graph.  Parameter is the plot style.
		/// </summary>
		public static readonly ICommandEx DefaultCartesianPlotStyleCommand = new GalleryCommand(CanSetDefaultPlotStyle, SetDefaultPlotStyle, CartesianPlotStyles)
		{
			LabelTitle = LocalizedStrings.GraphCommands_PlotStyleCommandName,
			UniqueId = _uniqueIdPrefix + "CartesianPlotStyleCommand"
		};

		/// <summary>
		/// Command to set the style for Plots for a Polar graph. Parameter is the plot style.
		/// </summary>
		public static readonly ICommandEx DefaultPolarPlotStyleCommand = new GalleryCommand(CanSetDefaultPlotStyle, SetDefaultPlotStyle, new[]
			{
				new ChoiceCommandParameterChoice(Renderers.Line, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/LineStyle.png"), LocalizedStrings.GraphCommands_LinePlotStyleCommandName),
				new ChoiceCommandParameterChoice(Renderers.Point, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/PointStyle.png"), LocalizedStrings.GraphCommands_PointPlotStyleCommandName),
				new ChoiceCommandParameterChoice(Renderers.Point | Renderers.Line, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/LineAndPointStyle.png"), LocalizedStrings.GraphCommands_LineAndPointPlotStyleCommandName),
				new ChoiceCommandParameterChoice(Renderers.Area, ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/FillToZeroStyle.png"), LocalizedStrings.GraphCommands_AreaPlotStyleCommandName),
			})
			{
				// The polar graph-wide gallery leaves out Bar. Its handlers are shared with the
				// Cartesian one.
				LabelTitle = LocalizedStrings.GraphCommands_PlotStyleCommandName,
				UniqueId = _uniqueIdPrefix + "PolarPlotStyleCommand"
			};

		/// <summary>
		/// Command to set the style for plot that have no data. Parameter is the plot style.
		/// </summary>
		public static readonly ICommandEx NegativeInfinityPlotStyleCommand = new GalleryCommand(CanSetDefaultPlotStyle, SetNegativeInfinityPlotStyle, CartesianPlotStyles)
		{
			LabelTitle = LocalizedStrings.GraphCommands_PlotStyleCommandName,
			UniqueId = _uniqueIdPrefix + "NegativeInfinityPlotStyleCommand"
		};

		/// <summary>
		/// Folds one graph's style into the running result. The first value is taken, an equal
		/// value keeps it, and a different value gives null. Example: (null, Bar) gives Bar, (Bar,
		/// Bar) gives Bar, and (Bar, Area) gives null.
		/// </summary>
		private static System.Nullable<Renderers> GetOverallPlotStyle(System.Nullable<Renderers> overall, Renderers current)
		{
			if (overall != null)
			{
				// Because a null overall is treated as "nothing seen yet", a null result is not
				// sticky. Callers must stop folding once null appears.
				return overall == current ? current : null;
			}
			else
			{
				return current;
			}
		}

		/// <summary>
		/// Reports the graph-wide style from the first renderer of each selected graph. Graphs with
		/// no renderers are skipped, so they neither set nor conflict with the shown style.
		/// </summary>
		private static bool CanSetDefaultPlotStyle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			var choiceParameter = ((ChoiceCommandParameter)parameter);
			var firstRenderers = ShellCommandHelpers.GetSelectedModels<IRenderableGraphModel>(selection)
				.Where(g => g.Renderers.Any())
				.Select(g => g.Renderers.FirstOrDefault());

			System.Nullable<Renderers> plotStyle = null;
			foreach (PlotRendererModel firstRenderer in firstRenderers)
			{
				// GetUsedRenderers returns a flag combination. Combinations not listed, such as
				// Line alone or Line with Area, count as Line.
				switch (firstRenderer.GetUsedRenderers())
				{
					case Renderers.Point:
						plotStyle = GetOverallPlotStyle(plotStyle, Renderers.Point);
						break;
					case Renderers.Point | Renderers.Line:
						plotStyle = GetOverallPlotStyle(plotStyle, Renderers.Point | Renderers.Line);
						break;
					case Renderers.Bar:
						plotStyle = GetOverallPlotStyle(plotStyle, Renderers.Bar);
						break;
					case Renderers.Area:
						plotStyle = GetOverallPlotStyle(plotStyle, Renderers.Area);
						break;
					default:
						plotStyle = GetOverallPlotStyle(plotStyle, Renderers.Line);
						break;
				}

				// Stopping here keeps the mixed result. Another call with a null overall would
				// otherwise return the next graph's style and hide the conflict.
				if (plotStyle == null)
				{
					break;
				}
			}

			// Null when the graphs disagree or when no selected graph has renderers, so the
			// gallery highlights nothing.
			choiceParameter.Chosen = plotStyle;
			// Enabled only when every selected view model wraps a renderable graph. An empty
			// selection passes All and counts as enabled.
			return selection.All(s => s.Model is IRenderableGraphModel);
		}

		/// <summary>
		/// Seeds a graph that has no renderers with one renderer per default plot color, so a
		/// graph-wide style has something to apply to. Each seeded renderer starts as a line in its
		/// palette color, with Zero bar and area baselines.
		/// </summary>
		private static void InitializeRenderers(IRenderableGraphModel model)
		{
			if (model.Renderers.Count == 0)
			{
				// The cast to GraphBaseModel is needed for Host, which the new renderer's create
				// info requires.
				var graph = (GraphBaseModel)model;
				var plotColors = model.GetDefaultPlotColors();
				var plotPointShapes = model.GetDefaultPlotPointShapes();

				for (int i = 0; i < plotColors.Count; ++i)
				{
					var renderer = PlotRendererModel.Create(new ElementCreateInfo(graph.Host));
					renderer.LineStroke = new SMSolidColorBrush(plotColors[i]);
					// Point shapes cycle when the palette is longer than the shape list. Example:
					// with 3 shapes, the renderer at i = 4 gets shape 4 % 3 = 1.
					renderer.PointShape = plotPointShapes[i % plotPointShapes.Count];
					renderer.BarBaseline = FillBaseline.Zero;
					renderer.AreaBaseline = FillBaseline.Zero;
					model.Renderers.Add(renderer);
				}
			}
		}

		private static void SetDefaultPlotStyle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			// Chosen holds a Renderers flag value from the gallery; the cast fails on anything
			// else.
			Renderers renderStyle = (Renderers)((ChoiceCommandParameter)parameter).Chosen;
			// Graph-wide styles chosen from the default gallery fill bars and areas down to the
			// Zero baseline.
			ModifyPlotStyle(ShellCommandHelpers.GetSelectedModels<GraphBaseModel>(selection), renderStyle, FillBaseline.Zero);
		}

		private static void SetNegativeInfinityPlotStyle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			Renderers renderStyle = (Renderers)((ChoiceCommandParameter)parameter).Chosen;
			// Same as SetDefaultPlotStyle, but bars and areas use the NegativeInfinity baseline.
			ModifyPlotStyle(ShellCommandHelpers.GetSelectedModels<GraphBaseModel>(selection), renderStyle, NationalInstruments.Controls.Rendering.FillBaseline.NegativeInfinity);
		}

		/// <summary>
		/// Applies the graph-wide style to all selected graphs in one transaction, seeding
		/// renderers first where a graph has none.
		/// </summary>
		private static void ModifyPlotStyle(ICollection<GraphBaseModel> graphModels, Renderers renderStyle, FillBaseline fillBaseline)
		{
			graphModels.TransactOnElements("Modify plot style", graphModel =>
				{
					var renderableGraphModels = (IRenderableGraphModel)graphModel;
					if (renderableGraphModels.Renderers.Count == 0)
					{
						InitializeRenderers(renderableGraphModels);
					}

					SetRenderStyle(renderableGraphModels, renderStyle, fillBaseline);
				});
		}

		/// <summary>
		/// Restyles in two passes. First the graph's renderer list is restyled with each renderer's
		/// own brush. Then every plot that has its own renderer is restyled with the graph's color
		/// for that plot. Plots without their own renderer are skipped here. A renderStyle not
		/// listed in the switches changes nothing.
		/// </summary>
		private static void SetRenderStyle(IRenderableGraphModel renderableGraph, Renderers renderStyle, FillBaseline fillBaseline)
		{
			foreach (var plotRenderer in renderableGraph.Renderers)
			{
				switch (renderStyle)
				{
					case Renderers.Line:
						// The explicit null makes the core fall back to GetRendererBrush, keeping
						// each renderer's existing color.
						SetLinePlotStyleCore(plotRenderer, null);
						break;
					case Renderers.Point:
						SetPointPlotStyleCore(plotRenderer);
						break;
					case Renderers.Point | Renderers.Line:
						SetLineAndPointPlotStyleCore(plotRenderer);
						break;
					case Renderers.Bar:
						SetBarPlotStyleCore(plotRenderer, fillBaseline);
						break;
					case Renderers.Area:
						SetFillPlotStyleCore(plotRenderer, fillBaseline);
						break;
				}
			}

			foreach (RenderablePlotModel plot in renderableGraph.Plots)
			{
				// Plots without a renderer of their own are left alone.
				if (!plot.HasRendererSet())
				{
					continue;
				}

				switch (renderStyle)
				{
					case Renderers.Line:
						SetLinePlotStyleCore(plot);
						break;
					case Renderers.Point:
						SetPointPlotStyleCore(plot);
						break;
					case Renderers.Point | Renderers.Line:
						SetLineAndPointPlotStyleCore(plot);
						break;
					case Renderers.Bar:
						SetBarPlotStyleCore(plot, fillBaseline);
						break;
					case Renderers.Area:
						SetFillPlotStyleCore(plot, fillBaseline);
						break;
				}
			}
		}

		/// <summary>
		/// Makes the renderer a line plot. An existing area step mode carries over, so switching
		/// from an area with Horizontal interpolation gives a Horizontal line. Point, bar and area
		/// fills are cleared, along with the area interpolation.
		/// </summary>
		private static void SetLinePlotStyleCore(PlotRendererModel rendererModel, SMBrush lineStroke = null)
		{
			// A supplied brush wins; otherwise the renderer's own brush is reused.
			rendererModel.LineStroke = lineStroke ?? rendererModel.GetRendererBrush();
			// This copy must happen before AreaInterpolation is cleared below, or the area's step
			// mode would be lost.
			if (rendererModel.AreaInterpolation != SMInterpolation.None)
			{
				rendererModel.LineInterpolation = rendererModel.AreaInterpolation;
			}

			rendererModel.ClearProperty(PlotRendererModel.PointFillSymbol);
			rendererModel.ClearProperty(PlotRendererModel.BarFillSymbol);
			rendererModel.ClearProperty(PlotRendererModel.AreaFillSymbol);
			rendererModel.ClearProperty(PlotRendererModel.AreaInterpolationSymbol);
		}

		/// <summary>
		/// Makes the renderer a point-only plot. Everything that describes a line, bar or area is
		/// cleared, including both interpolations, because points are not connected.
		/// </summary>
		private static void SetPointPlotStyleCore(PlotRendererModel rendererModel, SMBrush pointFill = null)
		{
			rendererModel.PointFill = pointFill ?? rendererModel.GetRendererBrush();
			rendererModel.ClearProperty(PlotRendererModel.LineInterpolationSymbol);
			rendererModel.ClearProperty(PlotRendererModel.LineStrokeSymbol);
			rendererModel.ClearProperty(PlotRendererModel.BarFillSymbol);
			rendererModel.ClearProperty(PlotRendererModel.AreaFillSymbol);
			rendererModel.ClearProperty(PlotRendererModel.AreaInterpolationSymbol);
		}

		/// <summary>
		/// Makes the renderer a line-and-point plot, drawing the line and the points with one
		/// brush.
		/// </summary>
		private static void SetLineAndPointPlotStyleCore(PlotRendererModel rendererModel, SMBrush brush = null)
		{
			if (brush == null)
			{
				brush = rendererModel.GetRendererBrush();
			}

			rendererModel.PointFill = brush;
			rendererModel.LineStroke = brush;

			// Same carry-over as the line style. It has to run before the area interpolation is
			// cleared below.
			if (rendererModel.AreaInterpolation != SMInterpolation.None)
			{
				rendererModel.LineInterpolation = rendererModel.AreaInterpolation;
			}

			rendererModel.ClearProperty(PlotRendererModel.BarFillSymbol);
			rendererModel.ClearProperty(PlotRendererModel.AreaFillSymbol);
			rendererModel.ClearProperty(PlotRendererModel.AreaInterpolationSymbol);
		}

		/// <summary>
		/// Makes the renderer a bar plot. A null baseline becomes Zero. Line, point and area
		/// settings are all cleared.
		/// </summary>
		private static void SetBarPlotStyleCore(PlotRendererModel rendererModel, FillBaseline baseline = null, SMBrush barFill = null)
		{
			rendererModel.BarFill = barFill ?? rendererModel.GetRendererBrush();
			rendererModel.BarBaseline = baseline ?? FillBaseline.Zero;
			rendererModel.ClearProperty(PlotRendererModel.LineInterpolationSymbol);
			rendererModel.ClearProperty(PlotRendererModel.LineStrokeSymbol);
			rendererModel.ClearProperty(PlotRendererModel.PointFillSymbol);
			rendererModel.ClearProperty(PlotRendererModel.AreaFillSymbol);
			rendererModel.ClearProperty(PlotRendererModel.AreaInterpolationSymbol);
		}

		/// <summary>
		/// Makes the renderer an area plot. A null baseline becomes Zero.
		/// </summary>
		private static void SetFillPlotStyleCore(PlotRendererModel rendererModel, FillBaseline baseline = null, SMBrush areaFill = null)
		{
			rendererModel.AreaFill = areaFill ?? rendererModel.GetRendererBrush();
			rendererModel.AreaBaseline = baseline ?? FillBaseline.Zero;
			// The line's interpolation moves to the area before LineInterpolation is cleared on
			// the next line. Reversing these steps would reset the area to the default
			// interpolation.
			rendererModel.AreaInterpolation = rendererModel.LineInterpolation;
			rendererModel.ClearProperty(PlotRendererModel.LineInterpolationSymbol);
			rendererModel.ClearProperty(PlotRendererModel.LineStrokeSymbol);
			rendererModel.ClearProperty(PlotRendererModel.PointFillSymbol);
			rendererModel.ClearProperty(PlotRendererModel.BarFillSymbol);
		}

		/// <summary>
		/// Plot-level overloads like this one take their brush from the graph's color for the plot
		/// and edit the plot's own Renderer.
		/// </summary>
		private static void SetLinePlotStyleCore(RenderablePlotModel plotModel)
		{
			SMBrush plotColor = ((IRenderableGraphModel)plotModel.Owner).GetPlotColor(plotModel);
			SetLinePlotStyleCore(plotModel.Renderer, plotColor);
		}

		private static void SetPointPlotStyleCore(RenderablePlotModel plotModel)
		{
			SMBrush plotColor = ((IRenderableGraphModel)plotModel.Owner).GetPlotColor(plotModel);
			SetPointPlotStyleCore(plotModel.Renderer, plotColor);
		}

		private static void SetLineAndPointPlotStyleCore(RenderablePlotModel plotModel)
		{
			SMBrush plotColor = ((IRenderableGraphModel)plotModel.Owner).GetPlotColor(plotModel);
			SetLineAndPointPlotStyleCore(plotModel.Renderer, plotColor);
		}

		private static void SetBarPlotStyleCore(RenderablePlotModel plotModel, FillBaseline fillBaseline = null)
		{
			// The fill baseline passes through unchanged; a null baseline becomes Zero in the
			// renderer-level core.
			var plotColor = ((IRenderableGraphModel)plotModel.Owner).GetPlotColor(plotModel);
			SetBarPlotStyleCore(plotModel.Renderer, fillBaseline, plotColor);
		}

		private static void SetFillPlotStyleCore(RenderablePlotModel plotModel, FillBaseline fillBaseline = null)
		{
			var plotColor = ((IRenderableGraphModel)plotModel.Owner).GetPlotColor(plotModel);
			SetFillPlotStyleCore(plotModel.Renderer, fillBaseline, plotColor);
		}

		#endregion

		#region Fill Style

		/// <summary>
		/// Command parameter for the SetPlotFillStyleCommand.
		/// </summary>
		public static readonly ICommandParameter PlotFillStyleCommandParameter = new ChoiceCommandParameter
		{
			Choices = new[]
			{
				new ChoiceCommandParameterChoice(PlotFillBaseline.None, LocalizedStrings.GraphCommands_SetPlotFillStyleNoneCommandName),
				new ChoiceCommandParameterChoice(PlotFillBaseline.Zero, LocalizedStrings.GraphCommands_SetPlotFillStyleZeroCommandName),
				new ChoiceCommandParameterChoice(PlotFillBaseline.PositiveInfinity, LocalizedStrings.GraphCommands_SetPlotFillStylePositiveInfinityCommandName),
				new ChoiceCommandParameterChoice(PlotFillBaseline.NegativeInfinity, LocalizedStrings.GraphCommands_SetPlotFillStyleNegativeInfinityCommandName),
			},
		};

		/// <summary>
		/// Command instance to change the baseline of a plot and set the area fill.
		/// </summary>
		public static readonly ICommandEx SetPlotFillStyleCommand = ((ICommandEx)new ShellSelectionRelayCommand(SetPlotFillStyle, CanSetPlotFillStyle)
		{
			LabelTitle = LocalizedStrings.GraphCommands_SetPlotFillStyleCommandName,
			UniqueId = _uniqueIdPrefix + "SetPolarAngularAxisFormatCommand"
		}).SetParameter(PlotFillStyleCommandParameter);

		/// <summary>
		/// Choice keys for the fill menu. None means no bar or area fill.
		/// </summary>
		private enum PlotFillBaseline
		{
			None,
			Zero,
			PositiveInfinity,
			NegativeInfinity
		}

		/// <summary>
		/// Maps a renderer baseline to a menu key by comparing against the static FillBaseline
		/// instances. Any other value, including null, maps to None.
		/// </summary>
		private static PlotFillBaseline GetPlotFillBaseline(FillBaseline baseline)
		{
			if (baseline == FillBaseline.Zero)
			{
				return PlotFillBaseline.Zero;
			}
			else if (baseline == FillBaseline.PositiveInfinity)
			{
				return PlotFillBaseline.PositiveInfinity;
			}
			else if (baseline == FillBaseline.NegativeInfinity)
			{
				return PlotFillBaseline.NegativeInfinity;
			}
			else
			{
				return PlotFillBaseline.None;
			}
		}

		/// <summary>
		/// Inverse of GetPlotFillBaseline. None becomes null, which SetPlotFillStyle reads as
		/// "remove the fill". Example: Zero maps to FillBaseline.Zero and back to
		/// PlotFillBaseline.Zero.
		/// </summary>
		private static FillBaseline GetFillBaseline(PlotFillBaseline baseline)
		{
			switch (baseline)
			{
				case PlotFillBaseline.NegativeInfinity:
					return FillBaseline.NegativeInfinity;
				case PlotFillBaseline.PositiveInfinity:
					return FillBaseline.PositiveInfinity;
				case PlotFillBaseline.Zero:
					return FillBaseline.Zero;
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns the baseline of the part that is filled, with area taking precedence over bar. A
		/// plot with neither fill returns null.
		/// </summary>
		private static FillBaseline GetPlotBaseline(RenderablePlotModel plotModel)
		{
			var renderer = ((IRenderableGraphModel)plotModel.Owner).GetRendererForPlot(plotModel);
			if (renderer.AreaFill != null)
			{
				return renderer.AreaBaseline;
			}
			else if (renderer.BarFill != null)
			{
				return renderer.BarBaseline;
			}
			else
			{
				return null;
			}
		}

		private static bool CanSetPlotFillStyle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			// First is taken below, so at least one renderable plot must be selected.
			var plotModels = ShellCommandHelpers.GetSelectedModels<RenderablePlotModel>(selection);
			var firstBaseline = GetPlotBaseline(plotModels.First());
			// Enabled only when no selected plot draws points, so point and line-and-point plots
			// disable the fill menu.
			var enabled = plotModels.All(plotModel => ((IRenderableGraphModel)plotModel.Owner).GetRendererForPlot(plotModel).PointFill == null);
			// Shows a choice only when all plots share one baseline. Example: two plain line plots
			// both return null, which maps to None. A Zero area plot together with a line plot
			// shows nothing.
			if (enabled && plotModels.All(m => GetPlotBaseline(m) == firstBaseline))
			{
				((ChoiceCommandParameter)parameter).Chosen = GetPlotFillBaseline(firstBaseline);
			}
			else
			{
				((ChoiceCommandParameter)parameter).Chosen = null;
			}

			// The menu's highlighted choice has already been cleared to null when the command is
			// disabled.
			return enabled;
		}

		private static void SetPlotFillStyle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			// Chosen must be a boxed PlotFillBaseline. None turns into a null baseline here.
			var selectedBaseline = GetFillBaseline((PlotFillBaseline)((ChoiceCommandParameter)parameter).Chosen);
			var plotModels = ShellCommandHelpers.GetSelectedModels<RenderablePlotModel>(selection);
			// Plot colors come from the owner graph of the first selected plot view model, and
			// that graph is used for every plot in the loop.
			var graphModel = (IRenderableGraphModel)selection.OfType<RenderablePlotViewModel>().First().Model.Owner;
			plotModels.TransactOnElements("Modify plot fill style", plotModel =>
				{
					var renderer = plotModel.Renderer;
					var plotBrush = graphModel.GetPlotColor(plotModel);
					// The decision below depends on the parts the plot currently draws.
					var drawStyle = renderer.GetUsedRenderers();
					if (selectedBaseline != null)
					{
						// Non-bar plots become area plots filled in the plot color, and points are
						// removed. Example: a line plot with Vertical interpolation given Zero
						// ends with AreaFill set, AreaInterpolation Vertical and LineStroke
						// cleared.
						if (!drawStyle.HasFlag(Renderers.Bar))
						{
							renderer.AreaBaseline = selectedBaseline;
							renderer.AreaFill = plotBrush;
							renderer.ClearProperty(PlotRendererModel.PointFillSymbol);
							if (drawStyle.HasFlag(Renderers.Line))
							{
								renderer.ClearProperty(PlotRendererModel.LineStrokeSymbol);
								// The line's interpolation has to be copied before it is cleared
								// on the next line.
								renderer.AreaInterpolation = renderer.LineInterpolation;
								renderer.ClearProperty(PlotRendererModel.LineInterpolationSymbol);
							}
						}
						else
						{
							// Bar plots stay bars; only their baseline and fill color change.
							renderer.BarBaseline = selectedBaseline;
							renderer.BarFill = plotBrush;
						}
					}
					else
					{
						// Choosing None turns the plot back into a line. An area's interpolation
						// moves back to the line first, so an area with Horizontal steps becomes a
						// Horizontal line.
						if (drawStyle.HasFlag(Renderers.Area))
						{
							renderer.LineInterpolation = renderer.AreaInterpolation;
							renderer.ClearProperty(PlotRendererModel.AreaInterpolationSymbol);
						}

						renderer.ClearProperty(PlotRendererModel.AreaFillSymbol);
						renderer.ClearProperty(PlotRendererModel.BarFillSymbol);
						// The line stroke is set last so the plot stays visible after both fills
						// are cleared.
						renderer.LineStroke = plotBrush;
					}
				});
		}

		#endregion

		#region Color

		/// <summary>
		/// Command instance to change the color of the selected plot.
		/// </summary>
		public static readonly ICommandEx SetPlotColorCommand = new ShellSelectionRelayCommand(SetPlotColor, CanSetPlotColor)
		{
			LabelTitle = LocalizedStrings.GraphCommands_SetPlotColorCommandName,
			UniqueId = _uniqueIdPrefix + "SetPlotColorCommand",
			Weight = 0.5
		};

		/// <summary>
		/// Shows the current plot color, with black as the starting value. A renderable plot is
		/// looked at first, then a digital plot. Returns false only when neither is found.
		/// </summary>
		private static bool CanSetPlotColor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			SMBrush color = SMBrush.FromBrush(Brushes.Black);

			var plot = GetSelectedPlot(selection);
			if (plot != null)
			{
				if (plot.HasRendererSet())
				{
					// The first non-null brush among line, point, bar and area is shown, in that
					// order.
					color = plot.Renderer.LineStroke ?? plot.Renderer.PointFill ?? plot.Renderer.BarFill ?? plot.Renderer.AreaFill;
				}
				else
				{
					var graph = (IRenderableGraphModel)plot.Owner;

					// Without a renderer of its own, the plot shows its palette color by position,
					// wrapping around. Example: the plot at index 2 with a palette of 2 colors
					// shows color 0.
					var plotColors = graph.GetDefaultPlotColors();
					// An empty palette leaves the black fallback and avoids a division by zero in
					// the modulo.
					if (plotColors.Count > 0)
					{
						int index = graph.Plots.IndexOf(plot) % plotColors.Count;
						color = new SMSolidColorBrush(plotColors[index]);
					}
				}
			}
			else
			{
				var digitalPlot = GetSelectedDigitalPlot(selection);
				if (digitalPlot.Plot == null)
				{
					return false;
				}

				// A digital plot without renderers shows its default stroke.
				color = digitalPlot.HasRenderersSet() ? digitalPlot.Renderer.Stroke : digitalPlot.DefaultStroke;
			}

			((ColorCommandParameter)parameter).Value = color;
			return true;
		}

		private static void SetPlotColor(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			// The chosen brush is read from the parameter as a service and converted to a WPF
			// Brush once, before the transaction.
			Brush brush = parameter.QueryService<SMBrush>().First().ToBrush();
			var plotModels = ShellCommandHelpers.GetSelectedModels<PlotBaseModel>(selection);
			plotModels.TransactOnElements("Set Plot Color", plotBaseModel =>
				{
					var plotModel = plotBaseModel as RenderablePlotModel;
					var digitalPlotModel = plotBaseModel as IDigitalPlotModel;
					// Each plot gets its own SMBrush built from the converted brush.
					SMBrush brushColor = SMBrush.FromBrush(brush);
					if (plotModel != null)
					{
						// Only the parts the plot already draws are recolored, so a color change
						// never adds a line, points, bars or an area.
						var renderersUsed = plotModel.GetRenderers();
						var renderer = plotModel.Renderer;

						if (renderersUsed.HasFlag(Renderers.Line))
						{
							renderer.LineStroke = brushColor;
						}

						if (renderersUsed.HasFlag(Renderers.Point))
						{
							renderer.PointFill = brushColor;
						}

						if (renderersUsed.HasFlag(Renderers.Bar))
						{
							renderer.BarFill = brushColor;
						}

						if (renderersUsed.HasFlag(Renderers.Area))
						{
							renderer.AreaFill = brushColor;
						}
					}
					else
					{
						// Any plot that is not renderable is handled as a digital plot, and its
						// renderer stroke takes the color.
						digitalPlotModel.Renderer.Stroke = brushColor;
					}
				});
		}

		#endregion

		#region Bar Style

		/// <summary>
		/// Command instance to change the stroke of the bars on a chart.
		/// </summary>
		public static readonly ICommandEx SetBarStrokeCommand = new ShellSelectionRelayCommand(SetBarStroke, CanSetBarStroke)
		{
			LabelTitle = LocalizedStrings.GraphCommands_SetBarStrokeCommandName,
			UniqueId = _uniqueIdPrefix + "SetBarStrokeCommand",
			Weight = 0.5
		};

		/// <summary>
		/// Enabled only when the selected plot's renderer has a bar fill. Otherwise the box shows
		/// transparent and stays disabled.
		/// </summary>
		private static bool CanSetBarStroke(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			bool enabled = false;
			SMBrush strokeBrush = SMBrush.FromBrush(Brushes.Transparent);
			var plot = GetSelectedPlot(selection);
			var renderer = ((IRenderableGraphModel)plot.Owner).GetRendererForPlot(plot);
			if (renderer != null && renderer.BarFill != null)
			{
				strokeBrush = renderer.BarStroke;
				enabled = true;
			}

			((ColorCommandParameter)parameter).Value = strokeBrush;
			return enabled;
		}

		private static void SetBarStroke(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			// The outline brush comes from the parameter as a service; the first one offered is
			// used.
			var barStroke = parameter.QueryService<SMBrush>().First();
			var plotModels = ShellCommandHelpers.GetSelectedModels<PlotBaseModel>(selection);
			// Every selected renderable plot gets the outline brush, whether or not it is drawn as
			// bars. Other plot kinds are skipped.
			plotModels.TransactOnElements("Set bar stroke", plotBaseModel =>
			{
				var plotModel = plotBaseModel as RenderablePlotModel;
				if (plotModel != null)
				{
					plotModel.Renderer.BarStroke = barStroke;
				}
			});
		}

		#endregion

		#region LineWidth

		/// <summary>
		/// Adds appropriate commands for line options to the context (line and marker styles, interpolation).
		/// </summary>
		/// <param name="context">The context for the graph.</param>
		public static void AddLineOptionsContent(ICommandPresentationContext context)
		{
			// Non-digital plots by default.
			AddLineOptionsContent(context, false);
		}

		/// <summary>
		/// Adds appropriate commands for line options to the context (line and marker styles, interpolation).
		/// </summary>
		/// <param name="context">The context for the graph.</param>
		/// <param name="isDigital">Is this options step for a digital plot?</param>
		public static void AddLineOptionsContent(ICommandPresentationContext context, bool isDigital)
		{
			// The "more colors" option is on by default.
			AddLineOptionsContent(context, isDigital, true);
		}

		/// <summary>
		/// Adds appropriate commands for line options to the context (line and marker styles, interpolation).
		/// </summary>
		/// <param name="context">The context for the graph.</param>
		/// <param name="isDigital">Is this options step for a digital plot?</param>
		/// <param name="showMoreColors">Show more colors option?</param>
		public static void AddLineOptionsContent(ICommandPresentationContext context, bool isDigital, bool showMoreColors)
		{
			// Builds one column per control. Digital plots get color and thickness (Auto, Star).
			// Other plots get color, bar outline, line style and thickness (Auto, Auto, Star,
			// Star). This matches the order in which commands are added below.
			var columnDefinitions = new List<ColumnDefinition>
									{
										new ColumnDefinition { Width = GridLength.Auto },
									};
			if (!isDigital)
			{
				columnDefinitions
					.AddRange(new[]
						{
							new ColumnDefinition { Width = GridLength.Auto },
							new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
						});
			}

			columnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

			// Commands added inside this using block belong to the group. Disposing it closes the
			// group.
			using (context.AddGroup(
				ConfigurationPaneCommands.CreateGenericGroupCommand(),
				new NColumnLayoutFactory
				{
					ColumnDefinitions = columnDefinitions,
					ColumnSpacing = 5
				}))
			{
				context.Add(GraphPlotCommands.SetPlotColorCommand, new ColorBoxFactory { CreateLabel = false, ColorOnly = true, ShowMoreColors = showMoreColors });
				if (!isDigital)
				{
					// The bar outline and line style controls are added only for non-digital
					// plots, matching the two extra columns.
					context.Add(GraphPlotCommands.SetBarStrokeCommand, new ColorBoxFactory { CreateLabel = false, ColorOnly = true, ShowMoreColors = showMoreColors, BorderColorBox = true });
					context.Add(GraphPlotCommands.LineStyleCommand, new ChoiceComboBoxFactory { CreateLabel = false });
				}

				// The combo box is editable, so typed text reaches SetLineThickness and is parsed
				// there.
				context.Add(GraphPlotCommands.LineThicknessCommand, new ChoiceComboBoxFactory { CreateLabel = false, IsEditable = true });
			}
		}

		/// <summary>
		/// Each choice's Value is its localized label text. CanSetLineThickness compares formatted
		/// thickness strings against these values, and SetLineThickness parses them back into
		/// numbers.
		/// </summary>
		private static readonly IEnumerable<ChoiceCommandParameterChoice> _defaultPlotThicknessChoices = new[]
																	{
																		new ChoiceCommandParameterChoice(LocalizedStrings.GraphCommands_StrokeThickness1Pixel, ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/ShapeStrokeThickness1Pixel.png"), LocalizedStrings.GraphCommands_StrokeThickness1Pixel),
																		new ChoiceCommandParameterChoice(LocalizedStrings.GraphCommands_StrokeThickness2Pixels, ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/ShapeStrokeThickness2Pixels.png"), LocalizedStrings.GraphCommands_StrokeThickness2Pixels),
																		new ChoiceCommandParameterChoice(LocalizedStrings.GraphCommands_StrokeThickness3Pixels, ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/ShapeStrokeThickness3Pixels.png"), LocalizedStrings.GraphCommands_StrokeThickness3Pixels),
																		new ChoiceCommandParameterChoice(LocalizedStrings.GraphCommands_StrokeThickness4Pixels, ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/ShapeStrokeThickness4Pixels.png"), LocalizedStrings.GraphCommands_StrokeThickness4Pixels),
																		new ChoiceCommandParameterChoice(LocalizedStrings.GraphCommands_StrokeThickness5Pixels, ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/ShapeStrokeThickness5Pixels.png"), LocalizedStrings.GraphCommands_StrokeThickness5Pixels),
																		};

		/// <summary>
		/// The custom entry has a null Value. The Can method treats a null first choice as the sign
		/// that the custom entry is currently shown.
		/// </summary>
		private static readonly ChoiceCommandParameterChoice _plotCustomThicknessChoice = new ChoiceCommandParameterChoice(null, PlatformImage.NullImage, LocalizedStrings.GraphCommands_StrokeThicknessCustom, false);

		/// <summary>
		/// The zero-pixel entry is only offered when a bar plot is selected, since bar outlines
		/// accept zero.
		/// </summary>
		private static readonly ChoiceCommandParameterChoice _plotZeroThicknessChoice = new ChoiceCommandParameterChoice(LocalizedStrings.GraphCommands_StrokeThickness0Pixels, ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/ShapeStrokeThickness0Pixels.png"), LocalizedStrings.GraphCommands_StrokeThickness0Pixels);

		/// <summary>
		/// Command parameter for the LineThicknessCommand.
		/// </summary>
		public static readonly ICommandParameter PlotThicknessCommandParameter = new ChoiceCommandParameter { Choices = _defaultPlotThicknessChoices };

		/// <summary>
		/// Command for the thickness of the data line or bar outline.
		/// Parameter is the formatted thickness.
		/// </summary>
		public static readonly ICommandEx LineThicknessCommand = ((ICommandEx)new ShellSelectionRelayCommand(SetLineThickness, CanSetLineThickness)
		{
			UniqueId = _uniqueIdPrefix + "LineThicknessCommand"
		}).SetParameter(PlotThicknessCommandParameter);

		/// <summary>
		/// Builds the thickness list in this order: custom, zero pixels, then the defaults. Custom
		/// must come first for the First().Value null test to work. Example: (true, true) gives
		/// custom, 0, then the five default entries.
		/// </summary>
		private static IEnumerable<ChoiceCommandParameterChoice> GetPlotThicknessChoices(bool includeCustom, bool includeZeroPixel)
		{
			var choices = new List<ChoiceCommandParameterChoice>();
			if (includeCustom)
			{
				choices.Add(_plotCustomThicknessChoice);
			}

			if (includeZeroPixel)
			{
				choices.Add(_plotZeroThicknessChoice);
			}

			choices = choices.Concat(_defaultPlotThicknessChoices).ToList();
			return choices;
		}

		/// <summary>
		/// Reads the thickness the user edits. Bar plots use the bar outline thickness, other
		/// renderable plots use the line thickness, and digital plots use their stroke thickness.
		/// </summary>
		private static double GetLineThickness(PlotBaseModel plotModel)
		{
			double lineThickness;
			var renderablePlot = plotModel as RenderablePlotModel;

			if (renderablePlot != null)
			{
				var renderer = GetPlotRendererModel(renderablePlot);
				if (renderablePlot.GetRenderers().HasFlag(Renderers.Bar))
				{
					lineThickness = renderer.BarStrokeThickness;
				}
				else
				{
					lineThickness = renderer.LineThickness;
				}
			}
			else
			{
				var digitalPlotModel = (IDigitalPlotModel)plotModel;
				lineThickness = digitalPlotModel.HasRenderersSet()
									? digitalPlotModel.Renderer.StrokeThickness
									: (double)PlotRendererModel.LineThicknessSymbol.DefaultMetadata.DefaultValue;
			}

			return lineThickness;
		}

		/// <summary>
		/// True when the plot has something thickness applies to. A renderable plot needs a line,
		/// or bars whose outline counts. Every digital plot qualifies.
		/// </summary>
		private static bool IsLineStrokeSet(PlotBaseModel plotModel)
		{
			bool isLineStrokeSet;

			var renderablePlot = plotModel as RenderablePlotModel;
			if (renderablePlot != null)
			{
				isLineStrokeSet = GetPlotRendererModel(renderablePlot).LineStroke != null;
				isLineStrokeSet |= renderablePlot.GetRenderers().HasFlag(Renderers.Bar);
			}
			else
			{
				isLineStrokeSet = plotModel is IDigitalPlotModel;
			}

			return isLineStrokeSet;
		}

		private static bool CanSetLineThickness(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			var plotModels = ShellCommandHelpers.GetSelectedModels<PlotBaseModel>(selection);

			// Enabled only when every selected plot passes IsLineStrokeSet. Point-only and
			// area-only plots disable the command.
			var enabled = plotModels.All(IsLineStrokeSet);

			// The thickness is nullable. The HasValue test below handles the case where it is
			// null.
			var lineThickness = ShellCommandHelpers.GetSelectedValue(plotModels, null, GetLineThickness);
			var choiceParameter = (IChoiceCommandParameter)parameter;
			// Any bar plot in the selection adds the zero-pixel entry when the list is rebuilt.
			var hasBarPlots = plotModels.OfType<RenderablePlotModel>().Any(plot => plot.GetRenderers().HasFlag(Renderers.Bar));
			if (enabled)
			{
				// Formats with the invariant culture so the text matches the choice values
				// exactly. Example: 2 matches the two-pixel entry, while 2.5 matches none.
				var formattedThickness = string.Format(CultureInfo.InvariantCulture, LocalizedStrings.GraphCommands_StrokeThicknessNPixelFormat, lineThickness);
				// A value that matches no entry needs the custom entry. The list is rebuilt only
				// when custom is missing, which keeps the choice objects stable across requeries.
				if (lineThickness.HasValue && choiceParameter.Choices.All(choice => !formattedThickness.Equals(choice.Value)))
				{
					// Need to show custom so user can see the current thickness.
					if (choiceParameter.Choices.First().Value != null)
					{
						choiceParameter.Choices = GetPlotThicknessChoices(true, hasBarPlots);
					}

					// The unlisted text becomes Chosen, and the editable combo box shows it as
					// typed text.
					choiceParameter.Chosen = formattedThickness;
				}
				else
				{
					// Need to hide custom option, since it's not a custom thickness.
					if (choiceParameter.Choices.First().Value == null)
					{
						// The list is rebuilt only when the custom entry is present, removing it.
						choiceParameter.Choices = GetPlotThicknessChoices(false, hasBarPlots);
					}

					choiceParameter.Chosen = formattedThickness;
				}
			}
			else
			{
				// When disabled, the custom entry is removed and nothing is shown as chosen.
				if (choiceParameter.Choices.First().Value == null)
				{
					choiceParameter.Choices = GetPlotThicknessChoices(false, hasBarPlots);
				}

				choiceParameter.Chosen = null;
			}

			return enabled;
		}

		private static void SetLineThickness(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			var selectedParameter = (ChoiceCommandParameter)parameter;

			// Nothing chosen means no change.
			if (selectedParameter.Chosen == null)
			{
				return;
			}

			var formatString = LocalizedStrings.GraphCommands_StrokeThicknessUnit;
			double lineThickness;
			// Removes the unit text, trims, and parses what remains using the current culture.
			// Text that does not parse leaves every plot unchanged.
			if (!double.TryParse(((string)selectedParameter.Chosen).Replace(formatString, string.Empty).Trim(), out lineThickness))
			{
				return;
			}

			var plotModels = ShellCommandHelpers.GetSelectedModels<PlotBaseModel>(selection);
			// The parsed value is captured by the callback and reassigned by the clamping inside
			// it.
			plotModels.TransactOnElements("Set Line Thickness", plotModel =>
				{
					var renderablePlot = plotModel as RenderablePlotModel;
					if (renderablePlot != null)
					{
						if (renderablePlot.GetRenderers().HasFlag(Renderers.Bar))
						{
							// Bar outline thickness is clamped to 0 through 10. Example: 12
							// becomes 10 and -1 becomes 0.
							lineThickness = Math.Max(0, Math.Min(lineThickness, 10));
							renderablePlot.Renderer.BarStrokeThickness = lineThickness;
						}
						else
						{
							// Line thickness is clamped to 1 through 10, so 0 becomes 1.
							lineThickness = Math.Max(1, Math.Min(lineThickness, 10));
							renderablePlot.Renderer.LineThickness = lineThickness;

							// Apply a line stroke if none exists
							if (renderablePlot.Renderer.LineStroke == null)
							{
								// Without a line stroke the new thickness would have nothing to
								// draw, so the plot gets a line in the graph's color for it.
								ApplyDefaultLineStroke(renderablePlot.Renderer, renderablePlot);
							}
						}
					}
					else
					{
						// Digital plot strokes use the same 1 through 10 range as lines.
						lineThickness = Math.Max(1, Math.Min(lineThickness, 10));
						((IDigitalPlotModel)plotModel).Renderer.StrokeThickness = lineThickness;
					}
				});
		}

		#endregion

		#region LineStyle

		/// <summary>
		/// Reads the dash style from the graph's renderer for the plot.
		/// </summary>
		private static LineStyle GetLineStyle(RenderablePlotModel plotModel)
		{
			var lineStyle = ((IRenderableGraphModel)plotModel.Owner).GetRendererForPlot(plotModel);
			return lineStyle.LineStyle;
		}

		private static bool CanSetLineStyle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			// First is taken below, so at least one renderable plot must be selected.
			var plotModels = ShellCommandHelpers.GetSelectedModels<RenderablePlotModel>(selection);

			var firstLineStyle = GetLineStyle(plotModels.First());
			// Enabled only when every plot draws a line.
			var lineStrokesExist = plotModels.All(plotModel => ((IRenderableGraphModel)plotModel.Owner).GetRendererForPlot(plotModel).LineStroke != null);
			var choiceParameter = (IChoiceCommandParameter)parameter;
			// Shows the shared dash style boxed as a nullable LineStyle, or null when plots differ
			// or the command is disabled.
			choiceParameter.Chosen = plotModels.All(plotModel => GetLineStyle(plotModel) == firstLineStyle) && lineStrokesExist ? firstLineStyle as LineStyle? : null;

			return lineStrokesExist;
		}

		private static void SetLineStyle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			// Chosen must be a boxed LineStyle from LineStyleCommandParameter.
			var lineStyle = (LineStyle)((ChoiceCommandParameter)parameter).Chosen;
			var plotModels = ShellCommandHelpers.GetSelectedModels<RenderablePlotModel>(selection);
			plotModels.TransactOnElements("Set LineStyle", plotModel =>
				{
					plotModel.Renderer.LineStyle = lineStyle;
					// A plot without a line gets one in the graph's color for it, so the dash
					// style is visible.
					if (plotModel.Renderer.LineStroke == null)
					{
						ApplyDefaultLineStroke(plotModel.Renderer, plotModel);
					}
				});
		}

		/// <summary>Command parameter for LineStyleCommand.</summary>
		public static readonly ICommandParameter LineStyleCommandParameter = new ChoiceCommandParameter
		{
			Choices = new[]
			{
				new ChoiceCommandParameterChoice(LineStyle.Solid, ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/ShapeStrokeStyleSolid.png"), string.Empty),
				new ChoiceCommandParameterChoice(LineStyle.Dot, ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/ShapeStrokeStyleDot.png"), string.Empty),
				new ChoiceCommandParameterChoice(LineStyle.DashDot, ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/ShapeStrokeStyleDashDot.png"), string.Empty),
				new ChoiceCommandParameterChoice(LineStyle.MediumDash, ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/ShapeStrokeStyleMediumDash.png"), string.Empty),
				new ChoiceCommandParameterChoice(LineStyle.LargeDash, ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/ShapeStrokeStyleLargeDash.png"), string.Empty),
			},
		};

		/// <summary>
		/// Command for the style of the data line.
		/// Parameter is the LineStyle value for the new line style.
		/// </summary>
		public static readonly ICommandEx LineStyleCommand = ((ICommandEx)new ShellSelectionRelayCommand(SetLineStyle, CanSetLineStyle)
		{
			LabelTitle = LocalizedStrings.GraphCommands_LineStyleCommandName,
			UniqueId = _uniqueIdPrefix + "LineStyleCommand"
		}).SetParameter(LineStyleCommandParameter);

		#endregion LineStyle

		#region PointStyle

		/// <summary>
		/// Reads the point shape from the graph's renderer for the plot.
		/// </summary>
		private static PointShape GetPointShape(RenderablePlotModel plotModel)
		{
			var pointShape = ((IRenderableGraphModel)plotModel.Owner).GetRendererForPlot(plotModel);
			return pointShape.PointShape;
		}

		private static bool CanSetPointStyle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			// First is taken below, so at least one renderable plot must be selected.
			var plotModels = ShellCommandHelpers.GetSelectedModels<RenderablePlotModel>(selection);

			PointShape firstPointShape = GetPointShape(plotModels.First());
			// Enabled only when every plot draws points. Chosen is the shared shape, or null when
			// shapes differ.
			var pointColorsExist = plotModels.All(plotModel => ((IRenderableGraphModel)plotModel.Owner).GetRendererForPlot(plotModel).PointFill != null);
			((IChoiceCommandParameter)parameter).Chosen = plotModels.All(plotModel => GetPointShape(plotModel) == firstPointShape) && pointColorsExist ? firstPointShape : null;

			return pointColorsExist;
		}

		private static void SetPointStyle(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			// Chosen must be a boxed PointShape from PlotPointStyleCommandParameter.
			var pointShape = (PointShape)((ChoiceCommandParameter)parameter).Chosen;

			var plotModels = ShellCommandHelpers.GetSelectedModels<RenderablePlotModel>(selection);
			plotModels.TransactOnElements("Set PointShape", plotModel =>
				{
					plotModel.Renderer.PointShape = pointShape;
					// A plot without point fill is given one in the graph's color for it, so the
					// new shape is drawn.
					if (plotModel.Renderer.PointFill == null)
					{
						var graphModel = (IRenderableGraphModel)plotModel.Owner;
						plotModel.Renderer.PointFill = graphModel.GetPlotColor(plotModel);
					}
				});
		}

		/// <summary>Command parameter for the SetPointStyleCommand</summary>
		public static readonly ICommandParameter PlotPointStyleCommandParameter = new ChoiceCommandParameter
		{
			Choices = new[]
									  {
										  new ChoiceCommandParameterChoice(PointShape.Ellipse, ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/PointStyleEllipse.png"), LocalizedStrings.GraphCommands_PointStyleEllipseCommandName),
										  new ChoiceCommandParameterChoice(PointShape.Rectangle, ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/PointStyleRectangle.png"), LocalizedStrings.GraphCommands_PointStyleRectangleCommandName),
										  new ChoiceCommandParameterChoice(PointShape.Diamond, ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/PointStyleDiamond.png"), LocalizedStrings.GraphCommands_PointStyleDiamondCommandName),
										  new ChoiceCommandParameterChoice(PointShape.Cross, ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/PointStyleCross.png"), LocalizedStrings.GraphCommands_PointStyleCrossCommandName),
										  new ChoiceCommandParameterChoice(PointShape.Plus, ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/PointStylePlus.png"), LocalizedStrings.GraphCommands_PointStylePlusCommandName)
									  },
		};

		/// <summary>
		/// Command instance to change the PointShape of selected plots..  Parameter is the shape.
		/// </summary>
		public static readonly ICommandEx SetPointStyleCommand = ((ICommandEx)new ShellSelectionRelayCommand(SetPointStyle, CanSetPointStyle)
		{
			// The shape choices come from PlotPointStyleCommandParameter, which is attached as the
			// command's parameter.
			LabelTitle = LocalizedStrings.GraphCommands_PointStyleCommandName,
			UniqueId = _uniqueIdPrefix + "SetPointStyleCommand"
		}).SetParameter(PlotPointStyleCommandParameter);

		#endregion

		#region Axis

		/// <summary>
		/// Creates a command to set the axis for plots on a Cartesian graph.
		/// </summary>
		public static readonly ICommandEx SetYAxisForPlotComboBoxCommand = new ShellCommandInstance(
			new ShellSelectionRelayCommand(SetYAxisForPlot, CanSetYAxisForPlot)
			{
				LabelTitle = LocalizedStrings.GraphCommands_SetYAxisForPlotComboBoxCommandName,
				UniqueId = _uniqueIdPrefix + "SetYAxisForPlotCommand",
				Weight = 0.5,
				SmallImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_16x16.png"),
				LargeImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_32x32.png")
			});

		/// <summary>
		/// Creates a command to set the axis for plots on a Cartesian graph.
		/// </summary>
		public static readonly ICommandEx SetXAxisForPlotComboBoxCommand = new ShellCommandInstance(
			new ShellSelectionRelayCommand(SetXAxisForPlot, CanSetXAxisForPlot)
			{
				LabelTitle = LocalizedStrings.GraphCommands_SetXAxisForPlotComboBoxCommandName,
				UniqueId = _uniqueIdPrefix + "SetXAxisForPlotCommand",
				Weight = 0.5,
				SmallImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_16x16.png"),
				LargeImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/placeholder_32x32.png")
			});

		/// <summary>
		/// Enabled only when at least one Cartesian plot is selected and all selected plots belong
		/// to the same graph. That graph's axes are the only valid choices.
		/// </summary>
		private static bool CanSetAxisForPlot(ICommandParameter parameter, IEnumerable<IViewModel> selection, SMOrientation orientation)
		{
			var plotModels = ShellCommandHelpers.GetSelectedModels<CartesianPlotModel>(selection);

			var firstGraphOwner = plotModels.Any() ? (GraphBaseModel)plotModels.First().Owner : null;
			var allHaveSameOwner = firstGraphOwner != null && plotModels.All(pM => pM.Owner == firstGraphOwner);
			if (allHaveSameOwner)
			{
				// The plot read here comes from GetSelectedPlot, which prefers the graph's own
				// SelectedPlot when a graph view model is in the selection.
				var firstPlotModel = (CartesianPlotModel)GetSelectedPlot(selection);
				var graph = (CartesianGraphModel)firstPlotModel.Owner;
				// Orientation picks which scale is compared: VerticalScale for Y and
				// HorizontalScale for X. Chosen is null when plots use different axes.
				var firstAxisSetting = orientation == SMOrientation.Vertical ? firstPlotModel.VerticalScale : firstPlotModel.HorizontalScale;
				var allHaveSameAxisSetting = plotModels.All(pM => (orientation == SMOrientation.Vertical ? pM.VerticalScale : pM.HorizontalScale) == firstAxisSetting);
				((ChoiceCommandParameter)parameter).Chosen = allHaveSameAxisSetting ? firstAxisSetting : null;
				// The offered axes are the graph's axes of the requested orientation.
				var newAxes = new HashSet<CartesianAxisModel>(graph.Axes.Where(a => a.Orientation == orientation));
				var existingChoices = ((ChoiceCommandParameter)parameter).Choices;
				// The choices are rebuilt only when the set of axes changed. SetEquals ignores
				// order, so reordering axes keeps the current choice objects, while adding an axis
				// replaces them.
				if (existingChoices == null || !newAxes.SetEquals(existingChoices.Select(c => c.Value).OfType<CartesianAxisModel>()))
				{
					((ChoiceCommandParameter)parameter).Choices = newAxes.Select(a => new ChoiceCommandParameterChoice(a, a.Label));
				}
			}

			return allHaveSameOwner;
		}

		private static void SetAxisForPlot(ICommandParameter parameter, IEnumerable<IViewModel> selection, SMOrientation orientation)
		{
			var plotModels = ShellCommandHelpers.GetSelectedModels<CartesianPlotModel>(selection);
			// Every selected Cartesian plot is moved to the chosen axis in one transaction.
			plotModels.TransactOnElements("Set Plot Axis", plotModel =>
				{
					if (orientation == SMOrientation.Vertical)
					{
						// Chosen is cast to the axis model that the choices were built from in
						// CanSetAxisForPlot.
						plotModel.VerticalScale = (CartesianAxisModel)((ChoiceCommandParameter)parameter).Chosen;
					}
					else
					{
						plotModel.HorizontalScale = (CartesianAxisModel)((ChoiceCommandParameter)parameter).Chosen;
					}
				});
		}

		/// <summary>
		/// The Y axis commands fix the orientation to Vertical.
		/// </summary>
		private static bool CanSetYAxisForPlot(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			return CanSetAxisForPlot(parameter, selection, SMOrientation.Vertical);
		}

		private static void SetYAxisForPlot(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			SetAxisForPlot(parameter, selection, SMOrientation.Vertical);
		}

		/// <summary>
		/// The X axis commands fix the orientation to Horizontal.
		/// </summary>
		private static bool CanSetXAxisForPlot(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			return CanSetAxisForPlot(parameter, selection, SMOrientation.Horizontal);
		}

		private static void SetXAxisForPlot(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			SetAxisForPlot(parameter, selection, SMOrientation.Horizontal);
		}

		#endregion

		#region Digital Graph Plot Commands

		#region DigitalPlotDisplayMode

		/// <summary>Command parameter for For SetDigitalPlotDisplayModeCommandInstance.</summary>
		public static readonly ICommandParameter DigitalPlotDisplayModeCommandParameter = new ChoiceCommandParameter
		{
			Choices = new[]
			{
				new ChoiceCommandParameterChoice(DigitalPlotDisplayMode.GroupAndSignals, LocalizedStrings.GraphCommands_DigitalPlotDisplayModeCommandParameterGroupAndSignalsChoiceName),
				new ChoiceCommandParameterChoice(DigitalPlotDisplayMode.GroupOrSignals, LocalizedStrings.GraphCommands_DigitalPlotDisplayModeCommandParameterGroupOrSignalsChoiceName),
				new ChoiceCommandParameterChoice(DigitalPlotDisplayMode.GroupOnly, LocalizedStrings.GraphCommands_DigitalPlotDisplayModeCommandParameterGroupChoiceName),
				new ChoiceCommandParameterChoice(DigitalPlotDisplayMode.SignalsOnly, LocalizedStrings.GraphCommands_DigitalPlotDisplayModeCommandParameterSignalsChoiceName),
			},
		};

		/// <summary>
		/// Command instance to change the display mode of digital plots.  Parameter is the new display mode.
		/// </summary>
		public static readonly ICommandEx SetDigitalPlotDisplayModeCommandInstance =
			new ShellCommandInstance(
				new ShellSelectionRelayCommand(
					SetDigitalPlotDisplayMode,
					CanSetDigitalPlotDisplayMode)
				{
					LabelTitle = LocalizedStrings.GraphCommands_SetDigitalPlotDisplayModeCommandInstanceCommandName,
					UniqueId = _uniqueIdPrefix + "SetDigitalPlotDisplayModeCommand"
				},
				DigitalPlotDisplayModeCommandParameter);

		/// <summary>
		/// Enabled only when a digital plot can be found in the selection. Chosen mirrors that
		/// plot's display mode.
		/// </summary>
		private static bool CanSetDigitalPlotDisplayMode(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			var choiceParameter = ((ChoiceCommandParameter)parameter);
			var digitalPlot = GetSelectedDigitalPlot(selection).Plot;
			if (digitalPlot == null)
			{
				return false;
			}

			choiceParameter.Chosen = digitalPlot.DisplayMode;
			return true;
		}

		private static void SetDigitalPlotDisplayMode(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			// Chosen must be a boxed DigitalPlotDisplayMode.
			var displayMode = (DigitalPlotDisplayMode)((ChoiceCommandParameter)parameter).Chosen;
			// Only the single plot found by GetSelectedDigitalPlot is changed, even when several
			// are selected.
			var digitalPlot = GetSelectedDigitalPlot(selection).Plot;

			using (var trans = digitalPlot.TransactionManager.BeginTransaction(
				"modify plot display mode",
				TransactionPurpose.User))
			{
				digitalPlot.DisplayMode = displayMode;
				// Asks the UI to requery commands, so their enabled state and shown values refresh
				// after the mode change.
				CommandExtensions.InvalidateRequerySuggested();
				// Without Commit, disposing the transaction does not keep the change.
				trans.Commit();
			}
		}

		#endregion

		#region DigitalTransitionLocation

		/// <summary>Command parameter for For SetDigitalTransitionLocationCommandInstance.</summary>
		public static readonly ICommandParameter DigitalTransitionLocationCommandParameter = new ChoiceCommandParameter
		{
			Choices = new[]
			{
				new ChoiceCommandParameterChoice(DigitalTransitionLocation.Edge, LocalizedStrings.GraphCommands_DigitalTransitionLocationCommandParameterEdgeChoiceName),
				new ChoiceCommandParameterChoice(DigitalTransitionLocation.Center, LocalizedStrings.GraphCommands_DigitalTransitionLocationCommandParameterCenterChoiceName),
			},
		};

		/// <summary>
		/// Command instance to change transition location.
		/// </summary>
		public static readonly ICommandEx SetDigitalTransitionLocationCommandInstance =
			new ShellCommandInstance(
				new ShellSelectionRelayCommand(SetDigitalTransitionLocation, CanSetDigitalTransitionLocation)
				{
					LabelTitle = LocalizedStrings.GraphCommands_SetDigitalTransitionLocationCommandInstanceCommandName,
					UniqueId = _uniqueIdPrefix + "SetDigitalTransitionLocationCommand"
				},
				DigitalTransitionLocationCommandParameter);

		private static bool CanSetDigitalTransitionLocation(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			var choiceParameter = (ChoiceCommandParameter)parameter;
			var digitalPlot = GetSelectedDigitalPlot(selection);
			bool hasRenderers = digitalPlot.HasRenderersSet();
			// A plot without renderers shows Edge.
			choiceParameter.Chosen = hasRenderers ? digitalPlot.Renderer.TransitionLocation : DigitalTransitionLocation.Edge;
			// Enablement depends only on finding a digital plot.
			return digitalPlot.Plot != null;
		}

		private static void SetDigitalTransitionLocation(
			ICommandParameter parameter,
			IEnumerable<IViewModel> selection,
			ICompositionHost host,
			DocumentEditSite site)
		{
			// Chosen must be a boxed DigitalTransitionLocation.
			var location = (DigitalTransitionLocation)((ChoiceCommandParameter)parameter).Chosen;
			var digitalPlot = GetSelectedDigitalPlot(selection).Plot;

			using (var trans = digitalPlot.TransactionManager.BeginTransaction("modify plot transition location", TransactionPurpose.User))
			{
				// The group renderer and the signal renderer both get the location, so the two
				// views of the plot stay in step.
				digitalPlot.GroupRenderer.TransitionLocation = location;
				digitalPlot.SignalRenderer.TransitionLocation = location;
				CommandExtensions.InvalidateRequerySuggested();
				trans.Commit();
			}
		}

		#endregion

		#region DigitalRadixBase

		/// <summary>
		/// Digital Plot Radix Base Command.
		/// </summary>
		public static readonly ICommandEx SetDigitalRadixBaseCommand = new ShellSelectionRelayCommand(null)
		{
			LabelTitle = LocalizedStrings.GraphCommands_SetDigitalRadixBaseCommand,
			LargeImageSource = ResourceHelpers.LoadImage(typeof(LiteralCommands), "Resources/Diagram/Constants/SetDisplayType_32x32.png"),
			SmallImageSource = ResourceHelpers.LoadImage(typeof(LiteralCommands), "Resources/Diagram/Constants/SetDisplayType_16x16.png"),
			UniqueId = _uniqueIdPrefix + "SetDigitalRadixBaseCommand"
		};

		/// <summary>
		/// Sets the radix to none.
		/// </summary>
		public static readonly ICommandEx SetDigitalRadixBaseNoneCommand =
			new ShellSelectionRelayCommand(SetDigitalRadixBase, CanSetDigitalRadixBase)
			{
				LabelTitle = LocalizedStrings.GraphCommands_NoneCommandName,
				LargeImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/Hide_32x32.png"),
				SmallImageSource = ResourceHelpers.LoadImage(typeof(GraphCommands), "Resources/Hide_16x16.png"),
				UniqueId = _uniqueIdPrefix + "SetDigitalRadixBaseNoneCommand"
			}
			.SetParameter(RadixBase.None);

		/// <summary>
		/// Sets the radix to decimal.
		/// </summary>
		public static readonly ICommandEx SetDigitalRadixBaseDecimalCommand = new ShellSelectionRelayCommand(SetDigitalRadixBase, CanSetDigitalRadixBase)
		{
			LabelTitle = LocalizedStrings.GraphCommands_DecimalCommandName,
			LargeImageSource = ResourceHelpers.LoadImage(typeof(LiteralCommands), "Resources/Diagram/Constants/SetDisplayTypeDecimal_32x32.png"),
			SmallImageSource = ResourceHelpers.LoadImage(typeof(LiteralCommands), "Resources/Diagram/Constants/SetDisplayTypeDecimal_16x16.png"),
			UniqueId = _uniqueIdPrefix + "SetDigitalRadixBaseDecimalCommand"
		}.SetParameter(RadixBase.Decimal);

		/// <summary>
		/// Sets the radix to hexadecimal.
		/// </summary>
		public static readonly ICommandEx SetDigitalRadixBaseHexadecimalCommand = new ShellSelectionRelayCommand(SetDigitalRadixBase, CanSetDigitalRadixBase)
		{
			LabelTitle = LocalizedStrings.GraphCommands_HexadecimalCommandName,
			LargeImageSource = ResourceHelpers.LoadImage(typeof(LiteralCommands), "Resources/Diagram/Constants/SetDisplayTypeHexadecimal_32x32.png"),
			SmallImageSource = ResourceHelpers.LoadImage(typeof(LiteralCommands), "Resources/Diagram/Constants/SetDisplayTypeHexadecimal_16x16.png"),
			UniqueId = _uniqueIdPrefix + "SetDigitalRadixBaseHexadecimalCommand"
		}.SetParameter(RadixBase.Hexadecimal);

		/// <summary>
		/// Sets the radix to octal.
		/// </summary>
		public static readonly ICommandEx SetDigitalRadixBaseOctalCommand = new ShellSelectionRelayCommand(SetDigitalRadixBase, CanSetDigitalRadixBase)
		{
			LabelTitle = LocalizedStrings.GraphCommands_OctalCommandName,
			LargeImageSource = ResourceHelpers.LoadImage(typeof(LiteralCommands), "Resources/Diagram/Constants/SetDisplayTypeOctal_32x32.png"),
			SmallImageSource = ResourceHelpers.LoadImage(typeof(LiteralCommands), "Resources/Diagram/Constants/SetDisplayTypeOctal_16x16.png"),
			UniqueId = _uniqueIdPrefix + "SetDigitalRadixBaseOctalCommand"
		}.SetParameter(RadixBase.Octal);

		/// <summary>
		/// Sets the radix to binary.
		/// </summary>
		public static readonly ICommandEx SetDigitalRadixBaseBinaryCommand = new ShellSelectionRelayCommand(SetDigitalRadixBase, CanSetDigitalRadixBase)
		{
			LabelTitle = LocalizedStrings.GraphCommands_BinaryCommandName,
			LargeImageSource = ResourceHelpers.LoadImage(typeof(LiteralCommands), "Resources/Diagram/Constants/SetDisplayTypeBinary_32x32.png"),
			SmallImageSource = ResourceHelpers.LoadImage(typeof(LiteralCommands), "Resources/Diagram/Constants/SetDisplayTypeBinary_16x16.png"),
			UniqueId = _uniqueIdPrefix + "SetDigitalRadixBaseBinaryCommand"
		}.SetParameter(RadixBase.Binary);

		/// <summary>
		/// Each radix command carries its RadixBase as parameter.Parameter. The command is checked
		/// when that value matches the plot's current radix. Example: with no renderers the plot
		/// counts as Hexadecimal, so only the hexadecimal command is checked.
		/// </summary>
		private static bool CanSetDigitalRadixBase(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			RadixBase radixBase = (RadixBase)parameter.Parameter;

			var digitalPlot = GetSelectedDigitalPlot(selection);

			RadixBase plotRadixBase;
			if (digitalPlot.HasRenderersSet())
			{
				string presenter = digitalPlot.Renderer.ValuePresenter;
				var valueFormatterConverter = new ValueFormatterConverter();
				// The presenter string is parsed back into a radix formatter. An empty or missing
				// presenter counts as no radix.
				RadixValueFormatter radixValueFormatter = string.IsNullOrEmpty(presenter) ? null : (RadixValueFormatter)valueFormatterConverter.ConvertFromInvariantString(presenter);
				plotRadixBase = radixValueFormatter?.RadixBase ?? RadixBase.None;
			}
			else
			{
				plotRadixBase = RadixBase.Hexadecimal;
			}

			((ICheckableCommandParameter)parameter).IsChecked = radixBase == plotRadixBase;

			// Enablement depends only on finding a digital plot.
			return digitalPlot.Plot != null;
		}

		private static void SetDigitalRadixBase(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
		{
			RadixBase radixBase = (RadixBase)parameter.Parameter;

			var digitalPlot = GetSelectedDigitalPlot(selection);
			using (var transaction = digitalPlot.Plot.TransactionManager.BeginTransaction("Set digital plot radix base", TransactionPurpose.User))
			{
				// None stores a null presenter. Other bases store the formatter's string, which
				// CanSetDigitalRadixBase parses back. Example: None, written as null, reads back
				// as None.
				digitalPlot.Renderer.ValuePresenter = radixBase == RadixBase.None ? null : new RadixValueFormatter(radixBase).ToString();
				transaction.Commit();
			}
		}

		#endregion

		#endregion

		#region Helper Methods

		/// <summary>
		/// Returns the graph's renderer for the plot, which may differ from plotModel.Renderer.
		/// </summary>
		private static PlotRendererModel GetPlotRendererModel(RenderablePlotModel renderablePlotModel)
		{
			return ((IRenderableGraphModel)renderablePlotModel.Owner).GetRendererForPlot(renderablePlotModel);
		}

		/// <summary>
		/// A graph view model in the selection takes precedence. Its SelectedPlot is returned, even
		/// if that is null while plot view models are also selected. Otherwise the model of the
		/// first renderable plot view model is returned. Null means neither was found.
		/// </summary>
		private static RenderablePlotModel GetSelectedPlot(IEnumerable<IViewModel> selection)
		{
			var graphViewModel = selection.OfType<GraphBaseViewModel>()
												.FirstOrDefault();
			if (graphViewModel?.Model is IRenderableGraphModel)
			{
				return ((IRenderableGraphModel)graphViewModel.Model).SelectedPlot;
			}

			var plotViewModel = selection.OfType<RenderablePlotViewModel>().FirstOrDefault();
			if (plotViewModel != null)
			{
				return plotViewModel.Model as RenderablePlotModel;
			}

			return null;
		}

		/// <summary>
		/// Looks in order for a digital graph's SelectedPlot, then a digital plot view model, then
		/// a signal plot view model. The first match wins, and null means none was found.
		/// </summary>
		private static IDigitalPlotModel GetSelectedDigitalPlot(IEnumerable<IViewModel> selection)
		{
			var graphViewModel = selection.OfType<DigitalGraphViewModel>()
												.FirstOrDefault();
			if (graphViewModel != null)
			{
				return ((DigitalGraphModel)graphViewModel.Model).SelectedPlot;
			}

			var plotViewModel = selection.OfType<DigitalPlotViewModel>().FirstOrDefault();
			if (plotViewModel != null)
			{
				return plotViewModel.PlotModel;
			}

			var signalPlotViewModel = selection.OfType<DigitalSignalPlotViewModel>().FirstOrDefault();
			if (signalPlotViewModel != null)
			{
				return signalPlotViewModel.PlotModel;
			}

			return null;
		}

		/// <summary>
		/// Gives the renderer a line in the graph's color for this plot. The interpolation,
		/// thickness and line style commands use it so their change is visible.
		/// </summary>
		private static void ApplyDefaultLineStroke(PlotRendererModel renderer, RenderablePlotModel plotModel)
		{
			var graphModel = (IRenderableGraphModel)plotModel.Owner;
			renderer.LineStroke = graphModel.GetPlotColor(plotModel);
		}

		#endregion
	}
}
