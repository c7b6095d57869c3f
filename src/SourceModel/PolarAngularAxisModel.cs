using System;
using System.Xml.Linq;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
  /// <summary>
  /// A special kind of axis that is rendered around a <see cref="PolarGraphModel"/>.  It is 
  /// the angular axis of a polar graph, with angular labels arranged around the outside of the axis.
  /// </summary>
  public class PolarAngularAxisModel : AxisModel
  {
    /// <summary>
    /// A symbol for the ScaleKind property.
    /// </summary>
    public static readonly PropertySymbol ScaleKindSymbol = ExposePropertySymbol<PolarAngularAxisModel>(PolarAngularAxisModel.ScaleKindName, AngularScaleKind.Degrees);

    /// <summary>
    /// The name for the polar angular axis xml element.
    /// </summary>
    public const string PolarAngularAxisName = "PolarAngularAxis";

    /// <summary>
    /// Property name for <see cref="ScaleKind"/>.
    /// </summary>
    public const string ScaleKindName = "ScaleKind";

    /// <summary>
    /// Gets the scale kind of the angular axis.  This can be one of:
    /// <ul>
    /// <li><see cref="AngularScaleKind.Degrees"/>:  Angular labels are displayed in degrees.</li>
    /// <li><see cref="AngularScaleKind.Radians"/>:  Angular labels are displayed in radians.</li>
    /// </ul>
    /// </summary>
    public AngularScaleKind ScaleKind
    {
      // Falls back to Degrees, the default registered with ScaleKindSymbol, when no scale kind has
      // been set on this axis.
      get { return ImmediateValueOrDefault<AngularScaleKind>(PolarAngularAxisModel.ScaleKindSymbol); }
      set { SetOrReplaceImmediateValue(ScaleKindSymbol, value); }
    }

    /// <inheritdoc/>
    public override XName XmlElementName
    {
      get { return XName.Get(PolarAngularAxisModel.PolarAngularAxisName, UIModel.ControlsDesignNamespace); }
    }

    /// <summary>
    /// Factory method to create the polar angular axis from the information in the <see cref="IElementCreateInfo"/>
    /// </summary>
    /// <param name="info">The <see cref="IElementCreateInfo"/> for this create.</param>
    /// <returns>The new <see cref="PolarAngularAxisModel"/>.</returns>
    [XmlParserFactoryMethod(PolarAngularAxisModel.PolarAngularAxisName, UIModel.ControlsDesignNamespace)]
    public static PolarAngularAxisModel Create(IElementCreateInfo info)
    {
      var model = new PolarAngularAxisModel();
      model.Initialize(info);
      return model;
    }

    /// <inheritdoc/>
    protected override RangeLabeledDivisionsModel CreateMajorDivisions(IElementCreateInfo info)
    {
      var toReturn = base.CreateMajorDivisions(info);
      // New axes get angular divisions here; AddParsedComponent does the same for loaded ones, so
      // both paths end with the same divisions type.
      toReturn.DivisionsType = typeof(AngularRangeLabeledDivisions);
      return toReturn;
    }

    /// <inheritdoc/>
    protected override void AddParsedComponent(Element component)
    {
      var majorDivisions = component as RangeLabeledDivisionsModel;
      if (majorDivisions != null)
      {
        // Parsed major divisions are retyped before the base stores them, so a loaded axis matches
        // one built by CreateMajorDivisions.
        majorDivisions.DivisionsType = typeof(AngularRangeLabeledDivisions);
      }

      base.AddParsedComponent(component);
    }

    /// <inheritdoc/>
    public override Type GetPropertyType(PropertySymbol identifier)
    {
      // ScaleKind is typed as the enum, so values passed for it are checked against
      // AngularScaleKind.
      if (identifier.Name == PolarAngularAxisModel.ScaleKindName)
      {
        return typeof(AngularScaleKind);
      }
      return base.GetPropertyType(identifier);
    }

    /// <inheritdoc/>
    public override object DefaultValue(PropertySymbol identifier)
    {
      // Only the Label default is replaced. The XAML helper writes this value into the markup when
      // no label is set.
      if (identifier.Name == "Label")
      {
        return LocalizedStrings.PolarAngularAxisLabel_DisplayName;
      }
      return base.DefaultValue(identifier);
    }

    /// <inheritdoc/>
    protected override void SetMajorDivisionsLabelPresenter()
    {
      //Let default Control handle it.
    }

    /// <summary>
    /// The padding for the angular value formatter.  This is used in both the design time and runtime UI.
    /// </summary>
    public static System.Windows.Thickness AngularValueFormatterPadding
    {
      get
      {
        // A new Thickness is built on each get: 3 on the left and right, 0 on the top and bottom.
        return new System.Windows.Thickness()
        {
          Left = 3,
          Right = 3
        };
      }
    }

    /// <inheritdoc/>
    #pragma warning disable 612
    public override XamlGenerationHelper XamlGenerationHelper => new PolarAngularAxisXamlHelper();
    #pragma warning restore 612

    private sealed class PolarAngularAxisXamlHelper : AxisXamlHelper
    {
      public override Type ControlType
      {
        get { return typeof(PolarAngularAxis); }
      }

      public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
      {
        base.GenerateAdditionalData(model, uiElement, context);

        var polarAngularAxisModel = (ScaleModel)model;

        // An unset label is written out explicitly, so the markup carries this axis's default from
        // DefaultValue instead of leaving the attribute out.
        if (!polarAngularAxisModel.IsSet(UIComponentModel.LabelSymbol))
        {
          NameWithNamespace labelName = AttributeName(model, UIComponentModel.LabelSymbol);
          // Use the model's own default label for Polar Angular Axes.
          uiElement.AttributePropertyValues.Add(labelName, polarAngularAxisModel.DefaultValue(UIComponentModel.LabelSymbol));
        }

        // PlotAreaPolarView has legend so skip setting label
        NameWithNamespace labelVisibilityName = AttributeName(model, UIComponentModel.LabelVisibilitySymbol);
        // Collapsed is written whatever label visibility the model holds.
        uiElement.AttributePropertyValues.Add(labelVisibilityName, SMVisibilityConverter.ToVisibility(SMVisibility.Collapsed));
      }

      
      public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
      {
        // ScaleKind uses the default attribute name, not the base helper's mapping.
        if (propertyName.Name == PolarAngularAxisModel.ScaleKindName)
        {
          return DefaultAttributeName(propertyName);
        }
        return base.AttributeName(model, propertyName);
      }

      public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
      {
        // ScaleKind goes out as a plain attribute holding its current value. The base visitor
        // never sees it.
        if (propertySymbol.Name == PolarAngularAxisModel.ScaleKindName)
        {
          NameWithNamespace name = AttributeName(model, propertySymbol);
          uiElement.AttributePropertyValues.Add(name, propertyValue.CurrentValue);
        }
        else
        {
          base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
        }
      }

      public override void VisitComponent(UIModel model, UIModel component, TypelessXamlElement uiElement, XamlGenerationContext context)
      {
        if (component is RangeLabeledDivisionsModel)
        {
          // We need to handle the Major divs explicitly because we need to add the ValueFormatter to the DivisionsLabelPresenter.
          // The LabelPresenter only supports 1 child of the presenter element.  Therefore, we add the value formatter
          // as a property of the Presenter element (which is not the ValueFormatter's natural parent).
          TypelessXamlElement generatedDivisions = XamlGenerationHelper.GenerateXamlForModel(component, context);
          // Property-element name for the presenter, in the same namespace as the generated
          // divisions element.
          NameWithNamespace formatterName = new NameWithNamespace("AngularRangeLabeledDivisions.LabelPresenter", generatedDivisions.ParsedType.Namespace);
          // The formatter takes the axis's content font, so font changes on the axis reach the
          // angle labels.
          TypelessXamlElement formatter = GenerateAngularValueFormatter((UIComponentModel)model);
          generatedDivisions.ElementPropertyValues.Add(formatterName, formatter);

          //Add to the parent
          NameWithNamespace majorDivisionsName = new NameWithNamespace("MajorDivisions", uiElement.ParsedType.Namespace);
          // Only the first divisions component is attached. A later one is still generated but
          // never added to the axis element.
          if (!uiElement.ElementPropertyValues.ContainsKey(majorDivisionsName))
          {
            uiElement.ElementPropertyValues.Add(majorDivisionsName, generatedDivisions);
          }

          // Set the Tick and Label brushes of the DivisionsModel instance
          PolarAngularAxisModel polarAngular = (PolarAngularAxisModel)model;
          // The brushes are added after attaching, and the same element object is updated. Tick
          // and label colors both come from ScaleColor, converted to a WPF Color.
          generatedDivisions.AttributePropertyValues.Add(new NameWithNamespace("TickBrush", String.Empty), (System.Windows.Media.Color)polarAngular.ScaleColor);
          generatedDivisions.AttributePropertyValues.Add(new NameWithNamespace("LabelBrush", String.Empty), (System.Windows.Media.Color)polarAngular.ScaleColor);
        }
        else
        {
          base.VisitComponent(model, component, uiElement, context);
        }
      }

      private static TypelessXamlElement GenerateAngularValueFormatter(UIComponentModel modelWithFont)
      {
        TypelessXamlElement valueFormatter = XamlGenerationHelper.CreateTypelessElementForType(typeof(AngularValueFormatter));
        // Shares the padding used by the design-time UI: 3 on the left and right.
        valueFormatter.AttributePropertyValues.Add(new NameWithNamespace("Padding", String.Empty), PolarAngularAxisModel.AngularValueFormatterPadding);
        XamlGenerationHelper.AddFontAttributesToXaml(valueFormatter, modelWithFont.ContentFont);
        return valueFormatter;
      }
    }
    #pragma warning restore 612

    /// <inheritdoc/>
    public override string ControlProxyKind { get; } = "NationalInstruments.Controls.PolarAngularAxis";

    /// <summary>
    /// Creates a new polar angular axis model.
    /// </summary>
    public PolarAngularAxisModel()
    {
    }

    /// <inheritdoc/>
    public override string ToString() => "Angular";
  }
}
