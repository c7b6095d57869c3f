using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using NationalInstruments;
using NationalInstruments.Controls.Rendering;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Reflection;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model class for renderers that can be set on the <see cref="DigitalPlotModel"/>.
    /// </summary>
    public class DigitalPlotRendererModel : UIModel, IXamlGeneratorProvider
    {
        /// <summary>
        /// The full class name for the renderer, to be placed in the model file.
        /// </summary>
        public const string PlotRendererName = "DigitalPlotRenderer";

        /// <summary>
        /// Name of the <see cref="IsGroup"/> property.
        /// </summary>
        public const string IsGroupName = "IsGroup";

        /// <summary>
        /// Name of the <see cref="Stroke"/> property.
        /// </summary>
        public const string StrokeName = "Stroke";

        /// <summary>
        /// Name of the <see cref="StrokeThickness"/> property.
        /// </summary>
        public const string StrokeThicknessName = "StrokeThickness";

        /// <summary>
        /// Name of the <see cref="ValuePresenter"/> property.
        /// </summary>
        public const string ValuePresenterName = "ValuePresenter";

        /// <summary>
        /// Name of the <see cref="RenderMode"/> property.
        /// </summary>
        public const string RenderModeName = "RenderMode";

        /// <summary>
        /// Name of the <see cref="TransitionLocation"/> property.
        /// </summary>
        public const string TransitionLocationName = "TransitionLocation";

        /// <summary>
        /// Used only by Create, which fills the model from the stored element through
        /// Initialize(info). The default stroke and hexadecimal presenter from Initialize(bool) are
        /// never applied on this path, so values read from the file are not overwritten.
        /// </summary>
        private DigitalPlotRendererModel()
        {
        }

        /// <summary>
        /// Constructor for this model
        /// </summary>
        /// <param name="isGroup">Boolean indicating whether or not the renderer should be used for the group renderer.</param>
        public DigitalPlotRendererModel(bool isGroup)
        {
            // IsGroup is stored before the defaults are applied. Initialize takes the flag as a
            // parameter and never reads this property, so the two lines could be swapped without
            // changing the result.
            IsGroup = isGroup;
            Initialize(isGroup);
        }

        #region Property Symbols

        /// <summary>
        /// Property that identifies whether or not this digital renderer should be used for the group plot.
        /// </summary>
        public static readonly PropertySymbol IsGroupSymbol = ExposePropertySymbol<DigitalPlotRendererModel>(IsGroupName);

        /// <summary>
        /// Property that defines the stroke color of the renderer.
        /// </summary>
        public static readonly PropertySymbol StrokeSymbol = ExposePropertySymbol<DigitalPlotRendererModel>(
            StrokeName, null, SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <summary>
        /// Property that defines the stroke thickness of the renderer.
        /// </summary>
        public static readonly PropertySymbol StrokeThicknessSymbol = ExposePropertySymbol<DigitalPlotRendererModel>(StrokeThicknessName, 1.0);

        /// <summary>
        /// Property that defines the string that converts numeric values to valid names of states for this plot.
        /// </summary>
        public static readonly PropertySymbol ValuePresenterSymbol = ExposePropertySymbol<DigitalPlotRendererModel>(ValuePresenterName, string.Empty);

        /// <summary>
        /// Property that controls the rendering mode of the renderer
        /// </summary>
        public static readonly PropertySymbol RenderModeSymbol = ExposePropertySymbol<DigitalPlotRendererModel>(
            RenderModeName, DigitalRenderMode.SquareAlwaysTall);

        /// <summary>
        /// Property that controls the location of transition in square rendering mode.
        /// </summary>
        public static readonly PropertySymbol TransitionLocationSymbol = ExposePropertySymbol<DigitalPlotRendererModel>(
            TransitionLocationName, DigitalTransitionLocation.Leading);

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value that indicates whether or not this digital renderer should be used for the group plot.
        /// </summary>
        public bool IsGroup
        {
            get { return ImmediateValueOrDefault<bool>(IsGroupSymbol); }
            // Only the public constructor sets this, so the flag is fixed once the renderer
            // exists.
            private set { SetOrReplaceImmediateValue(IsGroupSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the stroke color of the renderer.
        /// </summary>
        public SMBrush Stroke
        {
            get { return ImmediateValueOrDefault<SMBrush>(StrokeSymbol); }
            set { SetOrReplaceImmediateValue(StrokeSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the stroke thickness of the renderer.
        /// </summary>
        public double StrokeThickness
        {
            get { return ImmediateValueOrDefault<double>(StrokeThicknessSymbol); }
            set { SetOrReplaceImmediateValue(StrokeThicknessSymbol, value); }
        }

        /// <summary>
        /// Gets or sets a string which converts numeric values to valid names of states for this plot.
        /// This string can use .NET numeric format string specifiers to indicate the state names.
        /// Examples include
        /// x (hexadecimal),
        /// N#.##N#(fixed point) and
        /// 'BID )'0000:0000:0000 (binary with group separators and description).
        /// Any characters outside .NET specifiers are inserted directly into the names.
        /// </summary>
        public string ValuePresenter
        {
            get { return ImmediateValueOrDefault<string>(ValuePresenterSymbol); }
            set { SetOrReplaceImmediateValue(ValuePresenterSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the rendering mode of the renderer
        /// </summary>
        public DigitalRenderMode RenderMode
        {
            get { return ImmediateValueOrDefault<DigitalRenderMode>(RenderModeSymbol); }
            set { SetOrReplaceImmediateValue(RenderModeSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the location of transition in square rendering mode.
        /// </summary>
        public DigitalTransitionLocation TransitionLocation
        {
            get { return ImmediateValueOrDefault<DigitalTransitionLocation>(TransitionLocationSymbol); }
            set { SetOrReplaceImmediateValue(TransitionLocationSymbol, value); }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// <see cref="Element.GetPropertyType(NationalInstruments.DynamicProperties.PropertySymbol)"/>
        /// </summary>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Names not listed here fall back to the base implementation.
            switch (identifier.Name)
            {
                case IsGroupName:
                    return typeof(bool?);
                case StrokeName:
                    return typeof(SMBrush);
                case StrokeThicknessName:
                    return typeof(double);
                case ValuePresenterName:
                    return typeof(string);
                case RenderModeName:
                    return typeof(DigitalRenderMode);
                case TransitionLocationName:
                    return typeof(DigitalTransitionLocation);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <summary>
        /// <see cref="Element.XmlElementName"/>
        /// </summary>
        public override XName XmlElementName
        {
            // This name and namespace must match the XmlParserFactoryMethod attribute on Create,
            // or a saved renderer will not be parsed back into this model.
            get { return XName.Get(PlotRendererName, "http://www.ni.com/Controls.LabVIEW.Design"); }
        }

        /// <summary>
        /// <see cref="Element.CreateModel"/>
        /// </summary>
        [XmlParserFactoryMethod(PlotRendererName, "http://www.ni.com/Controls.LabVIEW.Design")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "loaded via reflection")]
        public static DigitalPlotRendererModel Create(IElementCreateInfo info)
        {
            var renderer = new DigitalPlotRendererModel();
            renderer.Initialize(info);
            return renderer;
        }

        private void Initialize(bool isGroup)
        {
            // A group renderer gets ForestGreen and a hexadecimal presenter. A signal renderer
            // gets LimeGreen and keeps the empty presenter default, so it writes no presenter
            // attribute.
            var strokeColor = isGroup ? System.Windows.Media.Brushes.ForestGreen : System.Windows.Media.Brushes.LimeGreen;
            Stroke = SMBrush.FromBrush(strokeColor);
            if (isGroup)
            {
                ValuePresenter = new RadixValueFormatter(RadixBase.Hexadecimal).ToString();
            }
        }

        /// <summary>
        /// This tells the user whether or not this component is searchable, by controlling the ISearchable service
        /// </summary>
        public override QueryResult<T> QueryService<T>()
        {
            // This always returns exactly one ISearchable with Searchable set to false. If the
            // base provides none, a DefaultSearchableService is created. The flag is set on
            // whichever instance is returned, including one from the base.
            if (typeof(T) == typeof(ISearchable))
            {
                var searchable = base.QueryService<ISearchable>().FirstOrDefault();
                if (searchable == null)
                {
                    searchable = new DefaultSearchableService(this);
                }
                searchable.Searchable = false;
                return new QueryResult<T>(searchable as T);
            }

            return base.QueryService<T>();
        }
        #endregion

        /// <summary>
        /// Returns the key used for compare functionality
        /// </summary>
        internal object GetKeyForCompare()
        {
            // IsGroup is not part of the key, so a group renderer and a signal renderer with equal
            // settings compare as equal. Stroke is turned into an invariant string so that two
            // brush objects with the same text compare equal. Tuple equality compares item by
            // item.
            return Tuple.Create(
                Convert.ToString(Stroke, CultureInfo.InvariantCulture),
                StrokeThickness,
                ValuePresenter,
                RenderMode,
                TransitionLocation);
        }

        /// <summary>
        /// Gets the XAML generation helper for this element.
        /// </summary>
        public XamlGenerationHelper XamlGenerationHelper
        {
            get { return new DigitalPlotRendererXamlHelper(); }
        }

        private sealed class DigitalPlotRendererXamlHelper : PanelControlXamlGenerationHelper
        {
            public override bool HasSkins
            {
                get { return false; }
            }

            public override Type ControlType
            {
                get { return typeof(DigitalPlotRenderer); }
            }

            /// <summary>
            /// ValuePresenter gets the owner-qualified name "DigitalPlotRenderer.ValuePresenter".
            /// The other four renderer properties use their plain names, and every other property
            /// is left to the base helper.
            /// </summary>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    case ValuePresenterName:
                        return new NameWithNamespace("DigitalPlotRenderer." + propertyName.Name, string.Empty);
                    case StrokeThicknessName:
                    case StrokeName:
                    case RenderModeName:
                    case TransitionLocationName:
                        return new NameWithNamespace(propertyName.Name, string.Empty);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                switch (propertySymbol.Name)
                {
                    // The presenter is written only when it has visible text and the element does
                    // not already carry that attribute, so it appears at most once. It is
                    // generated against the owner, which is null when the owner is not a
                    // UIComponentModel.
                    case ValuePresenterName:
                        string valueString = (string)propertyValue.CurrentValue;
                        NameWithNamespace attribute = AttributeName(model, propertySymbol);
                        if (!string.IsNullOrWhiteSpace(valueString) && !uiElement.ElementPropertyValues.ContainsKey(attribute))
                        {
                            var ownerModel = ((Element)model).Owner as UIComponentModel;
                            propertyValue.GenerateXaml(
                                ownerModel,
                                propertySymbol,
                                uiElement,
                                attribute,
                                context);
                        }

                        break;
                    case StrokeName:
                    case StrokeThicknessName:
                    case RenderModeName:
                    case TransitionLocationName:
                        {
                            // A null value, such as the default Stroke, produces no attribute at
                            // all, so no empty setting is written over the control's own default.
                            if (propertyValue.CurrentValue != null)
                            {
                                base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                            }

                            break;
                        }

                    default:
                        base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                        break;
                }
            }
        }

        /// <summary>
        /// Updates this model from the settings of the given renderer.
        /// </summary>
        /// <param name="renderer">The renderer whose settings are copied into this model.</param>
        public void UpdateFromRenderer(DigitalPlotRenderer renderer)
        {
            // A null renderer leaves every setting on this model unchanged.
            if (renderer == null)
            {
                return;
            }

            Stroke = SMBrush.FromBrush(renderer.Stroke);
            StrokeThickness = renderer.StrokeThickness;
            // A null presenter on the renderer falls back to the symbol default, so this path
            // never stores null in ValuePresenter.
            ValuePresenter = renderer.ValuePresenter?.ToString() ?? (string)ValuePresenterSymbol.GetDefaultValue(this);
            RenderMode = renderer.RenderMode;
            TransitionLocation = renderer.TransitionLocation;
        }
    }
}
