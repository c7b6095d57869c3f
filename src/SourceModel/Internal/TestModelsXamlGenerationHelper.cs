/*
 * Adds an AutomationProperties.Name attribute in the presentation namespace to generated XAML for
 * test models, naming the element after the nearest default property data item, or after its
 * identifier.
 */
using NationalInstruments.DynamicProperties;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.SourceModel.Internal
{
    /// <summary>
    /// This is a helper class to generate automation properties for test models.
    /// </summary>
    internal static class TestModelsXamlGenerationHelper
    {
        public static void GenerateAutomationProperties(UIModel model, TypelessXamlElement xaml)
        {
          // The model identifier is the default name and is kept when no data item is found.
          var name = model.Identifier.IdToString();
            if (DataItemHelpers.ShouldGetDataItem(model))
            {
               UIModel current = model;
               string parents = string.Empty;
               DataItem dataItem = current.ToBindable().GetDefaultPropertyDataItem();
               // Climbs through UIModel owners until one has a default property data item,
               // appending '_' plus each visited owner's bindable name.
               while (dataItem == null && current.HasOwner && current.Owner is UIModel)
               {
                  current = (UIModel)current.Owner;
                  parents += '_' + current.ToBindable().Name;

                  dataItem = current.ToBindable().GetDefaultPropertyDataItem();
               }
               if (dataItem != null)
               {
                  // Example: a model with no data item, owned by A with none, owned by B whose
                  // data item compiles to b, gets the name b_A_B.
                  name = dataItem.CompiledName + parents;
               }
            }
           xaml.AttributePropertyValues.Add(new NameWithNamespace("AutomationProperties.Name", XamlConstants.PresentationNamespace), name);
        }
    }
}
