using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Controls;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// A cursor on a graph: a point the user places (or that snaps to the plots' data), with a
    /// label, a value, crosshairs and a target.
    /// </summary>
    public class CursorModel : UIComponentModel
    {
        /// <summary>The name cursors are saved under.</summary>
        public const string CursorName = "Cursor";

        /// <summary>The cursor's position, as the runtime cursor writes it.</summary>
        public static readonly PropertySymbol ValueSymbol = ExposePropertySymbol<CursorModel>("Value", string.Empty);

        /// <summary>Whether the cursor snaps to the plots' data.</summary>
        public static readonly PropertySymbol SnapToDataSymbol = ExposePropertySymbol<CursorModel>("SnapToData", false);

        /// <summary>Whether the cursor snaps only to the plots it watches (<see cref="AllowablePlots"/>).</summary>
        public static readonly PropertySymbol SnapToWatchedPlotsOnlySymbol = ExposePropertySymbol<CursorModel>("SnapToWatchedPlotsOnly", false);

        /// <summary>The watched plots, saved as their indexes among the graph's plots ("0 2").</summary>
        public static readonly PropertySymbol AllowablePlotsSymbol = ExposePropertySymbol<CursorModel>("AllowablePlots", string.Empty);

        /// <summary>The horizontal axis the cursor is placed against, saved as its index among the graph's axes (-1: none chosen).</summary>
        public static readonly PropertySymbol HorizontalScaleSymbol = ExposePropertySymbol<CursorModel>("HorizontalScale", -1);

        /// <summary>The vertical axis the cursor is placed against, saved as its index among the graph's axes (-1: none chosen).</summary>
        public static readonly PropertySymbol VerticalScaleSymbol = ExposePropertySymbol<CursorModel>("VerticalScale", -1);

        public static readonly PropertySymbol VisibilitySymbol = ExposePropertySymbol<CursorModel>("Visibility", SMVisibility.Visible);
        public static readonly PropertySymbol ValueVisibilitySymbol = ExposePropertySymbol<CursorModel>("ValueVisibility", SMVisibility.Visible);

        /// <summary>Length of the horizontal crosshair; a length that is not greater than zero draws none.</summary>
        public static readonly PropertySymbol HorizontalCrosshairLengthSymbol = ExposePropertySymbol<CursorModel>("HorizontalCrosshairLength", double.PositiveInfinity);

        /// <summary>Length of the vertical crosshair; a length that is not greater than zero draws none.</summary>
        public static readonly PropertySymbol VerticalCrosshairLengthSymbol = ExposePropertySymbol<CursorModel>("VerticalCrosshairLength", double.PositiveInfinity);

        public static readonly PropertySymbol TargetShapeSymbol = ExposePropertySymbol<CursorModel>("TargetShape", PointShape.Ellipse);
        public static readonly PropertySymbol FillSymbol = ExposePropertySymbol<CursorModel>("Fill", false);
        public static readonly PropertySymbol CrosshairColorSymbol = ExposePropertySymbol<CursorModel>("CrosshairColor", null, SMBrushPropertyExpressionSerializer.StaticInstance);
        public static readonly PropertySymbol TargetColorSymbol = ExposePropertySymbol<CursorModel>("TargetColor", null, SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <inheritdoc/>
        public override XName XmlElementName => XName.Get(CursorName, UIModel.ControlsDesignNamespace);

        /// <summary>
        /// Creates a cursor.
        /// </summary>
        /// <param name="info">Information used to create the element.</param>
        /// <returns>The new cursor.</returns>
        [XmlParserFactoryMethod(CursorName, UIModel.ControlsDesignNamespace)]
        public static CursorModel Create(IElementCreateInfo info)
        {
            var model = new CursorModel();
            model.Initialize(info);
            return model;
        }

        public string Value
        {
            get => ImmediateValueOrDefault<string>(ValueSymbol);
            set => SetOrReplaceImmediateValue(ValueSymbol, value);
        }

        public bool SnapToData
        {
            get => ImmediateValueOrDefault<bool>(SnapToDataSymbol);
            set => SetOrReplaceImmediateValue(SnapToDataSymbol, value);
        }

        public bool SnapToWatchedPlotsOnly
        {
            get => ImmediateValueOrDefault<bool>(SnapToWatchedPlotsOnlySymbol);
            set => SetOrReplaceImmediateValue(SnapToWatchedPlotsOnlySymbol, value);
        }

        /// <summary>
        /// Gets whether the cursor can be limited to watched plots: only a cursor on a graph with
        /// plots can watch some of them.
        /// </summary>
        public bool CanSnapToWatchedPlots => Owner is IGraphModel;

        /// <summary>
        /// Gets or sets the plots the cursor watches. Each must be a plot of the cursor's graph;
        /// the cursor keeps them as indexes among the graph's plots.
        /// </summary>
        public IReadOnlyList<PlotBaseModel> AllowablePlots
        {
            get
            {
                var plots = GraphPlots;
                return ParseIndexes(ImmediateValueOrDefault<string>(AllowablePlotsSymbol))
                    .Where(index => index < plots.Count)
                    .Select(index => plots[index])
                    .ToArray();
            }
            set
            {
                var plots = GraphPlots;
                var indexes = new List<int>();
                foreach (var plot in value ?? Array.Empty<PlotBaseModel>())
                {
                    int index = plots.IndexOf(plot);
                    if (index < 0)
                    {
                        throw new ArgumentException("A cursor can only watch plots of its own graph.", nameof(value));
                    }
                    if (!indexes.Contains(index))
                    {
                        indexes.Add(index);
                    }
                }
                SetOrReplaceImmediateValue(AllowablePlotsSymbol, string.Join(" ", indexes.Select(i => i.ToString(CultureInfo.InvariantCulture))));
            }
        }

        /// <summary>
        /// Gets the plots the cursor snaps to: none when it does not snap to data, the watched
        /// plots when it snaps to watched plots only (and can), every plot of the graph otherwise.
        /// </summary>
        public IReadOnlyList<PlotBaseModel> SnapPlots
        {
            get
            {
                if (!SnapToData)
                {
                    return Array.Empty<PlotBaseModel>();
                }
                if (SnapToWatchedPlotsOnly && CanSnapToWatchedPlots)
                {
                    return AllowablePlots;
                }
                return GraphPlots.ToArray();
            }
        }

        /// <summary>Gets or sets the horizontal axis of the cursor; null when none is chosen.</summary>
        public CartesianAxisModel HorizontalScale
        {
            get => AxisAt(ImmediateValueOrDefault<int>(HorizontalScaleSymbol));
            set => SetOrReplaceImmediateValue(HorizontalScaleSymbol, AxisIndex(value));
        }

        /// <summary>Gets or sets the vertical axis of the cursor; null when none is chosen.</summary>
        public CartesianAxisModel VerticalScale
        {
            get => AxisAt(ImmediateValueOrDefault<int>(VerticalScaleSymbol));
            set => SetOrReplaceImmediateValue(VerticalScaleSymbol, AxisIndex(value));
        }

        public SMVisibility Visibility
        {
            get => ImmediateValueOrDefault<SMVisibility>(VisibilitySymbol);
            set => SetOrReplaceImmediateValue(VisibilitySymbol, value);
        }

        public SMVisibility ValueVisibility
        {
            get => ImmediateValueOrDefault<SMVisibility>(ValueVisibilitySymbol);
            set => SetOrReplaceImmediateValue(ValueVisibilitySymbol, value);
        }

        public double HorizontalCrosshairLength
        {
            get => ImmediateValueOrDefault<double>(HorizontalCrosshairLengthSymbol);
            set => SetOrReplaceImmediateValue(HorizontalCrosshairLengthSymbol, value);
        }

        public double VerticalCrosshairLength
        {
            get => ImmediateValueOrDefault<double>(VerticalCrosshairLengthSymbol);
            set => SetOrReplaceImmediateValue(VerticalCrosshairLengthSymbol, value);
        }

        public PointShape TargetShape
        {
            get => ImmediateValueOrDefault<PointShape>(TargetShapeSymbol);
            set => SetOrReplaceImmediateValue(TargetShapeSymbol, value);
        }

        public bool Fill
        {
            get => ImmediateValueOrDefault<bool>(FillSymbol);
            set => SetOrReplaceImmediateValue(FillSymbol, value);
        }

        /// <summary>
        /// Gets or sets the cursor's foreground (its label's color): a solid brush, kept in the
        /// element's foreground property.
        /// </summary>
        public new SMSolidColorBrush Foreground
        {
            get => ImmediateValueOrDefault<object>(ForegroundSymbol) as SMSolidColorBrush;
            set => SetOrReplaceImmediateValue(ForegroundSymbol, value);
        }

        /// <summary>
        /// Sets up a cursor made for a cursor the view added: its label, position (the view's
        /// values), snapping, visibilities, and the graph it belongs to.
        /// </summary>
        public void InitializeFromView(string label, System.Collections.IList value, bool snapToData, bool snapToWatchedPlotsOnly, SMVisibility visibility, SMVisibility labelVisibility, IGraphModel graph)
        {
            Label = label;
            Value = NationalInstruments.Controls.Converters.CursorValueConverter.ListToString(value);
            SnapToData = snapToData;
            SnapToWatchedPlotsOnly = snapToWatchedPlotsOnly;
            Visibility = visibility;
            LabelVisibility = labelVisibility;
        }

        public SMSolidColorBrush CrosshairColor
        {
            get => ImmediateValueOrDefault<SMSolidColorBrush>(CrosshairColorSymbol);
            set => SetOrReplaceImmediateValue(CrosshairColorSymbol, value);
        }

        public SMSolidColorBrush TargetColor
        {
            get => ImmediateValueOrDefault<SMSolidColorBrush>(TargetColorSymbol);
            set => SetOrReplaceImmediateValue(TargetColorSymbol, value);
        }

        /// <inheritdoc/>
        public override Type GetPropertyType(PropertySymbol symbol)
        {
            if (symbol == CrosshairColorSymbol || symbol == TargetColorSymbol)
            {
                return typeof(SMSolidColorBrush);
            }
            return base.GetPropertyType(symbol);
        }

        private IList<PlotBaseModel> GraphPlots => (Owner as IGraphModel)?.Plots ?? (IList<PlotBaseModel>)Array.Empty<PlotBaseModel>();

        private IList<CartesianAxisModel> GraphAxes => (Owner as ICartesianGraphModel)?.Axes ?? (IList<CartesianAxisModel>)Array.Empty<CartesianAxisModel>();

        private CartesianAxisModel AxisAt(int index)
        {
            var axes = GraphAxes;
            return index >= 0 && index < axes.Count ? axes[index] : null;
        }

        private int AxisIndex(CartesianAxisModel axis)
        {
            if (axis == null)
            {
                return -1;
            }
            int index = GraphAxes.IndexOf(axis);
            if (index < 0)
            {
                throw new ArgumentException("A cursor can only be placed against an axis of its own graph.", nameof(axis));
            }
            return index;
        }

        private static IEnumerable<int> ParseIndexes(string text) =>
            (text ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(part => int.Parse(part, CultureInfo.InvariantCulture));
    }
}
