using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Rendering;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.Controls.SourceModel;

namespace NationalInstruments.Controls.Design
{
	#region PlotLegendViewModel

	public class PlotLegendViewModel : GraphLegendViewModel
	{
		/// <summary>
		/// Net plot count change waiting to be applied to the legend height; it goes back to zero
		/// after each height transaction.
		/// </summary>
		private int _plotCountDelta = 0;

		public PlotLegendViewModel(Element model) : base(model)
		{ }

		protected PlotLegendModel LegendModel
		{
			get
			{
				return (PlotLegendModel)Model;
			}
		}

		public override IEnumerable<Type> SkinTypes
		{
			get
			{
				return Enumerable.Empty<Type>();
			}
		}

		private void InitializeView(Legend legend)
		{
			legend.MouseMove += LegendOnMouseMove;
			PlotLegendCommandHost.SetChangeDigitalPlotsHandler(legend, LegendHandleChangeDigitalPlots);
			PlotLegendCommandHost.SetChangePlotsHandler(legend, LegendHandleChangePlots);
			PlotLegendCommandHost.SetCanDeletePlotsHandler(legend, CanDeletePlot);
			PlotLegendCommandHost.SetAttachContextMenu(legend, true);
			ScrollViewer.SetHorizontalScrollBarVisibility(legend, ScrollBarVisibility.Hidden); //This is so that when the width of the legend is becoming less than that of the labels, the separator in the legend is still visible
		}

		public override bool SnapTo
		{
			get { return false; }
		}

		protected override IEnumerable<UIComponentViewModel> LegendItems
		{
			get
			{
				return ((IGraphViewModelWithPlots)GraphModel).Plots;
			}
		}

		protected override ResourceUri ForegroundUri
		{
			get { return new ResourceUri(typeof(PlotLegendViewModel), "Resources/FrontPanel/NeutralPlotLegend"); }
		}

		protected override void SetProperty(PropertySymbol identifier, object value)
		{
			if (identifier.Name == "Graph")
			{
				if (value != null)
				{
					// The graph's view must exist before its ProxiedElement is read for the
					// bindings below.
					UIViewModelHelpers.EnsureViewCreated(GraphModel);
					HookUpPlotLegendToGraphContextMenu(ProxiedElement as Legend);
					if (GraphModel is DigitalGraphViewModel digitalGraphViewModel)
					{
						// Digital graphs feed the legend through a converter binding on AllPlots;
						// the other graphs get AllPlots assigned once as the items source.
						Binding dgItemsSourceBinding = new Binding(nameof(IQueryableGraph.AllPlots))
						{
							Source = ((VisualViewModel)GraphModel).ProxiedElement,
							Converter = new Converters.DigitalPlotsForLegendConverter()
						};
						BindingOperations.SetBinding(PlotLegendElement, Legend.ItemsSourceProperty, dgItemsSourceBinding);
					}
					else
					{
						PlotLegendElement.ItemsSource = ((IQueryableGraph)((VisualViewModel)GraphModel).ProxiedElement).AllPlots;
					}
					// No need to listen for collection changes in DigitalGraphViewModel, as they have their own legend
					if (GraphModel is CartesianGraphViewModel cartesianGraphViewModel)
					{
						cartesianGraphViewModel.GraphElement.Plots.CollectionChanging += PlotsOnCollectionChanging;
					}
					else if (GraphModel is PolarGraphViewModel polarGraphViewModel)
					{
						polarGraphViewModel.GraphElement.Plots.CollectionChanging += PlotsOnCollectionChanging;
					}

					Binding bindingBackgroundColor = new Binding
					{
						Path = new PropertyPath(Primitives.LayeredGraph.PlotAreaBackgroundProperty),
						Source = ((VisualViewModel)GraphModel).ProxiedElement
					};
					PlotLegendElement.SetBinding(Legend.ItemBackgroundProperty, bindingBackgroundColor);
				}
			}
			else
			{
				base.SetProperty(identifier, value);
			}
		}

		public override void CreateCommandContent(ICommandPresentationContext context)
		{
			base.CreateCommandContent(context);
			using (context.AddConfigurationPaneContent())
			{
				SizeEditorHelpers.RemoveSizeEditor(context);
			}
		}

		public override bool IsSelectable(PlatformVisual source)
		{
			//This is to allow non-visible plot legends to be unselectable
			//This is a workaround to the fact that PlotLegendVisibility is not a facadeProperty and cannot be unsynced like Visibility is can be unsynced by same names workaround
			return PlotLegendElement != null && PlotLegendElement.Visibility == Visibility.Visible;
		}

		public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
		{
			base.ModelPropertyChanged(modelElement, propertyName, transactionItem);
			var model = (PlotLegendModel)Model;
			// Digital graphs are left out of the font-driven height recalculation.
			if (!(model.Graph is DigitalGraphModel))
			{
				switch (propertyName)
				{
					case nameof(PlotLegendModel.Font):
						CalculateAndSetLegendHeightFromFontChange(model.PlotCount);
						break;
				}
			}
		}

