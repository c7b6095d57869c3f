using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using XamlGenerationHelper = NationalInstruments.SourceModel.XamlGenerationHelper;

namespace NationalInstruments.Controls.SourceModel
{
    #region ScaleBase model
    /// <summary>
    /// Scale base source model in LabVIEW.
    /// </summary>
    [DebuggerDisplay("{GetType().Name} ({Identifier}): Label={Label}")]
    public abstract class ScaleBaseModel : UIComponentModel, IXamlGeneratorProvider
    {
        /// <summary>
        /// The source model property symbol for ScaleColor.
        /// </summary>
        public static readonly PropertySymbol ScaleColorSymbol = ExposePropertySymbol<ScaleBaseModel>("ScaleColor", SMColors.Black);

        /// <summary>
        /// The localizable content service for this source model type.
        /// </summary>
        private static readonly ElementLocalizableContentService _localizableContentService =
            new ElementLocalizableContentService(
                (element) => MakeDictionaryKeyName(element));

        /// <inheritdoc/>
        public abstract XamlGenerationHelper XamlGenerationHelper { get; }

        /// <summary>
        /// Gets or sets the value of the property ScaleColor.
        /// </summary>
        public SMColor ScaleColor
        {
            get
            {
                return ImmediateValueOrDefault<SMColor>(ScaleColorSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(ScaleColorSymbol, value);
            }
        }

        /// <summary>
        /// Returns the static type for the given dynamic property on this
        /// type of Symbol.
        /// </summary>
        /// <param name="identifier">
        /// DynamicProperty to get the type of.
        /// </param>
        /// <returns>The property type.</returns>
        public override System.Type GetPropertyType(PropertySymbol identifier)
        {
            // ScaleColor is stored as an SMColor and defaults to black.
            if (identifier.Name == "ScaleColor")
            {
                return typeof(SMColor);
            }
            else
            {
                return base.GetPropertyType(identifier);
            }
        }

        /// <inheritdoc/>
        public override QueryResult<T> QueryService<T>()
        {
            // Support ILocalizableContentService, our own custom service for returning the right string.
            if (typeof(T) == typeof(ILocalizableContentService))
            {
                // One static service instance serves every scale.
                return new QueryResult<T>(_localizableContentService as T);
            }

            if (typeof(T) == typeof(ISearchable))
            {
                // Reuses the base searchable service when one exists and otherwise creates a
                // default. Either way it is marked non-searchable, so scales are excluded from
                // search.
                ISearchable searchable = base.QueryService<ISearchable>().FirstOrDefault();
                if (searchable == null)
                {
                    searchable = new DefaultSearchableService(this);
                }

                searchable.Searchable = false;
                return new QueryResult<T>(searchable as T);
            }

            return base.QueryService<T>();
        }

        /// <inheritdoc/>
        public override bool CanDelete => false;

        /// <summary>
        /// Gets the name for the content based on the label of the item at the specified index.
        /// </summary>
        /// <param name="scale">the scale whose content name is being retrieved</param>
        /// <param name="scales">the collection of scales containing scale.</param>
        /// <returns>the content name.</returns>
        public static string MakeDictionaryKeyName(ScaleBaseModel scale, IEnumerable<ScaleBaseModel> scales)
        {
            // With null or empty scales the key stays "0". Otherwise it is the scale's position in
            // scales; for example, the third scale gives "2". Invariant formatting keeps keys the
            // same across locales.
            int index = 0;
            if (scales != null && scales.Any())
            {
                index = scales.IndexOf(scale);
            }

            return index.ToInvariantString();
        }

        private static string MakeDictionaryKeyName(Element element)
        {
            // Passes null for scales, so every scale keyed through the localizable content service
            // gets "0".
            return MakeDictionaryKeyName((ScaleBaseModel)element, null);
        }

        /// <inheritdoc/>
        public override IEnumerable<ParsableNamespaceVersionCompatibility> ParsableNamespaceVersionCompatibility =>
            base.ParsableNamespaceVersionCompatibility.Concat(
                new ParsableNamespaceVersionCompatibility(PanelCommon.DataTypes.PropertyCategories.LabVIEWNamespace, NamespaceSchema.VersionZero).ToEnumerable());

        #region XamlHelper

        /// <summary>
        /// Provides helper methods for serializing and deserializing scale base source model to and from Xaml.
        /// </summary>
        protected abstract class ScaleBaseXamlHelper : PanelControlXamlGenerationHelper
        {
            /// <inheritdoc />
            public override bool HasSkins => false;

            /// <inheritdoc />
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    case "Label":
                    case "LabelVisibility":
                    case "Visibility":
                        // Label, LabelVisibility and Visibility use their default attribute names.
                        // All other properties defer to the base helper.
                        return DefaultAttributeName(propertyName);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            /// <inheritdoc />
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue,
                TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                switch (propertySymbol.Name)
                {
                    case "Visibility":
                    case "LabelVisibility":
                        {
                            // Writes the raw current value under the default attribute name that
                            // AttributeName returns for both properties.
                            NameWithNamespace name = AttributeName(model, propertySymbol);
                            uiElement.AttributePropertyValues.Add(name, propertyValue.CurrentValue);
                            break;
                        }
                    default:
                        base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                        break;
                }
            }
        }
        #endregion
    }
    #endregion
}
