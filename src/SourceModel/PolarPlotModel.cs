using System;
using System.Xml.Linq;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
  /// <summary>
  /// Source model of a plot on a polar graph.
  /// </summary>
#pragma warning disable 612
  public class PolarPlotModel : RenderablePlotModel, IXamlGeneratorProvider
  {
    #region XML

    /// <summary>
    /// The name for the polar plot xml element.
    /// </summary>
    public const string PlotName = "PolarPlot";

    /// <inheritdoc/>
    public override XName XmlElementName
    {
      // Must match the name on the Create factory attribute, or saved plots cannot be parsed back.
      get { return XName.Get(PolarPlotModel.PlotName, UIModel.ControlsDesignNamespace); }
    }

    /// <summary>
    /// Factory method to parse a Polar Plot from the <see cref="IElementCreateInfo"/> in the given <see cref="XmlParseElementArgs"/>.
    /// </summary>
    /// <param name="info">Information used to create the <see cref="Element"/>.</param>
    /// <returns>The parsed <see cref="PolarPlotModel"/>.</returns>
    [XmlParserFactoryMethod(PlotName, UIModel.ControlsDesignNamespace)]
    public static PolarPlotModel Create(IElementCreateInfo info)
    {
      // Creates only the plot. Renderers are held in the owning graph's Renderers collection.
      var model = new PolarPlotModel();
      model.Initialize(info);
      return model;
    }

    #endregion XML

    #region XAML

    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    public override XamlGenerationHelper XamlGenerationHelper => new PolarPlotXamlHelper();

    private sealed class PolarPlotXamlHelper : RenderablePlotXamlHelper
    {
      public override Type ControlType
      {
        // Markup for this plot uses the runtime PolarPlot control; everything else comes from
        // RenderablePlotXamlHelper.
        get { return typeof(PolarPlot); }
      }
    }
    #endregion XAML

    /// <inheritdoc/>
    public override string ControlProxyKind { get; } = "NationalInstruments.Controls.PolarPlot";
  }
}
#pragma warning restore 612
