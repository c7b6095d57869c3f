/*
 * Supplies the diagram event fields for a tree item folding event; the base factory calls
 * GetEventFields with the control's binding behavior, and the fields are built from it on each
 * call.
 */
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.CommonModel;
using System.Collections.Generic;
using NationalInstruments.CommonModel;
using Resources = NationalInstruments.Controls.Design.Resources;

namespace NationalInstruments.Controls.CommonModel
{
    public class TreeItemFoldingChangedEventDataFactory : ControlEventDataFactory
    {
        public const string LocationFieldName = "Location";
        public const string DataFieldName = "Data";

        public TreeItemFoldingChangedEventDataFactory(string eventName, IControlReferenceTypeProvider controlReferenceTypeProvider) : base(eventName, controlReferenceTypeProvider)
        {
        }

        protected override IEnumerable<ControlDiagramEventField> GetEventFields(PropertyBindingBehavior bindingBehavior)
        {
            yield return new ControlDiagramEventField(LocationFieldName, Resources.LocalizedStrings.TreeItemEventLocationField, NITypes.String);
            // Data is typed as one element of the bound type, so a tree bound to an array of
            // clusters reports a single cluster here.
            yield return new ControlDiagramEventField(DataFieldName, Resources.LocalizedStrings.TreeItemEventDataField, bindingBehavior.DataType.GetElementType());
        }
    }
}