		protected override object CreateLegendView()
		{
			return new Legend();
		}

		#region Hook up legends and charts

		// Hook up the context menu command host to the underlying chart.
		private void HookUpPlotLegendToGraphContextMenu(Legend legend)
		{
			if (GraphModel != null && legend != null)
			{
				GraphModel.HookUpPlotLegendToContextMenu(legend);
			}
		}

		#endregion

		protected Legend PlotLegendElement
		{
			get { return (Legend)ProxiedElement; }
		}

		protected override void OnBoundViewChanged(PlatformVisual oldView)
		{
			base.OnBoundViewChanged(oldView);
			if (oldView != null)
			{
				if (oldView != null)
				{
					oldView.AsFrameworkElement.SizeChanged -= OnSizeChanged;
				}

				Legend legend = oldView.Children.OfType<Legend>().FirstOrDefault();

				if (legend != null)
				{
					legend.MouseMove -= LegendOnMouseMove;
				}
			}
			if (View != null)
			{
				if (View != null)
				{
					View.AsFrameworkElement.SizeChanged += OnSizeChanged;
				}
				//Only do it if the Element is inited
				if (PlotLegendElement != null)
				{
					InitializeView(PlotLegendElement);
					HookUpPlotLegendToGraphContextMenu(PlotLegendElement);
					PlotLegendElement.IsLabelHitTestVisible = true;
				}
			}
		}

		private void OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Runs as a non-user transaction so that layout-driven width updates are kept apart
			// from user edits.
			TransactionManager.TransactTopLevel("Update plot legend model size", TransactionPurpose.NonUser, () =>
			{
				//Only update the width, since legend is in the y direction and the width is the only editable dimension 
				Model.Width = (float)e.NewSize.Width;
			});
		}

		internal bool CanDeletePlot()
		{
			// Deleting is allowed only when there are more plots than data entries and at least
			// two plots exist. With 3 plots and 2 data entries this returns true; with 1 plot and
			// no data it returns false.
			if (((VisualViewModel)GraphModel).ProxiedElement is IQueryableGraph graph && graph.AllPlots.Count > graph.Data.Count)
			{
				return graph.AllPlots.Count > 1;
			}
			return false;
		}

		// This method is called in response to user right-click changes on the controls selected in the left-pane Legend list,
		// or in response to user right-click changes on the left-pane Legend itself.
		protected virtual void LegendHandleChangePlots(NotifyCollectionChangedAction action, object target)
		{
			var graphModel = (IRenderableGraphModel)LegendModel.Graph;
			graphModel.TransactionManager.TransactTopLevel("Modifying plots", TransactionPurpose.User, () =>
			{
				if (action == NotifyCollectionChangedAction.Add)
				{
					RenderablePlotModel plotToAdd;

					if (graphModel is CartesianGraphModel cartesianGraph)
					{
						// A new Cartesian plot is tied to the first horizontal axis and the first
						// vertical axis. First throws if the graph lacks either orientation.
						plotToAdd = CartesianPlotModel.Create(ElementCreateInfo.ForNew);
						((CartesianPlotModel)plotToAdd).HorizontalScale = cartesianGraph.Axes.First(a => a.Orientation == SMOrientation.Horizontal);
						((CartesianPlotModel)plotToAdd).VerticalScale = cartesianGraph.Axes.First(a => a.Orientation == SMOrientation.Vertical);
					}
					else
					{
						plotToAdd = PolarPlotModel.Create(ElementCreateInfo.ForNew);
					}

					// The unique name is assigned before the plot joins the collection, so the
					// name is chosen against the existing plots only.
					graphModel.AssignPlotUniqueName(plotToAdd);
					graphModel.Plots.Add(plotToAdd);
					graphModel.SelectedPlot = plotToAdd;
				}
				else
				{
					// delete the selected plot
					if (target is IPlot plot)
					{
						// This is a hand-coded matching of legend index to plot re-ordering. If this changes anywhere, it must be changed here.
						PlotBaseModel plotToRemove = graphModel.Plots.ElementAt(plot.Index);
						// The legend item's Index is used directly as the position in the model's
						// plot collection.
						graphModel.Plots.RemoveAt(plot.Index);

						// Plots[0] exists here because deletion is offered only while more than
						// one plot exists.
						graphModel.SelectedPlot = (RenderablePlotModel)graphModel.Plots[0];

						if (graphModel is ICursorGraphModel graphWithCursorModel)
						{
							foreach (var cursor in graphWithCursorModel.Cursors)
							{
								// Cursors drop the removed plot from their allowable plots, so
								// none of them keeps a reference to a plot the graph no longer
								// has.
								if (cursor.AllowablePlots.Contains(plotToRemove))
								{
									cursor.AllowablePlots = cursor.AllowablePlots.Where(p => (p != plotToRemove)).ToArray();
								}
							}
						}
					}
				}
			});
		}
		
