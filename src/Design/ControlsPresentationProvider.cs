/*
 * Loads presentation resources from Design/PresentationMap.xaml for the panel document edit
 * control. Once they are loaded, it adds opaque refnum type asset providers for queue, FPGA and
 * USRP references. Each entry pairs a type key with an icon, a display name and a palette resource
 * path.
 */
using System;
using System.Windows;
using NationalInstruments.Shell;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Controls;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The presentation provider for the opaque refnums.
    /// </summary>
    [ExportProvidePresentationResources("NationalInstruments.PanelCommon.Design.PanelDocumentEditControl")]
    internal sealed class ControlsPresentationProvider : PresentationResourceProvider
    {
        public ControlsPresentationProvider() : base("Design/PresentationMap.xaml", ResourceId)
        {
        }

        protected override void OnResourcesLoaded(ResourceDictionary dictionary)
        {
            base.OnResourcesLoaded(dictionary);
            // The base call runs first so the map's own resources are in place.
            // ResourceDictionary.Add throws on a duplicate key, so these keys must not also appear
            // in the XAML map.
            dictionary.Add("TypeAsset:Queue", new OpaqueRefnumTypeAssetProvider(GetType(), "Resources/FrontPanel/OpaqueRefnumIcon_Queue_40x40.xml", "Queue Reference", "Resources/FrontPanel/OpaqueRefnumPalette_Queue"));
            dictionary.Add("TypeAsset:IONameInterface:IFPGAReferenceDataType", new OpaqueRefnumTypeAssetProvider(GetType(), "Resources/FrontPanel/OpaqueRefnumIcon_FPGA_40x40.xml", "FPGA Reference", "Resources/FrontPanel/OpaqueRefnumPalette_FPGA"));
            dictionary.Add("TypeAsset:Reference:niUSRP", new OpaqueRefnumTypeAssetProvider(GetType(), "Resources/FrontPanel/OpaqueRefnumIcon_USRP_40x40.xml", "USRP Session", "Resources/FrontPanel/OpaqueRefnumPalette_USRP"));
        }

        /// <summary>
        /// The resource id.  This controls the presentation aspects of this application.
        /// </summary>
        private static readonly Guid ResourceId = new Guid("{3425ECC1-E788-4317-9D7B-D9E8A2C7AB3F}");
    }
}
