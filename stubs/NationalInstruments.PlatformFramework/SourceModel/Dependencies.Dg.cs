// Stands in for the host's dependencies: an element may depend on other items of the project (an
// image it shows, by qualified name); each dependency may have found the envoy of its target.
// Plain: the dependencies of an element are the ones added to it, and a target's runtime name is
// its name relative to its target scope.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using NationalInstruments.Compiler;
using NationalInstruments.Core;
using NationalInstruments.SourceModel.Envoys;

namespace NationalInstruments.SourceModel
{
    /// <summary>A dependency of an element on an item of the project, by the item's qualified name.</summary>
    public class Dependency
    {
        public Dependency(QualifiedName targetName)
        {
            TargetName = targetName;
        }

        /// <summary>The qualified name of the item depended on.</summary>
        public QualifiedName TargetName { get; }

        /// <summary>The same name: what the dependency targets.</summary>
        public QualifiedName Target => TargetName;

        /// <summary>The envoy of the item found for the name; null while none is found.</summary>
        public Envoy SelectedTargetEnvoy { get; set; }
    }

    /// <summary>A dependency on an image of the project.</summary>
    public class ImageDependency : Dependency
    {
        public ImageDependency(QualifiedName targetName)
            : base(targetName)
        {
        }
    }

    /// <summary>The dependencies of the elements, each with the element that owns it.</summary>
    public sealed class DependencyCollection
    {
        private readonly List<KeyValuePair<Element, Dependency>> _items = new List<KeyValuePair<Element, Dependency>>();

        public void Add(Element owner, Dependency dependency) => _items.Add(new KeyValuePair<Element, Dependency>(owner, dependency));

        public void Remove(Dependency dependency) => _items.RemoveAll(item => item.Value == dependency);

        /// <summary>The dependencies of type T that <paramref name="owner"/> owns, in the order they were added.</summary>
        public IEnumerable<T> OfType<T>(Element owner) where T : Dependency =>
            _items.Where(item => item.Key == owner).Select(item => item.Value).OfType<T>().ToList();
    }

    public static class ElementDependencyExtensions
    {
        private static readonly ConditionalWeakTable<Element, DependencyCollection> _dependencies = new ConditionalWeakTable<Element, DependencyCollection>();

        extension(Element element)
        {
            /// <summary>The dependencies of the element (and of its components, each with its owner).</summary>
            public DependencyCollection Dependencies => _dependencies.GetValue(element, _ => new DependencyCollection());
        }
    }
}

namespace NationalInstruments.SourceModel.Envoys
{
    /// <summary>Stands for one item of the project, by its qualified name, in the target scope it belongs to.</summary>
    public class Envoy
    {
        public Envoy(QualifiedName name, Envoy targetScopeEnvoy = null)
        {
            Name = name;
            TargetScopeEnvoy = targetScopeEnvoy;
        }

        /// <summary>The qualified name of the item, from the project root.</summary>
        public QualifiedName Name { get; }

        /// <summary>The envoy of the target (the scope) the item belongs to; null for a target itself.</summary>
        public Envoy TargetScopeEnvoy { get; }

        /// <summary>The qualified name of the item from the project root.</summary>
        public QualifiedName MakeAbsoluteQualifiedName() => Name;
    }

    /// <summary>The target an item belongs to.</summary>
    public sealed class TargetScope
    {
        public TargetScope(Envoy envoy)
        {
            Envoy = envoy;
        }

        public Envoy Envoy { get; }
    }

    public static class EnvoyExtensions
    {
        /// <summary>The target the item belongs to (the item itself when it is a target).</summary>
        public static TargetScope GetOwningTrueTargetScope(this Envoy envoy) => new TargetScope(envoy.TargetScopeEnvoy ?? envoy);

        /// <summary>The name the compiler gives the item's definition: its qualified name.</summary>
        public static CompilableDefinitionName GetCompilableDefinitionName(this Envoy envoy) => new CompilableDefinitionName(envoy.Name);
    }
}

namespace NationalInstruments.Compiler
{
    /// <summary>The name of a definition as the compiler knows it.</summary>
    public sealed class CompilableDefinitionName
    {
        public CompilableDefinitionName(QualifiedName name)
        {
            Name = name;
        }

        public QualifiedName Name { get; }

        /// <summary>The name as the runtime finds it: the parts after <paramref name="root"/> (all of them when the name is not under it), joined by '/'.</summary>
        public string ConvertToEncodedRuntimeName(QualifiedName root)
        {
            var parts = Name.Names;
            var rootParts = root?.Names ?? new List<string>();
            var underRoot = parts.Count >= rootParts.Count && parts.Take(rootParts.Count).SequenceEqual(rootParts);
            return string.Join("/", underRoot ? parts.Skip(rootParts.Count) : parts);
        }
    }
}