		// This method is called in response to user right-click changes on the controls selected in the left-pane Legend list,
		// or in response to user right-click changes on the left-pane Legend itself.
		private void LegendHandleChangeDigitalPlots(NotifyCollectionChangedAction action, object target)
		{
			var digitalGraphModel = (DigitalGraphModel)LegendModel.Graph;
			digitalGraphModel.TransactionManager.TransactTopLevel("Modifying plots", TransactionPurpose.User, () =>
			{
				if (action == NotifyCollectionChangedAction.Add)
				{
					var newSignalModel = DigitalSignalPlotModel.Create(ElementCreateInfo.ForNew);
					DigitalPlot addTarget = target as DigitalPlot;
					// Adding onto an existing digital plot appends a signal to it; adding anywhere
					// else creates a new plot that holds just this one signal.
					if (addTarget != null)
					{
						((DigitalPlotModel)digitalGraphModel.Plots[addTarget.Index]).Signals.Add(newSignalModel);
					}
					else
					{
						var newPlotModel = DigitalPlotModel.Create(ElementCreateInfo.ForNew);
						// The graph font is copied only when the new plot has no content font
						// setting of its own.
						if (newPlotModel.ContentFontSetting == null)
						{
							newPlotModel.ContentFont = digitalGraphModel.Font;
						}
						newPlotModel.Signals.Add(newSignalModel);
						digitalGraphModel.Plots.Add(newPlotModel);
					}
					
				}
				else
				{
					DigitalPlot plotToRemove = target as DigitalPlot;
					if (plotToRemove != null)
					{
						digitalGraphModel.Plots.RemoveAt(plotToRemove.Index);
					}
					else
					{
						// Any target that is neither a DigitalPlot nor a DigitalSignalPlot makes
						// this cast throw. A signal is removed through its parent plot's index,
						// then its own index within that plot.
						DigitalSignalPlot signalPlotToRemove = (DigitalSignalPlot)target;
						plotToRemove = signalPlotToRemove.PlotParent;
						((DigitalPlotModel)digitalGraphModel.Plots[plotToRemove.Index]).Signals.RemoveAt(signalPlotToRemove.Index);
					}
				
				}
			});
		}

		private void LegendOnMouseMove(object sender, MouseEventArgs mouseEventArgs)
		{
			TryHookUpItemViewModelToViewOnMouseMove<PlotBaseViewModel, Primitives.PlotBase, System.Windows.Controls.StackPanel>(mouseEventArgs);
		}
		
		private void PlotsOnCollectionChanging(object sender, Primitives.NotifyCollectionChangingEventArgs notifyCollectionChangingEventArgs)
		{
			int newPlotsCount = notifyCollectionChangingEventArgs.NewItems.Count;
			int oldPlotsCount = notifyCollectionChangingEventArgs.OldItems.Count;
			UpdateLegendHeight(newPlotsCount, oldPlotsCount);
		}

