using NationalInstruments.Common;
using NationalInstruments.Core;
using NationalInstruments.FeatureToggles;

namespace NationalInstruments.Restricted.FeatureToggles
{
    /// <summary>
    /// Provides the global collection of feature toggles
    /// </summary>
    [ExportFeatureToggles]
    [ExposeFeatureToggle(ControlsDesignFeatureToggles.IndeterminateProgressBarCommand, CodeReadiness.NextRelease)]
    [ExposeFeatureToggle(ControlsDesignFeatureToggles.FrontPanelCategory, ControlsDesignFeatureToggles.PictureDisplayDescription, ControlsDesignFeatureToggles.PictureDisplay, CodeReadiness.Release)]
    [ExposeFeatureToggle(ControlsDesignFeatureToggles.TimeStampTextBoxForAxisMinMaxValue, CodeReadiness.Incomplete)]
    [ExposeFeatureToggle(ControlsDesignFeatureToggles.SaveControlStyle, CodeReadiness.Experimental)]
    [ExposeFeatureToggle(ControlsDesignFeatureToggles.ControlsCategory, ControlsDesignFeatureToggles.StringControlScrollingApiDescription, ControlsDesignFeatureToggles.StringControlScrollingApi, CodeReadiness.Release)]
    [ExposeFeatureToggle(ControlsDesignFeatureToggles.FrontPanelCategory, ControlsDesignFeatureToggles.SetImageApiDescription, ControlsDesignFeatureToggles.SetImageApi, CodeReadiness.Release)]
    [ExposeFeatureToggle(ControlsDesignFeatureToggles.ControlsCategory, ControlsDesignFeatureToggles.TransparentControlsDescription, ControlsDesignFeatureToggles.TransparentControlCommands, CodeReadiness.Release)]
    [ExposeFeatureToggle(ControlsDesignFeatureToggles.ControlsCategory, ControlsDesignFeatureToggles.NameControlModelDependencyCreationDescription, ControlsDesignFeatureToggles.NameControlModelDependencyCreation)]
    [ExposeFeatureToggle(ControlsDesignFeatureToggles.ControlsCategory, ControlsDesignFeatureToggles.PathSelectorPatternTooltipDescription, ControlsDesignFeatureToggles.PathSelectorPatterns, CodeReadiness.Release)]
    [ExposeFeatureToggle(ControlsDesignFeatureToggles.FrontPanelCategory, ControlsDesignFeatureToggles.NumericPointerTooltipDescription, ControlsDesignFeatureToggles.NumericPointerTooltip, CodeReadiness.Release)]
    public sealed class ControlsDesignFeatureToggles : FeatureTogglesProvider<ControlsDesignFeatureToggles>
    {
        // Every toggle name is this prefix plus its own name. Example: SaveControlStyle becomes
        // "Controls.LabVIEW.Design.FeatureToggle.SaveControlStyle". Changing the prefix renames
        // every toggle.
        private const string FeaturePrefix = "Controls.LabVIEW.Design.FeatureToggle.";

        // Categories
        private const string FrontPanelCategory = "Front Panel";
        private const string PictureDisplayDescription = "Show the picture display for Desktop VIs";
        private const string ControlsCategory = "Controls and Control APIs";
        private const string SetImageApiDescription = "Show the Set Image Node API";
        private const string TransparentControlsDescription = "Enable configuration of control backgrounds and other control color properties";
        private const string NameControlModelDependencyCreationDescription = "Enable the creation of resource dependencies based on the default value of a name control";
        private const string NumericPointerTooltipDescription = "Show numeric pointer value tooltip";
        private const string PathSelectorPatternTooltipDescription = "Use new pattern support for PathSelector";

        /// <summary>
        /// Feature toggle controlling whether timestamp text box is shown for axis min/max value
        /// </summary>
        public const string TimeStampTextBoxForAxisMinMaxValue = FeaturePrefix + "TimeStampTextBoxForAxisMinMaxValue";

        // Each cache is created once during static initialization from a const name, so the order
        // of the fields does not matter. This toggle is exposed as Incomplete, with no category or
        // description.
        private static readonly FeatureToggleValueCache _timestampTextBoxForAxisMinMaxValue = CreateFeatureToggleValueCache(TimeStampTextBoxForAxisMinMaxValue);

        /// <summary>
        /// Gets a value indicating whether timestamp text box is shown for axis min/max value
        /// </summary>
        public static bool IsTimeStampTextBoxForAxisMinMaxValueEnabled => _timestampTextBoxForAxisMinMaxValue.IsEnabled;

        /// <summary>
        /// Feature toggle controlling the Save Control Style command
        /// </summary>
        public const string SaveControlStyle = FeaturePrefix + "SaveControlStyle";

        // Exposed as Experimental, with no category or description.
        private static readonly FeatureToggleValueCache _saveControlStyle = CreateFeatureToggleValueCache(SaveControlStyle);

        /// <summary>
        /// Gets a value indicating whether the Save Control Style command is visible
        /// </summary>
        public static bool IsSaveControlStyleEnabled => _saveControlStyle.IsEnabled;

