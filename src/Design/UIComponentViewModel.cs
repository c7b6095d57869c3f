using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Design;
using System.Linq;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Base class for all UIComponent control view models that have no visual component.
    /// </summary>
    public abstract class UIComponentViewModel : NonVisualUIViewModel, IProvideIconData
    {
        /// <summary>
        /// Filled lazily by IconDataSource on first access.
        /// </summary>
        private RenderDataCollection _iconDataSource;
        /// <summary>
        /// Sets/modifies the label font for a runtime instance of a control.
        /// </summary>
        public abstract void SetLabelFontToView();

        /// <summary>
        /// Sets/modifies the font for the content of a runtime instance of a control.
        /// </summary>
        public abstract void SetContentFontToView();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model">The model element.</param>
        protected UIComponentViewModel(Element model)
            : base(model)
        {
        }

        /// <summary>Notifies that a property has been modified on an element observed by this
        /// element model.</summary>
        /// <param name="modelElement">Element with property modified.</param>
        /// <param name="propertyName">Modified property name.</param>
        /// <param name="transactionItem">The transaction item associated with this notification.
        /// </param>
        /// <remarks>Subscribers will be sent a single notification when a modification
        /// is the result of a Transaction. The transactionItem parameter can be examined
        /// to determiine the context</remarks>
        public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
        {
            // Font changes are pushed to the view first, and the base still receives every
            // notification, including the font ones.
            if (propertyName == "ContentFont")
            {
                SetContentFontToView();
            }
            else if (propertyName == "LabelFont")
            {
                SetLabelFontToView();
            }
            base.ModelPropertyChanged(modelElement, propertyName, transactionItem);
        }

        /// <summary>
        /// Sets the font family, weight, style, and size of given value on the ValueFormatter.
        /// </summary>
        /// <param name="valueFormatter">Provides data marshalling functionality
        /// between .NET runtime and LabVIEW runtime.</param>
        /// <param name="font"> contains the FontFamily, FontWeight, FontStyle and the FontSize that has to be applied to the ValueFormatter.</param>
        protected static void SetFontToValueFormatter(ValueFormatter valueFormatter, SMFont font)
        {
            // A null formatter is skipped, but font is always read when a formatter is given.
            if (valueFormatter != null)
            {
                valueFormatter.FontFamily = font.AsWpfFontFamily;
                valueFormatter.FontSize = font.AsWpfFontSize;
                valueFormatter.FontStyle = font.AsWpfFontStyle;
                valueFormatter.FontWeight = font.AsWpfFontWeight;
            }
        }

        /// <summary>
        /// Gets the <see cref="DataTemplate"/> specified by the given format and parameters using the supplied font to replace.
        /// </summary>
        /// <param name="font">The font to replace in template.</param>
        /// <param name="labelDataTemplateFormat">Data template format string.</param>
        protected DataTemplate GetLabelTemplateForView(SMFont font, string labelDataTemplateFormat)
        {
            return GetLabelTemplateForView(font, null, labelDataTemplateFormat);
        }

        /// <summary>
        /// Gets the <see cref="DataTemplate"/> specified by the given format and parameters using the supplied font to replace.
        /// </summary>
        /// <param name="font">The font to replace in template.</param>
        /// <param name="textColor">The text color to replace in template.</param>
        /// <param name="labelDataTemplateFormat">Data template format string.</param>
        protected DataTemplate GetLabelTemplateForView(SMFont font, SMSolidColorBrush textColor, string labelDataTemplateFormat)
        {
            string fontTextDecoration = string.Empty;
            if (font.AsWpfTextDecorations != null)
            {
                // Decoration locations are joined with commas, so Underline plus Strikethrough
                // gives "Underline,Strikethrough".
                fontTextDecoration = string.Join(",", font.AsWpfTextDecorations.Select(item => item.Location.ToString()));
            }

            if (textColor != null)
            {
                var _ = textColor.Color;
            }

            // With no color given, the template binds to Foreground. Otherwise a literal such as
            // "#FFFF0000" (ARGB hex) is written.
            string textColorString = textColor == null ? "{Binding Foreground}" : (textColor.ToBrush() as SolidColorBrush)?.Color.ToString(null);
            // Placeholders in the format are {0} family, {1} size, {2} style, {3} weight, {4}
            // decorations and {5} color. Any braces that belong to the XAML itself must be doubled
            // for string.Format. Invariant culture writes a size like 12.5 with a dot, as XAML
            // expects.
            string fullLabelDataTemplateFormat = string.Format(CultureInfo.InvariantCulture, labelDataTemplateFormat, font.AsWpfFontFamily, font.AsWpfFontSize, font.AsWpfFontStyle, font.AsWpfFontWeight, fontTextDecoration, textColorString);
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(fullLabelDataTemplateFormat)))
            {
                // Returns null if the loaded root is not a DataTemplate. Malformed XAML throws
                // from XamlReader.Load.
                return XamlReader.Load(stream) as DataTemplate;
            }
        }
       
        /// <summary>
        /// Gets a collection of RenderData information for this control.
        /// </summary>
        protected virtual IEnumerable<RenderData> RenderData => new List<RenderData>();

        /// <summary>
        /// Gets the Icon Data
        /// </summary>
        public RenderDataCollection IconDataSource
        {
            get
            {
                if (_iconDataSource == null)
                {
                    // Built from RenderData only once, so later changes to RenderData are not
                    // picked up.
                    _iconDataSource = new RenderDataCollection(RenderData);
                }
                return _iconDataSource;
            }
        }
    }
}
