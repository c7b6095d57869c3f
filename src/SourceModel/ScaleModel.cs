/*
 * Shared model for graph scales: it holds the Location and MajorDivisions property symbols,
 * creates the MajorDivisions child model on demand and gives subclasses HTML and XAML generation
 * helpers. The HTML helper turns the Adjuster property into an "auto-scale" attribute or an
 * "autoScale" JSON property and reserves that attribute name. The XAML helper does not write
 * MajorDivisions as a plain property. Instead it writes it as a nested element when it visits the
 * divisions component, and it colors ticks, labels, baseline and label template with ScaleColor.
 * Each font setter first makes sure MajorDivisions exists with a label presenter, then calls the
 * base setter.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Path = System.Windows.Shapes.Path;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.Design.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.PanelCommon.SourceModel.CommandLibrary;
using NationalInstruments.PanelCommon.SourceModel.Persistence;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using System.Collections.Generic;
using NationalInstruments.Compiler;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.DataTypes.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Common model for all scales.
    /// </summary>
    public abstract class ScaleModel : ScaleBaseModel, IXamlGeneratorProvider
    {
        /// <summary>
        /// Name used for parsing the symbol in xml.
        /// </summary>
        public const string LocationName = "Location";

        /// <summary>
        /// Name used for parsing the symbol in xml.
        /// </summary>
        public const string AdjusterName = "Adjuster";

        /// <summary>
        /// Name used for parsing the symbol in xml.
        /// </summary>
        public const string MajorDivisionsName = "MajorDivisions";

        #region Symbol Definitions
        /// <summary>
        /// Define the Location symbol.
        /// </summary>
        public static readonly PropertySymbol LocationSymbol =
            ExposePropertySymbol<ScaleModel>(LocationName, RelativeLocation.Top);

        /// <summary>
        /// Define the MajorDivisions symbol.
        /// </summary>
        public static readonly PropertySymbol MajorDivisionsSymbol = ExposePropertySymbol<ScaleModel>(MajorDivisionsName, null).WithDifferenceNotSupportedMetadata("MajorDivisions should not be displayed to the user");
        #endregion

        /// <summary>
        /// Generic scale html generation helper. Provides css and html
        /// parameter defaults for all scale types.
        /// </summary>
        protected abstract class ScaleHtmlGenerator : UIComponentHtmlGenerator
        {
            /// <summary>
            /// Gets the reserved attributes that users should not directly set.
            /// </summary>
            /// <param name="model">The model.</param>
            /// <returns>Returns the reserved property names.</returns>
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // "auto-scale" joins the base reserved names because TryGenerateHtmlProperty
                // writes that attribute from the Adjuster property.
                return base.GetReservedHtmlAttributeNames(model).Concat(new string[] { "auto-scale"});
            }

            /// <inheritdoc/>
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                // Adjuster is serialized by the controls JSON serializer rather than the base
                // generator; returning true tells the caller this property has been handled.
                if (propertyName == AdjusterName)
                {
                    context.AttributeName = "auto-scale";
                    // The cast expects the current value to be a RangeAdjuster, the type
                    // GetPropertyType reports for Adjuster.
                    context.AttributeValue = ControlsJsonDataTypeSerializer.SerializeRangeAdjuster((RangeAdjuster)propertyExpression.CurrentValue);
                    return true;
                }
                // Every property other than Adjuster uses the base HTML generation.
                return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
            }

            /// <inheritdoc/>
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                // Same handling as the HTML path, with the same serialized value, but JSON output
                // uses the camel-case name "autoScale".
                if (propertyName == AdjusterName)
                {
                    context.AttributeName = "autoScale";
                    context.AttributeValue = ControlsJsonDataTypeSerializer.SerializeRangeAdjuster((RangeAdjuster)propertyExpression.CurrentValue);
                    return true;
                }
                return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
            }
        }

        /// <summary>
        /// Scale Xaml helper
        /// </summary>
        protected abstract class ScaleXamlHelper : ScaleBaseXamlHelper
        {
            /// <inheritdoc/>
            public override bool HasSkins => false;

            /// <summary>
            /// Constructor
            /// </summary>
            protected ScaleXamlHelper()
            {
            }

            /// <inheritdoc/>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // Location, Adjuster and MajorDivisions get the default attribute name for their
                // symbol instead of the base helper's naming.
                switch (propertyName.Name)
                {
                    case LocationName:
                    case AdjusterName:
                    case MajorDivisionsName:
                        return DefaultAttributeName(propertyName);
                }
                return base.AttributeName(model, propertyName);
            }

            /// <inheritdoc/>
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // Returning here keeps MajorDivisions from being written as an attribute;
                // VisitComponent writes it as a nested element instead.
                if (propertySymbol.Name == MajorDivisionsName)
                {
                    return;
                }

                base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
            }

            /// <inheritdoc/>
            public override void VisitComponent(UIModel model, UIModel component, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // Only RangeLabeledDivisionsModel components produce XAML here; any other child
                // component is ignored. The model cast runs first, so a model that is not a
                // ScaleModel throws even for ignored components.
                RangeLabeledDivisionsModel rangeDivisions = component as RangeLabeledDivisionsModel;
                ScaleModel scaleModel = (ScaleModel)model;
                if (rangeDivisions != null)
                {
                    TypelessXamlElement newUIElement = XamlGenerationHelper.GenerateXamlForModel(component, context);
                    NameWithNamespace attributeName = new NameWithNamespace(MajorDivisionsName, uiElement.ParsedType.Namespace);
                    // The MajorDivisions element is added only once; if one with this name is
                    // already present, the newly generated element is not attached, although the
                    // brushes below are still set on it.
                    if (!uiElement.ElementPropertyValues.ContainsKey(attributeName))
                    {
                        uiElement.ElementPropertyValues.Add(attributeName, newUIElement);
                    }
                    // When the division ticks are collapsed, the baseline thickness is set to 0 so
                    // the baseline is hidden with them.
                    if (rangeDivisions.TickVisibility == SMVisibility.Collapsed)
                    {
                        uiElement.AttributePropertyValues.Add(new NameWithNamespace("BaselineStrokeThickness", string.Empty), 0);
                    }
                    // Ticks and labels both take the scale's color, converted explicitly to a WPF
                    // Color.
                    newUIElement.AttributePropertyValues.Add(new NameWithNamespace("TickBrush", string.Empty), (Color)scaleModel.ScaleColor);
                    newUIElement.AttributePropertyValues.Add(new NameWithNamespace("LabelBrush", string.Empty), (Color)scaleModel.ScaleColor);
                }
            }

            /// <inheritdoc />
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // The base data is generated first, then the baseline stroke is colored to match
                // the ticks and labels.
                base.GenerateAdditionalData(model, uiElement, context);
                ScaleModel scaleModel = (ScaleModel)model;

                uiElement.AttributePropertyValues.Add(new NameWithNamespace("BaselineStroke", string.Empty), (Color)scaleModel.ScaleColor);

                // CreateLabelDataTemplate may return null, and then no label template is emitted.
                // Otherwise its first content object is treated as a TypelessXamlElement and gets
                // the scale color as Foreground.
                var dataTemplate = XamlGenerationHelper.CreateLabelDataTemplate(model);
                if (dataTemplate != null)
                {
                    ((TypelessXamlElement)dataTemplate.ContentObjects[0]).AttributePropertyValues.Add(new NameWithNamespace("Foreground", string.Empty), (Color)scaleModel.ScaleColor);
                    uiElement.ElementPropertyValues.Add(new NameWithNamespace("Scale.LabelTemplate", "http://schemas.ni.com/controls/2009/xaml/presentation/primitives"), dataTemplate);
                }
            }
        }

        /// <summary>
        /// Sets the label presenter of the major divisions.
        /// </summary>
        protected abstract void SetMajorDivisionsLabelPresenter();

        /// <summary>
        /// Relative location of the scale with respect to
        /// the graph to which it is bound.
        /// </summary>
        public RelativeLocation Location
        {
            // When no value is set this returns the symbol's registered default,
            // RelativeLocation.Top.
            get => ImmediateValueOrDefault<RelativeLocation>(LocationSymbol);
            set => SetOrReplaceImmediateValue(LocationSymbol, value);
        }

        /// <summary>
        /// Range divisions modifications.
        /// </summary>
        public RangeLabeledDivisionsModel MajorDivisions
        {
            // The symbol's default is null, so this stays null until EnsureMajorDivisions creates
            // the model; the private setter leaves that method as the only writer.
            get => ModelValueOrDefault<RangeLabeledDivisionsModel>(MajorDivisionsSymbol);
            private set => SetModelValue(MajorDivisionsSymbol, value);
        }

        /// <summary>
        /// Ensure the scale's MajorDivisions model
        /// </summary>
        /// <param name="info">CreateInfo used to create the MajorDivisions</param>
        /// <returns>Returns the ranges model.</returns>
        public RangeLabeledDivisionsModel EnsureMajorDivisions(IElementCreateInfo info)
        {
            // Lazy creation: later calls return the existing model and ignore the info argument.
            if (MajorDivisions == null)
            {
                MajorDivisions = CreateMajorDivisions(info);
                // The new model is parented under this scale right after it is stored, so it
                // becomes a child of the scale.
                MajorDivisions.ReparentUnder(this);
            }
            return MajorDivisions;
        }

        /// <summary>
        /// Creates a new MajorDivision
        /// </summary>
        /// <param name="info"> create info for the new MajorDivision</param>
        /// <returns> the new MajorDivision model</returns>
        protected virtual RangeLabeledDivisionsModel CreateMajorDivisions(IElementCreateInfo info)
        {
            // A null info falls back to ElementCreateInfo.ForNew;
            // EnsureMajorDivisionsWithValuePresenter always passes null.
            return RangeLabeledDivisionsModel.Create(info ?? ElementCreateInfo.ForNew);
        }

        /// <summary>
        /// Returns the type of a property.
        /// </summary>
        /// <param name="identifier">The property.</param>
        /// <returns>Property type.</returns>
        public override System.Type GetPropertyType(PropertySymbol identifier)
        {
            // For example, MajorDivisions reports the RangeLabeledDivisions data type, not the
            // RangeLabeledDivisionsModel type held in the property.
            switch (identifier.Name)
            {
                case LocationName:
                    return typeof(RelativeLocation);
                case AdjusterName:
                    return typeof(RangeAdjuster);
                case MajorDivisionsName:
                    return typeof(RangeLabeledDivisions);
            }
            return base.GetPropertyType(identifier);
        }

        /// <summary>
        /// Ensures the value presenter for the scales values is initialized
        /// </summary>
        protected void EnsureMajorDivisionsWithValuePresenter()
        {
            //Major Divisions
            EnsureMajorDivisions(null);
            // The subclass presenter is set only when none or a default one is present, so an
            // existing presenter is kept.
            if (MajorDivisions.LabelPresenter.IsNullOrDefault())
            {
                SetMajorDivisionsLabelPresenter();
            }
        }

        /// <inheritdoc/>
        public override void SetContentFontSize(float chosenFontSize)
        {
            // The divisions and their label presenter must exist before the base applies the font;
            // the same order holds for family and style below.
            EnsureMajorDivisionsWithValuePresenter();
            base.SetContentFontSize(chosenFontSize);
        }

        /// <inheritdoc/>
        public override void SetContentFontFamily(string fontFamily)
        {
            EnsureMajorDivisionsWithValuePresenter();
            base.SetContentFontFamily(fontFamily);
        }

        /// <inheritdoc/>
        public override void SetContentFontStyle(SMFontStyles newStyle, bool mergeUnderlineAndStrikeout)
        {
            EnsureMajorDivisionsWithValuePresenter();
            base.SetContentFontStyle(newStyle, mergeUnderlineAndStrikeout);
        }
    }
}
