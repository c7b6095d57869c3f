using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model class for the Odometer control.
    /// </summary>
    public class OdometerModel : LockedDoubleNumericControlModel, IDirectionalControl
    {
        /// <summary> Defines all possible modes of interactions </summary>
        public const OdometerInteractionModes AllInteractionModes = OdometerInteractionModes.MouseInteractions | OdometerInteractionModes.KeyboardInteractions;

        #region Property Symbols

        /// <summary>
        /// Used both for the XML element name and for the parser factory registration; changing it
        /// stops previously saved elements from matching this parser.
        /// </summary>
        private const string OdometerName = "Odometer";
        /// <summary> The InteractionMode property symbol </summary>
        public const string InteractionModeName = "InteractionMode";
        /// <summary> Symbol for Use Animation property </summary>
        public const string UseAnimationName = "UseAnimation";
        /// <summary> Symbol for the IntegerDigitCount property </summary>
        public const string IntegerDigitCountName = "IntegerDigitCount";
        /// <summary> Symbol for the FractionDigitCount property </summary>
        public const string FractionDigitCountName = "FractionDigitCount";
        /// <summary> Symbol for the Fraction Background property </summary>
        public const string FractionBackgroundName = "FractionBackground";
        /// <summary> Symbol for the Fraction Foreground property </summary>
        public const string FractionForegroundName = "FractionForeground";

        /// <summary> The InteractionMode property symbol </summary>
        public static readonly PropertySymbol InteractionModeSymbol = UIModel.ExposePropertySymbol<OdometerModel>(InteractionModeName, OdometerInteractionModes.None);
        /// <summary> Should the Use Animation property should be used </summary>
        public static readonly PropertySymbol UseAnimationSymbol = UIModel.ExposePropertySymbol<OdometerModel>(UseAnimationName, true);
        /// <summary> The value for the IntegerDigitCount property </summary>
        public static readonly PropertySymbol IntegerDigitCountSymbol = UIModel.ExposePropertySymbol<OdometerModel>(IntegerDigitCountName, 6);
        /// <summary> The value for the FractionDigitCount property </summary>
        public static readonly PropertySymbol FractionDigitCountSymbol = UIModel.ExposePropertySymbol<OdometerModel>(FractionDigitCountName, 1);
        /// <summary> The value for the Fraction Background property </summary>
        public static readonly PropertySymbol FractionBackgroundSymbol = UIModel.ExposePropertySymbol<OdometerModel>(FractionBackgroundName, new SMSolidColorBrush(SMColors.White), SMBrushPropertyExpressionSerializer.StaticInstance);
        /// <summary> The value for the Fraction Foreground property </summary>
        public static readonly PropertySymbol FractionForegroundSymbol = UIModel.ExposePropertySymbol<OdometerModel>(FractionForegroundName, new SMSolidColorBrush(SMColors.Black), SMBrushPropertyExpressionSerializer.StaticInstance);

        #endregion

        /// <summary>
        /// Default constructor to programatically instantiate the class.
        /// </summary>
        protected OdometerModel()
        {
        }

        /// <inheritdoc />
        public override XName XmlElementName => XName.Get(OdometerName, XmlNamespace);

        /// <summary>
        /// Called to parse the element
        /// </summary>
        /// <param name="info">Describes the element to be created</param>
        /// <returns>The created model</returns>
        [XmlParserFactoryMethod(OdometerName, XmlNamespace)]
        public static OdometerModel Create(IElementCreateInfo info)
        {
            // The parameterless constructor is protected, so parsed instances come only through
            // here and are populated by Initialize.
            var model = new OdometerModel();
            model.Initialize(info);
            return model;
        }

        /// <inheritdoc />
        public override IEnumerable<PartInformation> ControlDesignParts => Enumerable.Empty<PartInformation>();

        /// <summary>
        /// The OdometerInteractionMode specifies what kind of input control the user
        /// has to modify the control's value.
        /// </summary>
        public OdometerInteractionModes InteractionMode
        {
            get
            {
                // Returns None when no value has been set, so a new odometer is display-only.
                return ImmediateValueOrDefault<OdometerInteractionModes>(InteractionModeSymbol);
            }

            set
            {
                // Directionality is derived from InteractionMode, so it is read before the write
                // and its change is announced only when it actually flips. For example, None to
                // MouseInteractions flips Out to InOut, but MouseInteractions to
                // AllInteractionModes does not.
                Directionality startDirectionality = Directionality;
                SetOrReplaceImmediateValue(InteractionModeSymbol, value);
                if (startDirectionality != Directionality)
                {
                    TransactionRecruiter.EnlistPropertyChanged(this, IDirectionalControlConstants.DirectionalityName);
                }
            }
        }

        /// <summary>
        /// This property specific whether or not to use animation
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
        /// Gets or sets the number of digit in the integer section of the odometer.
        /// </summary>
        public int IntegerCount
        {
            get
            {
                return ImmediateValueOrDefault<int>(IntegerDigitCountSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(IntegerDigitCountSymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets the number of digit in the fractional section of the odometer.
        /// </summary>
        public int FractionDigitCount
        {
            get
            {
                return ImmediateValueOrDefault<int>(FractionDigitCountSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(FractionDigitCountSymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets the fraction area's background.
        /// </summary>
        public SMBrush FractionBackground
        {
            get
            {
                return ImmediateValueOrDefault<SMBrush>(FractionBackgroundSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(FractionBackgroundSymbol, value);
            }
        }

        /// <summary>
        /// Gets or sets the fraction area's foreground.
        /// </summary>
        public SMBrush FractionForeground
        {
            get
            {
                return ImmediateValueOrDefault<SMBrush>(FractionForegroundSymbol);
            }

            set
            {
                SetOrReplaceImmediateValue(FractionForegroundSymbol, value);
            }
        }

        /// <inheritdoc />
        public override object? DefaultValue(PropertySymbol identifier)
        {
            // Keep these defaults in step with the ones passed to ExposePropertySymbol above, or
            // the symbol and the model will report different defaults.
            return identifier.Name switch
            {
                UseAnimationName => true,
                InteractionModeName => OdometerInteractionModes.None,
                IntegerDigitCountName => 6,
                FractionDigitCountName => 1,
                FractionBackgroundName => new SMSolidColorBrush(SMColors.White),
                FractionForegroundName => new SMSolidColorBrush(SMColors.Black),
                _ => base.DefaultValue(identifier),
            };
        }

        /// <inheritdoc />
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // A property added to this model needs an entry here, in DefaultValue and in the XAML
            // helper's AttributeName.
            return identifier.Name switch
            {
                InteractionModeName => typeof(OdometerInteractionModes),
                UseAnimationName => typeof(bool),
                IntegerDigitCountName => typeof(int),
                FractionDigitCountName => typeof(int),
                FractionBackgroundName => typeof(SMBrush),
                FractionForegroundName => typeof(SMBrush),
                _ => base.GetPropertyType(identifier),
            };
        }

        /// <inheritdoc/>
        public override XamlGenerationHelper XamlGenerationHelper => new OdometerXamlHelper();

        /// <inheritdoc/>
        public Directionality Directionality
        {
            // Any non-None mode, even keyboard alone, counts as InOut.
            get => InteractionMode != OdometerInteractionModes.None ?
                Directionality.InOut :
                Directionality.Out;
            set
            {
                switch (value)
                {
                    case Directionality.InOut:
                        // Setting InOut turns on both mouse and keyboard interaction, which reads
                        // back as InOut.
                        InteractionMode = AllInteractionModes;
                        break;
                    case Directionality.Out:
                        // Setting Out clears every interaction mode.
                        InteractionMode = OdometerInteractionModes.None;
                        break;
                    default:
                        // Only InOut and Out can be set; any other directionality throws.
                        throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Xaml helper for the Odometer
        /// </summary>
        protected class OdometerXamlHelper : NumericControlXamlHelper
        {
            public OdometerXamlHelper()
            {
            }

            /// <inheritdoc/>
            public override Type ControlType => typeof(Odometer);

            /// <inheritdoc/>
            public override bool HasSkins => false;

            /// <inheritdoc />
            public override NameWithNamespace AttributeName(UIModel? model, PropertySymbol propertyName)
            {
                string name = propertyName.Name;
                // The odometer's own properties map to attributes by their default names; all
                // others go through the numeric helper's mapping.
                if (name == InteractionModeName ||
                    name == UseAnimationName ||
                    name == IntegerDigitCountName ||
                    name == FractionDigitCountName ||
                    name == FractionBackgroundName ||
                    name == FractionForegroundName)
                {
                    return DefaultAttributeName(propertyName);
                }

                return base.AttributeName(model, propertyName);
            }
        }
    }
}
