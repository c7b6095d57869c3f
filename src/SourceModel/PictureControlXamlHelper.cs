/*
 * Guides XAML generation for the picture control. The generated control type is PictureControl and
 * it reports no skins. The five picture-specific properties are written as attributes under their
 * own names, and every other property takes the base helper's naming.
 */
using System;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Definition of the PictureControl xaml helper
    /// </summary>
    public class PictureControlXamlHelper : PanelControlXamlGenerationHelper
    {
        /// <inheritdoc />
        public override System.Type ControlType
        {
            get { return typeof(PictureControl); }
        }

        /// <inheritdoc />
        public override bool HasSkins
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override NameWithNamespace AttributeName(UIModel model, DynamicProperties.PropertySymbol propertyName)
        {
            switch (propertyName.Name)
            {
                case PictureControlModel.DataPropertyName:
                case PictureControlModel.HorizontalScrollBarVisibilityName:
                case PictureControlModel.VerticalScrollBarVisibilityName:
                case PictureControlModel.ZoomFactorName:
                case PictureControlModel.EraseFirstName:
                    // Each listed case returns the symbol's own name with an empty namespace
                    // string, so the ZoomFactor symbol yields the attribute name ZoomFactor.
                    return new NameWithNamespace(propertyName.Name, string.Empty);
            }

            return base.AttributeName(model, propertyName);
        }
    }
}
