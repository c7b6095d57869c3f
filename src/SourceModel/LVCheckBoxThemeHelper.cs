/*
 * Defines the attached boolean DisplayAsErrorStatus in the LabVIEW design namespace, which
 * switches a check box to an error-status look, plus helpers that read the flag and apply that
 * look. LVCheckBoxModel's XAML helper reads the flag through GetDisplayAsErrorStatus.
 * GenerateXamlForErrorStatusDisplay writes the look into generated XAML, while
 * UpdateVisualForErrorStatusDisplay sets it on a live element. Both use the same nine-grid
 * resource path and both clear the indeterminate and content placeholder images.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Element to allow CheckBoxModel to expose attached proeprties.
    /// </summary>
    [ExposeAttachedProperties(typeof(LVCheckBoxThemeHelper), "http://www.ni.com/Controls.LabVIEW.Design")]
    public class LVCheckBoxThemeHelper : Element
    {
        private const string DisplayAsErrorStatusName = "DisplayAsErrorStatus";

#pragma warning disable SA1306 // Field names must begin with lower-case letter
        /// <summary>
        /// One path serves both the runtime design load and the XAML markup extension, so live
        /// visuals and generated XAML show the same images.
        /// </summary>
        private static readonly string PathToErrorStatusDisplayImages = "/NationalInstruments.Controls.MocControls;component/Resources/errorClusterStatus_IDE_9Grid.xml";

        /// <summary>
        /// Boolean attached property with a default of false, persisted with the boolean serializer
        /// under the LabVIEW design namespace.
        /// </summary>
        private static readonly PropertySymbol DisplayAsErrorStatusSymbol = ExposeEnlistedAttachedProperty(XName.Get(DisplayAsErrorStatusName, "http://www.ni.com/Controls.LabVIEW.Design"), PropertySerializers.BooleanSerializer, false, typeof(bool));
#pragma warning restore SA1306 // Field names must begin with lower-case letter

        private static ControlDesign GetErrorStatusDisplayDesign()
        {
            return ControlDesign.LoadFrom(NineGridParsing.ParseUri(PathToErrorStatusDisplayImages));
        }

        internal static bool GetDisplayAsErrorStatus(object item)
        {
            // A null item or a null property value yields false; any other value is cast to bool.
            object attachableProperty = item?.GetPropertyValue(DisplayAsErrorStatusSymbol);
            return attachableProperty != null && (bool)attachableProperty;
        }

        internal static void UpdateVisualForErrorStatusDisplay(FrameworkElement errorClusterStatusDisplay)
        {
            // The design is parsed and loaded again from the resource on every call.
            CommonRenderProperties.SetControlDesign(errorClusterStatusDisplay, GetErrorStatusDisplayDesign());

            // Ensure grid9 images from indeterminate status and placeholder image are not used for error status display if it was previously in use
            BooleanRenderProperties.SetIndeterminateImage(errorClusterStatusDisplay, (RenderDataCollection)null);
            CommonRenderProperties.SetContentPlaceholderImage(errorClusterStatusDisplay, (RenderDataCollection)null);
        }

        internal static void GenerateXamlForErrorStatusDisplay(TypelessXamlElement xaml)
        {
            var designNameWithNamespace = new NameWithNamespace("ControlDesign", "clr-namespace:NationalInstruments.Controls;assembly=NationalInstruments.Core");
            // Each name is built as the owner class name, a dot, and the dependency property's
            // registered name, which is the attached-property form XAML expects.
            var booleanRenderProperties = $"{nameof(BooleanRenderProperties)}.{BooleanRenderProperties.IndeterminateImageProperty.Name}";
            var commonRenderProperties = $"{nameof(CommonRenderProperties)}.{CommonRenderProperties.ContentPlaceholderImageProperty.Name}";
            var commonRenderControlDesignPropertyName = $"{nameof(CommonRenderProperties)}.{CommonRenderProperties.ControlDesignProperty.Name}";
            var parameterName = "Value";
            // Produces a ControlDesign markup extension whose Value parameter is the resource
            // path, mirroring the design that GetErrorStatusDisplayDesign loads at runtime.
            var markupExtension = new MarkupExtension() { Name = designNameWithNamespace };
            markupExtension.Properties.Add(new NameWithNamespace(parameterName, string.Empty), PathToErrorStatusDisplayImages);

            xaml.AttributePropertyValues.Add(new NameWithNamespace(commonRenderControlDesignPropertyName, typeof(CommonRenderProperties).GetXmlnsFromType()), markupExtension);
            // The two {x:Null} values clear the indeterminate and placeholder images, matching the
            // nulls set in UpdateVisualForErrorStatusDisplay.
            xaml.AttributePropertyValues.Add(new NameWithNamespace(booleanRenderProperties, typeof(BooleanRenderProperties).GetXmlnsFromType()), "{x:Null}");
            xaml.AttributePropertyValues.Add(new NameWithNamespace(commonRenderProperties, typeof(CommonRenderProperties).GetXmlnsFromType()), "{x:Null}");
        }
    }
}
