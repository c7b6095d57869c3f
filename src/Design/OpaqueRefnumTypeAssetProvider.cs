/*
 * Supplies diagram assets for opaque reference types. A glyph is loaded from a resource in a given
 * assembly at a given path, falling back to the base stock reference resource when no URI results.
 * The class also exposes the assembly and resource name used for palette lookups.
 */
using System;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
	public class OpaqueRefnumTypeAssetProvider : TypeAssetProvider
	{
		readonly string _resourceNameOverride;

		readonly Type _assemblyOverride;

		readonly string _paletteResourceName;

		public OpaqueRefnumTypeAssetProvider(PlatformColor color, Type assemblyOverride, string resourcePathOverride, string name, string paletteResourceName)
			: base(typeof(StockDiagramUIResources), "Resources/Reference", color, name)
		{
			_resourceNameOverride = resourcePathOverride;
			_assemblyOverride = assemblyOverride;
			_paletteResourceName = paletteResourceName;
		}

		/// <summary>
		/// Both shorter constructors use the stock reference-and-path color; this one passes an
		/// empty palette name, which PalettePath reports as null.
		/// </summary>
		public OpaqueRefnumTypeAssetProvider(Type assembly, string resourcePathOverride, string name)
			: this(StockTypeAssets.ReferenceAndPathTypeColor, assembly, resourcePathOverride, name, String.Empty)
		{
		}

		public OpaqueRefnumTypeAssetProvider(Type assembly, string resourcePathOverride, string name, string paletteResourceName)
			: this(StockTypeAssets.ReferenceAndPathTypeColor, assembly, resourcePathOverride, name, paletteResourceName)
		{
		}

		public override NineGridData GetDiagramGlyph(int dimensionality, double zoomLevel)
		{
			// The pack URI is built on each read from the assembly override and resource path.
			var pUri = PackUri;
			if (pUri != null)
			{
				var ret = new NineGridData();
				ret.LoadImage(pUri);
				return ret;
			}
			return base.GetDiagramGlyph(dimensionality, zoomLevel);
		}

		public Type PaletteAssembly
		{
			get
			{
				if (_assemblyOverride == null)
				{
					// With no assembly override, the provider's own runtime type is returned.
					return GetType();
				}
				return _assemblyOverride;
			}
		}

		public string PalettePath
		{
			get
			{
				if (String.IsNullOrEmpty(_paletteResourceName))
				{
					// Null and empty palette names both come back as null.
					return null;
				}
				return _paletteResourceName;
			}
		}

		public Uri PackUri
		{
			get
			{
				return NationalInstruments.ResourceHelpers.MakeResourceUri(_assemblyOverride, _resourceNameOverride);
			}
		}
	}
}
