// Stands in for the host's name-control layer: a name control names project resources (I/O
// channels, tags). It links to each resource it names through a resource dependency made by the
// resource dependency provider of the place it sits in, keeps instance data bound to its data type,
// and holds named instance data entries as components.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Controls;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.ExecutionFramework;
using NationalInstruments.Linking;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.MocCommon.SourceModel
{
    /// <summary>An element that names project resources.</summary>
    public interface INameElement
    {
        /// <summary>The element itself.</summary>
        Element Element { get; }

        bool AllowUndefinedValues { get; }

        MultipleSelectionModes MultipleSelectionMode { get; }

        bool ShowType { get; }

        /// <summary>Told when a resource the element names changes in the project.</summary>
        void OnResourceChanged(Envoy envoy, ExportsChangedData data);
    }

    /// <summary>The link from a name control to a resource it names.</summary>
    public class NameControlResourceDependency : Dependency
    {
        public NameControlResourceDependency(Element owner)
            : base(owner)
        {
        }
    }

    /// <summary>What knows the resources of a place: turns a name control's text into resource targets and back, and gives their data type.</summary>
    public interface INameControlResourceDependencyProvider
    {
        /// <summary>The targets the text names.</summary>
        IEnumerable<QualifiedName> GetResourceTargetsFromText(string text, InstanceDataDictionary instanceData);

        /// <summary>The text that names the targets.</summary>
        string GetTextFromResourceTargets(IEnumerable<QualifiedName> targets);

        /// <summary>The data type of the resources the text names; Unset when it does not know.</summary>
        NIType GetResourceDataType(string text, IEnumerable<NameControlResourceDependency> dependencies);

        /// <summary>The type adapted to the instance data.</summary>
        NIType AdaptTypeFromInstanceData(NIType type, InstanceDataDictionary instanceData);

        /// <summary>A new dependency of the name control on a resource.</summary>
        NameControlResourceDependency CreateResourceDependency(INameElement owner);
    }

    public static class NameControlResourceDependencyProviderExtensions
    {
        /// <summary>The resource dependency provider offered by the element or the nearest of its owners; null when none offers one.</summary>
        public static INameControlResourceDependencyProvider FindNameControlResourceDependencyProvider(this Element element)
        {
            for (var current = element; current != null; current = current.Owner)
            {
                var provider = current.QueryService<INameControlResourceDependencyProvider>().FirstOrDefault();
                if (provider != null)
                {
                    return provider;
                }
            }
            return null;
        }

        /// <summary>
        /// Brings the element's instance data entries (components) in line with a change of its
        /// instance data: an added or replaced entry is added or given its new value, a removed one is
        /// dropped. An entry that already holds the value is left as it is.
        /// </summary>
        public static void SynchronizeInstanceDataDictionaryChangesIfNecessary(this UIModel element, NotifyCollectionChangedEventArgs change)
        {
            if (change.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var removed in change.OldItems.OfType<KeyValuePair<string, object>>())
                {
                    var entry = element.Components.OfType<InstanceDataEntryModel>().FirstOrDefault(e => e.Key == removed.Key);
                    if (entry != null)
                    {
                        element.RemoveComponent(entry);
                    }
                }
            }
            foreach (var added in change.NewItems?.OfType<KeyValuePair<string, object>>() ?? Enumerable.Empty<KeyValuePair<string, object>>())
            {
                var entry = element.Components.OfType<InstanceDataEntryModel>().FirstOrDefault(e => e.Key == added.Key);
                if (entry == null)
                {
                    entry = InstanceDataEntryModel.Create(ElementCreateInfo.ForNew);
                    entry.Key = added.Key;
                    entry.Value = added.Value;
                    element.AddComponent(entry);
                }
                else if (!Equals(entry.Value, added.Value))
                {
                    entry.Value = added.Value;
                }
            }
        }
    }

    public static class NameControlProviderHelper
    {
        /// <summary>The attribute of a refnum type naming the provider of its resources.</summary>
        public const string ProviderIdentifierAttributeName = "ProviderIdentifier";

        /// <summary>Binds the instance data to the data type: its provider, class and namespace become the type's (empty when the type carries none).</summary>
        public static void BindToType(InstanceDataDictionary instanceData, NIType type, Element element)
        {
            instanceData.UdrClass = RefnumAttributes.TryGetRefnumUdrClass(type, out var udrClass) ? (string)udrClass.Value : string.Empty;
            instanceData.UdrNamespace = RefnumAttributes.TryGetRefnumUdrNamespace(type, out var udrNamespace) ? (string)udrNamespace.Value.Value : string.Empty;
            instanceData.ProviderIdentifier = type != null && type.Kind == NITypeKind.Refnum
                ? type.Attributes.Where(a => a.Key == ProviderIdentifierAttributeName).Select(a => a.Value as string).FirstOrDefault() ?? string.Empty
                : string.Empty;
        }
    }

    /// <summary>One named entry of a name control's instance data.</summary>
    public class InstanceDataEntryModel : UIModel
    {
        private const string ElementName = "InstanceDataEntry";

        public static readonly PropertySymbol KeySymbol = ExposePropertySymbol<InstanceDataEntryModel>("Key", string.Empty);
        public static readonly PropertySymbol ValueSymbol = ExposePropertySymbol<InstanceDataEntryModel>("Value", null);

        public override XName XmlElementName => XName.Get(ElementName, NamespaceConstants.ControlsNamespace);

        public static InstanceDataEntryModel Create(IElementCreateInfo info)
        {
            var model = new InstanceDataEntryModel();
            model.Initialize(info);
            return model;
        }

        public string Key
        {
            get => ImmediateValueOrDefault<string>(KeySymbol);
            set => SetOrReplaceImmediateValue(KeySymbol, value);
        }

        public object Value
        {
            get => ImmediateValueOrDefault<object>(ValueSymbol);
            set => SetOrReplaceImmediateValue(ValueSymbol, value);
        }
    }
}
