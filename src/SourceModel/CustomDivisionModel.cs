using System;
using System.Xml.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// A division that a numeric pointer's scale shows at a value of the user's choice, with its
    /// own label. It is a component of the numeric pointer and is saved inside it.
    /// </summary>
    public class CustomDivisionModel : UIModel
    {
        private const string CustomDivisionName = "CustomDivision";

        public const string ValueName = "Value";

        public const string LabelName = "Label";

        public static readonly PropertySymbol ValueSymbol =
            ExposePropertySymbol<CustomDivisionModel>(ValueName, 0d, NumericValueSerializer.StaticSerializer);

        public static readonly PropertySymbol LabelSymbol = ExposePropertySymbol<CustomDivisionModel>(LabelName, string.Empty);

        protected CustomDivisionModel()
        {
        }

        public override XName XmlElementName => XName.Get(CustomDivisionName, SourceModelConstants.ControlsNamespace);

        [XmlParserFactoryMethod(CustomDivisionName, SourceModelConstants.ControlsNamespace)]
        public static CustomDivisionModel Create(IElementCreateInfo info)
        {
            var model = new CustomDivisionModel();
            model.Initialize(info);
            return model;
        }

        /// <summary>
        /// Gets or sets the value the division marks, of the numeric pointer's value type.
        /// </summary>
        public object Value
        {
            get => ImmediateValueOrDefault<object>(ValueSymbol);
            set => SetOrReplaceImmediateValue(ValueSymbol, value);
        }

        /// <summary>
        /// Gets or sets the text shown at the division.
        /// </summary>
        public string Label
        {
            get => ImmediateValueOrDefault<string>(LabelSymbol);
            set => SetOrReplaceImmediateValue(LabelSymbol, value);
        }

        public override Type GetPropertyType(PropertySymbol identifier) =>
            identifier.Name == ValueName ? typeof(object) : base.GetPropertyType(identifier);

        public override XamlGenerationHelper XamlGenerationHelper => new CustomDivisionXamlHelper();

        private sealed class CustomDivisionXamlHelper : XamlGenerationHelper
        {
            public override Type ControlType => typeof(CustomDivision);
        }
    }
}
