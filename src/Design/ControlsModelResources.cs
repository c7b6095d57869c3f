/*
 * Exposes, through a MEF export of IAssemblyResources, one shared ResourceManager for the context
 * help strings of the NationalInstruments.Controls.Design assembly, with an empty resource prefix.
 */
using System.ComponentModel.Composition;
using System.Resources;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;

namespace NationalInstruments.Controls.Design
{
    [Export(typeof(IAssemblyResources))]
    [ExportMetadata(@"AssemblyName", @"NationalInstruments.Controls.Design")]
    [ExportMetadata(@"ProvidedResourcesPrefix", @"")]
    public class ControlsModelResources : IAssemblyResources
    {
        /// <summary>
        /// Created once per type and returned to every caller of GetResources.
        /// </summary>
        private static ResourceManager _contextHelpResourceManager = new ResourceManager(@"NationalInstruments.Controls.Design.Resources.ContextHelpStrings", typeof(ContextHelpStrings).Assembly);

        public ResourceManager GetResources()
        {
            return _contextHelpResourceManager;
        }
    }
}
