using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Converters;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Restricted;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Source model of the RangeLabeledDivisions.
    /// </summary>
    public class RangeLabeledDivisionsModel : UIModel, IXamlGeneratorProvider
    {
        /// <summary>
        /// Name of the element.
        /// </summary>
        public const string RangeLabeledDivisionsName = "RangeLabeledDivisions";

        /// <summary>
        /// Name of the label visibility property.
        /// </summary>
        public const string LabelVisibilityName = "LabelVisibility";

        /// <summary>
        /// Name of the label presenter format property.
        /// </summary>
        public const string LabelPresenterName = "LabelPresenter";

        /// <summary>
        /// Name of the tick visibility property.
        /// </summary>
        public const string TickVisibilityName = "TickVisibility";

        /// <summary>
        /// Name of the mode.
        /// </summary>
        public const string ModeName = "Mode";

        /// <summary>
        /// Name of the label presenter in the intermediate model.
        /// </summary>
        internal const string LabelPresenterElementPropertyName = "RangeLabeledDivisions.LabelPresenter";   

        /// <summary>
        /// Symbol of the label visiblity property.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "A static constructor is needed because of how the property symbol is initialized.")]
        public static readonly PropertySymbol LabelVisibilitySymbol = ExposePropertySymbol<RangeLabeledDivisionsModel>(
            LabelVisibilityName,
            SMVisibility.Visible);

        /// <summary>
        /// Symbol of the label presenter property.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "A static constructor is needed because of how the property symbol is initialized.")]
        public static readonly PropertySymbol LabelPresenterSymbol = ExposePropertySymbol<RangeLabeledDivisionsModel>(
            LabelPresenterName,
            new SMValueFormatter(),
            new ValueFormatterPropertySerializer(),
            (PropertySymbolAttributes)128);

        /// <summary>
        /// Symbol of the tick visibility property.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "A static constructor is needed because of how the property symbol is initialized.")]
        public static readonly PropertySymbol TickVisibilitySymbol = ExposePropertySymbol<RangeLabeledDivisionsModel>(
            TickVisibilityName,
            SMVisibility.Visible);

        /// <summary>
        /// Symbol of the mode (Auto/Manual)
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "A static constructor is needed because of how the property symbol is initialized.")]
        public static readonly PropertySymbol ModeSymbol = ExposePropertySymbol<RangeLabeledDivisionsModel>(
            ModeName,
            RangeDivisionsMode.Auto);

        /// <summary>
        /// Initializes a new instance of the RangeLabeledDivisionsModel class.
        /// </summary>
        protected RangeLabeledDivisionsModel()
        {
            // Divisions are linear by default. Set DivisionsType to AngularRangeLabeledDivisions
            // before generating XAML for an angular axis.
            DivisionsType = typeof(RangeLabeledDivisions);
        }

        /// <summary>
        /// Gets or sets the type of RangeLabeledDivisions being represented by the source model.
        /// This can currently be <see cref="RangeLabeledDivisions"/> (for linear axes) or
        /// <see cref="AngularRangeLabeledDivisions"/>.
        /// </summary>
        public Type DivisionsType { get; set; }

        /// <summary>
        /// Gets or sets the visibility of the labels.
        /// </summary>
        public SMVisibility LabelVisibility
        {
            get { return ImmediateValueOrDefault<SMVisibility>(LabelVisibilitySymbol); }
            set { SetOrReplaceImmediateValue(LabelVisibilitySymbol, value); }
        }

        /// <summary>
        /// Gets or sets the label presenter.
        /// </summary>
        public SMValueFormatter LabelPresenter
        {
            get { return ImmediateValueOrDefault<SMValueFormatter>(LabelPresenterSymbol); }
            set { SetOrReplaceImmediateValue(LabelPresenterSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the visibility of the tick marks.
        /// </summary>
        public SMVisibility TickVisibility
        {
            get { return ImmediateValueOrDefault<SMVisibility>(TickVisibilitySymbol); }
            set { SetOrReplaceImmediateValue(TickVisibilitySymbol, value); }
        }

        /// <summary>
        /// Gets or sets the mode of the divisions (Auto/Manual).
        /// </summary>
        public RangeDivisionsMode Mode
        {
            get { return ImmediateValueOrDefault<RangeDivisionsMode>(ModeSymbol); }
            set { SetOrReplaceImmediateValue(ModeSymbol, value); }
        }

        /// <summary>
        /// Gets the name of the XML element used when exporting this model.
        /// </summary>
        public override XName XmlElementName
        {
            get { return XName.Get(RangeLabeledDivisionsName, PanelDataModel.DesignNamespace.NamespaceName); }
        }

        /// <summary>
        /// Creates a <see cref="RangeLabeledDivisionsModel"/> from the given information.
        /// </summary>
        /// <param name="info">The create information needed to create the element.</param>
        /// <returns>A newly created <see cref="RangeLabeledDivisionsModel"/>.</returns>
        [XmlParserFactoryMethod(RangeLabeledDivisionsName, PanelDataModel.DesignNamespaceName)]
        public static RangeLabeledDivisionsModel Create(IElementCreateInfo info)
        {
            var proxy = new RangeLabeledDivisionsModel();
            proxy.Initialize(info);
            return proxy;
        }

        /// <summary>
        /// Gets the static type of a specified exposed property. This method returns the
        /// valid type of a specified exposed property.
        /// </summary>
        /// <param name="identifier">The exposed property's identifier.</param>
        /// <returns>The type of the specified property.</returns>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case LabelVisibilityName:
                    return typeof(SMVisibility);
                case LabelPresenterName:
                    return typeof(SMValueFormatter);
                case TickVisibilityName:
                    return typeof(SMVisibility);
                case ModeName:
                    return typeof(RangeDivisionsMode);
            }
            // Names other than the four exposed properties are answered by the base class.
            return base.GetPropertyType(identifier);
        }

        /// <summary>
        /// Called to query for a given service.
        /// </summary>
        /// <typeparam name="T">
        /// The service to query for.
        /// </typeparam>
        /// <returns>
        /// A <see cref="QueryResult{T}"/> which allows retrival and setting of the service.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "We must implement this method to satisfy the Source Model.")]
        public override QueryResult<T> QueryService<T>()
        {
            // Searchable is set to false on both the service from the base and the fallback
            // default service, so a service returned by the base is changed as well.
            if (typeof(T) == typeof(ISearchable))
            {
                var searchable = base.QueryService<ISearchable>().FirstOrDefault();
                if (searchable == null)
                {
                    searchable = new DefaultSearchableService(this);
                }

                // disable searching on our default properties
                searchable.Searchable = false;
                // In this branch T is ISearchable, so the as-cast does not yield null.
                return new QueryResult<T>(searchable as T);
            }

            return base.QueryService<T>();
        }

        /// <summary>
        /// The implementation of IXamlGeneratorProvider used by this element.
        /// </summary>
        public XamlGenerationHelper XamlGenerationHelper
        {
            // A new helper is made on each read and copies DivisionsType at that moment. Later
            // changes to DivisionsType do not reach a helper that already exists.
            get { return new RangeLabeledDivisionsXamlGenerationHelper(DivisionsType); }
        }

        /// <summary>
        /// Generates a new value formatter, prefixed with # or :, based on whether the closest graph
        /// prefers index data.
        /// </summary>
        /// <param name="model">Source model</param>
        /// <param name="formatter">The <see cref="SMValueFormatter"/> whose kind should be updated.</param>
        /// <returns>A new <see cref="SMValueFormatter"/>, or the original if an update wasn't necessary.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "model is checked against null and we don't want to modify the value formatter.")]
        public static SMValueFormatter UpdateFormatPrefixWithTimeStampModifier(Element model, SMValueFormatter formatter)
        {
            // Search for the closet IGraphModelWithPreferIndexData. 
            bool? preferIndexData = null;
            // Walks from model up through its owners and stops at the first one implementing
            // IGraphModelWithPreferIndexData. A null model skips the loop entirely.
            for (var element = model; preferIndexData == null && element != null; element = element.Owner)
            {
                preferIndexData = (element as IGraphModelWithPreferIndexData)?.PreferIndexData;
            }

            // If no graph is found in the chain the result is false, and a graph that prefers
            // index data also gives false. Only a graph whose PreferIndexData is false turns on
            // absolute time stamps.
            return UpdateFormatPrefixWithTimeStampModifier(formatter, !preferIndexData ?? false);
        }

        /// <summary>
        /// Generates a new value formatter, prefixed with # or :, based on the value of the <paramref name="useTimeStamp"/>
        /// flag.
        /// </summary>
        /// <param name="formatter">The <see cref="SMValueFormatter"/> whose kind should be updated.</param>
        /// <param name="useTimeStamp">A flag determining whether to use absolute or relative time.</param>
        /// <returns>A new <see cref="SMValueFormatter"/>, or the original if an update wasn't necessary.</returns>
        public static SMValueFormatter UpdateFormatPrefixWithTimeStampModifier(SMValueFormatter formatter, bool useTimeStamp)
        {
            // A null or default formatter is returned unchanged.
            if (formatter.IsNullOrDefault())
            {
                return formatter;
            }

            var inputKind = formatter.Kind;
            var timeStampModifier = ValueFormatterConverter.TimeStampFormatterPrefixModifier;
            var isAbsoluteTime = inputKind.Contains(timeStampModifier);

            // determine if the format is one that we need to change
            if (!(isAbsoluteTime || inputKind.OrdinalStartsWith(ValueFormatterConverter.LVRelativeTimeFormatterPrefix, true)
                || inputKind.OrdinalStartsWith(ValueFormatterConverter.LVRelativeSecondsFormatterPrefix, true)
                || inputKind.OrdinalStartsWith(ValueFormatterConverter.LVSystemInternationalFormatterPrefix, true)))
            {
                // nope, no change needed
                return formatter;
            }

            // determine if we're already in a valid state (in which case no change is needed)
            if (useTimeStamp == isAbsoluteTime)
            {
                return formatter;
            }

            // generate the new kind
            string outputKind;
            if (useTimeStamp)
            {
                // The appended text is the time stamp modifier without its final character, while
                // the other branch replaces each whole occurrence of the modifier with ":". Keep
                // both branches in step if the modifier's form changes.
                outputKind = string.Concat(inputKind, timeStampModifier.GetSubstringOrSpan(0, timeStampModifier.Length - 1));
            }
            else
            {
                // The ordinal Replace removes every occurrence of the modifier, not only the
                // first.
                outputKind = inputKind.Replace(timeStampModifier, ":", StringComparison.Ordinal);
            }

            return formatter.WithKind(outputKind);
        }

        private static void UpdateUseTimeStampIfNecessary(TypelessXamlElement labelPresenterElement, IGraphModelWithPreferIndexData graphOwner)
        {
            // Update formatter if it has the old UseTimeStamp property.
            var useTimeStampName = new NameWithNamespace("UseTimeStamp", string.Empty);
            // The old attribute is rewritten only when a graph owner exists. Its value is removed
            // and added back as the negation of PreferIndexData.
            if (labelPresenterElement.AttributePropertyValues.ContainsKey(useTimeStampName) && graphOwner != null)
            {
                labelPresenterElement.AttributePropertyValues.Remove(useTimeStampName);
                labelPresenterElement.AttributePropertyValues.Add(useTimeStampName, !graphOwner.PreferIndexData);
            }
        }

        private sealed class RangeLabeledDivisionsXamlGenerationHelper : PanelControlXamlGenerationHelper
        {
            /// <summary>
            /// The type of InteractiveBase the source model will be rendered as.
            /// </summary>
            public override Type ControlType { get; }

            public override bool HasSkins
            {
                get { return false; }
            }

            public RangeLabeledDivisionsXamlGenerationHelper(Type divisionsType)
            {
                ControlType = divisionsType;
            }

            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                switch (propertySymbol.Name)
                {
                    case LabelPresenterName:
                        // The key uses the namespace of the element's own parsed type, so it
                        // matches a LabelPresenter child already on that element.
                        var labelPresenterElementName = new NameWithNamespace(LabelPresenterElementPropertyName, uiElement.ParsedType.Namespace);

                        // AngularRangeLabeledDivisions.LabelPresenter always exists
                        if (uiElement.ElementPropertyValues.ContainsKey(labelPresenterElementName) || ControlType == typeof(AngularRangeLabeledDivisions))
                        {
                            break;
                        }

                        // NOTE: Domain models (Axis, ColorScale, etc.) can be not owned by a
                        // UIComponentModel (i.e. owned by Probe model or by BindingSite ComponentModel).
                        var ownerContainer = model.Owner as UIComponentModel;

                        // If the parent element (the Axis/ColorScale) is not owned by a UIComponentModel, then 
                        // we should not apply XAML formatting to the child formatter object.
                        // These properties will be created when the XAML formatting object is generated on the
                        // parent object.
                        // If the parent element is owned by a UIComponentModel, then the parent element is being displayed in the palette.
                        // We also need to display the property as a child element of parent element.
                        if (ownerContainer != null)
                        {
                            var valueFormatter = (SMValueFormatter)propertyValue.CurrentValue;
                            // CurrentValue must be an SMValueFormatter here, or the cast throws.
                            var value = ValueExpression.GenerateValueFormatter(ownerContainer, valueFormatter.AsValueFormatter);

                            // Update value if the user is still using the old useTimeStamp property.
                            UpdateUseTimeStampIfNecessary(value, ownerContainer.Owner as IGraphModelWithPreferIndexData);

                            uiElement.ElementPropertyValues.Add(labelPresenterElementName, value);
                        }

                        // We only apply Padding to a vertical CartesianAxis or to a ColorScale.
                        var owner = model.Owner as CartesianAxisModel;

                        // Padding goes only to a vertical Cartesian axis or a color scale, and
                        // only when the label presenter element can be found on uiElement.
                        // Otherwise the break leaves the element without padding.
                        if (((owner == null || owner.Orientation != Core.SMOrientation.Vertical)
                              && !(model.Owner is ColorScaleModel))
                            || !(uiElement.TryGetNamedElementValue(LabelPresenterElementPropertyName,
                                out TypelessXamlElement divisionsElement)))
                        {
                            break;
                        }

                        var thickness = new Thickness();

                        // Reaching here with a null owner means model.Owner is a ColorScaleModel,
                        // so owner.Location is read only for Cartesian axes. A color scale or a
                        // left axis pads 4 on the left; any other vertical axis pads 4 on the
                        // right.
                        if (model.Owner is ColorScaleModel || owner.Location == RelativeLocation.Left)
                        {
                            thickness.Left = 4;
                        }
                        else
                        {
                            thickness.Right = 4;
                        }
                        // The padding is added to the label presenter element, not to the
                        // divisions element itself.
                        divisionsElement.AttributePropertyValues.Add(new NameWithNamespace("Padding", string.Empty), thickness);
                        return;
                    case ModeName:
                    case TickVisibilityName:
                    case LabelVisibilityName:

                        // Mode, tick visibility and label visibility become plain attributes under
                        // their default names, carrying the current value unchanged.
                        var attributeName = this.DefaultAttributeName(propertySymbol);
                        uiElement.AttributePropertyValues.Add(attributeName, propertyValue.CurrentValue);
                        return;
                    default:
                        base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                        break;
                }
            }
        }
    }
}
