// Stands in for the host: the type assets of data types (their glyph, colour, name and the
// documentation of their fields), the editor's registry of them, the colours of the platform, and
// the resource and localization helpers they use. Plain: values are stored and looked up.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Core
{
    /// <summary>A colour of the platform (ARGB).</summary>
    public struct PlatformColor : IEquatable<PlatformColor>
    {
        public PlatformColor(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        public byte A { get; }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public static PlatformColor FromArgb(byte a, byte r, byte g, byte b) => new PlatformColor(a, r, g, b);

        public bool Equals(PlatformColor other) => A == other.A && R == other.R && G == other.G && B == other.B;

        public override bool Equals(object obj) => obj is PlatformColor other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(A, R, G, B);
    }

    /// <summary>A nine-grid image: its description is loaded from a resource.</summary>
    public class NineGridData
    {
        /// <summary>Where the image was loaded from; null before loading.</summary>
        public Uri Source { get; private set; }

        public void LoadImage(Uri source)
        {
            Source = source;
        }
    }
}

namespace NationalInstruments.Controls
{
    public static partial class NineGridParsing
    {
        /// <summary>The image described at <paramref name="source"/>: a nine-grid loaded from it.</summary>
        public static NationalInstruments.Core.NineGridData LoadToImage(Uri source)
        {
            var image = new NationalInstruments.Core.NineGridData();
            image.LoadImage(source);
            return image;
        }
    }
}

namespace NationalInstruments
{
    public static partial class ResourceHelpers
    {
        /// <summary>The (relative) pack URI of the resource at <paramref name="path"/> in <paramref name="assemblyType"/>'s assembly; null for no type or path.</summary>
        public static Uri MakeResourceUri(Type assemblyType, string path)
        {
            if (assemblyType == null || string.IsNullOrEmpty(path))
            {
                return null;
            }
            return new Uri("/" + assemblyType.Assembly.GetName().Name + ";component/" + path.TrimStart('/'), UriKind.Relative);
        }
    }

    /// <summary>Finds localized strings among an assembly's resources.</summary>
    public static class LocalizationHelpers
    {
        /// <summary>The name of the assembly's LocalizedStrings resources ("{assembly}.Resources.LocalizedStrings"); null when the assembly has none.</summary>
        public static string GetValidatedLocalizedStringsResourcesName(Assembly assembly)
        {
            if (assembly == null)
            {
                return null;
            }
            return assembly.GetManifestResourceNames()
                .Where(name => name.EndsWith(".LocalizedStrings.resources", StringComparison.Ordinal))
                .Select(name => name.Substring(0, name.Length - ".resources".Length))
                .FirstOrDefault();
        }

        /// <summary>The assembly of that name, loaded; null when it can't be loaded.</summary>
        public static Assembly LoadAssemblyByName(string assemblyName)
        {
            try
            {
                return string.IsNullOrEmpty(assemblyName) ? null : Assembly.Load(assemblyName);
            }
            catch (System.IO.IOException)
            {
                return null;
            }
        }

        /// <summary>The string of <paramref name="key"/> in the named resources; null when there is none.</summary>
        public static string GetLocalizedString(Assembly assembly, string key, string resourcesName)
        {
            if (assembly == null || string.IsNullOrEmpty(resourcesName) || string.IsNullOrEmpty(key))
            {
                return null;
            }
            return new System.Resources.ResourceManager(resourcesName, assembly).GetString(key, System.Globalization.CultureInfo.CurrentUICulture);
        }
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>How the names of a data type's fields are written.</summary>
    public enum FieldNameFormat
    {
        Name,
        DisplayName,
        FullPath
    }

    /// <summary>The documentation of a field of a data type: its own, the names along its path, and whether it was inherited.</summary>
    public class FieldDocumentation
    {
        public FieldDocumentation(IDocumentation documentation, IEnumerable<string> fieldNames, bool isInherited)
        {
            Documentation = documentation;
            FieldNames = fieldNames?.ToList() ?? new List<string>();
            IsInherited = isInherited;
        }

        public IDocumentation Documentation { get; }

        public IReadOnlyList<string> FieldNames { get; }

        public bool IsInherited { get; }
    }

    /// <summary>What the editor shows of a data type: its name, glyph and the documentation of its fields.</summary>
    public interface ITypeAssetProvider
    {
        string Name { get; }

        NineGridData GetDiagramGlyph(int dimensionality, double zoomLevel);

        FieldDocumentation GetFieldDocumentation(IEnumerable<string> fieldPath, FieldNameFormat fieldNameFormat);
    }

    /// <summary>
    /// The assets of a data type the editor shows: its glyph (a nine-grid from the resources of
    /// <see cref="ResourceKey"/>'s assembly), its colour, its name, its help and the documentation of its fields.
    /// </summary>
    public class TypeAssetProvider : ITypeAssetProvider
    {
        public TypeAssetProvider(Type resourceKey, string baseResourceName, PlatformColor baseColor, string name)
            : this(resourceKey, null, baseResourceName, baseColor, name)
        {
        }

        public TypeAssetProvider(Type resourceKey, string helpId, string baseResourceName, PlatformColor baseColor, string name)
        {
            ResourceKey = resourceKey;
            HelpId = helpId;
            BaseResourceName = baseResourceName;
            BaseColor = baseColor;
            Name = name;
        }

        public Type ResourceKey { get; }

        public string HelpId { get; }

        public string BaseResourceName { get; }

        public PlatformColor BaseColor { get; }

        public string Name { get; }

        /// <summary>The glyph of the type: the base resource (its name followed by the dimensionality for arrays).</summary>
        public virtual NineGridData GetDiagramGlyph(int dimensionality, double zoomLevel)
        {
            var glyph = new NineGridData();
            var resource = dimensionality > 0 ? BaseResourceName + "_" + dimensionality + "D" : BaseResourceName;
            glyph.LoadImage(NationalInstruments.ResourceHelpers.MakeResourceUri(ResourceKey, resource + ".xml"));
            return glyph;
        }

        /// <summary>The documentation of the field at the end of <paramref name="fieldPath"/>: its name.</summary>
        public virtual FieldDocumentation GetFieldDocumentation(IEnumerable<string> fieldPath, FieldNameFormat fieldNameFormat)
        {
            var names = fieldPath?.ToList() ?? new List<string>();
            return new FieldDocumentation(new Documentation { Name = names.LastOrDefault() }, names, false);
        }
    }

    /// <summary>The owner of the platform's own resources (its icons), named where a resource is looked up.</summary>
    public sealed class PlatformFrameworkResourceKey
    {
    }

    /// <summary>The stock type assets: the colours of the type families.</summary>
    public static partial class StockTypeAssets
    {
        public static readonly PlatformColor ReferenceAndPathTypeColor = PlatformColor.FromArgb(0xFF, 0x00, 0x80, 0x80);
    }

    /// <summary>The editor's registry of type assets: the provider registered for each data type, and the glyphs they give.</summary>
    public class StockDiagramUIResources
    {
        private readonly Dictionary<NIType, TypeAssetProvider> _providers = new Dictionary<NIType, TypeAssetProvider>();

        /// <summary>Registers the assets of <paramref name="type"/>.</summary>
        public void RegisterTypeAssets(NIType type, TypeAssetProvider provider) => _providers[type] = provider;

        /// <summary>The assets registered for <paramref name="type"/> (the element type's for arrays); null when none is.</summary>
        public TypeAssetProvider GetTypeAssets(object viewModel, NIType type)
        {
            if (type == null)
            {
                return null;
            }
            if (_providers.TryGetValue(type, out var provider))
            {
                return provider;
            }
            return type.IsArray() ? GetTypeAssets(viewModel, type.GetElementType()) : null;
        }

        /// <summary>The glyph of <paramref name="type"/> at <paramref name="zoomLevel"/>; null when no assets are registered for it.</summary>
        public NineGridData GetDataTypeGlyph(object viewModel, NIType type, double zoomLevel) =>
            GetTypeAssets(viewModel, type)?.GetDiagramGlyph(type.IsArray() ? type.Rank : 0, zoomLevel);
    }
}

namespace NationalInstruments.DataTypes
{
    public static class NITypeClassPropertyExtensions
    {
        /// <summary>The properties of a class type (its fields); none for other types.</summary>
        public static IEnumerable<NIType> GetProperties(this NIType type) =>
            type?.Fields ?? (IEnumerable<NIType>)Enumerable.Empty<NIType>();

        /// <summary>The .NET property a class property stands for; the stand-in's types carry none, so null.</summary>
        public static string GetDotNetClassPropertyAttribute(this NIType type) => null;
    }
}
