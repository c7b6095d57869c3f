using System.Linq;
using System.Xml.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Restricted.Controls.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// A graph of digital data: buses (digital plots) drawn against a horizontal axis and a digital
    /// axis that names the signals, with cursors.
    /// </summary>
    public class DigitalGraphModel : GraphBaseModel, ICursorGraphModel
    {
        private const string DigitalGraphName = "DigitalGraph";

        private readonly UniqueNameProvider _cursorNameProvider = new UniqueNameProvider();

        /// <summary>Initializes a new instance of the <see cref="DigitalGraphModel"/> class.</summary>
        protected DigitalGraphModel()
        {
            Cursors = new OwnerComponentSubsetCollection<CursorModel>(this);
        }

        /// <inheritdoc/>
        public override XName XmlElementName => XName.Get(DigitalGraphName, UIModel.ControlsDesignNamespace);

        /// <summary>
        /// Creates a digital graph.
        /// </summary>
        /// <param name="info">Information used to create the element.</param>
        /// <returns>The new graph.</returns>
        [XmlParserFactoryMethod(DigitalGraphName, UIModel.ControlsDesignNamespace)]
        public static DigitalGraphModel Create(IElementCreateInfo info)
        {
            var model = new DigitalGraphModel();
            model.Initialize(info);
            return model;
        }

        /// <summary>Gets the cursors of the graph.</summary>
        public OwnerComponentSubsetCollection<CursorModel> Cursors { get; }

        System.Collections.Generic.IList<CursorModel> ICursorGraphModel.Cursors => Cursors;

        /// <summary>Gets or sets the selected cursor.</summary>
        public CursorModel SelectedCursor { get; set; }

        /// <summary>Gets or sets the selected bus.</summary>
        public DigitalPlotModel SelectedPlot { get; set; }

        /// <summary>Gets or sets the index of the active bus.</summary>
        public int ActiveBus { get; set; }

        /// <summary>Gets the horizontal (time) axis: the first cartesian axis that is not the digital axis.</summary>
        public CartesianAxisModel HorizontalAxis => Components.OfType<CartesianAxisModel>().FirstOrDefault(axis => !(axis is DigitalAxisModel));

        /// <summary>Gets the digital axis, which names the signals.</summary>
        public DigitalAxisModel DigitalAxis => Components.OfType<DigitalAxisModel>().FirstOrDefault();

        /// <inheritdoc/>
        public override PropertyTypeModerator CreateModerator() => GraphPropertyTypeModerator.CreateGraphTypeModerator(this);

        /// <summary>
        /// Gives the cursor a label that no other cursor of the graph has.
        /// </summary>
        /// <param name="cursor">The cursor to name.</param>
        public void AssignCursorUniqueName(CursorModel cursor)
        {
            var otherLabels = Cursors.Except(cursor.ToEnumerable()).Select(c => c.Label);
            cursor.Label = _cursorNameProvider.GetName(Design.Resources.LocalizedStrings.GraphDefault_CursorName, otherLabels);
        }
    }

    /// <summary>
    /// The axis of a digital graph that lists the signals of its buses.
    /// </summary>
    public class DigitalAxisModel : CartesianAxisModel
    {
        private const string DigitalAxisName = "DigitalAxis";

        /// <summary>How far the signal rows are scrolled on screen.</summary>
        public static readonly PropertySymbol ScreenOffsetSymbol = ExposePropertySymbol<DigitalAxisModel>("ScreenOffset", 0.0);

        /// <inheritdoc/>
        public override XName XmlElementName => XName.Get(DigitalAxisName, UIModel.ControlsDesignNamespace);

        /// <summary>
        /// Creates a digital axis.
        /// </summary>
        /// <param name="info">Information used to create the element.</param>
        /// <returns>The new axis.</returns>
        [XmlParserFactoryMethod(DigitalAxisName, UIModel.ControlsDesignNamespace)]
        public static new DigitalAxisModel Create(IElementCreateInfo info)
        {
            var axis = new DigitalAxisModel();
            axis.Initialize(info);
            return axis;
        }

        /// <summary>Gets or sets how far the signal rows are scrolled on screen.</summary>
        public double ScreenOffset
        {
            get => ImmediateValueOrDefault<double>(ScreenOffsetSymbol);
            set => SetOrReplaceImmediateValue(ScreenOffsetSymbol, value);
        }

        /// <summary>
        /// The height of one signal row for the axis's content font size: the axis keeps its row
        /// height as the size of its content font, so a row is as high as that size.
        /// </summary>
        public static double GetGroupHeightFromFontSize(double fontSize) => fontSize;
    }
}