        /// <summary>
        /// Feature toggle controlling the Indeterminate Progress Bar command
        /// </summary>
        public const string IndeterminateProgressBarCommand = FeaturePrefix + "IndeterminateProgressBarCommand";

        // Exposed as NextRelease, with no category or description.
        private static readonly FeatureToggleValueCache _indeterminateProgressBarCommand = CreateFeatureToggleValueCache(IndeterminateProgressBarCommand);

        /// <summary>
        /// Gets a value indicating whether the Indeterminate Progress Bar command is visible
        /// </summary>
        public static bool IsIndeterminateProgressBarCommandEnabled => _indeterminateProgressBarCommand.IsEnabled;

        /// <summary>
        /// Feature toggle controlling the picture display for desktop VIs
        /// </summary>
        public const string PictureDisplay = FeaturePrefix + "PictureDisplay";

        // Exposed as Release under the Front Panel category.
        private static readonly FeatureToggleValueCache _pictureDisplay = CreateFeatureToggleValueCache(PictureDisplay);

        /// <summary>
        /// Gets a value indicating whether the picture display for desktop VIs is visible
        /// </summary>
        public static bool IsPictureDisplayEnabled => _pictureDisplay.IsEnabled;

        // This description sits beside its toggle rather than with the others. It is still used
        // only by the class attribute.
        private const string StringControlScrollingApiDescription = "Enable String Control Scrolling Method Nodes";

        /// <summary>
        /// Feature toggle controlling the String Control scrolling method nodes
        /// </summary>
        public const string StringControlScrollingApi = FeaturePrefix + "StringControlScrollingApi";

        // Exposed as Release under the Controls category.
        private static readonly FeatureToggleValueCache _stringControlScrollingApi = CreateFeatureToggleValueCache(StringControlScrollingApi);

        /// <summary>
        /// Gets a value indicating whether the String Control scrolling method nodes are enabled
        /// </summary>
        public static bool IsStringControlScrollingApiEnabled => _stringControlScrollingApi.IsEnabled;

        /// <summary>
        /// Feature toggle controlling the Set Image node
        /// </summary>
        public const string SetImageApi = FeaturePrefix + "SetImageApi";

        private static readonly FeatureToggleValueCache _setImageApi = CreateFeatureToggleValueCache(SetImageApi);

        /// <summary>
        /// Gets a value indicating whether the Set Image node is visible
        /// </summary>
        public static bool IsSetImageApiEnabled => _setImageApi.IsEnabled;

        /// <summary>
        /// Feature toggle controling whether control background and other color properties are configurable
        /// </summary>
        public const string TransparentControlCommands = FeaturePrefix + "TransparentControlCommands";

        // Exposed as Release under the Controls category with the background color description.
        private static readonly FeatureToggleValueCache _transparentControlCommands = CreateFeatureToggleValueCache(TransparentControlCommands);

        /// <summary>
        /// Gets a value indicating whether control background and other color properties are configurable
        /// </summary>
        public static bool IsTransparentControlCommandsEnabled => _transparentControlCommands.IsEnabled;

        /// <summary>
        /// Feature toggle controlling whether resource dependencies should be created based on name control data type
        /// </summary>
        public const string NameControlModelDependencyCreation = FeaturePrefix + "NameControlModelDependencyCreation";

        // Its attribute passes a category and description but no CodeReadiness, unlike the other
        // toggles on this class.
        private static readonly FeatureToggleValueCache _nameControlModelDependencyCreation = CreateFeatureToggleValueCache(NameControlModelDependencyCreation);

        /// <summary>
        /// Gets a value indicating whether resource dependencies should be created based on name control data type
        /// </summary>
        public static bool IsNameControlModelDependencyCreationEnabled => _nameControlModelDependencyCreation.IsEnabled;

        /// <summary>
        /// Feature toggle controlling whether numeric pointer tooltips should be shown
        /// </summary>
        public const string NumericPointerTooltip = FeaturePrefix + "NumericPointerTooltip";

        private static readonly FeatureToggleValueCache _numericPointerTooltip = CreateFeatureToggleValueCache(NumericPointerTooltip);

        /// <summary>
        /// Gets a value indicating whether numeric pointer tooltips should be shown
        /// </summary>
        public static bool IsNumericPointerTooltipEnabled => _numericPointerTooltip.IsEnabled;

        /// <summary>
        /// Feature toggle controlling whether PathSelector should use new pattern support
        /// </summary>
        public const string PathSelectorPatterns = FeaturePrefix + "PathSelectorPatterns";

        // Exposed as Release under the Controls category.
        private static readonly FeatureToggleValueCache _pathSelectorPatterns = CreateFeatureToggleValueCache(PathSelectorPatterns);

        /// <summary>
        /// Gets a value indicating whether PathSelector should use new pattern support
        /// </summary>
        public static bool IsPathSelectorPatternsEnabled => _pathSelectorPatterns.IsEnabled;
    }

}
