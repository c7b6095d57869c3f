using System.Linq;
using System.Windows;
using NationalInstruments;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Rendering;
using NationalInstruments.Controls.Design;
using NationalInstruments.Variant;
using NationalInstruments.PanelCommon;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
	/// <include file="GraphDoc.xml" path='Docs/RenderablePlotModel/AbstractClass/*' />
	public abstract class RenderablePlotModel : PlotBaseModel, IXamlGeneratorProvider
	{
		/// <summary>
		/// Holds the plot's renderer. The Renderer getter only reads index 0.
		/// </summary>
		private readonly OwnerComponentSubsetCollection<PlotRendererModel> _renderers;

		/// <include file="GraphDoc.xml" path='Docs/RenderablePlotModel/RenderablePlotModel/*' />
		protected RenderablePlotModel() : base()
		{
			_renderers = new OwnerComponentSubsetCollection<PlotRendererModel>(this);
		}

		/// <summary>
        /// Gets the <see cref="PlotRendererModel"/>
		/// </summary>
		public PlotRendererModel Renderer
		{
			get
			{
			    // This getter has a side effect. It adds a renderer when there is none, so after
			    // any read HasRendererSet is true and index 0 exists.
			    EnsureRenderer();
				return _renderers[0];
			}
		}

        /// <summary>
        /// Returns whether or not a <see cref="PlotRendererModel"/> has been set on this model.
        /// </summary>
        /// <returns>True if a plot renderer has been explicitly set, false otherwise</returns>
        public bool HasRendererSet()
        {
            // Checks the collection directly, because reading Renderer would create a renderer.
            return _renderers.Count > 0;
        }

        /// <summary>
        /// Clears the renderers on this plot, which prevents the plot from rendering. Do not use this method to temporarily disable rendering of a plot, as it is intended that plots be rendered.
        /// </summary>
        public void ClearRenderers()
        {
            // The next read of Renderer creates a new renderer through EnsureRenderer.
            _renderers.Clear();
        }
        
        /// <summary>
        /// Gets the renderers for this plot, taking into account parent owner renderer settings.
        /// </summary>
        /// <returns>The renderers.</returns>
        public Renderers GetRenderers()
        {
            var renderers = Renderers.None;
            IRenderableGraphModel renderableGraphModel = Owner as IRenderableGraphModel;
            
            // Order is this plot's renderer, then the owner's first renderer, then Line.
            // HasRendererSet is checked first, so this call never creates a renderer.
            if (HasRendererSet())
            {
                renderers = Renderer.GetUsedRenderers();
            }
            else if (renderableGraphModel != null && renderableGraphModel.Renderers.Any())
            {
                renderers = renderableGraphModel.Renderers[0].GetUsedRenderers();
            }


            // A None result, from either source or from having no source, becomes Line, so this
            // never returns None.
            if (renderers == Renderers.None)
            {
                renderers = Renderers.Line;
            }

            return renderers;
        }

		/// <summary>
        /// Override this method to create an alternative <see cref="PlotRendererModel"/>.
		/// </summary>
		/// <returns>The model of the new renderer</returns>
		protected virtual PlotRendererModel CreatePlotRendererModel()
		{
			return new PlotRendererModel();
		}
        
        /// <summary>
		/// This is overridden such that the <see cref="PlotModel"/> cannot be deleted by the user.
        /// This restriction has been applied as there is a dependency between the plot and renderer models
        /// </summary>
        public override bool CanDelete
        {
            get
            {
                // Always false, whatever the state of the renderers.
                return false;
            }
        }
        
        /// <summary>
        /// This property is used so the <see cref="NationalInstruments.Controls.Rendering.PlotRenderer"/> is retrievable from the plots.
        /// </summary>
        internal NationalInstruments.Controls.Rendering.PlotRenderer RendererFromView { get; set; }

		private void EnsureRenderer()
		{
			if (_renderers.Count == 0)
			{
				// TransactionManager may be null, and so may the transaction; a using statement
				// accepts a null resource.
				using (IActiveTransaction transaction = TransactionManager?.BeginTransactionIfNecessary("initializing plot renderer", TransactionPurpose.StateChange))
				{
					_renderers.Add(CreatePlotRendererModel());

					// Commit is only called when a transaction was returned.
					if (transaction != null)
						transaction.Commit();
				}
			}
		}

		/// <summary>
		/// The default UI Element tree creator for Renderable Plots
		/// </summary>
		protected new abstract class RenderablePlotXamlHelper : PlotBaseXamlHelper
		{
			/// <inheritdoc /> 
            /// <remarks>This method is called once for every <see cref="SourceModelComponentAttribute"/> on the model. From this method, it may be useful to clear/replace property values, or even create alternative <see cref="NationalInstruments.SourceModel.UIModel"/>s that utilize new runtime code.</remarks>
            /// <remarks>To mark a property as diagram editabled, create a property binding in the model code first, then reference it using the <see cref="XamlSetResourceReference"/>. A "_" will be added to the beginning of the given name, which will be how the runtime will resolve the name of a property.<para/>
            ///  This XAML
            ///  <example>
            ///  <code>
            ///	    uiElement.Add((new XamlSetResourceReference(UIWithStandardizedWidth.HeightProperty, "Height"))...);
            ///  </code>
            ///  </example>
            ///  results in the following property binding in the generated code:
            ///  <code>
            ///	    private static readonly PropertyBindingMember _HeightProperty = new PropertyBindingMember("Height", typeof(double));
            ///  </code>
            ///  <para></para>
            ///  Also note that this method shares a <see cref="NationalInstruments.SourceModel.XamlGenerationContext"/> for a given set of generated code (Design or Run-Time code.) 
            /// </remarks>
			public override void VisitComponent(UIModel model, UIModel component, TypelessXamlElement uiElement, XamlGenerationContext context)
			{
				var rendererModel = component as PlotRendererModel;
				// Renderer components with no renderers are skipped. Every other component goes to
				// the base visitor.
				if (rendererModel == null || rendererModel.GetRendererCount() > 0)
				{
					base.VisitComponent(model, component, uiElement, context);
				}
			}
		}
	}
}
