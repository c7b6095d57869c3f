// Stands in for the host: the members of the element and the converters that the view monitors
// of the editor view models use to write a view's property changes back to the model.
using System.Linq;
using System.Windows.Controls;
using System.Xml.Linq;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.SourceModel
{
    public static class ElementPropertyLookupExtensions
    {
        /// <summary>The element's property symbol whose name is the local name of <paramref name="name"/>; null when it has none.</summary>
        public static PropertySymbol GetSymbolForParsing(this Element element, XName name) =>
            PropertySymbol.GetSymbols(element.GetType()).FirstOrDefault(symbol => symbol.Name == name.LocalName);

        /// <summary>The property's value (its own or its default); false, with null, when there is no symbol.</summary>
        public static bool TryGetValue(this Element element, PropertySymbol symbol, out object value)
        {
            if (symbol == null)
            {
                value = null;
                return false;
            }
            value = element.ImmediateValueOrDefault(symbol);
            return true;
        }
    }
}

namespace NationalInstruments
{
    using NationalInstruments.Core;

    /// <summary>Converts between the model's orientation and WPF's.</summary>
    public static class SMOrientationConverter
    {
        public static SMOrientation FromOrientation(Orientation orientation) =>
            orientation == Orientation.Vertical ? SMOrientation.Vertical : SMOrientation.Horizontal;

        public static Orientation ToOrientation(SMOrientation orientation) =>
            orientation == SMOrientation.Vertical ? Orientation.Vertical : Orientation.Horizontal;
    }
}
