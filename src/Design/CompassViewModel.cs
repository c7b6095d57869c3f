using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model for Compasss.
    /// </summary>
    public class CompassViewModel : NumericControlViewModel
    {
        /// <summary>
        /// Create a CompassViewModel
        /// </summary>
        /// <param name="model">The LVControlModel backing this CompassViewModel</param>
        public CompassViewModel(Element model) : base(model) { }

        /// <summary>
        /// Gets the uri for the control foreground image.
        /// </summary>
        protected override ResourceUri ForegroundUri => new ResourceUri(typeof(CompassViewModel), "Resources/FrontPanel/NeutralCompassIndicator");

        /// <summary>
        /// Gets the supported skin types.
        /// </summary>
        public override IEnumerable<Type> SkinTypes => Enumerable.Empty<Type>();

        /// <summary>
        /// Sets a property given a property identifier and a value instance
        /// </summary>
        /// <param name="identifier">PropertySymbol identifier</param>
        /// <param name="value">Value instance</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // Changes are pushed onto the design-time Compass. Unknown names fall through to the
            // base class.
            var compass = ProxiedElement as Compass;
            switch (identifier.Name)
            {
                case nameof(CompassModel.InteractionMode):
                    // The incoming value is not read. The view always gets Computed, Slide,
                    // Absolute and OutsideRingWheel together.
                    compass.InteractionMode = CompassInteractionModes.Computed | CompassInteractionModes.Slide |
                                              CompassInteractionModes.Absolute | CompassInteractionModes.OutsideRingWheel;
                    break;
                case nameof(CompassModel.NumericHeadingVisibility):
                    compass.NumericHeadingVisibility = (Visibility)value;
                    break;
                case nameof(CompassModel.ReverseNeedleVisibility):
                    compass.ReverseNeedleVisibility = (Visibility)value;
                    break;
                case nameof(CompassModel.UseAnimation):
                    compass.UseAnimation = (bool)value;
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <summary>
        /// Creates the visual representation based on the specified type of control
        /// </summary>
        /// <param name="numericType">The type of number</param>
        /// <returns>The visual representation of the numeric control corresponding to the selected type </returns>
        protected override FrameworkElement CreateViewForType(Type numericType)
        {
            // numericType is not used, so every numeric type gets the same Compass view.
            return new Compass();
        }

        /// <summary>
        /// Gets a value indicating on which sides the view is resizable.
        /// </summary>
        public override ResizeDirections ResizeDirections => ResizeDirections.Right | ResizeDirections.Bottom | ResizeDirections.BottomRight | ResizeDirections.BottomLeft;

        /// <summary>
        /// Gets the behavior for preserving the aspect ratio of this ModelessView on manual or interactive resizes.
        /// </summary>
        public override AspectRatioBehavior AspectRatioBehavior => AspectRatioBehavior.Preserved;
    }
}
