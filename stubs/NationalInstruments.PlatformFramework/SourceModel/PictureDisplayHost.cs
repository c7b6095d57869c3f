// Stands in for the host: the picture element a picture display holds (a reference, by qualified
// name, to an image of the project), the typed views of transaction items that batch rules read
// (a property change, an owner change), whether an element is rooted, and whether a document has
// a root panel.
using System;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.SourceModel
{
    /// <summary>One picture: the qualified name of the image it shows.</summary>
    public class PictureModel : Element
    {
        private const string ElementName = "Picture";

        /// <summary>The name of the Target property.</summary>
        public const string TargetPropertyName = "Target";

        public static readonly PropertySymbol TargetSymbol =
            ExposePropertySymbol<PictureModel>(TargetPropertyName, null, new QualifiedNameSerializer());

        public override XName XmlElementName => XName.Get(ElementName, NamespaceConstants.ControlsNamespace);

        [XmlParserFactoryMethod(ElementName, NamespaceConstants.ControlsNamespace)]
        public static PictureModel Create(IElementCreateInfo info)
        {
            var model = new PictureModel();
            model.Initialize(info);
            return model;
        }

        /// <summary>The qualified name of the image; null when none is chosen.</summary>
        public QualifiedName Target
        {
            get => ImmediateValueOrDefault<QualifiedName>(TargetSymbol);
            set => SetOrReplaceImmediateValue(TargetSymbol, value);
        }

        public override Type GetPropertyType(PropertySymbol symbol) =>
            symbol.Name == TargetPropertyName ? typeof(QualifiedName) : base.GetPropertyType(symbol);
    }

    /// <summary>Saves a qualified name as its parts joined by "::".</summary>
    public sealed class QualifiedNameSerializer : BasePropertySerializer
    {
        public override void Generate(SerializablePropertySymbol symbol, IElementPropertyGenerator generator, object value)
        {
            if ((value is PropertyExpression expression ? expression.CurrentValue : value) is QualifiedName name)
            {
                generator.WriteValue(name.ToString());
            }
        }

        public override bool TryParse(SerializablePropertySymbol symbol, IElementPropertyParser parser, out object value)
        {
            value = string.IsNullOrEmpty(parser.PropertyValue)
                ? null
                : new QualifiedName(parser.PropertyValue.Split(new[] { "::" }, StringSplitOptions.None));
            return true;
        }
    }

    /// <summary>A transaction item read as the change of one property of an element of type <typeparamref name="TElement"/>.</summary>
    public readonly struct PropertyChange<TElement, TValue> where TElement : Element
    {
        public PropertyChange(TElement targetElement, TValue oldValue, TValue newValue)
        {
            TargetElement = targetElement;
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>False when the item is not such a change.</summary>
        public bool IsValid => TargetElement != null;

        public TElement TargetElement { get; }

        public TValue OldValue { get; }

        public TValue NewValue { get; }
    }

    /// <summary>A transaction item read as a component of type <typeparamref name="TComponent"/> changing owners of type <typeparamref name="TOwner"/>.</summary>
    public readonly struct OwnerChange<TComponent, TOwner> where TComponent : Element where TOwner : Element
    {
        public OwnerChange(TComponent component, TOwner oldOwner, TOwner newOwner)
        {
            Component = component;
            OldOwner = oldOwner;
            NewOwner = newOwner;
        }

        /// <summary>False when the item is not such a change.</summary>
        public bool IsValid => Component != null;

        public TComponent Component { get; }

        /// <summary>The owner before; null when it was none or not a <typeparamref name="TOwner"/>.</summary>
        public TOwner OldOwner { get; }

        /// <summary>The owner after; null when it is none or not a <typeparamref name="TOwner"/>.</summary>
        public TOwner NewOwner { get; }
    }

    public static class RootedElementExtensions
    {
        extension(Element element)
        {
            /// <summary>Whether the element sits in a root panel (or is one).</summary>
            public bool Rooted => element is IRootPanel || element.GetAncestors(StopAtAncestor.Root).Any(owner => owner is IRootPanel);
        }

        /// <summary>Whether the document has a root panel to edit: the documents with a front panel (functions and control type definitions).</summary>
        public static bool HasRootPanel(this Definition definition) => definition is NationalInstruments.MocCommon.SourceModel.FunctionDefinition || definition is NationalInstruments.MocCommon.SourceModel.GTypeControlDefinition;
    }
}

namespace NationalInstruments.Dfir.ReferenceExpressions
{
    using NationalInstruments.SourceModel;

    public static class TransactionItemChangeExtensions
    {
        /// <summary>The item as a change of <paramref name="propertyName"/> on a <typeparamref name="TElement"/>; not valid otherwise.</summary>
        public static PropertyChange<TElement, TValue> AsPropertyChange<TElement, TValue>(this TransactionItem item, string propertyName) where TElement : Element
        {
            if (item.TargetElement is TElement element && item.PropertyName == propertyName &&
                (item.OldValue == null || item.OldValue is TValue) && (item.NewValue == null || item.NewValue is TValue))
            {
                return new PropertyChange<TElement, TValue>(element, (TValue)item.OldValue, (TValue)item.NewValue);
            }
            return default;
        }

        /// <summary>The item as a <typeparamref name="TComponent"/> leaving or joining a <typeparamref name="TOwner"/>; not valid otherwise.</summary>
        public static OwnerChange<TComponent, TOwner> AsOwnerChange<TComponent, TOwner>(this TransactionItem item) where TComponent : Element where TOwner : Element
        {
            if (item is OwnerComponentTransactionItem ownerItem && ownerItem.TargetElement is TComponent component &&
                (ownerItem.OldOwner is TOwner || ownerItem.NewOwner is TOwner))
            {
                return new OwnerChange<TComponent, TOwner>(component, ownerItem.OldOwner as TOwner, ownerItem.NewOwner as TOwner);
            }
            return default;
        }
    }
}
