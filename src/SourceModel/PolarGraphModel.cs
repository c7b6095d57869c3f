using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using NationalInstruments.Collections;
using NationalInstruments.Common;
using NationalInstruments.CommonModel;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.SourceModel.Internal;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.MocCommon;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Restricted.Controls.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.SourceModel.Envoys;

namespace NationalInstruments.Controls.SourceModel
{
  /// <summary>
  /// Source model of a polar graph.
  /// </summary>
#pragma warning disable 612
  public class PolarGraphModel : GraphBaseModel, IRenderableGraphModel, ICursorGraphModel
  {
    #region Data Members

    private const string PolarGraphName = "PolarGraph";

    private readonly OwnerComponentSubsetCollection<PolarAngularAxisModel> _angularAxes;

    private readonly OwnerComponentSubsetCollection<PolarRadiusAxisModel> _radiusAxes;

    private readonly UniqueNameProvider _cursorNameProvider;

    #endregion

    /// <inheritdoc/>
    public override string ControlProxyKind { get; } = "NationalInstruments.Controls.PolarGraph";

    /// <summary>
    /// Creates a new polar graph model.
    /// </summary>
    public PolarGraphModel()
    {
      _angularAxes = new OwnerComponentSubsetCollection<PolarAngularAxisModel>(this);
      _radiusAxes = new OwnerComponentSubsetCollection<PolarRadiusAxisModel>(this);
      Cursors = new OwnerComponentSubsetCollection<CursorModel>(this);
      Renderers = new OwnerComponentSubsetCollection<PlotRendererModel>(this);
      _cursorNameProvider = new UniqueNameProvider();
      // Cursors was created just above and is empty, so this seeds no names.
      // AssignCursorUniqueName passes the current labels on each call.
      _cursorNameProvider.AddNames(Cursors.Select(m => m.Label));
    }

