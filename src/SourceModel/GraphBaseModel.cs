using System;
using JetBrains.Annotations;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Core;
using NationalInstruments.Restricted.Controls.SourceModel;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Editor;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.CommonModel;
using NationalInstruments.Controls.SourceModel.Internal;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.ModelIntegration;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Represents the supporting back-end model of the base Graph.
    /// </summary>
    public abstract partial class GraphBaseModel : PanelControlModel, IGraphModel, IConfigurationPaneControl, ILeaderControl,
        IAdaptToType, IDataTypeReferenceOwner, IProvidePropertyBindingBehavior
    {
        /// <summary>
        /// The name of the DataSource property.
        /// </summary>
        public const string DataSourceName = "DataSource";

        /// <summary>
        /// The name of the DataSourceType property.
        /// </summary>
        public const string DataSourceTypeName = "DataSourceType";

        /// <summary>
        /// The name of the IsAntiAliased property.
        /// </summary>
        public const string IsAntiAliasedName = "IsAntiAliased";

        /// <summary>
        /// The name of the MetadataAlwaysOverridesPlotNames property.
        /// </summary>
        public const string MetadataAlwaysOverridesPlotNamesName = "MetadataAlwaysOverridesPlotNames";

        /// <summary>
        /// Scoped flag that marks when the view, not the model, is responsible for updating the
        /// model while a component is added.
        /// </summary>
        internal readonly ScopedFlag ViewIsAddingComponent =
            new ScopedFlag("View is responsible for model update.");

        #region Constructor and Plugin Authoring surface

        /// <summary>
        /// Runs once, before the type is first used, so every graph model starts with the same
        /// resize-mode default.
        /// </summary>
        static GraphBaseModel()
        {
            // Graphs default to resizing in both directions instead of inheriting the base resize
            // mode.
            ControlResizeModeSymbol.OverrideMetadata(
                new SerializablePropertySymbolMetadata(ControlResizeMode.ResizeBoth), typeof(GraphBaseModel));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphBaseModel" /> class.
        /// </summary>
        protected GraphBaseModel()
        {
            // Plots must exist before the name provider is seeded from it, because the next two
            // lines read it.
            Plots = new OwnerComponentSubsetCollection<PlotBaseModel>(this);
            _plotNameProvider = new UniqueNameProvider();
            // Seeds the provider with whatever labels Plots holds at this point, so later
            // generated names avoid them.
            _plotNameProvider.AddNames(Plots.Select(m => m.Label));
        }

        /// <summary>
        /// Creates the property type moderator for this graph.
        /// </summary>
        /// <returns>The property type moderator.</returns>
        public abstract PropertyTypeModerator CreateModerator();
        #endregion

        /// <summary>
        /// Gets the follower controls attached to this graph.
        /// </summary>
        public List<IFollowerControl> FollowerControls { get; } = new List<IFollowerControl>();

        #region Implementation of IGraphModel
        /// <summary>
        /// Gets the <see cref="Plots"/> that exist on this <see cref="GraphBaseModel"/>.
        /// </summary>
        /// <value>The <see cref="Plots"/> that exist on this <see cref="GraphBaseModel"/>.</value>
        public OwnerComponentSubsetCollection<PlotBaseModel> Plots { get; }

        /// <summary>
        /// Gets the collection of actual plots that this graph contains.
        /// </summary>
        /// <value>The collection of actual plots that this graph contains.</value>
        IList<PlotBaseModel> IGraphModel.Plots => Plots;

        /// <summary>
        /// Gets or sets the selected axis.
        /// </summary>
        /// <value>The selected axis.</value>
        public ScaleBaseModel SelectedAxis { get; set; }

        /// <summary>
        /// Gets or sets the data source.
        /// </summary>
        /// <value>The data source.</value>
        public object DataSource
        {
            // Reading an unset value returns the symbol default, which is null.
            get => ImmediateValueOrDefault<object>(DataSourceSymbol);
            set => SetOrReplaceImmediateValue(DataSourceSymbol, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="GraphBaseModel" /> metadata always overrides plot names.
        /// </summary>
        /// <value>
        /// <c>True</c> if must always use metadata to override plot names; otherwise <c>false</c>.
        /// </value>
        public bool MetadataAlwaysOverridesPlotNames
        {
            // The default comes from GraphConfiguration metadata, so the design-time default
            // matches the runtime attached property.
            get => ImmediateValueOrDefault<bool>(MetadataAlwaysOverridesPlotNamesSymbol);
            set => SetOrReplaceImmediateValue(MetadataAlwaysOverridesPlotNamesSymbol, value);
        }
        #endregion Implementation of IGraphModel

        #region Design properties

        #region DataSource

        /// <summary>
        /// Defines the <see cref="DataSource"/> <see cref="PropertySymbol"/>.
        /// </summary>
        public static readonly PropertySymbol DataSourceSymbol =
            ExposePropertySymbol<GraphBaseModel>(DataSourceName, default(object));

        #endregion

        #region DataSourceType

        /// <summary>
        /// Defines the <see cref="DataSourceType"/> <see cref="PropertySymbol"/>.
        /// </summary>
        public static readonly PropertySymbol DataSourceTypeSymbol =
            ExposePropertySymbol<GraphBaseModel>(DataSourceTypeName, default(NIType))
            .WithService(new GraphBaseModelTypeProvider(), typeof(GraphBaseModel))
            .WithOverridableMetadata();

        #endregion

        #region IsAntiAliased

        /// <summary>
        /// Defines the IsAntiAliased <see cref="PropertySymbol"/>.
        /// </summary>
        public static readonly PropertySymbol IsAntiAliasedSymbol =
            ExposePropertySymbol<GraphBaseModel>(IsAntiAliasedName, true);

        #endregion

        #region MetadataAlwaysOverridesPlotNames

        /// <summary>
        /// Defines the <see cref="MetadataAlwaysOverridesPlotNames"/> <see cref="PropertySymbol"/>.
        /// </summary>
        public static readonly PropertySymbol MetadataAlwaysOverridesPlotNamesSymbol =
            ExposePropertySymbol<GraphBaseModel>(MetadataAlwaysOverridesPlotNamesName,
                GraphConfiguration.MetadataAlwaysOverridesPlotLabelsProperty.DefaultMetadata.DefaultValue)
                .WithService<GraphBaseModel>(
                    new HtmlPropertyGenerator("metadata-overrides-plot-names", HtmlPropertySerializers.BooleanSerializer))
                .WithService<GraphBaseModel>(
                    new JsonPropertyGenerator("metadataOverridesPlotNames", JsonPropertySerializers.BooleanSerializer));
        #endregion

        #region PlotAreaBackground

        /// <summary>
        /// Defines the <see cref="PlotAreaBackground" /> <see cref="PropertySymbol" />.
        /// </summary>
        public static readonly PropertySymbol PlotAreaBackgroundSymbol =
            ExposePropertySymbol<GraphBaseModel>("PlotAreaBackground",
                new SMSolidColorBrush(new SMColor(255, 245, 247, 250)));

        #endregion

        #region PlotAreaBorderBrush

        /// <summary>
        /// Defines the <see cref="PlotAreaBorderBrush" /> <see cref="PropertySymbol" />.
        /// </summary>
        public static readonly PropertySymbol PlotAreaBorderBrushSymbol =
            ExposePropertySymbol<GraphBaseModel>("PlotAreaBorderBrush",
                new SMSolidColorBrush(new SMColor(255, 91, 118, 152)));

        /// <summary>
        /// Gets or sets the background brush of the plot area.
        /// </summary>
        /// <value>The background brush of the plot area.</value>
        public SMBrush PlotAreaBackground
        {
            get => ImmediateValueOrDefault<SMBrush>(PlotAreaBackgroundSymbol);
            set => SetOrReplaceImmediateValue(PlotAreaBackgroundSymbol, value);
        }

        /// <summary>
        /// Gets or sets the brush used to draw the borders of the plot area.
        /// </summary>
        public SMBrush PlotAreaBorderBrush
        {
            get => ImmediateValueOrDefault<SMBrush>(PlotAreaBorderBrushSymbol);
            set => SetOrReplaceImmediateValue(PlotAreaBorderBrushSymbol, value);
        }
        #endregion PlotAreaBorderBrush

        /// <summary>
        /// Derived graphs may raise or lower this. The base value is DefaultMinimumNumberOfScales,
        /// which is 2.
        /// </summary>
        internal virtual int MinimumNumberOfScales => DefaultMinimumNumberOfScales;

        internal const int DefaultMinimumNumberOfScales = 2;

        /// <inheritdoc />
        public override object DefaultValue(PropertySymbol identifier)
        {
            // Only these three names are answered here. DataSourceType and the plot-area brushes
            // fall through to the base implementation.
            switch (identifier.Name)
            {
                case DataSourceName:
                    return DataSourceSymbol.DefaultMetadata.DefaultValue;
                case IsAntiAliasedName:
                    return IsAntiAliasedSymbol.DefaultMetadata.DefaultValue;
                case MetadataAlwaysOverridesPlotNamesName:
                    return MetadataAlwaysOverridesPlotNamesSymbol.DefaultMetadata.DefaultValue;
            }

            return base.DefaultValue(identifier);
        }

        /// <inheritdoc />
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Names not listed, including PlotAreaBorderBrush, are resolved by the base
            // implementation.
            switch (identifier.Name)
            {
                case DataSourceName:
                    return typeof(object);
                case DataSourceTypeName:
                    return typeof(NIType);
                case IsAntiAliasedName:
                    return typeof(bool);
                case MetadataAlwaysOverridesPlotNamesName:
                    return typeof(bool);
                case "PlotAreaBackground":
                    return typeof(SMBrush);
            }

            return base.GetPropertyType(identifier);
        }

        #endregion

        /// <summary>
        /// <see cref="UIModel.ShouldTransferProperty"/>
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="valueToTransfer"></param>
        /// <param name="fromControl"></param>
        /// <returns></returns>
        public override bool ShouldTransferProperty(PropertySymbol symbol, PropertyExpression valueToTransfer, UIModel fromControl)
        {
            // Graph is a special case because we need transfer default width and height
            if (symbol == WidthSymbol || symbol == HeightSymbol)
                return true;

            return base.ShouldTransferProperty(symbol, valueToTransfer, fromControl);
        }

        /// <summary>
        /// Transfers the specified component if appropriate.
        /// </summary>
        /// <param name="destination">The target destination of the component.</param>
        protected override void TransferComponents(Content destination)
        {
            // Child components such as plots and cursors move only to another graph. For any other
            // destination they are not transferred.
            if (destination is GraphBaseModel)
                base.TransferComponents(destination);
        }

        /// <summary>
        /// QueryService on a GraphBaseModel causes the searchable service
        /// to remove the child elements so that in expression editors they
        /// don't get mistaken for real properties.
        /// </summary>
        public override QueryResult<T> QueryService<T>()
        {
            if (typeof(T) == typeof(ISearchable))
            {
                // The instance returned by the base query is changed in place, so its
                // ChildElements are cleared for every caller that shares it.
                ISearchable service = base.QueryService<ISearchable>().FirstOrDefault();
                // The base may offer no searchable service. A default one is created so the child
                // list can still be emptied.
                service = service ?? new DefaultSearchableService(this);
                service.ChildElements = Enumerable.Empty<Element>();
                return new QueryResult<T>(service as T);
            }

            // The control type reported for a graph is its DataSourceType.
            if (typeof(T) == typeof(IControlModelTypeProvider))
                return new QueryResult<T>(new GraphBaseModelTypeProvider() as T);

            if (typeof(T) == typeof(IFlexibleLayoutComponentLayoutPattern))
            {
                return new QueryResult<T>(GraphFlexibleLayoutComponentLayoutPattern.Instance as T);
            }

            if (typeof(T) == typeof(IDescribePropertyTypeProvider))
            {
                // Describes the DataSource property using the data type supplied by the provider.
                return new QueryResult<T>(new PropertyTypeDescriberProvider(this, DataType => 
                    new BoundPropertyTypeDescriber(DataSourceName, DataType)) as T);
            }

            return base.QueryService<T>();
        }

        /// <summary>
        /// Assigns the name for this plot. The name is made unique among all plots of all graphs
        /// within this panel.
        /// </summary>
        /// <param name="plot"></param>
        public void AssignPlotUniqueName(PlotBaseModel plot)
        {
            // The plot being named is excluded, so its own current label does not count as taken.
            // Only this graph's other plots are passed as taken names.
            var plotNames = Plots.Except(plot.ToEnumerable()).Select(a => a.Label);
            // Names come from the localized default plot name, made unique against both the passed
            // labels and the provider's own state.
            var uniqueNamePlot = _plotNameProvider.GetName(LocalizedStrings.GraphDefault_PlotName, plotNames);
            plot.Label = uniqueNamePlot;
        }

        /// <inheritdoc />
        protected override IList<IDiagramEvent> SetupDiagramEvents()
        {
            var events = base.SetupDiagramEvents();

            // Appended after the base events, so the base event order is kept.
            events.Add(new ValueChangedDiagramEvent(this));

            return events;
        }

        private readonly UniqueNameProvider _plotNameProvider;

        #region Base Language and IDataTypeReferenceOwner implementation
        /// <summary>
        /// Gets or sets the Type of the simply-bound value.
        /// </summary>
        /// <value>The type of the data source.</value>
        public NIType DataSourceType
        {
            get => ImmediateValueOrDefault<NIType>(DataSourceTypeSymbol);
            set
            {
                // When the type is equal to the current one, nothing is written, the binding type
                // is left alone, and TypeChanged is not raised.
                if (!DataSourceType.Equals(value))
                {
                    // The old value must be captured before the write, or the event would report
                    // the new type twice.
                    var oldValue = DataSourceType;
                    SetOrReplaceImmediateValue(DataSourceTypeSymbol, value);
                    // Keeps the bound DataSource property's data type in step with the stored type
                    // before listeners are notified.
                    this.ToBindable().UpdateDataTypeOfProperty(DataSourceSymbol, value);
                    OnTypeChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the representation <see cref="NIType"/>, which is the NIType that should be generated for
        /// this element. This could be the same as, or different than, the <see cref="IDataTypeReferenceOwner.ReferencedType"/>.
        /// </summary>
        /// <value></value>
        public NIType RepresentationType
        {
            // Alias of DataSourceType. Setting it goes through the same change guard and raises
            // the same event.
            get => DataSourceType;
            set => DataSourceType = value;
        }

        /// <see cref="IDataTypeReferenceOwner.ReferencedType"/>
        [CommonModelInternal]
        public event TypeChangeEventHandler TypeChanged;

        /// <inheritdoc />
        [PublicAPI]
        public virtual void SetOwnedDataType(NIType dataType, PropertySymbol symbol)
            => DataSourceType = dataType;

        /// <inheritdoc />
        [PublicAPI]
        public NIType GetOwnedDataType(PropertySymbol symbol)
            => DataSourceType;

        /// <summary>
        /// Handles the Type of the Data source changing.
        /// Raises the <see cref="TypeChanged"/> event.
        /// </summary>
        /// <param name="oldType">The <see cref="NIType"/> before the change.</param>
        /// <param name="newType">The new <see cref="NIType"/>.</param>
        protected virtual void OnTypeChanged(NIType oldType, NIType newType)
        {
            // With no subscribers, nothing is raised.
            TypeChanged?.Invoke(this, new TypeChangeEventArgs(oldType, newType));
        }

        #endregion Base Language and IDataTypeReferenceOwner implementation

        /// <inheritdoc />
        public override IEnumerable<ParsableNamespaceVersionCompatibility> ParsableNamespaceVersionCompatibility 
        { get
            {
                // Adds the Controls.LabVIEW.Design namespace at version zero to the base entries,
                // so documents using that namespace are accepted by the parser.
                return base.ParsableNamespaceVersionCompatibility
                    .Concat(new ParsableNamespaceVersionCompatibility("http://www.ni.com/Controls.LabVIEW.Design",
                        NamespaceSchema.VersionZero).ToEnumerable());
            }
        }

        /// <inheritdoc />
        public override IEnumerable<PartInformation> ControlDesignParts
        {
            get
            {
                // The background image is the only design part a graph exposes.
                return new PartInformation(CommonRenderProperties.BackgroundImageProperty,
                    LocalizedStrings.CommonRenderProperties_BackgroundImageName).ToEnumerable();
            }
        }

        private sealed class GraphBaseModelTypeProvider : IControlModelTypeProvider
        {
            /// <summary>
            /// The cast assumes a GraphBaseModel. Any other model throws InvalidCastException.
            /// </summary>
            public NIType GetControlType(UIModel controlModel) => ((GraphBaseModel)controlModel).DataSourceType;
        }
    }
}
