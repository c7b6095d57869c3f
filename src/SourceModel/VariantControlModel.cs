using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model behind a variant control: it shows a value of any type (its data and, optionally, the
    /// type inside the variant) and is either a control or an indicator.
    /// </summary>
    public class VariantControlModel : PanelControlModel
    {
        private const string VariantControlName = "VariantControl";

        /// <summary>Symbol for the <see cref="VariantValue"/> property; no value by default.</summary>
        public static readonly PropertySymbol VariantValueSymbol = ExposePropertySymbol<VariantControlModel>("VariantValue", null);

        /// <summary>Symbol for the <see cref="IsIndicator"/> property; a control by default.</summary>
        public static readonly PropertySymbol IsIndicatorSymbol = ExposePropertySymbol<VariantControlModel>("IsIndicator", false);

        /// <summary>Symbol for the <see cref="ShowData"/> property; the data is shown by default.</summary>
        public static readonly PropertySymbol ShowDataSymbol = ExposePropertySymbol<VariantControlModel>("ShowData", true);

        /// <summary>Symbol for the <see cref="ShowInnerType"/> property; the inner type is hidden by default.</summary>
        public static readonly PropertySymbol ShowInnerTypeSymbol = ExposePropertySymbol<VariantControlModel>("ShowInnerType", false);

        /// <summary>Symbol for the <see cref="TextAlignment"/> property; left by default.</summary>
        public static readonly PropertySymbol TextAlignmentSymbol = ExposePropertySymbol<VariantControlModel>("TextAlignment", SMTextAlignment.Left);

        /// <summary>Use <see cref="Create"/> to make a model.</summary>
        protected VariantControlModel()
        {
        }

        /// <inheritdoc/>
        public override XName XmlElementName => XName.Get(VariantControlName, SourceModelConstants.ControlsNamespace);

        /// <summary>The value the control shows.</summary>
        public object VariantValue
        {
            get { return ImmediateValueOrDefault<object>(VariantValueSymbol); }
            set { SetOrReplaceImmediateValue(VariantValueSymbol, value); }
        }

        /// <summary>Whether the control is an indicator.</summary>
        public bool IsIndicator
        {
            get { return ImmediateValueOrDefault<bool>(IsIndicatorSymbol); }
            set { SetOrReplaceImmediateValue(IsIndicatorSymbol, value); }
        }

        /// <summary>Whether the data inside the variant is shown.</summary>
        public bool ShowData
        {
            get { return ImmediateValueOrDefault<bool>(ShowDataSymbol); }
            set { SetOrReplaceImmediateValue(ShowDataSymbol, value); }
        }

        /// <summary>Whether the type of the data inside the variant is shown.</summary>
        public bool ShowInnerType
        {
            get { return ImmediateValueOrDefault<bool>(ShowInnerTypeSymbol); }
            set { SetOrReplaceImmediateValue(ShowInnerTypeSymbol, value); }
        }

        /// <summary>How the text is aligned.</summary>
        public SMTextAlignment TextAlignment
        {
            get { return ImmediateValueOrDefault<SMTextAlignment>(TextAlignmentSymbol); }
            set { SetOrReplaceImmediateValue(TextAlignmentSymbol, value); }
        }

        /// <summary>Creates a variant control; loading a saved one comes through here.</summary>
        [XmlParserFactoryMethod(VariantControlName, SourceModelConstants.ControlsNamespace)]
        public static VariantControlModel Create(IElementCreateInfo info)
        {
            var model = new VariantControlModel();
            model.Initialize(info);
            return model;
        }
    }
}
