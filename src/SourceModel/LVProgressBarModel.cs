using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using System;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Represents a progress bar
    /// </summary>
    public abstract class LVProgressBarModel : PanelControlModel, IConfigurationPaneControl
    {
        /// <summary>
        /// The symbol for the FillBrush property.
        /// </summary>
        public static readonly PropertySymbol FillBrushSymbol = ExposePropertySymbol<LVProgressBarModel>(FillBrushName, (GetDefaultValueCallback)null, SMBrushPropertyExpressionSerializer.StaticInstance);

        /// <summary>
        /// The symbol for the IsIndeterminate property.
        /// </summary>
        public static readonly PropertySymbol IsIndeterminateSymbol = ExposePropertySymbol<LVProgressBarModel>(IsIndeterminateName, false)
            .WithService<LVProgressBarModel>(new HtmlPropertyGenerator("indeterminate", HtmlPropertySerializers.BooleanSerializer))
            .WithService<LVProgressBarModel>(new JsonPropertyGenerator("indeterminate", JsonPropertySerializers.BooleanSerializer));

        /// <summary>
        /// The symbol for the IsPercentVisible property.
        /// </summary>
        public static readonly PropertySymbol IsPercentVisibleSymbol = ExposePropertySymbol<LVProgressBarModel>(IsPercentVisibleName, false);
        
        /// <summary>
        /// The symbol for the Maximum property.
        /// </summary>
        public static readonly PropertySymbol MaximumSymbol = ExposePropertySymbol<LVProgressBarModel>(MaximumName, 100.0)
            .WithService<LVProgressBarModel>(new HtmlPropertyGenerator("max", HtmlPropertySerializers.DoubleSerializer))
            .WithService<LVProgressBarModel>(new JsonPropertyGenerator("maximum", JsonPropertySerializers.DoubleSerializer));

        /// <summary>
        /// The symbol for the Minimum property.
        /// </summary>
        public static readonly PropertySymbol MinimumSymbol = ExposePropertySymbol<LVProgressBarModel>(MinimumName, 0.0)
            .WithService<LVProgressBarModel>(new HtmlPropertyGenerator("min", HtmlPropertySerializers.DoubleSerializer))
            .WithService<LVProgressBarModel>(new JsonPropertyGenerator("minimum", JsonPropertySerializers.DoubleSerializer));

        /// <summary>
        /// The symbol for the Orientation property.
        /// </summary>
        public static readonly PropertySymbol OrientationSymbol = ExposePropertySymbol<LVLinearProgressBarModel>(OrientationName, SMOrientation.Horizontal)
            .WithService<LVLinearProgressBarModel>(new HtmlPropertyGenerator("orientation", HtmlPropertySerializers.OrientationSerializer))
            .WithService<LVLinearProgressBarModel>(new JsonPropertyGenerator("orientation", JsonPropertySerializers.OrientationSerializer));

        /// <summary>
        /// The symbol for the Value property.
        /// </summary>
        public static readonly PropertySymbol ValueSymbol = ExposePropertySymbol<LVProgressBarModel>(ValueName, 0.0);

        /// <summary>
        /// The name for the FillBrush property.
        /// </summary>
        public const string FillBrushName = "FillBrush";

        /// <summary>
        /// The name for the IsIndeterminate property.
        /// </summary>
        public const string IsIndeterminateName = "IsIndeterminate";

        /// <summary>
        /// The name for the IsPercentVisible property.
        /// </summary>
        public const string IsPercentVisibleName = "IsPercentVisible";

        /// <summary>
        /// The name for the Maximum property.
        /// </summary>
        public const string MaximumName = "Maximum";

        /// <summary>
        /// The name for the Minimum property.
        /// </summary>
        public const string MinimumName = "Minimum";

        /// <summary>
        /// The name for the Orientation property.
        /// </summary>
        public const string OrientationName = "Orientation";

        /// <summary>
        /// The name for the Value property.
        /// </summary>
        public const string ValueName = "Value";

        /// <summary>
        /// Gets or sets the Fill Brush of the control.
        /// </summary>
        public SMBrush FillBrush
        {
            set { SetOrReplaceImmediateValue(FillBrushSymbol, value); }
            get { return ImmediateValueOrDefault<SMBrush>(FillBrushSymbol); }
        }

        /// <summary>
        /// Gets or sets whether the indeterminate mode of the progress bar is enabled.
        /// </summary>
        public bool IsIndeterminate
        {
            set { SetOrReplaceImmediateValue(IsIndeterminateSymbol, value); }
            get { return ImmediateValueOrDefault<bool>(IsIndeterminateSymbol); }
        }

        /// <summary>
        /// Gets or sets whether the progress bar text should be visible.
        /// </summary>
        public bool IsPercentVisible
        {
            set { SetOrReplaceImmediateValue(IsPercentVisibleSymbol, value); }
            get { return ImmediateValueOrDefault<bool>(IsPercentVisibleSymbol); }
        }

        /// <summary>
        /// Gets or sets the maximum value of the progress bar.
        /// </summary>
        public double Maximum
        {
            set { SetOrReplaceImmediateValue(MaximumSymbol, value); }
            get { return ImmediateValueOrDefault<double>(MaximumSymbol); }
        }

        /// <summary>
        /// Gets or sets the minimum value of the progress bar.
        /// </summary>
        public double Minimum
        {
            set { SetOrReplaceImmediateValue(MinimumSymbol, value); }
            get { return ImmediateValueOrDefault<double>(MinimumSymbol); }
        }

        /// <summary>
        /// Gets or sets the orientation of the progress bar.
        /// </summary>
        public SMOrientation Orientation
        {
            // The Orientation symbol is exposed against the linear model, and the radial HTML
            // generator filters it out.
            set { SetOrReplaceImmediateValue(OrientationSymbol, value); }
            get { return ImmediateValueOrDefault<SMOrientation>(OrientationSymbol); }
        }

        /// <summary>
        /// Gets or sets the value of the progress bar.
        /// </summary>
        public double Value
        {
            set { SetOrReplaceImmediateValue(ValueSymbol, value); }
            get { return ImmediateValueOrDefault<double>(ValueSymbol); }
        }

        /// <inheritdoc />
        /// <remarks>We override this because we want the default value to be different than what the PropertySymbolMetadata defines.</remarks>
        public override object DefaultValue(PropertySymbol identifier)
        {
            // The model default for Maximum is 1.0 rather than the 100.0 registered with the
            // symbol. A new bar therefore spans 0 to 1, and a Value of 0.5 is halfway.
            if (identifier.Name == MaximumName)
            {
                return 1.0;
            }
            return base.DefaultValue(identifier);
        }

        /// <inheritdoc />
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Only the names listed here report a type from this class. A new property symbol must
            // be added here, or it falls through to the base type lookup.
            switch (identifier.Name)
            {
                case IsPercentVisibleName:
                case IsIndeterminateName:
                    return typeof(bool);
                case MaximumName:
                case MinimumName:
                case ValueName:
                    return typeof(double);
                case OrientationName:
                    return typeof(SMOrientation);
                case FillBrushName:
                    return typeof(SMBrush);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <inheritdoc />
        public override SMFont Font
        {
            // Progress bars carry no font. Reads always return null and writes are dropped, and
            // both web generators skip "VisualModel_Font".
            get { return null; }
            set { }
        }

        /// <inheritdoc />
        protected override IList<IDiagramEvent> SetupDiagramEvents()
        {
            var retval = base.SetupDiagramEvents();
            // A value-changed event is appended to the base diagram events.
            retval.Add(new ValueChangedDiagramEvent(this));
            return retval;
        }

        /// <inheritdoc />
        public override IEnumerable<ParsableNamespaceVersionCompatibility> ParsableNamespaceVersionCompatibility
        {
            get
            {
                // This adds the DesignLangFrag namespace at schema version zero to the namespaces
                // accepted on parse.
                return base.ParsableNamespaceVersionCompatibility
                    .Concat(new ParsableNamespaceVersionCompatibility(
                        ControlsLabViewNamespaces.DesignLangFrag,
                        NamespaceSchema.VersionZero).ToEnumerable());
            }
        }

        /// <inheritdoc />
        public override QueryResult<T> QueryService<T>()
        {
            // The control answers IDirectionalityBehavior with indicator-only behavior. Every
            // other service query goes to the base class.
            if (typeof(T) == typeof(IDirectionalityBehavior))
            {
                var result = new QueryResult<T>(DirectionalityBehavior.IndicatorOnly as T);
                return result;
            }
            return base.QueryService<T>();
        }

        /// <inheritdoc />
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.LVProgressBar";

        /// <summary>
        /// XamlGenerationHelper for Progress Bar.
        /// </summary>
        protected abstract class LVProgressBarXamlGenerationHelper : PanelControlXamlGenerationHelper
        {
            /// <inheritdoc />
            public override bool HasSkins
            {
                // Progress bars report no skins to XAML generation.
                get { return false; }
            }

            /// <inheritdoc />
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    case ValueName:
                        // Value maps to the XAML attribute ValidatedValue with an empty namespace.
                        // The other progress bar properties keep their default attribute names.
                        return new NameWithNamespace("ValidatedValue", string.Empty);
                    case IsPercentVisibleName:
                    case OrientationName:
                    case IsIndeterminateName:
                    case MaximumName:
                    case MinimumName:
                    case FillBrushName:
                        return DefaultAttributeName(propertyName);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }
        }

        /// <summary>
        /// Html Generator for LabVIEW progress bar.
        /// </summary>
        protected abstract class LVProgressBarHtmlGenerator : PanelControlHtmlGenerator
        {
            /// <inheritdoc />
            public override IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model)
            {
                // "indeterminate" and "value" are reserved because the generator writes them from
                // the model.
                return base.GetReservedHtmlAttributeNames(model).Concat(new[] { "indeterminate", "value" });
            }

            /// <inheritdoc />
            protected override bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
            {
                var controlModel = (LVProgressBarModel)context.ControlModel;

                switch (propertyName)
                {
                    // FillBrush, Foreground, IsPercentVisible and the font produce nothing in
                    // HTML. The JSON list below repeats these cases and must be kept in step with
                    // this one.
                    case FillBrushName:
                    case "Foreground":
                    case IsPercentVisibleName:
                    case "VisualModel_Font":
                        return false;
                    case IsIndeterminateName:
                        // The cast assumes CurrentValue is a bool, matching the type
                        // GetPropertyType reports for IsIndeterminate.
                        return context.GenerateBoolean("indeterminate", (bool)propertyExpression.CurrentValue);
                    case ValueName:
                        // Value has no generator service on its symbol, so it is emitted here as a
                        // double, matching its reported type.
                        return context.GenerateNumeric("value", propertyExpression.CurrentValue, NITypes.Double);
                    default:
                        return base.TryGenerateHtmlProperty(propertyName, propertyExpression, context);
                }
            }

            /// <inheritdoc />
            protected override bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
            {
                switch (propertyName)
                {
                    // These cases produce no JSON property, mirroring the HTML list above.
                    case FillBrushName:
                    case "Foreground":
                    case IsPercentVisibleName:
                    case "VisualModel_Font":
                        return false;
                    case IsIndeterminateName:
                        return context.GenerateBoolean("indeterminate", (bool)propertyExpression.CurrentValue);
                    case ValueName:
                        return context.GenerateNumeric("value", propertyExpression.CurrentValue, NITypes.Double);
                    default:
                        return base.TryGenerateJsonProperty(propertyName, propertyExpression, context);
                }
            }
        }
    }

    /// <summary>
    /// Provides property information for progress bars
    /// </summary>
    [ExportModelPropertyInfo(typeof(LVProgressBarModel))]
    public class LVProgressBarPropertyInfo : IModelPropertyInfo
    {
        /// <inheritdoc />
        public PropertySymbol DefaultBindableProperty 
            => LVProgressBarModel.ValueSymbol;

        /// <inheritdoc />
        public IEnumerable<PropertySymbol> NonBindableProperties 
            => Enumerable.Empty<PropertySymbol>();
    }
}
