using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using NationalInstruments.Controls.Design.Editors.XamlSerialization;
using NationalInstruments.Controls.Design.Properties;
using NationalInstruments.Controls.Design.Properties.Serialization;
using NationalInstruments.Controls.Design.SupportFiles;
using NationalInstruments.Controls.Design.Utility.Html;
using NationalInstruments.Controls.Design.Utility.Html.Serialization;
using NationalInstruments.Controls.Design.Utility.Html.Serialization.PaletteMapperTypeSerializers;
using NationalInstruments.Controls.Design.Utility.Json.Serialization;
using NationalInstruments.Controls.Design.Utility.Serialization;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
  /// <summary>
  /// Base model class for the linear gauge for the numeric pointer controls (linear dial, linear dequeue indicator, linear pointer slide and thermometer indicator). 
  /// </summary>
  public abstract class LinearNumericPointerModel : NumericPointerModel
  {
    /// <summary>
    /// Symbol for property Orientation
    /// </summary>
    public static readonly PropertySymbol OrientationSymbol = UIModel
      .ExposePropertySymbol<LinearNumericPointerModel>(OrientationName, SMOrientation.Horizontal)
      .WithService(
        new HtmlPropertyGenerator(
          "orientation",
          HtmlPropertySerializers.OrientationSerializer))
      .WithService(
        new JsonPropertyGenerator(
          "orientation",
          JsonPropertySerializers.OrientationSerializer));

    /// <summary>
    /// The property name for <see cref="Orientation"/>
    /// </summary>
    public const string OrientationName = "Orientation";

    /// <summary>
    /// Symbol for property Fill
    /// </summary>
    public static readonly PropertySymbol FillSymbol = UIModel
      .ExposePropertySymbol<LinearNumericPointerModel>(
        FillName,
        null,
        SMBrushPropertyExpressionSerializer.StaticInstance)
      .WithOverridableMetadata()
      .WithBrushKeyMetadata("brush01")
      .WithService(
        new HtmlPropertyGenerator(
          "--ni-fill-background", HtmlPropertySerializers.BrushSerializer,
          HtmlAttributeLocation.ParentElementStyle))
      .WithService(
        new JsonPropertyGenerator(
          "fill",
          JsonPropertySerializers.BrushSerializer));

    /// <summary>
    /// The property name for <see cref="Fill"/>
    /// </summary>
    public const string FillName = "Fill";

    /// <summary>
    /// Symbol for property IsInverted
    /// </summary>
    public static readonly PropertySymbol IsInvertedSymbol = UIModel
      .ExposePropertySymbol<LinearNumericPointerModel>(IsInvertedName,  false);

    /// <summary>
    /// The property name for <see cref="IsInverted"/>
    /// </summary>
    public const string IsInvertedName = "IsInverted";

    /// <summary>
    /// Gets or sets the orientation of the control.
    /// </summary>
    public SMOrientation Orientation
    {
      // The fallback is SMOrientation.Horizontal, the default given to the symbol and returned by
      // DefaultValue; keep all three the same.
      get { return ImmediateValueOrDefault<SMOrientation>(OrientationSymbol); }
      set { SetOrReplaceImmediateValue(OrientationSymbol, value); }
    }

    /// <summary>
    /// Gets or sets the fill brush.
    /// </summary>
    public SMBrush Fill
    {
        // The symbol's default is null and Fill is not in the DefaultValue switch, so the base
        // class decides what an unset Fill reports.
        get { return ImmediateValueOrDefault<SMBrush>(FillSymbol); }
        set { SetOrReplaceImmediateValue(FillSymbol, value); }
    }

    /// <summary>
    /// Gets or sets whether the control is inverted.
    /// </summary>
    public bool IsInverted
    {
      get { return ImmediateValueOrDefault<bool>(IsInvertedSymbol); }
      set { SetOrReplaceImmediateValue(IsInvertedSymbol, value); }
    }

    /// <summary>
    /// Internal property used to struct the XAML based on the layout of the scale. This is different than orientation
    /// because there are 4 cases here (near horizontal, far horizontal, near vertical, and far vertical)
    /// </summary>
    internal RelativeLocation ScaleLocation
    {
      // This is an ordinary auto-property, not a PropertySymbol, so the setters, serializers and
      // generators above never see it. Until it is set it holds RelativeLocation's zero value.
      get;
      set;
    }

    /// <summary>
    /// Gets the default value, if any, for the given property
    /// </summary>
    /// <param name="identifier">The property to evaluate</param>
    /// <returns>The default value for <paramref name="identifier"/> or null</returns>
    public override object DefaultValue(PropertySymbol identifier)
    {
      // These defaults must match the ones given to OrientationSymbol and IsInvertedSymbol. Fill
      // is left out so the base class supplies its default.
      switch (identifier.Name)
      {
        case OrientationName:
          return SMOrientation.Horizontal;
        case IsInvertedName:
          return false;
        default:
          return base.DefaultValue(identifier);
      }
    }

    /// <summary>
    /// Gets the type of the property named <paramref name="identifier"/>.
    /// </summary>
    /// <param name="identifier">The name of the property.</param>
    /// <returns>The type of the property.</returns>
    public override Type GetPropertyType(PropertySymbol identifier)
    {
      // Each type must match the type argument its getter passes to ImmediateValueOrDefault. Names
      // not listed here are passed to the base class.
      switch (identifier.Name)
      {
        case OrientationName:
          return typeof(SMOrientation);
        case FillName:
          return typeof(SMBrush);
        case IsInvertedName:
          return typeof(bool);
        default:
          return base.GetPropertyType(identifier);
      }
    }

    /// <summary>
    /// Protected constructor. Only classes inheriting from <see cref="LinearNumericPointerModel"/> may instantiate this class.
    /// </summary>
    protected LinearNumericPointerModel()
    {
    }

    /// <summary>
    /// Base Xaml Helper for the linear numeric pointer models
    /// </summary>
    protected abstract class LinearNumericPointerXamlHelper : NumericPointerXamlHelper
    {
      /// <summary>
      /// Returns the attribute name for the given <see cref="PropertySymbol"/>.
      /// </summary>
      /// <returns>The attribute name represented as a <see cref="string"/>, or null if the property should not be serialized as an attribute.</returns>
      /// <param name="model">The model to be serialized.</param>
      /// <param name="propertyName">The property whose attribute name is to be determined.</param>
      public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
      {
        // All three are written as plain XAML attributes under their own property names.
        switch (propertyName.Name)
        {
          case OrientationName:
          case FillName:
          case IsInvertedName:
            return DefaultAttributeName(propertyName);
          default:
            return base.AttributeName(model, propertyName);
        }
      }

      /// <summary>
      /// Sets the LabelPresenter for RangeLabelDivisions to display clusters or waveforms properly
      /// </summary>
      /// <param name="model">The model</param>
      /// <param name="element">The element to evaluate</param>
      /// <param name="presenter">The existing presenter</param>
      protected override void SetLabelPresenterProperty(UIModel model, TypelessXamlElement element, string presenter)
      {
        // This cast throws InvalidCastException unless the model is a LinearNumericPointerModel.
        var numericModel = (LinearNumericPointerModel)model;
        if (numericModel.Orientation == SMOrientation.Vertical)
        {
          // We need to do a bit of a hack here to get the labels to appear on the proper side of the vertical numeric.
          // This cannot be easily done in html, so the model has to specifically to it. When we generate the label presenter we change the string format to a converter
          // that will have a different style and proper padding to correctly place it.
          TypelessXamlElement valueFormatterComplex;
          var labelPresenterName = new NameWithNamespace("RangeLabeledDivisions.LabelPresenter", element.ParsedType.Namespace);
          // If the element already has a presenter with this name, it is kept and nothing is
          // added, so a second entry is never created.
          if (!element.TryGetNamedElementValue(labelPresenterName.Name, out valueFormatterComplex))
          {
            string formatValues = numericModel.GetViewNumericValueFormatter();
            valueFormatterComplex = ValueExpression.GenerateValueFormatter(model, formatValues);
            // Example: with ScaleLocation Far the labels get Right = 4; with Near, or while
            // ScaleLocation is still unset, they get Left = 4.
            Thickness horizontalAlignmentThickness = numericModel.ScaleLocation == RelativeLocation.Far ? new Thickness { Right = 4 } : new Thickness { Left = 4 };
            valueFormatterComplex.AttributePropertyValues.Add("Padding", horizontalAlignmentThickness);
            element.ElementPropertyValues.Add(labelPresenterName, valueFormatterComplex);
          }
        }
        else
        {
          // Only vertical orientation gets the padded formatter. Every other orientation uses the
          // base presenter.
          base.SetLabelPresenterProperty(model, element, presenter);
        }
      }
    }

    /// <summary>
    /// Base HTML Generator for the linear numeric pointer models
    /// </summary>
    protected abstract class LinearNumericPointerHtmlGenerator : NumericPointerHtmlGenerator
    {
      /// <summary>
      /// Returns the names of the HTML attributes that are always reserved by the model
      /// </summary>
      /// <param name="model">The model</param>
      public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
      {
        // "scale-position" is reserved because SerializeScaleVisibility writes ScaleVisibility
        // under that attribute name.
        return base.GetReservedHtmlAttributeNames(model).Concat(new[] { "scale-position" });
      }

      /// <summary>
      /// Attempts to output an HTML or JSON representation of the given property.
      /// </summary>
      /// <param name="propertyName">
      /// The name of the property on the model to generate into html
      /// </param>
      /// <param name="propertyExpression">
      /// The value of the property on the model to generate into html
      /// </param>
      /// <param name="context">
      /// Context, such as if Html or Json generation is being used
      /// </param>
      /// <returns>
      /// True if the generation was performed, otherwise false.
      /// </returns>
      protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
      {
        // This cast requires context.ControlModel to be a LinearNumericPointerModel.
        var numericPointerModel = (LinearNumericPointerModel)context.ControlModel;
        // ScaleVisibility is caught here so the base class never writes it under its own name on
        // the HTML path.
        if (propertyName == ScaleVisibilityName)
        {
          SerializeScaleVisibility(numericPointerModel, context);
          return true;
        }

        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
      }

      /// <summary>
      /// Serializes the scale to be a near or far value.
      /// </summary>
      /// <param name="model">The proper model</param>
      /// <param name="context">Context, such as if Html or Json generation is being used here</param>
      private void SerializeScaleVisibility(LinearNumericPointerModel model, HtmlPropertyGenerationContext context)
      {
        context.AttributeName = "scale-position";
        string scaleValue;
        // Visible with Vertical gives "near". Visible with Horizontal gives "far". Any other
        // combination, including any non-visible value, gives "none".
        if (model.ScaleVisibility == SMVisibility.Visible && model.Orientation == SMOrientation.Vertical)
        {
          scaleValue = "near";
        }
        else if (model.ScaleVisibility == SMVisibility.Visible && model.Orientation == SMOrientation.Horizontal)
        {
          scaleValue = "far";
        }
        else
        {
          scaleValue = "none";
        }
        // The value goes through the JSON string serializer even on the HTML path.
        context.AttributeValue = JsonModelDataTypeSerializer.SerializeString(scaleValue);
      }

      /// <summary>
      /// Attempts to output an HTML or JSON representation of the given property.
      /// </summary>
      /// <param name="propertyName">
      /// The name of the property on the model to generate into html
      /// </param>
      /// <param name="propertyExpression">
      /// The value of the property on the model to generate into html
      /// </param>
      /// <param name="context">
      /// Context, such as if Html or Json generation is being used
      /// </param>
      /// <returns>
      /// True if the generation was performed, otherwise false.
      /// </returns>
      protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
      {
        LinearNumericPointerModel numericModel = (LinearNumericPointerModel)context.ControlModel;
        if (propertyName == ScaleVisibilityName)
        {
          // JSON writes the raw visibility as "scaleVisible", while HTML derives a near/far/none
          // position from orientation. The unboxing cast throws if CurrentValue is not an
          // SMVisibility.
          context.AttributeName = "scaleVisible";
          context.AttributeValue = JsonModelDataTypeSerializer.SerializeSMVisibility((SMVisibility)propertyExpression.CurrentValue);
          return true;
        }

        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
      }
    }
  }
}
