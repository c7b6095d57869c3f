/*
 * Decides whether the hyperlink URL default-value command is available for a selection. It also
 * sets the command label to a binding caption or a plain URL caption, depending on the
 * directionality of the selected hyperlinks.
 */
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Shell;
using System.Collections.Generic;

namespace NationalInstruments.Controls.Design
{
    internal sealed class DefaultValueHyperlinkPropertySymbolCommand : PropertySymbolCommand
    {
        /// <summary>
        /// Targets the hyperlink's TargetUrlSymbol, using a data model creator that covers both
        /// current and default values.
        /// </summary>
        public DefaultValueHyperlinkPropertySymbolCommand()
            : base(HyperlinkControlModel.TargetUrlSymbol, HyperlinkPropertySymbolDataItemModel.GetCurrentAndDefaultCreator())
        {
        }

        public override bool CanExecute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
            var selectedHyperlinkModels = selection.GetSelectedModels<HyperlinkControlModel>();

            // True as soon as one selected hyperlink allows binding, and in that case the bind
            // caption is shown.
            bool allBindable = selectedHyperlinkModels.Any(m => DirectionalityHelper.GetDirection(m) == Directionality.BindingAllowed);
            parameter.LabelTitle = allBindable
                ? LocalizedStrings.StringControlCommands_BindHyperlinkUrlCommandName
                : LocalizedStrings.StringControlCommands_HyperlinkURLCommandName;

            // Enabled when at least one selected hyperlink has a default value provider, so an
            // empty selection gives false.
            return selectedHyperlinkModels.Any(m => m.GetDefaultValueProvider() != null);
        }
    }
}
