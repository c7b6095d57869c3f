using System.ComponentModel;
using System.Xml.Linq;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Collections;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Variant;
using NationalInstruments.VI.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
	/// <inheritdoc />
	public class RingSelectorInfoModel : SelectorInfoModel, IRingSelectorInfoModel
	{
		/// <summary>
		/// The same two constants feed both XmlElementName and the parser factory attribute, which
		/// keeps the written and the parsed element names equal.
		/// </summary>
		private const string RingSelectorInfoName = "RingSelectorInfo";
		private const string XmlNamespaceName = "http://www.ni.com/Controls.LabVIEW.Design";

		/// <summary>Instantiates an instance of the model. Use XmlParserFactoryMethod or IElementCreateInfo.TypeFactory to create a new model.</summary>
		protected RingSelectorInfoModel()
		{
		}

		/// <summary>The descriptive name of an element</summary>
		public override XName XmlElementName { get { return XName.Get(RingSelectorInfoName, XmlNamespaceName); } }

		/// <summary>Initializes a new instance of the <see cref="RingSelectorInfoModel"/> class</summary>
		/// <param name="info">Contains creation context into a document.</param>
		/// <returns>A new instance of the <see cref="RingSelectorInfoModel"/> class</returns>
		[XmlParserFactoryMethod(RingSelectorInfoName, XmlNamespaceName)]
		public static RingSelectorInfoModel Create(IElementCreateInfo info)
		{
			// The constructor is protected, so this factory is the way to build a model, and it
			// initializes the model before returning it.
			var model = new RingSelectorInfoModel();
			model.Initialize(info);
			return model;
		}

		/// <inheritdoc/> 
		public override object DefaultValue(PropertySymbol identifier)
		{
			switch (identifier.Name)
			{
				case "ValueType":
					return NITypes.Int32;
				// A boxed int 0, which matches the Int32 value type above. Properties not listed
				// here get the base default.
				case "Value":
					return 0;
				default:
					return base.DefaultValue(identifier);
			}
		}
	}
}
