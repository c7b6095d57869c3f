namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// The names of the switch's properties, gathered for the view model's property switches
    /// (constants, so they can be case labels).
    /// </summary>
    public partial class BooleanSwitchModel
    {
        /// <summary>The property names of <see cref="BooleanSwitchModel"/>, own and inherited.</summary>
        public static class StaticProperties
        {
            /// <summary>Name of the <see cref="Shape"/> property.</summary>
            public const string ShapeName = BooleanSwitchModel.ShapeName;

            /// <summary>Name of the <see cref="Orientation"/> property.</summary>
            public const string OrientationName = BooleanSwitchModel.OrientationName;

            /// <summary>Name of the <see cref="FalseContentVisibility"/> property.</summary>
            public const string FalseContentVisibilityName = BooleanSwitchModel.FalseContentVisibilityName;

            /// <summary>Name of the inherited <see cref="BooleanControlModel.ContentVisibility"/> property.</summary>
            public const string ContentVisibilityName = BooleanControlModel.ContentVisibilityName;
        }
    }
}
