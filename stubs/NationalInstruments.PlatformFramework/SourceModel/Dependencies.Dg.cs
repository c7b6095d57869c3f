// Stands in for the host: an element's dependencies as the element offers them (an image it shows,
// by qualified name), an image dependency and the envoy it may have found for its target, and the
// name the runtime finds a target by. Plain: the dependencies are the ones added for the element
// (kept by NationalInstruments.Linking.Dependencies), and a target's runtime name is its name
// relative to its target scope.
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Compiler;
using NationalInstruments.Core;
using NationalInstruments.SourceModel.Envoys;

namespace NationalInstruments.SourceModel
{
    /// <summary>A dependency on an image of the project.</summary>
    public class ImageDependency : NationalInstruments.Linking.Dependency
    {
        public ImageDependency(Element owner)
            : base(owner)
        {
        }

        /// <summary>The qualified name of the image: the target.</summary>
        public QualifiedName TargetName => Target;

        /// <summary>The envoy of the image found for the name; null while none is found.</summary>
        public Envoy SelectedTargetEnvoy { get; set; }
    }

    /// <summary>The dependencies an element offers.</summary>
    public sealed class ElementDependencies
    {
        /// <summary>The dependencies of type T that <paramref name="owner"/> has, in the order they were added.</summary>
        public IEnumerable<T> OfType<T>(Element owner) where T : NationalInstruments.Linking.Dependency =>
            NationalInstruments.Linking.Dependencies.OfType<T>(owner);
    }

    public static class ElementDependencyExtensions
    {
        private static readonly ElementDependencies _dependencies = new ElementDependencies();

        extension(Element element)
        {
            /// <summary>The dependencies of the elements.</summary>
            public ElementDependencies Dependencies => _dependencies;
        }
    }
}

namespace NationalInstruments.SourceModel.Envoys
{
    public partial class Envoy
    {
        /// <summary>The qualified name of the item, from the project root.</summary>
        public QualifiedName Name { get; set; }

        /// <summary>The envoy of the target (the scope) the item belongs to; null for a target itself.</summary>
        public Envoy TargetScopeEnvoy { get; set; }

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
            var parts = Name?.Names ?? new List<string>();
            var rootParts = root?.Names ?? new List<string>();
            var underRoot = parts.Count >= rootParts.Count && parts.Take(rootParts.Count).SequenceEqual(rootParts);
            return string.Join("/", underRoot ? parts.Skip(rootParts.Count) : parts);
        }
    }
}
