using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Edits the default value of hyperlinks through their default value providers, like
    /// <see cref="PropertySymbolDataItemModel"/>; a hyperlink whose display text is its URL
    /// (<see cref="HyperlinkControlModel.IsUrlSameAsContent"/>) also takes its URL as content.
    /// </summary>
    public class HyperlinkPropertySymbolDataItemModel : PropertySymbolDataItemModel
    {
        private static readonly HyperlinkPropertySymbolDataItemCurrentValueModelCreator _currentCreator = new HyperlinkPropertySymbolDataItemCurrentValueModelCreator();

        /// <summary>
        /// Initializes a new instance of the <see cref="HyperlinkPropertySymbolDataItemModel"/> class.
        /// </summary>
        /// <param name="models">the models from which to grab data.</param>
        /// <param name="property">the property in question.</param>
        /// <param name="clearCurrentValue">if true, the current value is reset to the new default.</param>
        public HyperlinkPropertySymbolDataItemModel(IEnumerable<UIModel> models, PropertySymbol property, bool clearCurrentValue)
            : base(models, property, clearCurrentValue)
        {
        }

        /// <summary>
        /// Returns the creator of data models that set the default value and then reset the current
        /// value to it.
        /// </summary>
        /// <returns>Instance of a PropertySymbolDataModelCreator.</returns>
        public static PropertySymbolDataModelCreator GetCurrentAndDefaultCreator()
        {
            return _currentCreator;
        }

        /// <summary>
        /// Sets the default value on a model; a hyperlink that shows its URL as its text then shows
        /// the new URL.
        /// </summary>
        /// <param name="model">the model to set.</param>
        /// <param name="value">the value to set.</param>
        protected override void SetValueOnOneElement(Element model, object value)
        {
            base.SetValueOnOneElement(model, value);

            var hyperlink = model as HyperlinkControlModel;
            if (hyperlink != null && hyperlink.IsUrlSameAsContent)
            {
                hyperlink.Content = hyperlink.TargetUrl;
            }
        }

        /// <summary>
        /// Creator of <see cref="HyperlinkPropertySymbolDataItemModel"/> that also resets the current value.
        /// </summary>
        private sealed class HyperlinkPropertySymbolDataItemCurrentValueModelCreator : PropertySymbolDataModelCreator
        {
            protected override PropertySymbolDataModel ConstructDataModel(IEnumerable<Element> models, PropertySymbol property, Type propertyType, bool startTransaction)
            {
                return new HyperlinkPropertySymbolDataItemModel(models.OfType<UIModel>(), property, true);
            }

            public override PropertySymbolDataModel AttemptToCreate(IEnumerable<Element> models, PropertySymbol property, PropertyChangedEventHandler handler, bool startTransaction)
            {
                return ConstructDataModel(models, property, null, startTransaction);
            }
        }
    }
}
