// Stands in for the host: the links from an element to the items of the project it depends on
// (a resource, a file), each pointing at its target by qualified name, kept per element.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Linking
{
    /// <summary>A link from an element to the project item it depends on.</summary>
    public abstract class Dependency
    {
        protected Dependency(Element owner)
        {
            Owner = owner;
        }

        /// <summary>The element that depends on the target.</summary>
        public Element Owner { get; }

        /// <summary>The name of the item depended on; null until it is set.</summary>
        public QualifiedName Target { get; set; }
    }

    /// <summary>The dependencies of each element.</summary>
    public static class Dependencies
    {
        private static readonly ConditionalWeakTable<Element, List<Dependency>> _dependencies = new ConditionalWeakTable<Element, List<Dependency>>();

        /// <summary>The element's dependencies of type <typeparamref name="T"/>, in the order they were added.</summary>
        public static IEnumerable<T> OfType<T>(Element owner) where T : Dependency => _dependencies.GetOrCreateValue(owner).OfType<T>().ToList();

        /// <summary>Drops the element's dependencies of type <typeparamref name="T"/>.</summary>
        public static void RemoveOfType<T>(Element owner) where T : Dependency => _dependencies.GetOrCreateValue(owner).RemoveAll(d => d is T);

        /// <summary>Adds the dependencies to the element's.</summary>
        public static void AddRange<T>(Element owner, IEnumerable<T> dependencies) where T : Dependency =>
            _dependencies.GetOrCreateValue(owner).AddRange(dependencies);
    }
}