		protected virtual void UpdateLegendHeight(int newItemsCount, int oldItemsCount)
		{
			// Do not  perform a combined "resize height followed by update" transaction, 
			// because when resizing legend, the Legend won't be its actual height until a bit later in time,
			// and all resizers will resize back and forth restlessly returning wrong height each time.
			// This is a general problem in Model - View bindings not waiting for changes to take effect before trading control with another binding.
			// This should be addressed by implementing feedback loops using Dispatch, but it seems too complex approach for this issue.
			double rowHeight = LegendModel.ItemHeight;
			// Without a positive row height or a transaction manager there is nothing to resize
			// against. This return comes before the delta is accumulated, so such a change is not
			// counted at all.
			if (rowHeight <= 0 || LegendModel.TransactionManager == null)
				return;

			// The delta builds up the net number of plots added minus removed. It is added to the
			// graph's plot count to get the number of rows the legend should hold.
			_plotCountDelta += newItemsCount;
			_plotCountDelta -= oldItemsCount;

			// Only Cartesian and polar graphs subscribe PlotsOnCollectionChanging, so the proxied
			// element is taken to be a Graph or a PolarGraph; any other type makes this cast
			// throw.
			int currentPlotCount = ((VisualViewModel)GraphModel).ProxiedElement is Graph ? ((Graph)((VisualViewModel)GraphModel).ProxiedElement).Plots.Count : ((PolarGraph)((VisualViewModel)GraphModel).ProxiedElement).Plots.Count;
			LegendModel.TransactionManager.TransactTopLevel("changing height of plot legend in response to a side effect", TransactionPurpose.NonUser, () =>
			{
				// Don't resize the height if we only are adding legend items
				// Resizing can only happen if we have removed one or more legend items
				if(_plotCountDelta < 0 && Model.Height > ((currentPlotCount + _plotCountDelta) * rowHeight) - (rowHeight / 2))
					{
						Model.Height = (float)rowHeight * (currentPlotCount + _plotCountDelta);
					}
				// The delta is cleared after every resize attempt, whether or not the height
				// changed.
				_plotCountDelta = 0;
			});
		}
	}

	#endregion

	#region PlotRendererViewModel

	public class PlotRendererViewModel : NonVisualUIViewModel
	{
		private IRenderablePlot _plot = null;

		public PlotRendererViewModel(PlotRendererModel model) : base(model)
		{ }

		public PlotRendererModel RendererModel
		{
			get
			{
				return (PlotRendererModel)Model;
			}
		}

		public Rendering.PlotRendererGroup RendererElement
		{
			get
			{
				return (Rendering.PlotRendererGroup)ProxiedElement;
			}
		}

		/// <summary>
		/// Gets or sets the Plot that this renderer is attached to.
		/// </summary>
		public IRenderablePlot Plot
		{
			get
			{
				return _plot;
			}
			set
			{
				_plot = value;
				// Setting the plot always rebuilds the renderers from the model and attaches them
				// to the new plot.
				UpdateRenderer(false);
			}
		}

		public override object CreateView()
		{
			return new Rendering.PlotRendererGroup();
		}

		protected override void SetProperty(PropertySymbol identifier, object value)
		{
			bool isFromView = false;
			if (Owner != null)
			{
				// View notifications stay off while the renderer is rebuilt from the model, and
				// are turned back on afterwards.
				Owner.PlotMonitor.DisableViewNotifications = true;
				// Set this flag for the duration of the SetProperty call since one or more properties of the model may have changed.
				// We don't want the renderer to replace the instances provided by the view in this circumstance.            
				isFromView = Owner.PlotMonitor.IsFromView;
			}
			UpdateRenderer(isFromView);
			if (Owner != null)
			{
				Owner.PlotMonitor.DisableViewNotifications = false;
			}
		}

		internal RenderablePlotViewModel Owner { get; set; }

		/// <summary>
		/// Updates the attached renderer on the view.
		/// </summary>
		/// <param name="fromView">Identifies whether this update is coming from the view.</param>
		private void UpdateRenderer(bool fromView)
		{
			if (RendererModel == null)
				return;

			if (fromView && Plot != null)
			{
				// Since we are in a SetProperty call caused by the view, the view has no choice but
				// to use the renderer instances created by the properties. We will replace the renderer
				// on the model with the instance that already exists on the view so that the view
				// only requires one set of renderer instances. Without this, the view will need two
				// sets of instances after they are edited.
				Entry.ProxiedElement = Plot.Renderer;
			}
			else
			{
				var renderers = RendererModel.GetRenderers();
				RendererElement.PlotRenderers.ReplaceAll(renderers);

				if (Plot != null)
				{
					// A plot with no renderers gets null instead of an empty renderer group.
					Plot.Renderer = renderers.Count == 0 ? null : RendererElement;
				}
			}
		}
	}

	#endregion

	#region Converters

	/// <summary>
	/// Converts a PlotStyle into a PointRenderer for use by the Legend.ShowMarkers property binding.
	/// </summary>
	public class PlotStyleToPointRendererConverter : IMultiValueConverter
	{
		#region IMultiValueConverter Members

		/// <inheritdoc />
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Values[0] is the PlotStyle.Shapes instance; Values[1] is the PlotStyle.Fill instance.

			PointShape shape = values[0] as PointShape;
			Brush brush = values[1] as Brush;

			// A stroke thickness of 0 means the marker shows only its shape filled with the plot's
			// brush.
			return new Rendering.PointPlotRenderer()
			{
				Shape = shape,
				Fill = brush,
				StrokeThickness = 0
			};
		}

		/// <inheritdoc />
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}

	/// <summary>
	/// Converter from PointShape to Geometry.
	/// </summary>
	public class PointShapeToPathGeometryConverter : IValueConverter
	{
		/// <inheritdoc />
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			PointShape pointShape = value as PointShape;

			if (pointShape != null)
			{
				StreamGeometry geometry = new StreamGeometry();
				using (StreamGeometryContext context = geometry.Open())
				{
					// The shape is drawn into a 1 by 1 rectangle at the origin, so the geometry
					// comes out at unit size.
					pointShape.DrawShape(context, new Rect(0, 0, 1, 1));
				}

				// A frozen geometry cannot be modified, and in WPF it can be shared across
				// threads.
				geometry.Freeze();

				return geometry;
			}

			// Any value that is not a PointShape, including null, yields no geometry.
			return null;
		}

		/// <inheritdoc />
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

	}

	#endregion

}
