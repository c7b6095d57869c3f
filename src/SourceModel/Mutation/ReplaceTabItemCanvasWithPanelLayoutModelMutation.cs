using System;
using System.Xml.Linq;
using NationalInstruments.SourceModel.Mutation;

namespace NationalInstruments.Controls.SourceModel.Mutation
{
    /// <summary>
    /// Mutation that renames TabItem's child UICanvasModel to LayoutPanelModel (LayoutPanel). This was used when we
    /// wanted to apply dynamic panel layouts to TabItem's. However, we found a simpler solution where we can apply
    /// the layouts to the canvas.
    /// </summary>
    internal sealed class ReplaceTabItemCanvasWithPanelLayoutModelMutation : ElementRenameMutation
    {
        public ReplaceTabItemCanvasWithPanelLayoutModelMutation(Version version, DateTime dateAdded, Version versionOfNewNamespace) : 
            base(XName.Get("Canvas", "http://www.ni.com/PlatformFramework"), 
                XName.Get("LayoutPanel", "http://www.ni.com/Controls.LabVIEW.Design"), 
                version, 
                dateAdded, 
                NationalInstruments.DynamicProperties.MutationAttributes.Flushable, 
                versionOfNewNamespace)
        {
            
        }

        /// <summary>
        /// Only a PlatformFramework Canvas whose direct parent is a TabItem in the Controls
        /// namespace is renamed. The base check runs first, so Parent is read only for elements the
        /// base accepts.
        /// </summary>
        protected override bool ShouldRename(XElement element, XName oldName)
        {
            return base.ShouldRename(element, oldName) &&
                   element.Parent.Name == XName.Get("TabItem", "http://www.ni.com/Controls.LabVIEW.Design");   
        }
    }
}
