using System;
using System.Windows;
using System.Windows.Controls;

using Foundation;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// ViewModel class for LEDs.
    /// </summary>
    [PreserveAttribute(AllMembers = true)]
    public class BooleanLEDViewModel : BooleanContentButtonViewModel
    {
        /// <summary>
        /// Padding added to the measured text size. When the content is collapsed, it is the whole
        /// minimum size.
        /// </summary>
        private readonly SMSize _minSizePadding = new SMSize(9, 9);

        /// <summary>
        /// BooleanLEDViewModel constructor.
        /// </summary>
        /// <param name="model">View Model that this wraps.</param>
        public BooleanLEDViewModel(BooleanLEDModel model)
            : base(model)
        {
        }

        /// <summary>
        /// A hard cast: the constructor only accepts a BooleanLEDModel, so this cannot fail for
        /// models passed through it.
        /// </summary>
        private BooleanLEDModel LEDModel => (BooleanLEDModel)Model;
        /// <summary>
        /// Null when the proxied element is not an LED; the foreground cases in SetProperty
        /// dereference it without a check.
        /// </summary>
        private LED LED => ProxiedElement as LED;

        #region ClassOverrides
        /// <summary>
        /// Create view is separated from the creation of portal
        /// </summary>
        /// <returns>returns newly created generic object.</returns>
        public override object CreateView()
        {
            BooleanButton booleanPlatformView = CreatePlatformView(LEDModel);
            RegisterValueChangeFromView(booleanPlatformView);

            // The platform view is created editable; CreatePlatformView already sets this, and
            // both places must agree.
            booleanPlatformView.IsReadOnly = false;

            return booleanPlatformView;
        }

        /// <summary>
        /// Handles property changed events from the model
        /// </summary>
        /// <param name="modelElement">The element reporting the change.</param>
        /// <param name="propertyName">The name of the property that changed.</param>
        /// <param name="transactionItem">
        /// TransactionItem containing data about the transaction corresponding the the property change.
        /// May be null if no transaction is currently open.
        /// </param>
        public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
        {
            base.ModelPropertyChanged(modelElement, propertyName, transactionItem);
            // All four font property names take the same path, because any of them changes the
            // measured text size.
            if (propertyName == "Font" ||
                propertyName == "FontFamily" ||
                propertyName == "FontSize" ||
                propertyName == "FontStyle")
            {
                // A rollback restores the size recorded in the transaction. Coercing again would
                // record a fresh size change while undoing.
                if (ShouldCoerceModelSize(transactionItem) && transactionItem is PropertyTransactionItem)
                {
                    // When the reported old font equals the current font, nothing measurable
                    // changed, so the size is left as it is.
                    if (GetOldFontWhenFontChanged(transactionItem) == Model.Font)
                    {
                        return;
                    }

                    CoerceModelSize();
                }
            }
            else if (propertyName == "ContentVisibility" && ShouldCoerceModelSize(transactionItem))
            {
                // Showing the content can raise the minimum size, so the model is grown to fit it.
                CoerceModelSize();
            }
        }

        private bool ShouldCoerceModelSize(TransactionItem transactionItem)
        {
            return !transactionItem.IsRollbackItem();
        }

        /// <summary>
        /// Coerce model size so that it is greater or equal to minimum size owned by a view model.
        /// </summary>
        protected void CoerceModelSize()
        {
            // Values are read before the transaction opens. Each dimension can only grow, never
            // shrink. Example: minimum 50x25 and model 40x30 give width 50 and height 30.
            var newMinSize = ViewMinimumSize;
            var currentHeight = Model.Height;
            var currentWidth = Model.Width;

            TransactionManager.TransactViewControlsSizeBehavior("Change LED size", () =>
            {
                if (newMinSize.Height > currentHeight)
                {
                    Model.Height = newMinSize.Height;
                }

                if (newMinSize.Width > currentWidth)
                {
                    Model.Width = newMinSize.Width;
                }
            });
        }

        /// <summary>
        /// Gets this Element's minimum size.
        /// </summary>
        public override SMSize ViewMinimumSize
        {
            get
            {
                // If the content is rendered in the visualization, take that size into account.
                if (LEDModel.ContentVisibility == Visibility.Collapsed)
                {
                    // With the content collapsed, only the padding counts, and the base minimum is
                    // not consulted.
                    return _minSizePadding;
                }

                // Example: text measuring 40.3x15.2 plus 9x9 padding gives 49.3x24.2, which is
                // ceiled to 50x25 and then combined with the base minimum.
                SMSize newMinSize = (SMSize)GetContentMinSize(LEDModel.TrueContent, LEDModel.FalseContent, LEDModel.Font) +
                    _minSizePadding;
                newMinSize = new SMSize((float)Math.Ceiling(newMinSize.Width), (float)Math.Ceiling(newMinSize.Height));
                return SMSize.Union(newMinSize, base.ViewMinimumSize);
            }
        }

        /// <summary>
        /// Calculates the new size that the LED should be resized to for the provided string content.
        /// </summary>
        /// <param name="content">
        /// New text content to update control to, even if it has not yet been set as the model's property value.
        /// This is used primarily when the string content is in the process of being edited.
        /// </param>
        /// <returns>Object with size and minimum size information.</returns>
        protected override SizeWithMinimums CalculateSizeForUpdatedTextContent(string content)
        {
            // The default covers collapsed content, so the text being edited is ignored in that
            // case.
            SMSize newMinSize = _minSizePadding;
            if (LEDModel.ContentVisibility != Visibility.Collapsed)
            {
                // The edited string replaces whichever of the two contents is being edited; the
                // other one comes from the model.
                newMinSize = (SMSize)GetContentMinSize(
                    EditingTrueContent ? content : LEDModel.TrueContent,
                    EditingTrueContent ? LEDModel.FalseContent : content,
                    Model.Font) +
                    _minSizePadding;
            }

            // Negative sizes are clamped to zero before rounding up. The current model size is
            // kept if it is already larger than the minimum.
            double min_width = Math.Ceiling(Math.Max(newMinSize.Width, 0));
            double min_height = Math.Ceiling(Math.Max(newMinSize.Height, 0));
            double width = Math.Max(LEDModel.Width, min_width);
            double height = Math.Max(LEDModel.Height, min_height);
            return new SizeWithMinimums(width, height, min_width, min_height);
        }

        /// <summary>
        /// Gets the minimum size based on the font and text of the LED when it has a reasonable size and text.
        /// </summary>
        /// <param name="trueContent">True content text, in which we wish to know its size.</param>
        /// <param name="falseContent">False content text, in which we wish to know its size.</param>
        /// <param name="font">The font of the content.</param>
        /// <returns>Returns the size of the larger string, since that is always visible in the LED.</returns>
        private static Size GetContentMinSize(string trueContent, string falseContent, SMFont font)
        {
            // Each dimension takes its own maximum, so the width can come from one string and the
            // height from the other.
            Size newMinFalseSize = FontSettingHelpers.CalculateMinSize(falseContent, font);
            Size newMinTrueSize = FontSettingHelpers.CalculateMinSize(trueContent, font);
            Size contentMinSize = new Size(Math.Max(newMinFalseSize.Width, newMinTrueSize.Width),
                Math.Max(newMinFalseSize.Height, newMinTrueSize.Height));
            return contentMinSize;
        }
        #endregion ClassOverrides

        #region Protected Methods
        /// <summary>
        /// Sets the V/VM properties, that are decorated, with the contents of the parameter value.
        /// </summary>
        /// <param name="identifier">An instance of PropertySymbol, used as the identifier.</param>
        /// <param name="value">Value to be propagated.</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // The cases below cover properties that need more than the base handling. Every other
            // property goes to the base.
            switch (identifier.Name)
            {
                case "Shape":
                    // Shape selects between RoundLED and SquareLED, so a shape change needs a new
                    // platform view.
                    OnViewTypeChanged();
                    break;

                case "TrueForeground":
                    // TrueForeground will be converted to a Brush for the LEDs;
                    LED.TrueForeground = new System.Windows.Media.SolidColorBrush((SMColor)value);
                    break;

                case "FalseForeground":
                    // FalseForeground will be converted to a Brush for the LEDs;
                    LED.FalseForeground = new System.Windows.Media.SolidColorBrush((SMColor)value);
                    break;
                case "ContentVisibility":
                    // The base is called first so the view has the new visibility. The LED is then
                    // resized to its current model size, with the new minimum recomputed from the
                    // model's ContentVisibility.
                    base.SetProperty(identifier, value);
                    var minSize = ViewMinimumSize;
                    SizeWithMinimums switchSize = new SizeWithMinimums(LEDModel.Width, LEDModel.Height, minSize.Width, minSize.Height);
                    ResizeView(switchSize);
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <summary>
        /// Create the appropriate instance of LED based on the Model.
        /// </summary>
        /// <param name="booleanControlModel">The model of the control that the view will be created for.</param>
        /// <returns>A LED</returns>
        protected override BooleanButton CreatePlatformView(BooleanControlModel booleanControlModel)
        {
            LED platformView;
            // Any shape other than Square, including values this switch does not know, falls back
            // to a round LED.
            switch (((BooleanLEDModel)booleanControlModel).Shape)
            {
                case LEDShape.Round:
                    platformView = new RoundLED();
                    break;
                case LEDShape.Square:
                    platformView = new SquareLED();
                    break;
                default:
                    goto case LEDShape.Round;
            }
            platformView.IsReadOnly = false;
            return platformView;
        }

        /// <summary>
        /// The shapes use 2 different Resources for the foreground shapes
        /// </summary>
        protected override ResourceUri ForegroundUri
        {
            get
            {
                // The shape's enum name is formatted into the resource path, for example Round
                // gives "Resources/FrontPanel/NeutralRoundLED". A new shape therefore needs a
                // matching resource. Invariant culture keeps the path independent of the UI
                // culture.
                var fullModelName = String.Format(System.Globalization.CultureInfo.InvariantCulture, "Resources/FrontPanel/Neutral{0}LED", LEDModel.Shape);
                return new ResourceUri(typeof(BooleanLEDViewModel), fullModelName);
            }
        }

        #endregion Protected Methods

        #region Commands
        /// <summary>
        /// Generate the CommandPresentationContent for all the commands enabled by this control
        /// </summary>
        /// <param name="context">The CommandPresentationContext to add command elements to</param>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                {
                    using (context.AddGroup(BooleanControlCommands.ValuesSubgroupCommand))
                    {
                        AddLEDAppearanceCommandContent(context);
                    }
                }
            }
        }

        /// <summary>
        ///Add the value commands for the On and Off values of LEDs and switches
        /// </summary>
        /// <param name="context">The CommandPresentationContext to add command elements to</param>
        protected override void AddValueCommandContent(ICommandPresentationContext context)
        {
            // Star column for the content text, auto column for the color box. The same
            // definitions lay out both the true row and the false row.
            var columnDefinitions = new[]
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = GridLength.Auto }
            };
            using (context.AddGroup(ConfigurationPaneCommands.CreateGenericGroupCommand(), new NColumnLayoutFactory
            {
                ColumnDefinitions = columnDefinitions
            }))
            {
                context.Add(BooleanControlCommands.TrueContentCommand);
                context.Add(BooleanControlCommands.TrueForegroundCommand, new ColorBoxFactory
                {
                    CreateLabel = false,
                    ColorOnly = true
                });
            }
            using (context.AddGroup(ConfigurationPaneCommands.CreateGenericGroupCommand(), new NColumnLayoutFactory
            {
                ColumnDefinitions = columnDefinitions
            }))
            {
                context.Add(BooleanControlCommands.FalseContentCommand);
                context.Add(BooleanControlCommands.FalseForegroundCommand, new ColorBoxFactory
                {
                    CreateLabel = false,
                    ColorOnly = true
                });
            }
        }

        private void AddLEDAppearanceCommandContent(ICommandPresentationContext context)
        {
            // Graphics Style
            var columnDefinitions = new[]
            {
                new ColumnDefinition { Width = GridLength.Auto },
                new ColumnDefinition { Width = GridLength.Auto },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, // LED Shape
            };
            // Two auto columns hold the true and false background colors; the star column gives
            // the shape combo box the remaining width.
            using (context.AddGroup(BooleanControlCommands.LEDBackgroundStyleGroupCommand.SetWeight(0.1), new NColumnLayoutFactory()
            {
                ColumnDefinitions = columnDefinitions
            }))
            {
                context.Add(BooleanControlCommands.TrueBackgroundCommand, ColorBoxFactory.ForConfigurationPane);
                context.Add(BooleanControlCommands.LEDFalseBackgroundCommand, ColorBoxFactory.ForConfigurationPane);
                AddLEDShapeCommandContent(context, false);
            }
        }

        /// <summary>
        /// Adds the LED shape combo box to the context.
        /// </summary>
        /// <param name="context">The CommandPresentationContext to add command elements to</param>
        /// <param name="createLabel">Determines whether to create a label or not.</param>
        protected void AddLEDShapeCommandContent(ICommandPresentationContext context, bool createLabel)
        {
            // Only round and square are offered, matching the shapes CreatePlatformView builds.
            using (context.AddGroup(BooleanControlCommands.LEDShapeCommand,
                new ComboBoxLayoutFactory
                {
                    CreateLabel = createLabel,
                }))
            {
                context.Add(BooleanControlCommands.LEDShapeRoundCommand);
                context.Add(BooleanControlCommands.LEDShapeSquareCommand);
            }
        }
        #endregion
    }
}
