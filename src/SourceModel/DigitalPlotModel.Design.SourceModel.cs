using System;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Controls.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Onscreen plot for digital plotting.
    /// </summary>
    public class DigitalPlotModel : PlotBaseModel, IDigitalPlotModel, IXamlGeneratorProvider
    {
        #region Members

        /// <summary>
        /// Plot type token.
        /// </summary>
        public const string PlotName = "DigitalPlot";

        /// <summary>
        /// The name of the <see cref="DigitalPlot.DisplayMode"/> property.
        /// </summary>
        public const string DisplayModeName = nameof(DigitalPlot.DisplayMode);

        /// <summary>
        /// The name of the <see cref="DigitalPlot.IsExpanded"/> property.
        /// </summary>
        public const string IsExpandedName = nameof(DigitalPlot.IsExpanded);

        /// <summary>
        /// Property exposed from <see cref="DigitalPlot"/>.
        /// </summary>
        public static readonly PropertySymbol DisplayModeSymbol = ExposePropertySymbol<DigitalPlotModel>(DisplayModeName, default(DigitalPlotDisplayMode));

        /// <summary>
        /// Property exposed from <see cref="DigitalPlot"/>.
        /// </summary>
        public static readonly PropertySymbol IsExpandedSymbol = ExposePropertySymbol<DigitalPlotModel>(IsExpandedName, true);

        private readonly OwnerComponentSubsetCollection<DigitalPlotRendererModel> _renderers;
        private readonly OwnerComponentSubsetCollection<DigitalSignalPlotModel> _signals;
        #endregion Members

        /// <summary>
        /// Gets the ControlProxyKind string.
        /// </summary>
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.DigitalPlot";

        /// <summary>
        /// Constructor.
        /// </summary>
        protected DigitalPlotModel()
        {
            // Both collections are subsets of this model's owned components: renderers and signal
            // plots each see only their own type.
            _renderers = new OwnerComponentSubsetCollection<DigitalPlotRendererModel>(this);
            _signals = new OwnerComponentSubsetCollection<DigitalSignalPlotModel>(this);
        }

        #region IDigitalPlotModel Implementation
        /// <summary>
        /// Gets this plot.
        /// </summary>
        DigitalPlotModel IDigitalPlotModel.Plot => this;

        /// <summary>
        /// The signal renderer model.
        /// </summary>
        DigitalPlotRendererModel IDigitalPlotModel.Renderer => GroupRenderer;

        /// <summary>
        /// Gets the <see cref="DigitalPlot.DefaultStroke"/> default value.
        /// </summary>
        SMBrush IDigitalPlotModel.DefaultStroke => new SMSolidColorBrush(255, 34, 139, 34);
        #endregion

        #region Renderers Array

        /// <summary>
        /// Gets the group <see cref="DigitalPlotRendererModel"/>.
        /// </summary>
        public DigitalPlotRendererModel GroupRenderer
        {
            get
            {
                // Reading either renderer property can create and add both renderers, so a plain
                // get may change the model; HasRenderersSet checks without doing that.
                EnsureRenderers();
                // Index 0 is the group renderer only because AddRenderers adds it first.
                return _renderers[0];
            }
        }

        /// <summary>
        /// Gets the signal <see cref="DigitalPlotRendererModel"/>.
        /// </summary>
        public DigitalPlotRendererModel SignalRenderer
        {
            get
            {
                EnsureRenderers();
                // Index 1 is the signal renderer, the second one AddRenderers adds.
                return _renderers[1];
            }
        }

        /// <summary>
        /// The collection of <see cref="DigitalSignalPlotModel"/>.
        /// </summary>
        public OwnerComponentSubsetCollection<DigitalSignalPlotModel> Signals => _signals;

        #endregion

        /// <summary>
        /// The display mode of the <see cref="DigitalPlot"/>.
        /// </summary>
        public DigitalPlotDisplayMode DisplayMode
        {
            // With no immediate value set, this returns the default registered on
            // DisplayModeSymbol.
            get => ImmediateValueOrDefault<DigitalPlotDisplayMode>(DisplayModeSymbol);
            set => SetOrReplaceImmediateValue(DisplayModeSymbol, value);
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to display the rendered plot as an expanded axis group
        /// or in overlapped mode.
        /// </summary>
        public bool IsExpanded
        {
            // With no immediate value set, this returns true, the default registered on
            // IsExpandedSymbol.
            get => ImmediateValueOrDefault<bool>(IsExpandedSymbol);
            set => SetOrReplaceImmediateValue(IsExpandedSymbol, value);
        }

        /// <summary>
        /// Gets if the renderers list is initialized.
        /// </summary>
        /// <returns>True is initialized, false otherwise.</returns>
        public bool HasRenderersSet()
        {
            // Lets callers test for renderers without triggering the lazy creation in the getters.
            return _renderers.Count > 0;
        }

        /// <summary>
        /// Clears the renderers.
        /// </summary>
        public void ClearRenderers()
        {
            // After clearing, the next read of GroupRenderer or SignalRenderer creates a fresh
            // pair.
            _renderers.Clear();
        }

        #region Serialization

        /// <summary>
        /// Gets the XName to use when serializing a plot.
        /// </summary>
        public override XName XmlElementName => XName.Get(PlotName, "http://www.ni.com/Controls.LabVIEW.Design");

        /// <summary>
        /// Factory method for creating a plot.
        /// </summary>
        /// <param name="info">Information needed to create this model.</param>
        /// <returns> A new instance of <see cref="DigitalPlotModel"/>. </returns>
        [XmlParserFactoryMethod(PlotName, "http://www.ni.com/Controls.LabVIEW.Design")]
        public static DigitalPlotModel Create(IElementCreateInfo info)
        {
            // The constructor is protected, so the XML parser creates instances through this
            // factory. Its element name and namespace match XmlElementName, so a saved plot is
            // read back here.
            var model = new DigitalPlotModel();
            model.Initialize(info);

            return model;
        }
        #endregion Serialization

        #region CreatePlotRendererModel

        /// <summary>
        /// Creates a new <see cref="DigitalPlotRendererModel"/>.
        /// </summary>
        /// <param name="isGroup">True if this is a group renderer rather than a plot renderer.</param>
        protected virtual DigitalPlotRendererModel CreatePlotRendererModel(bool isGroup)
        {
            // Subclasses can override this to supply a derived renderer model; isGroup decides
            // which runtime property the renderer is written to during XAML generation.
            return new DigitalPlotRendererModel(isGroup);
        }
        #endregion


        /// <summary>
        /// Gets the type of the property of the given name
        /// </summary>
        /// <param name="identifier">The name of the property.</param>
        /// <returns>The <see cref="Type"/> of the property.</returns>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            switch (identifier.Name)
            {
                case DisplayModeName:
                    return typeof(DigitalPlotDisplayMode);
                case IsExpandedName:
                    return typeof(bool);
            }

            // Any name other than these two is answered by the base class.
            return base.GetPropertyType(identifier);
        }

        private void EnsureRenderers()
        {
            // Any existing renderer counts as initialized, so renderers already present are never
            // replaced or added to here.
            if (_renderers.Count > 0)
            {
                return;
            }

            // Create the expected number of renderers when none exist yet.
            using (var transaction = TransactionManager?.BeginTransactionIfNecessary("initializing plot renderer", TransactionPurpose.PropertyChange))
            {
                // Lazy creation changes the model, so it runs inside a property-change transaction
                // when a transaction manager exists; with no manager the renderers are added
                // without one.
                AddRenderers();
                // The transaction may be null when no manager exists or none had to be started,
                // hence the conditional commit.
                transaction?.Commit();
            }
        }

        private void AddRenderers()
        {
            var groupRenderer = CreatePlotRendererModel(isGroup: true);
            var signalRenderer = CreatePlotRendererModel(isGroup: false);

            // The order of these two adds fixes the indices GroupRenderer and SignalRenderer read;
            // swapping them swaps the two properties.
            _renderers.Add(groupRenderer);
            _renderers.Add(signalRenderer);
        }

        #region Xaml Generation

        /// <summary>
        /// Gets the helper that generates XAML for this plot.
        /// </summary>
        public override XamlGenerationHelper XamlGenerationHelper => new DigitalPlotXamlHelper();

        private sealed class DigitalPlotXamlHelper : PlotBaseXamlHelper
        {
            /// <summary>
            /// Gets the <see cref="Type"/> of the control.
            /// </summary>
            public override Type ControlType => typeof(DigitalPlot);

            /// <inheritdoc />
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // These names come from nameof on DigitalPlot, so the default attribute name
                // matches the runtime property.
                switch (propertyName.Name)
                {
                    case DisplayModeName:
                    case IsExpandedName:
                        return DefaultAttributeName(propertyName);
                }

                return base.AttributeName(model, propertyName);
            }

            /// <summary>
            /// Called to generate data on each property in the <see cref="UIModel"/> and its ancestors,
            /// including extended properties.
            /// </summary>
            /// <param name="model">The <see cref="UIModel"/> that contains the property.</param>
            /// <param name="propertySymbol">The <see cref="PropertySymbol"/> that uniquely identifies the property.</param>
            /// <param name="propertyValue">The <see cref="PropertyExpression"/> for this property.</param>
            /// <param name="uiElement">The <see cref="TypelessXamlElement"/> for this <see cref="UIModel"/>.</param>
            /// <param name="context">A <see cref="XamlGenerationContext"/> to use when visiting properties.</param>
            public override void VisitProperty(
                UIModel model,
                PropertySymbol propertySymbol,
                PropertyExpression propertyValue,
                TypelessXamlElement uiElement,
                XamlGenerationContext context)
            {
                switch (propertySymbol.Name)
                {
                    case DisplayModeName:
                    case IsExpandedName:
                        var attributeName = AttributeName(model, propertySymbol);
                        // The current value is written as an attribute, including a value equal to
                        // the symbol's default.
                        uiElement.AttributePropertyValues.Add(attributeName, propertyValue.CurrentValue);
                        break;
                    default:
                        base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
                        break;
                }
            }

            /// <inheritdoc />
            public override void VisitComponent(
                UIModel model,
                UIModel component,
                TypelessXamlElement uiElement,
                XamlGenerationContext context)
            {
                if (component is DigitalPlotRendererModel rendererModel)
                {
                    // The runtime property is picked from IsGroup, not from the renderer's index,
                    // and the name uses the plot element's own namespace.
                    var nameWithNamespace = new NameWithNamespace(rendererModel.IsGroup ? DigitalPlot.GroupRendererProperty.Name : DigitalPlot.SignalRendererProperty.Name, uiElement.ParsedType.Namespace);
                    var rendererElement = XamlGenerationHelper.GenerateXamlForModel(rendererModel, context);
                    uiElement.ElementPropertyValues.Add(nameWithNamespace, rendererElement);
                }
                else if (component is DigitalSignalPlotModel)
                {
                    // Signal plots become content children of the plot element, in the order they
                    // are visited.
                    var signalPlotElement = XamlGenerationHelper.GenerateXamlForModel(component, context);
                    uiElement.ContentObjects.Add(signalPlotElement);
                }
                else
                {
                    base.VisitComponent(model, component, uiElement, context);
                }
            }

            /// <inheritdoc />
            public override void GenerateAdditionalData(
                UIModel model,
                TypelessXamlElement uiElement,
                XamlGenerationContext context)
            {
                // The base data is generated first, then the digital signal descriptors are added.
                base.GenerateAdditionalData(model, uiElement, context);

                // The attached DigitalPlotSignals property is typed as a one-dimensional UInt32
                // array for the runtime.
                var dataType = NITypes.UInt32.MakeArray(1);
                ProxyPropertyTypeDescriptorHelper.GenerateProxyPropertyTypeDescriptors(
                    uiElement, context, dataType, typeof(RuntimeAttachedProperties), "DigitalPlotSignals", "DigitalPlotSignals");
            }
        }
        #endregion
    }
}
