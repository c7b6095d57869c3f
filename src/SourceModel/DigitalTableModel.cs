/*
 * Defines the model for the digital table control. A static constructor sets size limits for this
 * type only. A factory registered for the "DigitalTable" XML element rebuilds the model from a
 * saved file. XAML generation goes through one shared helper, which names the DigitalTable control
 * and adds proxy type descriptors for the value property.
 */
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.Controls.PropertyCategories;
using NationalInstruments.DataTypes;
using System;
using System.Resources;
using System.Diagnostics.CodeAnalysis;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using System.Xml.Linq;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model for DigitalTable.
    /// </summary>
    public class DigitalTableModel : DigitalViewerModelBase
    {
        /// <summary>
        /// These overrides apply only to DigitalTableModel. Its width and height may range from 75
        /// to 4096, while other visual models keep their own limits.
        /// </summary>
        static DigitalTableModel()
        {
            VisualModel.MaxWidthSymbol.OverrideMetadata(
                new SerializablePropertySymbolMetadata(4096f),
                typeof(DigitalTableModel));

            VisualModel.MaxHeightSymbol.OverrideMetadata(
                new SerializablePropertySymbolMetadata(4096f),
                typeof(DigitalTableModel));

            VisualModel.MinWidthSymbol.OverrideMetadata(
                new SerializablePropertySymbolMetadata(75f),
                typeof(DigitalTableModel));

            VisualModel.MinHeightSymbol.OverrideMetadata(
                new SerializablePropertySymbolMetadata(75f),
                typeof(DigitalTableModel));
        }        

        #region XML Descriptors
        /// <summary>
        /// <see cref="Element.XmlElementName"/>
        /// </summary>
        public override XName XmlElementName
        {
            get { return XName.Get("DigitalTable", "http://www.ni.com/Controls.LabVIEW.Design"); }
        }

        /// <summary>
        /// <see cref="Element.CreateModel"/>
        /// </summary>
        [XmlParserFactoryMethod("DigitalTable", "http://www.ni.com/Controls.LabVIEW.Design")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static DigitalTableModel Create(IElementCreateInfo info)
        {
            // The parameterless constructor yields an empty model; Initialize(info) then loads the
            // persisted state before the parser gets the model back.
            DigitalTableModel model = new DigitalTableModel();
            model.Initialize(info);
            return model;
        }

        /// <summary>
        /// Creates the Property Type Moderator for the binding control.
        /// </summary>
        /// <returns>Binding Control Property Type Moderator.</returns>
        public override PropertyTypeModerator CreateModerator()
        {
            // A new moderator is built on each call, tied to this model; it rejects non-table data
            // types only for the DigitalData property.
            return new DigitalTablePropertyTypeModerator(this);
        }

        /// <summary>
        /// Gets the XAML generation helper for this element.
        /// </summary>
        /// <remarks>
        /// This method is virtual to allow <see cref="DigitalWaveformViewerModel"/>
        /// to have its own xaml generation helper.
        /// </remarks>
        public override XamlGenerationHelper XamlGenerationHelper
        {
            // Every DigitalTableModel shares this one helper, which keeps no per-model state
            // because each call receives the model as a parameter.
            get { return DigitalTableXamlHelper.Singleton; }
        }

        private static Type GetControlType()
        {
            return typeof(DigitalTable);
        }

        private sealed class DigitalTableXamlHelper : DigitalViewerModelBaseXamlHelper
        {
            public static DigitalTableXamlHelper Singleton = new DigitalTableXamlHelper();

            public override Type ControlType
            {
                get { return GetControlType(); }
            }

            /// <summary>
            /// The base output is generated first, and the proxy descriptors are appended to the
            /// same element afterwards.
            /// </summary>
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);

                // NITypes.DigitalTable is the same type DigitalViewerProxyTypeResolver returns for
                // "DigitalTableProxy_Value", so the generated value property and the resolved
                // diagram type agree.
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptorsOfValueProperty(uiElement, context, NITypes.DigitalTable);
            }
        }
        #endregion

        #region IPanelControlModel Members
        /// <summary>
        /// Property for control proxy
        /// </summary>
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.DigitalTable";
        #endregion
    }
}
