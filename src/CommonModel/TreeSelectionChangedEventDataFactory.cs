/*
 * Supplies the diagram event fields for a tree selection change, shaping them by whether the tree
 * allows one or many selected items. The flag is fixed at construction, while the data type comes
 * from the binding behavior passed to each GetEventFields call.
 */
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.CommonModel;
using System.Collections.Generic;
using NationalInstruments.CommonModel;
using Resources = NationalInstruments.Controls.Design.Resources;

namespace NationalInstruments.Controls.CommonModel
{
    public class TreeSelectionChangedEventDataFactory : ControlEventDataFactory
    {
        /// <summary>
        /// Chooses scalar or array shapes for every field that GetEventFields yields.
        /// </summary>
        private readonly bool _singleSelect;
        public const string OldSelectionFieldName = "OldSelection";
        public const string NewSelectionFieldName = "NewSelection";
        public const string SelectedDataFieldName = "SelectedData";

        public TreeSelectionChangedEventDataFactory(string eventName, bool singleSelect, IControlReferenceTypeProvider controlReferenceTypeProvider) : base(eventName, controlReferenceTypeProvider)
        {
            _singleSelect = singleSelect;
        }

        protected override IEnumerable<ControlDiagramEventField> GetEventFields(PropertyBindingBehavior bindingBehavior)
        {
            // Old and new selection share one type: a single path string in single-select mode, a
            // 1D string array otherwise.
            var selectionPathType = _singleSelect ? NITypes.String : NITypes.StringArray1D;
            // Single-select gives one element of the bound data, while multi-select returns the
            // whole bound type unchanged.
            var selectedDataFieldType = _singleSelect ? bindingBehavior.DataType.GetElementType() : bindingBehavior.DataType;
            yield return new ControlDiagramEventField(OldSelectionFieldName, Resources.LocalizedStrings.TreeItemSelectionChangedEventOldSelectionField, selectionPathType);
            yield return new ControlDiagramEventField(NewSelectionFieldName, Resources.LocalizedStrings.TreeItemSelectionChangedEventNewSelectionField, selectionPathType);
            yield return new ControlDiagramEventField(SelectedDataFieldName, Resources.LocalizedStrings.TreeItemSelectionChangedEventSelectedDataField, selectedDataFieldType);
        }
    }
}
