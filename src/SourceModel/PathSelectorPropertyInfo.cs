/*
 * Supplies binding metadata for path selector models: Path is the property bound by default, and
 * InteractionMode is excluded from binding. The export attribute ties this information to
 * PathSelectorModel.
 */
namespace NationalInstruments.Controls.SourceModel
{
  [NationalInstruments.PanelCommon.SourceModel.ExportModelPropertyInfo(typeof (PathSelectorModel))]
  public class PathSelectorPropertyInfo : NationalInstruments.PanelCommon.SourceModel.IModelPropertyInfo
  {
    private static readonly NationalInstruments.DynamicProperties.PropertySymbol[] _nonBindableProperties = new NationalInstruments.DynamicProperties.PropertySymbol[] { PathSelectorModel.InteractionModeSymbol };

    public NationalInstruments.DynamicProperties.PropertySymbol DefaultBindableProperty
    {
      get { return PathSelectorModel.PathSymbol; }
    }

    public System.Collections.Generic.IEnumerable<NationalInstruments.DynamicProperties.PropertySymbol> NonBindableProperties
    {
      get { return _nonBindableProperties; }
    }
  }
}
