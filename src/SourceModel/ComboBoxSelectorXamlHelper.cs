/*
 * Generates the XAML for a combo box selector, which maps to the runtime ComboBoxSelector control.
 * After the base data is written, it adds proxy type descriptors on the element for two attached
 * properties. ItemsAndValues gets its type from ComboBoxSelectorProxyTypeResolver by id, and Items
 * gets a fixed one-dimensional string array type.
 */
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.DataTypes;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using System;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// A XAML helper for ComboBoxSelector models
    /// </summary>
    public class ComboBoxSelectorXamlHelper : LVSelectorModel.LVSelectorXamlHelper
    {
        /// <inheritdoc/>
        public override Type ControlType => typeof(ComboBoxSelector);

        /// <inheritdoc/>
        public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
        {
            // The inherited selector data is written first, and the two proxy descriptors are
            // added to the same element after it.
            base.GenerateAdditionalData(model, uiElement, context);

            // Proxy for the combobox ItemsAndValues property and ItemsProperty.
            ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors<ComboBoxSelectorProxyTypeResolver>(
                uiElement,
                context,
                "ComboBoxSelectorProxy_ItemsAndValues",
                typeof(RuntimeAttachedProperties),
                "ItemsAndValues",
                "ItemsAndValuesProxyTypeDescriptor");

            // Items passes its type directly instead of a resolver id; it is the same string array
            // type the resolver returns for the items id.
            ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(
                uiElement,
                context,
                NITypes.StringArray1D,
                typeof(RuntimeAttachedProperties),
                "Items",
                "ItemsProxyTypeDescriptor");
        }
    }
}
