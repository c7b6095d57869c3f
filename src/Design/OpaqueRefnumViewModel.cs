using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NationalInstruments.DataTypes;
using NationalInstruments.Controls;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// OpaqueRefnumModel ViewModel
    /// </summary>
    public class OpaqueRefnumViewModel : PanelControlViewModel
    {       
        /// <summary>
        /// Initializes a new instance of the <see cref="OpaqueRefnumViewModel"/> class. 
        /// </summary>
        /// <param name="model">the underlying model</param>
        public OpaqueRefnumViewModel(Element model)
            : base(model)
        {

        }

        /// <summary>
        /// OpaqueRefnum are not resizable. 
        /// </summary>
        public override bool Resizable
        {
            // Refnum displays keep a fixed size, so the editor offers no way to resize them.
            get { return false; }
        }

        /// <summary>
        /// Override because we need no skins.
        /// </summary>
        public override IEnumerable<Type> SkinTypes
        {
            // With no skin types, the view takes its appearance from ForegroundUri.
            get
            {
                return Enumerable.Empty<Type>();
            }
        }

        /// <summary>
        /// Gets the foreground URI when there is no Skin.
        /// </summary>
        protected override ResourceUri ForegroundUri
        {
            get
            {
                // Provide the URI of a Default, untyped OpaqueRefnum palette
                if (ViewElement is OpaqueRefnumModel)
                {
                    NIType refnumType = (ViewElement as OpaqueRefnumModel).RefnumType;

                    // Get the TypeAssetProvider and the palette URI for this Refnum type.
                    var paletteProvider = Host.GetSharedExportedValue<StockDiagramUIResources>().GetTypeAssets(this, refnumType) as OpaqueRefnumTypeAssetProvider;
                    // The "as" cast gives null when the registered provider is some other kind, so
                    // a missing provider, a provider of another kind and a provider without a
                    // palette path all lead to the default palette.
                    if (paletteProvider != null && paletteProvider.PalettePath != null)
                    {
                        // The provider knows where to find the palette.
                        return new ResourceUri(paletteProvider.PaletteAssembly, string.Format(
                                   CultureInfo.InvariantCulture, paletteProvider.PalettePath));
                    }
                    // There was no palette provider information found for this type,
                    // so use the default palette.
                    return new ResourceUri(typeof(OpaqueRefnumViewModel), "Resources/FrontPanel/OpaqueRefnumPalette_Default");
                }
                else
                {
                    // Only an OpaqueRefnumModel has a refnum type to choose a palette from, so any
                    // other element is rejected.
                    throw new InvalidOperationException("The ViewElement should be an OpaqueRefnumModel");
                }
            }
        }

        /// <summary>
        /// Create a OpaqueRefnum widget to the edit control
        /// </summary>
        /// <returns>A UI control representing the model. The UI control must be a WPF UIElement</returns>
        public override object CreateView()
        {
            return new OpaqueRefnum();
        }
        
        /// <summary>
        /// Sets the dp property.
        /// </summary>
        /// <param name="identifier">A dynamic property identifier.</param>
        /// <param name="value">The value.</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            switch (identifier.Name)
            {
                case "RefnumType":
                    OpaqueRefnum viewCtrl = (OpaqueRefnum)this.ProxiedElement;
                    NIType refnumType = (NIType)value;
                    // The icon is rebuilt from the new type at the zoom in effect now.
                    viewCtrl.RefnumIcon = Host.GetSharedExportedValue<StockDiagramUIResources>().GetDataTypeGlyph(this, refnumType, EditControl.WindowZoom);
                    break;
                default:
                    break;
            }
            // The base call still runs for RefnumType, so the property is also handled like any
            // other.
            base.SetProperty(identifier, value);
        }           
    }
}