    static PolarGraphModel()
    {
      // The graph is at least 100 by 100, and by default its source is a 1-D complex double array.
      VisualModel.MinWidthSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(100f), typeof(PolarGraphModel));
      VisualModel.MinHeightSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(100f), typeof(PolarGraphModel));
      DataSourceTypeSymbol.OverrideMetadata<PolarGraphModel>(new SerializablePropertySymbolMetadata(NITypes.ComplexDoubleArray1D));
    }

    /// <summary>
    /// The currently selected plot or null
    /// </summary>
    public PolarPlotModel SelectedPlot
    {
      get;
      set;
    }

    /// <summary>
    /// The currently selected cursor or null
    /// </summary>
    public CursorModel SelectedCursor
    {
      get;
      set;
    }

    /// <summary>
    /// The angular axis of the graph.
    /// </summary>
    public PolarAngularAxisModel AngularAxis 
    {
      // Assumes at least one angular axis has been added, either by InitializeNewModel or by
      // parsing. Only the first is used.
      get { return _angularAxes[0]; }
    }

    /// <summary>
    /// The radius axis of the graph.
    /// </summary>
    public PolarRadiusAxisModel RadiusAxis
    {
      // Same rule as AngularAxis: only the first radius axis is used, and one must exist.
      get { return _radiusAxes[0]; }
    }

    /// <summary>
    /// Set of cursor models rendered on the graph.
    /// </summary>
    public OwnerComponentSubsetCollection<CursorModel> Cursors { get; }

    /// <summary>
    /// All of the polar renderers.
    /// </summary>
    public OwnerComponentSubsetCollection<PlotRendererModel> Renderers { get; }

    /// <summary>
    /// Index of the active plot.
    /// </summary>
    public int ActivePlot { get; set; }

    /// <summary>
    /// Index of the active cursor.
    /// </summary>
    public int ActiveCursor { get; set; }

    /// <summary>
    /// Gets the Type required by the specific UI element specified by the given identifier. This is called by the PropertyAccessor 
    /// for the element to ensure that the passed value is of the correct type.
    /// </summary>
    public override Type GetPropertyType(PropertySymbol identifier)
    {
      // Matches the default source type set in the static constructor: one complex double per
      // point.
      if (identifier.Name == DataSourceName)
      {
        return typeof(ComplexDouble[]);
      }
      else
      {
        return base.GetPropertyType(identifier);
      }
    }

    #region Intrinsic 2D graph support


    IList<CursorModel> ICursorGraphModel.Cursors
    {
      get { return Cursors; }
    }

    RenderablePlotModel IRenderableGraphModel.SelectedPlot
    {
      get { return SelectedPlot; }
      // Only a PolarPlotModel or null can be assigned; any other plot type fails the cast.
      set { this.SelectedPlot = (PolarPlotModel)value; }
    }

    IList<PlotRendererModel> IRenderableGraphModel.Renderers
    {
      get { return Renderers; }
    }
    #endregion

    #region XML

    /// <inheritdoc/>
    public override XName XmlElementName
    {
      get { return XName.Get(PolarGraphModel.PolarGraphName, UIModel.ControlsDesignNamespace); }
    }

    /// <summary>
    /// Factory method to parse a Polar Graph from the <see cref="IElementCreateInfo"/> in the given <see cref="XmlParseElementArgs"/>.
    /// </summary>
    /// <param name="info">Information used to create the <see cref="Element"/>.</param>
    /// <returns>The parsed <see cref="PolarGraphModel"/>.</returns>
    [XmlParserFactoryMethod(PolarGraphName, UIModel.ControlsDesignNamespace)]
    public static PolarGraphModel Create(IElementCreateInfo info)
    {
      var model = new PolarGraphModel();
      model.Initialize(info);
      // Parsed graphs get their plots, axes and renderers from the XML. Only new graphs get
      // defaults, otherwise a loaded graph would hold duplicates.
      if (!info.ForParse)
      {
        model.InitializeNewModel(info);
      }
      return model;
    }

    /// <summary>
    /// Builds one labeled plot, one radius axis, one angular axis with major divisions, and one
    /// renderer per default plot color.
    /// </summary>
    private void InitializeNewModel(IElementCreateInfo info)
    {
      // Add a plot label and default values so we can make a waveform graph by just dropping one on the fpgui
      var newPlot = CreatePlot(ElementCreateInfo.ForNew);
      newPlot.Label = LocalizedStrings.GraphDefault_PlotName;
      Plots.Add(newPlot);

      //create the radius and angular axes
      PolarRadiusAxisModel radius = PolarRadiusAxisModel.Create(info);
      _radiusAxes.Add(radius);

      PolarAngularAxisModel angular = PolarAngularAxisModel.Create(info);
      _angularAxes.Add(angular);

      //Add some tick labels to the angular axis so that it is visible.
      angular.EnsureMajorDivisions(info);

      // Each renderer has only a solid LineStroke set here. The lazy query runs once, in the loop
      // below.
      var renderers = this.GetDefaultPlotColors().Select(color => new PlotRendererModel() { LineStroke = new SMSolidColorBrush(color) });
      foreach (var renderer in renderers)
      {
        this.Renderers.Add(renderer);
      }
    }

    /// <summary>
    /// The specific type of graph.
    /// </summary>
    public override string SpecificKind
    {
      get
      {
        // Only the first renderer decides the kind. With no renderers, the base kind is used.
        if (this.Renderers.Count > 0)
        {
          PlotRendererModel firstRenderer = this.Renderers[0];
          // Points without a line give ComplexPolarGraph; points with a line give
          // LineAndPointPolarGraph.
          if (firstRenderer.PointFill != null && firstRenderer.LineStroke == null)
          {
            return "ComplexPolarGraph";
          }
          else if (firstRenderer.LineStroke != null && firstRenderer.PointFill != null)
          {
            return "LineAndPointPolarGraph";
          }
          else if (firstRenderer.AreaFill != null)
          {
            return "AreaPolarGraph";
          }
        }

        return base.SpecificKind;
      }
    }

    /// <inheritdoc/>
    public override bool FilterComponent(Element component)
    {
      (component as RenderablePlotModel)?.ClearRenderers();

      // Any renderable plot passed here has its renderers cleared before it is rejected. Only
      // PlotRendererModel instances are accepted.
      return component is PlotRendererModel;
    }

    /// <summary>
    /// Creates a new plot.
    /// </summary>
    /// <returns>A new plot instance.</returns>
    public RenderablePlotModel CreatePlot(IElementCreateInfo info)
    {
      return PolarPlotModel.Create(info);
    }

    /// <summary>
    /// Assigns a new, unique name to the given cursor.
    /// </summary>
    public void AssignCursorUniqueName(CursorModel cursor)
    {
      // The cursor's own label is left out, so renaming a cursor does not count as a clash with
      // itself.
      var otherLabels = Cursors.Except(cursor.ToEnumerable()).Select(a => a.Label);
      string name = _cursorNameProvider.GetName(LocalizedStrings.GraphDefault_CursorName, otherLabels);
      cursor.Label = name;
    }

    /// <summary>
    /// Creates a new <see cref="CursorModel"/>.
    /// </summary>
    /// <returns>A new cursor instance.</returns>
    public virtual CursorModel CreateCursor(IElementCreateInfo info)
    {
      return CursorModel.Create(info);
    }

    #endregion XML

    /// <inheritdoc/>
    public override PropertyTypeModerator CreateModerator()
    {
      return PolarGraphPropertyTypeModerator.CreatePolarGraphTypeModerator(this);
    }

    #region XAML

    /// <summary>
    /// XamlGenerationHelper method
    /// </summary>
    public override XamlGenerationHelper XamlGenerationHelper => new PolarGraphXamlHelper();

    private static Type GetControlType()
    {
      return typeof(PolarGraph);
    }

    private sealed class PolarGraphXamlHelper : GraphBaseXamlHelper
    {
      /// <summary>
      /// XamlGenerationHelper returns a new helper on every get, so this list starts empty for each
      /// one. It gathers plot elements across VisitComponent calls.
      /// </summary>
      private readonly ICollection<TypelessXamlElement> _plots = new Collection<TypelessXamlElement>();

      public override Type ControlType
      {
        get { return GetControlType(); }
      }

      public override void VisitComponent(UIModel model, UIModel component, TypelessXamlElement uiElement, XamlGenerationContext context)
      {
        string rootProperty;
        ICollection<TypelessXamlElement> simpleComponentChildren;
        // Each axis goes into a single property, with no child list. Plots are grouped under Plots
        // through _plots. Anything else goes to the base helper.
        if(component is PolarRadiusAxisModel)
        {
          rootProperty = "RadiusAxis";
          simpleComponentChildren = null;
        }
        else if(component is PolarAngularAxisModel)
        {
          rootProperty = "AngularAxis";
          simpleComponentChildren = null;
        }
        else if(component is PolarPlotModel)
        {
          rootProperty = "Plots";
          simpleComponentChildren = _plots;
        }
        else
        {
          rootProperty = null;
          simpleComponentChildren = null;
        }

        if (rootProperty != null)
        {
          var generatedChildElement = XamlGenerationHelper.GenerateXamlForModel(component, context);

          // add the component to the UI with proper XML/Xaml grouping
          XamlGenerationExtensions.AddSimpleComponent(uiElement, generatedChildElement, rootProperty, simpleComponentChildren);
        }
        else
        {
          base.VisitComponent(model, component, uiElement, context);
        }
      }

      protected override void GenerateActiveGraphElementProperties(GraphBaseModel model, TypelessXamlElement xaml)
      {
        base.GenerateActiveGraphElementProperties(model, xaml);
        var polarGraphModel = (PolarGraphModel)model;
        var runTimeAttachedPropNamespace = typeof(RuntimeAttachedProperties).GetXmlnsFromType();

        var activePlotPropName = "RuntimeAttachedProperties.ActivePlot";
        // ActivePlot and ActiveCursor are written as indexes through runtime attached properties,
        // not as properties of the graph control.
        xaml.AttributePropertyValues.Add(new NameWithNamespace(activePlotPropName,
                                                               runTimeAttachedPropNamespace),
                                         polarGraphModel.ActivePlot);
        var activeCursorPropName = "RuntimeAttachedProperties.ActiveCursor";
        xaml.AttributePropertyValues.Add(new NameWithNamespace(activeCursorPropName,
                                                               runTimeAttachedPropNamespace),
                                         polarGraphModel.ActiveCursor);
      }

    }
    #endregion XAML

    /// <inheritdoc/>
    public override void SetFontSize(float fontSize)
    {
      base.SetFontSize(fontSize);
      
      // Cursors get both their content font and the component-level font. The axes below get only
      // their content font.
      foreach (var cursor in Cursors)
      {
        cursor.SetContentFontSize(fontSize);
        FontSettingHelpers.SetFontSizeToUIComponentModel(cursor, false, fontSize);
      }

      //Axes are always new in a freshly opened control
      AngularAxis.SetContentFontSize(fontSize);
      RadiusAxis.SetContentFontSize(fontSize);
    }

    /// <inheritdoc/>
    public override void SetFontFamily(string fontFamily)
    {
      base.SetFontFamily(fontFamily);
      
      foreach (var cursor in Cursors)
      {
        cursor.SetContentFontFamily(fontFamily);
        FontSettingHelpers.SetFontFamilyToUIComponentModel(cursor, false, fontFamily);
      }

      //Axes are always new in a freshly opened control
      AngularAxis.SetContentFontFamily(fontFamily);
      RadiusAxis.SetContentFontFamily(fontFamily);
    }

    /// <inheritdoc/>
    public override void SetFontStyle(SMFontStyles fontStyle, bool mergeUnderlineAndStrikeout)
    {
      base.SetFontStyle(fontStyle, mergeUnderlineAndStrikeout);

      foreach (var cursor in Cursors)
      {
        cursor.SetContentFontStyle(fontStyle, mergeUnderlineAndStrikeout);
        FontSettingHelpers.SetFontStyleToUIComponentModel(cursor, false, fontStyle, true);
      }

      //Axes are always new in a freshly opened control
      AngularAxis.SetContentFontStyle(fontStyle, mergeUnderlineAndStrikeout);
      RadiusAxis.SetContentFontStyle(fontStyle, mergeUnderlineAndStrikeout);
    }
  }
  #pragma warning restore 612

  /// <summary>
  /// Controls the property type moderation used for Polar Graphs.
  /// </summary>
  public class PolarGraphPropertyTypeModerator : GraphPropertyTypeModerator
  {
    /// <summary>
    /// Creates the property type moderator for the sourcemodel of Polar Graph
    /// </summary>
    /// <param name="model">The graph to moderate.</param>
    public static PolarGraphPropertyTypeModerator CreatePolarGraphTypeModerator(PolarGraphModel model)
    {
      return new PolarGraphPropertyTypeModerator(model);
    }

    private PolarGraphPropertyTypeModerator(PolarGraphModel model) : base(model, 2)
    {
    }

    /// <summary>
    /// <inheritdoc />
    /// </summary>
    protected override PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(string propertyName, PropertyBindingBehavior newBehavior)
    {
      var newType = newBehavior.DataType;

      // Handle the compatibility of analog waveform types for the property "DataSource"
      if (propertyName == "DataSource")
      {
        // Arrays of analog waveforms are rejected outright. Other arrays fall through to base
        // handling.
        if (newType.IsArray())
        {
          if(newType.GetElementTypeUsingEphemeral().IsAnalogWaveform())
          {
            return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Incompatible);
          }
        }
        else if (newType.IsAnalogWaveform())
        {
          // Convertible if it is a scalar analog waveform or scalar complex analog waveform
          if (newType.IsAnalogWaveform() && !newType.IsComplexAnalogWaveform())
          {
            // A real scalar waveform converts to a 1-D double array. A complex one converts to a
            // 1-D complex double array, the graph's default source type.
            return new PropertyTypeCompatibilityResult(NITypes.DoubleArray1D);
          }
          if (newType.IsComplexAnalogWaveform())
          {
            return new PropertyTypeCompatibilityResult(NITypes.ComplexDoubleArray1D);
          }
        }
      }

      // Use base handling
      return base.IsCompatibleBehaviorCore(propertyName, newBehavior);
    }
  }
}
