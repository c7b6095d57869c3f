using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Media;
using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.Reflection;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model for a single digital signal plot
    /// </summary>
    public class DigitalSignalPlotModel : PlotBaseModel, IDigitalPlotModel, IXamlGeneratorProvider
    {
        /// <summary>
        /// One service is shared by all signal plots. Its keys come from MakeDictionaryKeyName, so
        /// nothing here is stored per instance.
        /// </summary>
        private static readonly ElementLocalizableContentService _localizableContentService = new ElementLocalizableContentService(MakeDictionaryKeyName);
        #region XML Descriptors

        /// <summary>
        /// The full class name for the plot, to be placed in the model file
        /// </summary>
        public const string PlotName = "DigitalSignalPlot";

        /// <summary>
        /// <see cref="Element.XmlElementName"/>
        /// </summary>
        public override XName XmlElementName
        {
            get { return XName.Get(PlotName, "http://www.ni.com/Controls.LabVIEW.Design"); }
        }

        /// <summary>
        /// <see cref="Element.CreateModel"/>
        /// </summary>
        [XmlParserFactoryMethod(PlotName, "http://www.ni.com/Controls.LabVIEW.Design")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "loaded via reflection")]
        public static DigitalSignalPlotModel Create(IElementCreateInfo info)
        {
            var plot = new DigitalSignalPlotModel();
            plot.Initialize(info);
            return plot;
        }
        #endregion

        private DigitalPlotModel Parent
        {
            // This throws InvalidCastException when the owner is not a DigitalPlotModel, and
            // returns null when there is no owner.
            get { return (DigitalPlotModel)Owner; }
        }

        #region IDigitalPlotModel Members

        DigitalPlotModel IDigitalPlotModel.Plot
        {
            get { return Parent; }
        }

        DigitalPlotRendererModel IDigitalPlotModel.Renderer
        {
            // Every signal uses the parent's single SignalRenderer. This throws when the plot has
            // no owner.
            get { return Parent.SignalRenderer; }
        }

        SMBrush IDigitalPlotModel.DefaultStroke
        {
            get
            {
                // An opaque LimeGreen, the same colour a non-group DigitalPlotRendererModel gets
                // by default.
                return new SMSolidColorBrush(255, Colors.LimeGreen.R, Colors.LimeGreen.G, Colors.LimeGreen.B);
            }
        }

        bool IDigitalPlotModel.HasRenderersSet()
        {
            // Returns false instead of throwing when the plot is not attached to a parent.
            return (Parent != null && Parent.HasRenderersSet());
        }
        #endregion

        #region Localization

        /// <summary>
        /// Provides the localizable content service for this plot.
        /// </summary>
        public override QueryResult<T> QueryService<T>()
        {
            if (typeof(T) == typeof(ILocalizableContentService))
            {
                return new QueryResult<T>(_localizableContentService as T);
            }

            return base.QueryService<T>();
        }

        private static string MakeDictionaryKeyName(Element element)
        {
            var signal = (DigitalSignalPlotModel)element;

            // Return the model's index into the collection that contains it, because
            // indexes can't conflict unlike nameless IDs for newly created plots
            return ((DigitalPlotModel)element.Owner).Signals.IndexOf(signal).ToString(CultureInfo.InvariantCulture);
        }
        #endregion

        #region Xaml Gen
        private sealed class DigitalSignalPlotXamlHelper : PlotBaseXamlHelper
        {
            public override Type ControlType
            {
                get { return typeof(DigitalSignalPlot); }
            }
        }

        /// <summary>
        /// Gets the XAML generation helper for this element.
        /// </summary>
        public override XamlGenerationHelper XamlGenerationHelper
        {
            get { return new DigitalSignalPlotXamlHelper(); }
        }
        #endregion

        #region IPanelControlModel Members
        /// <summary>
        /// Property for control proxy
        /// </summary>
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.DigitalSignalPlot";
        #endregion
    }
}
