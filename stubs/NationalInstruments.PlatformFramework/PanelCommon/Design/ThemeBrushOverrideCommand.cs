// Stands in for the host's theme brush command: a color command that overrides the theme's brush
// of one property.
using NationalInstruments.DynamicProperties;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Shell;

namespace NationalInstruments.PanelCommon.Design
{
    public class ThemeBrushOverrideCommand : PropertySymbolCommand
    {
        public ThemeBrushOverrideCommand(PropertySymbol brushProperty)
            : base(brushProperty, UIModelPropertySymbolDataModel.GetCreator())
        {
        }
    }
}
