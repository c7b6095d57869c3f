using System;
using NationalInstruments.Controls.Legacy.DataAdapters;
using NationalInstruments.Controls.Legacy;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.Core;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Faceplate Model class for <see cref="AxisProxy"/>
    /// </summary>
    public abstract class AxisModel : ScaleModel
    {
        /// <summary>
        /// PropertyNames
        /// </summary>
        public const string MajorGridLinesName = "MajorGridLines";

        /// <summary>
        /// <see cref="PropertySymbol"/> for the <see cref="MajorGridLines"/> property. 
        /// </summary>
        public static readonly PropertySymbol MajorGridLinesSymbol = ExposePropertySymbol<AxisModel>(MajorGridLinesName, null).WithDifferenceNotSupportedMetadata("MajorGridLines should not be displayed to the user");
        /// <summary>
        /// <see cref="PropertySymbol"/> for the <see cref="MinorTickVisibility"/> property. 
        /// </summary>
        public static readonly PropertySymbol MinorTickVisibilitySymbol = ExposePropertySymbol<AxisModel>(MinorTickVisibilityName, SMVisibility.Visible);

        /// <summary>
        /// <see cref="PropertySymbol"/> for the <see cref="MinorGridLinesColor"/> property. 
        /// </summary>
        public static readonly PropertySymbol MinorGridLinesColorSymbol = ExposePropertySymbol<AxisModel>("MinorGridLinesColor", SMColors.Transparent);

        /// <summary>
        /// Name of the <see cref="MinorTickVisibility"/>
        /// </summary>
        public const string MinorTickVisibilityName = "MinorTickVisibility";
        /// <summary>
        /// Gets or sets the major grid lines
        /// </summary>
        public GridLinesModel MajorGridLines
        {
            get
            {
                // Stored as a child model value, not an immediate value. It can be null until
                // EnsureMajorGridLines runs.
                return ModelValueOrDefault<GridLinesModel>(MajorGridLinesSymbol);
            }
            set
            {
                SetModelValue(MajorGridLinesSymbol, value);
            }
        }
        /// <summary>
        /// Gets or sets the visibility of the minor ticks
        /// </summary>
        public SMVisibility MinorTickVisibility
        {
            get
            {
                return ImmediateValueOrDefault<SMVisibility>(MinorTickVisibilitySymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(MinorTickVisibilitySymbol, value);
            }
        }
        /// <summary>
        /// Gets or sets the color of the minor grid lines
        /// </summary>
        public SMColor MinorGridLinesColor
        {
            get
            {
                return ImmediateValueOrDefault<SMColor>(MinorGridLinesColorSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(MinorGridLinesColorSymbol, value);
            }
        }
        /// <summary>
        /// Ensures the <see cref="MajorGridLines"/> are created. If they are not created they are created given the specified <paramref name="info"/>
        /// </summary>
        public GridLinesModel EnsureMajorGridLines(IElementCreateInfo info)
        {
            // Creates and stores the grid lines only when none exist. Later calls return the
            // stored instance and ignore info.
            return MajorGridLines ?? (MajorGridLines = CreateMajorGridLines(info));
        }

        /// <summary>
        /// Creates the faceplate model for MajorGridLines
        /// </summary>
        protected virtual GridLinesModel CreateMajorGridLines(IElementCreateInfo info)
        {
            // A null info falls back to ElementCreateInfo.ForNew.
            return GridLinesModel.Create(info ?? ElementCreateInfo.ForNew);
        }

        /// <summary>
        /// Gets the type of a property given it's <paramref name="identifier"/>
        /// </summary>
        /// <inheritdoc/>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Only MajorGridLines is resolved here; every other name goes to the base class.
            switch (identifier.Name)
            {
                case MajorGridLinesName:
                    return typeof(GridLinesModel);
                default:
                    return base.GetPropertyType(identifier);
            }
        }
        /// <summary>
        /// Sets the label presenter for MajorDivisions so we don't get unexpected results at run time
        /// </summary>
        protected override void SetMajorDivisionsLabelPresenter()
        {
            // Replaces the label presenter with one parsed from the invariant string of this
            // formatter. The formatter is given the two format strings "0.#####" and "0.00E0".
            MajorDivisions.LabelPresenter = SMValueFormatter.GetFormatterFromInvariantString(new GeneralValueFormatter("0.#####", "0.00E0").ToString());
        }

        /// <inheritdoc />
        public override string ControlProxyKind { get; } = "NationalInstruments.Controls.AxisDouble";

        /// <summary>
        /// Helper class to make generation of XAML for axes easier.
        /// </summary>
        protected abstract class AxisXamlHelper : ScaleXamlHelper
        {
            /// <summary>
            /// Visits a property
            /// </summary>
            /// <inheritdoc />
            public override void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                base.VisitProperty(model, propertySymbol, propertyValue, uiElement, context);
            }
            /// <summary>
            /// Visits a component
            /// </summary>
            /// <inheritdoc />
            public override void VisitComponent(UIModel model, UIModel component, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                AxisModel axisModel = (AxisModel)model;

                // Any GridLinesModel component is treated as the major grid lines. It is written
                // as a nested MajorGridLines element in the axis element's namespace, and all
                // other components go to the base class.
                if (component is GridLinesModel)
                {
                    // Create the xaml element name 
                    var propertyName = new NameWithNamespace(MajorGridLinesName, uiElement.ParsedType.Namespace);

                    // Generate the grid lines xaml element
                    var gridLinesGeneratedXaml = XamlGenerationHelper.GenerateXamlForModel(component, context);

                    // Stroke is added after the grid lines markup is generated, using the model's
                    // Color converted to a WPF Color.
                    gridLinesGeneratedXaml.AttributePropertyValues.Add(
                        new NameWithNamespace("Stroke", string.Empty),
                        (System.Windows.Media.Color)((GridLinesModel)component).Color);

                    // Attach the xaml element to the axis proxy
                    uiElement.ElementPropertyValues.Add(propertyName, gridLinesGeneratedXaml);
                }
                else
                    base.VisitComponent(model, component, uiElement, context);
            }
            /// <summary>
            /// Some XAML properties are not stored under a single <see cref="PropertySymbol"/>. This function
            /// has a chance to add additional XAML to the UI element representing an AxisProxy. 
            /// <see cref="GenerateAdditionalData"/>
            /// </summary>
            /// <inheritdoc />
            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
            {
                // The base data is generated first, and the minor division and minor grid line
                // elements are then added to the same element.
                base.GenerateAdditionalData(model, uiElement, context);
                // The model must be an AxisModel, or this cast throws.
                AxisModel axisModel = (AxisModel)model;


                // Generate minor division information
                var minorDivisionXaml = new TypelessXamlElement(new NameWithNamespace("RangeDivisions", "http://schemas.ni.com/controls/2009/xaml/presentation"));

                // Minor ticks take their brush from ScaleColor, not from a separate minor tick
                // color. Their visibility is converted to a WPF Visibility.
                var minorDivisionVisibility = axisModel.MinorTickVisibility.ToVisibility();
                minorDivisionXaml.AttributePropertyValues.Add(new NameWithNamespace("TickVisibility", string.Empty), minorDivisionVisibility);
                minorDivisionXaml.AttributePropertyValues.Add(new NameWithNamespace("TickBrush", string.Empty), (System.Windows.Media.Color)axisModel.ScaleColor);

                // RangeDivisions is created in the NI presentation namespace, but the
                // MinorDivisions property element uses the axis element's own namespace.
                var minorDivisionName = new NameWithNamespace("MinorDivisions", uiElement.ParsedType.Namespace);
                uiElement.ElementPropertyValues.Add(minorDivisionName, minorDivisionXaml);

                // Generate minor gridline information
                var minorGridLinesXaml = new TypelessXamlElement(new NameWithNamespace("GridLines", uiElement.ParsedType.Namespace));
                // MinorGridLinesColor defaults to Transparent, so minor grid lines do not show
                // until a color is set.
                minorGridLinesXaml.AttributePropertyValues.Add(new NameWithNamespace("Stroke", string.Empty), (System.Windows.Media.Color)axisModel.MinorGridLinesColor);
                // Both minor elements are added for every axis, whatever their values.
                uiElement.ElementPropertyValues.Add(new NameWithNamespace("MinorGridLines", uiElement.ParsedType.Namespace), minorGridLinesXaml);
            }
        }
    }
}
