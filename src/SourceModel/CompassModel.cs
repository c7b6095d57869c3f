using NationalInstruments.Controls.NativeTarget;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Linq;
using NationalInstruments.Controls.Design.Resources;
using System.Linq;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Represents the Compass model
    /// </summary>
    public class CompassModel : LockedDoubleNumericControlModel, IDirectionalControl
    {
        /// <summary>
        /// All interaction modes of the compass combined.
        /// </summary>
        public const CompassInteractionModes AllInteractionModes = (CompassInteractionModes)15;

        /// <summary>
        /// Symbol for ReverseNeedleVisibility.
        /// </summary>
        public static readonly PropertySymbol ReverseNeedleVisibilitySymbol = UIModel.ExposePropertySymbol<CompassModel>(ReverseNeedleVisibilityName, Visibility.Visible);

        /// <summary>
        /// Symbol for UseAnimation.
        /// </summary>
        public static readonly PropertySymbol UseAnimationSymbol = UIModel.ExposePropertySymbol<CompassModel>(UseAnimationName, true);

        /// <summary>
        /// Symbol for NumericHeadingVisibility.
        /// </summary>
        public static readonly PropertySymbol NumericHeadingVisibilitySymbol = UIModel.ExposePropertySymbol<CompassModel>(NumericHeadingVisibilityName, Visibility.Visible);

        /// <summary>
        /// Symbol for InteractionMode.
        /// </summary>
        public static readonly PropertySymbol InteractionModeSymbol = UIModel.ExposePropertySymbol<CompassModel>(InteractionModeName, CompassInteractionModes.NoInteraction);

        private const string CompassName = "Compass";

        /// <summary>
        /// Name of the ReverseNeedleVisibilitySymbol
        /// </summary>
        public const string ReverseNeedleVisibilityName = "ReverseNeedleVisibility";

        /// <summary>
        /// Name of the UseAnimationSymbol
        /// </summary>
        public const string UseAnimationName = "UseAnimation";

        /// <summary>
        /// Name of the NumericHeadingVisibilitySymbol
        /// </summary>
        public const string NumericHeadingVisibilityName = "NumericHeadingVisibility";

        /// <summary>
        /// Name of the InteractionModeSymbol
        /// </summary>
        public const string InteractionModeName = "InteractionMode";

        /// <summary>
        /// Constructor
        /// </summary>
        protected CompassModel()
        {
        }

        static CompassModel()
        {
            // The compass cannot be sized below 205 by 205. Unlike the combo box's HTML-only
            // override, this overrides the serializable metadata for all CompassModel instances.
            VisualModel.MinWidthSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(205f), typeof(CompassModel));
            VisualModel.MinHeightSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(205f), typeof(CompassModel));
        }

        /// <inheritdoc/>
        public override XName XmlElementName => XName.Get(CompassName, SourceModelConstants.ControlsNamespace);

        /// <summary>
        /// Parser factory method. This method is called to create the appropriate element based on an element being parsed.
        /// </summary>
        /// <param name="info">The information associated with the element being parsed.</param>
        /// <returns>A new element associated with the element's serialization info.</returns>
        [XmlParserFactoryMethod(CompassName, NationalInstruments.Controls.SourceModel.SourceModelConstants.ControlsNamespace)]
        public static CompassModel Create(IElementCreateInfo info)
        {
            var toReturn = new CompassModel();
            toReturn.Initialize(info);
            return toReturn;
        }

        /// <inheritdoc/>
        public override IEnumerable<PartInformation> ControlDesignParts => Enumerable.Empty<PartInformation>();

        /// <summary>
        /// Gets or sets the interaction modes of the compass.
        /// </summary>
        public CompassInteractionModes InteractionMode
        {
            get
            {
                return ImmediateValueOrDefault<CompassInteractionModes>(InteractionModeSymbol);
            }
            set
            {
                // Directionality is derived from InteractionMode, so its old value must be read
                // before the write. Notification is raised only when the write flips between
                // Indicator and Value. Switching between two modes that are both not NoInteraction
                // raises none.
                var oldBehavior = Directionality;
                SetOrReplaceImmediateValue(InteractionModeSymbol, value);
                if (oldBehavior != Directionality)
                {
                    TransactionRecruiter.EnlistPropertyChanged(this, IDirectionalControlConstants.DirectionalityName);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether animation is used.
        /// </summary>
        public bool UseAnimation
        {
            get
            {
                return ImmediateValueOrDefault<bool>(UseAnimationSymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(UseAnimationSymbol, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether reverse needle is visible.
        /// </summary>
        public Visibility ReverseNeedleVisibility
        {
            get
            {
                return ImmediateValueOrDefault<Visibility>(ReverseNeedleVisibilitySymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(ReverseNeedleVisibilitySymbol, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether numeric heading is visible.
        /// </summary>
        public Visibility NumericHeadingVisibility
        {
            get
            {
                return ImmediateValueOrDefault<Visibility>(NumericHeadingVisibilitySymbol);
            }
            set
            {
                SetOrReplaceImmediateValue(NumericHeadingVisibilitySymbol, value);
            }
        }

        /// <inheritdoc/>
        public override object DefaultValue(PropertySymbol identifier)
        {
            // These must agree with the defaults passed to ExposePropertySymbol above:
            // NoInteraction, true, Visible, Visible.
            switch (identifier.Name)
            {
                case InteractionModeName:
                    return CompassInteractionModes.NoInteraction;
                case UseAnimationName:
                    return true;
                case ReverseNeedleVisibilityName:
                    return Visibility.Visible;
                case NumericHeadingVisibilityName:
                    return Visibility.Visible;
                default:
                    return base.DefaultValue(identifier);
            }
        }

        /// <inheritdoc/>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Each compass property declares its own type. Any other name goes to the base class.
            switch (identifier.Name)
            {
                case InteractionModeName:
                    return typeof(CompassInteractionModes);
                case UseAnimationName:
                    return typeof(bool);
                case ReverseNeedleVisibilityName:
                    return typeof(Visibility);
                case NumericHeadingVisibilityName:
                    return typeof(Visibility);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <inheritdoc/>
        public override XamlGenerationHelper XamlGenerationHelper => new CompassXamlHelper();

        /// <summary>
        /// Gets and sets the Directionality property.
        /// </summary>
        public Directionality Directionality
        {
            get
            {
                // Any mode other than NoInteraction counts as Value, so a partial set of modes
                // still reports Value.
                return (InteractionMode != CompassInteractionModes.NoInteraction) ? Directionality.Value : Directionality.Indicator;
            }
            set
            {
                // Setting Value turns on AllInteractionModes, not the modes chosen before. Going
                // from Indicator back to Value therefore does not restore an earlier partial set.
                switch (value)
                {
                    case Directionality.Value:
                        InteractionMode = AllInteractionModes;
                        break;
                    case Directionality.Indicator:
                        InteractionMode = CompassInteractionModes.NoInteraction;
                        break;
                    default:
                        // Any other Directionality member is rejected rather than ignored.
                        throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Class to generate the XAML for the Compass Family.
        /// </summary>
        protected class CompassXamlHelper : NumericControlXamlHelper
        {
            /// <summary>
            /// Constructor
            /// </summary>
            public CompassXamlHelper()
            {
            }

            /// <inheritdoc/>
            public override Type ControlType => typeof(Compass);

            /// <inheritdoc/>
            public override bool HasSkins => false;

            /// <inheritdoc/>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                string name = propertyName.Name;
                // These four compass properties are written under their own names. All others keep
                // the numeric helper's naming.
                if (name == InteractionModeName || name == UseAnimationName ||
                    name == ReverseNeedleVisibilityName || name == NumericHeadingVisibilityName)
                {
                    return this.DefaultAttributeName(propertyName);
                }
                else
                {
                    return base.AttributeName(model, propertyName);
                }
            }
        }
    }
}
