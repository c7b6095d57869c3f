using System.Xml.Linq;
using NationalInstruments.Controls.Design.Properties;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
  /// <summary>
  /// Model for Listbox Specific Selector Info such as the property that corresponds to Selection Mode
  /// </summary>
  public class ListBoxSelectorInfoModel : SelectorInfoModel
  {
    /// <summary>
    /// Name of the panel SelectorInfo element.
    /// </summary>
    private const string ListBoxSelectorInfoName = "ListBoxSelectorInfo";

    /// <summary>
    /// Xml namespace of the ListBoxSelectorInfo element.
    /// </summary>
    private const string ControlsNamespace = "http://www.ni.com/Controls.LabVIEW.Design";

    /// <summary>
    /// Gets the <see cref="XName"/> that corresponds to the <see cref="ListBoxSelectorInfoModel"/>.
    /// </summary>
    public override XName XmlElementName
    {
      // The name and namespace must match the XmlParserFactoryMethod attribute on Create, so a
      // saved element parses back into this type.
      get { return XName.Get(ListBoxSelectorInfoName, ControlsNamespace); }
    }

    /// <summary>
    /// Initializes a new instance of <see cref="ListBoxSelectorInfoModel"/>.
    /// </summary>
    /// <param name="info">Parsed information.</param>
    /// <returns>A <see cref="ListBoxSelectorInfoModel"/>.</returns>
    [XmlParserFactoryMethod(ListBoxSelectorInfoName, ControlsNamespace)]
    public static ListBoxSelectorInfoModel Create(IElementCreateInfo info)
    {
      var model = new ListBoxSelectorInfoModel();

      // Parsed state is applied only after construction, through Initialize, because the
      // constructor takes no arguments.
      model.Initialize(info);
      return model;
    }

    /// <summary>
    /// Hides the base constructor so that only the factory method can be called.
    /// </summary>
    protected ListBoxSelectorInfoModel()
    {
    }

    static ListBoxSelectorInfoModel()
    {
      // The static constructor runs once, before the first instance or static member is used. That
      // makes sure ValueTypeSymbol carries Int32 metadata for this type before Create builds any
      // model.
      ValueTypeSymbol.OverrideMetadata<ListBoxSelectorInfoModel>(new SerializablePropertySymbolMetadata(NITypes.Int32));
    }
  }
}
