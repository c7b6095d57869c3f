using System;
using NationalInstruments.Core;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Controls.PropertyCategories;
using NationalInstruments.DataTypes;
using System.Xml.Linq;
using System.Diagnostics.CodeAnalysis;
using NationalInstruments.SourceModel;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel.Persistence;
namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model for DigitalWaveformViewer.
    /// </summary>
    public class DigitalWaveformViewerModel : DigitalViewerModelBase, IProvidePropertyBindingBehavior
    {
        #region XML Descriptors
        /// <summary>
        /// <see cref="Element.XmlElementName"/>
        /// </summary>
        public override XName XmlElementName
        {
            // The saved element is named "DigitalWaveform", not after the class. The factory
            // attribute on Create must use the same name and namespace.
            get { return XName.Get("DigitalWaveform", "http://www.ni.com/Controls.LabVIEW.Design"); }
        }

        /// <summary>
        /// <see cref="Element.CreateModel"/>
        /// </summary>
        [XmlParserFactoryMethod("DigitalWaveform", "http://www.ni.com/Controls.LabVIEW.Design")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static DigitalWaveformViewerModel Create(IElementCreateInfo info)
        {
            DigitalWaveformViewerModel model = new DigitalWaveformViewerModel();
            model.Initialize(info);
            return model;
        }
        #endregion

        /// <summary>
        /// Only the minimum size is overridden here, 104 wide and 120 high. The maximum comes from
        /// the base metadata.
        /// </summary>
        static DigitalWaveformViewerModel()
        {
            VisualModel.MinWidthSymbol.OverrideMetadata(
                new SerializablePropertySymbolMetadata(104f),
                typeof(DigitalWaveformViewerModel));

            VisualModel.MinHeightSymbol.OverrideMetadata(
                new SerializablePropertySymbolMetadata(120f),
                typeof(DigitalWaveformViewerModel));
        }

        /// <summary>
        /// Creates the Property Type Moderator for the waveform viewer control.
        /// </summary>
        /// <returns>Binding Control Property Type Moderator.</returns>
        public override PropertyTypeModerator CreateModerator()
        {
            // The moderator restricts DigitalData bindings to digital waveforms.
            return new DigitalWaveformViewerPropertyTypeModerator(this);
        }

        /// <summary>
        /// Disable Fonts as this control have no text
        /// </summary>
        public override void SetFontSize(float fontSize)
        {
            // Do nothing
        }

        /// <summary>
        /// Disable Fonts as this control have no text
        /// </summary>
        public override void SetFontFamily(string fontFamily)
        {
            // Do nothing
        }

        /// <summary>
        /// Disable Fonts as this control have no text
        /// </summary>
        public override void SetFontStyle(SMFontStyles fontStyle, bool mergeUnderlineAndStrikeout)
        {
            // Do nothing
        }

        /// <summary>
        /// Gets the XAML generation helper for this element.
        /// </summary>
        public override XamlGenerationHelper XamlGenerationHelper
        {
            // One stateless helper instance is shared by every viewer model.
            get { return DigitalWaveformViewerXamlHelper.Singleton; }
        }

        
        private sealed class DigitalWaveformViewerXamlHelper : DigitalViewerModelBaseXamlHelper
        {
            public static DigitalWaveformViewerXamlHelper Singleton = new DigitalWaveformViewerXamlHelper();

            public override Type ControlType
            {
                get { return typeof(DigitalWaveformViewer); }
            }

            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                base.GenerateAdditionalData(model, uiElement, context);

                // The value property is described as NITypes.DigitalWaveform, matching the
                // moderator default and the resolver result for
                // "DigitalWaveformViewerProxy_Value".
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptorsOfValueProperty(uiElement, context, NITypes.DigitalWaveform);
            }
            
        }

        #region IPanelControlModel Members
        /// <summary>
        /// Property for control proxy
        /// </summary>
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.DigitalWaveformViewer";
        #endregion
    }
}
