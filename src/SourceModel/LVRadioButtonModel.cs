using System.Xml.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model behind a radio button: a boolean with a content (its caption), a group name that ties
    /// it to the other radio buttons of its group, and an optional third (indeterminate) state.
    /// </summary>
    public class LVRadioButtonModel : BooleanControlModel
    {
        private const string LVRadioButtonName = "LVRadioButton";

        /// <summary>Name of the <see cref="GroupName"/> property.</summary>
        public const string GroupNameName = "GroupName";

        /// <summary>Name of the <see cref="IsThreeState"/> property.</summary>
        public const string IsThreeStateName = "IsThreeState";

        /// <summary>Symbol for the <see cref="GroupName"/> property; no group by default.</summary>
        public static readonly PropertySymbol GroupNameSymbol = ExposePropertySymbol<LVRadioButtonModel>(GroupNameName, string.Empty);

        /// <summary>Symbol for the <see cref="IsThreeState"/> property; two states by default.</summary>
        public static readonly PropertySymbol IsThreeStateSymbol = ExposePropertySymbol<LVRadioButtonModel>(IsThreeStateName, false);

        /// <summary>Use <see cref="Create"/> to make a model.</summary>
        protected LVRadioButtonModel()
        {
        }

        /// <inheritdoc/>
        public override XName XmlElementName => XName.Get(LVRadioButtonName, SourceModelConstants.ControlsNamespace);

        /// <summary>The group the radio button belongs to; checking it unchecks the others of the group.</summary>
        public string GroupName
        {
            get { return ImmediateValueOrDefault<string>(GroupNameSymbol); }
            set { SetOrReplaceImmediateValue(GroupNameSymbol, value); }
        }

        /// <summary>Whether the radio button has a third, indeterminate state.</summary>
        public bool IsThreeState
        {
            get { return ImmediateValueOrDefault<bool>(IsThreeStateSymbol); }
            set { SetOrReplaceImmediateValue(IsThreeStateSymbol, value); }
        }

        /// <summary>Creates a radio button; loading a saved one comes through here.</summary>
        [XmlParserFactoryMethod(LVRadioButtonName, SourceModelConstants.ControlsNamespace)]
        public static LVRadioButtonModel Create(IElementCreateInfo info)
        {
            var model = new LVRadioButtonModel();
            model.Initialize(info);
            return model;
        }
    }
}
