// Stands in for the host: what the I/O name control asks of the source model beyond the element
// itself (element states, observers registered on an element, a document's background load, the
// base name of a control, the domain of a stock type's assets) and a serializer that keeps nothing.
using System;
using NationalInstruments.Composition;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.SourceModel
{
    /// <summary>Where an element is in its life.</summary>
    public enum ElementState
    {
        /// <summary>In its tree and editable.</summary>
        Default
    }

    public static class ElementObserverExtensions
    {
        /// <summary>Tells the observer of the element's later changes.</summary>
        public static void AddObserver(this Element element, IModelObserver observer) => element.GetModelNotificationManager().AddObserver(element, observer);

        /// <summary>Stops telling the observer of the element's changes.</summary>
        public static void RemoveObserver(this Element element, IModelObserver observer) => element.GetModelNotificationManager().RemoveObserver(element, observer);
    }

    public static class DefinitionLoadExtensions
    {
        /// <summary>Calls back once the document's source file has loaded in the background; the stand-in loads documents at once, so it calls back now.</summary>
        public static void AddSourceFileBackgroundLoadCompleteCallback(this Definition definition, Action callback) => callback();
    }

    public static class ControlNameExtensions
    {
        /// <summary>The name a control of this kind is given: the name it is saved under.</summary>
        public static string ControlBaseName(this UIModel model) => model.XmlElementName?.LocalName ?? model.GetType().Name;
    }

    public static partial class StockTypeAssets
    {
        /// <summary>The domain the assets of a stock type are named in; the stand-in's host ships no stock type assets, so the domain given.</summary>
        public static string GetDomainName(NIType type, ICompositionHost host, string defaultDomainName) => defaultDomainName;
    }
}

namespace NationalInstruments.SourceModel.Persistence
{
    using NationalInstruments.DynamicProperties;

    /// <summary>Saves nothing and reads nothing.</summary>
    public sealed class NullPropertySerializer : BasePropertySerializer
    {
        public override void Generate(SerializablePropertySymbol symbol, IElementPropertyGenerator generator, object value)
        {
        }

        public override bool TryParse(SerializablePropertySymbol symbol, IElementPropertyParser parser, out object value)
        {
            value = null;
            return false;
        }
    }
}
