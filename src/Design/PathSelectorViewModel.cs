/*
 * Connects a path-selector model to its PathSelector view, in both directions. CreateView builds
 * the control, switches to a Linux path parser when the model's target formatter asks for one,
 * adds an all-files dialog filter and subscribes to PathChanged. SetProperty copies model
 * properties onto the view, and OnPathChanged sends user edits back to the model inside a
 * transaction. A shared flag stops the view's own PathChanged echo, raised while SetProperty
 * assigns Path, from being written back. Font edits raise the model height to a font-derived
 * minimum, and OnRunFinished copies the run-time browse option, dialog title and initial directory
 * back into the model.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using System;
using NationalInstruments.Core;
using NationalInstruments.DataValues;
using NationalInstruments.Restricted;
using NationalInstruments.RuntimeSerialization;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// PathSelectorModel ViewModel
    /// </summary>
    public class PathSelectorViewModel : PanelControlViewModel
    {
        /// <summary>
        /// True only while SetProperty runs; the finally block clears it even if a cast or setter
        /// throws, so later user edits are not ignored.
        /// </summary>
        bool _inSetProperty;
        /// <summary>
        /// Starts as the Windows parser; CreateView may replace it with the Linux one.
        /// CreateCommandContent passes whichever parser is current to the default-path command, so
        /// it matches the view only once CreateView has run.
        /// </summary>
        private IPathParser _pathParser;
        /// <summary>
        /// Fixed margin added to the font's minimum text height in both ViewMinimumSize and the
        /// font-change height adjustment.
        /// </summary>
        private const float _baseMinimumHeight = 8.0f;

        /// <summary>
        /// Initializes a new instance of the <see cref="PathSelectorViewModel"/> class. 
        /// </summary>
        /// <param name="model">the underlying model</param>
        public PathSelectorViewModel(Element model) : base(model)
        {
            _pathParser = PathParserFactory.CreateOrGetPathParser(NIPathDisplayFormatter.WindowsPath);
        }

        /// <summary>
        /// Override because we need no skin.
        /// </summary>
        public override IEnumerable<Type> SkinTypes
        {
            get
            {
                return Enumerable.Empty<Type>();
            }
        }

        /// <summary>
        /// Override the ViewMinimumSize in order to calloulate the height of AutoSizeMode.AutoSizeWithOrientationLocked property. 
        /// </summary>
        public override SMSize ViewMinimumSize
        {
            get
            {
                // Worked example: a font minimum of 13.3 plus 8 gives 21.3, which Ceiling rounds
                // to 22; the width is taken unchanged from the base.
                double minHeight = System.Math.Ceiling(FontSettingHelpers.CalculateMinHeight(Model.Font) + _baseMinimumHeight);
                return new SMSize(base.ViewMinimumSize.Width, minHeight);
            }
        }

        /// <summary>
        /// Create a PathSelector widget to the edit control
        /// </summary>
        /// <returns>The element that was created</returns>
        public override object CreateView()
        {
            var viewCtrl = new PathSelector();
            PlatformVisual referenceVisual = null;
            if (this.EditControl != null)
                referenceVisual = this.EditControl.EditPanel;
            // referenceVisual stays null when there is no edit control.
            ControlFocusBehavior.SetIsAttachedControlFocusBehavior(viewCtrl, referenceVisual);
            viewCtrl.PathChanged += this.OnPathChanged;
            // Only a Linux target changes the parser; otherwise the control keeps its own parser
            // and _pathParser stays Windows.
            if (MocCommon.Core.PathTargetHelper.GetTargetDisplayFormatter(Model) == NIPathDisplayFormatter.LinuxPath)
            {
                viewCtrl.PathParser = PathParserFactory.CreateOrGetPathParser(NIPathDisplayFormatter.LinuxPath);
                _pathParser = viewCtrl.PathParser;
            }

            // This all-files filter is the view's first filter; GetOrCreateFilter later inserts
            // the user-configured filter in front of it.
            var fileDialogFilter = new FileDialogFilter();
            fileDialogFilter.Label = PlatformFramework.Resources.LocalizedStrings.NativeFileDialog_AllFilesPatternLabel;

            // The feature toggle decides whether "all files" is expressed as a pattern ("*.*") or
            // as an extension ("*"), matching which filter command CreateCommandContent offers.
            if (Restricted.FeatureToggles.ControlsDesignFeatureToggles.IsPathSelectorPatternsEnabled)
            {
                fileDialogFilter.Patterns = new[] { "*.*" };
            }
            else
            {
                fileDialogFilter.Extensions = new[] { "*" };
            }
            viewCtrl.Filters.Add(fileDialogFilter);


            return viewCtrl;
        }

        /// <summary>
        /// Processes model property changes.
        /// </summary>
        /// <param name="modelElement">the changed model element</param>
        /// <param name="propertyName">the name of the property that was changed</param>
        /// <param name="transactionItem">the transaction item that represents the property change</param>
        public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
        {
            base.ModelPropertyChanged(modelElement, propertyName, transactionItem);

            if (propertyName == "Font" || propertyName == "FontFamily" || propertyName == "FontSize" || propertyName == "FontStyle")
            {
                // Only fresh, direct property edits adjust the height; undo, redo and non-property
                // transaction items leave the height as recorded.
                if (transactionItem.State == TransactionState.Undone || transactionItem.State == TransactionState.Redone ||
                    !(transactionItem is PropertyTransactionItem))
                    return;

                // Skips the adjustment when the new font equals the old one, so no height
                // transaction is created.
                if (GetOldFontWhenFontChanged(transactionItem) == Model.Font)
                    return;

                // Same formula as ViewMinimumSize, cast to float for the model's Height.
                float minHeight = (float)(System.Math.Ceiling(FontSettingHelpers.CalculateMinHeight(Model.Font) + _baseMinimumHeight));

                TransactionManager.TransactViewControlsSizeBehavior("Change control height and minimum height", () =>
                {
                    // The height only grows: a height of 20 becomes 22 for a minimum of 22, while
                    // a height of 30 stays 30.
                    if (minHeight > this.Model.Height)
                    {
                        this.Model.Height = minHeight;
                    }
                });
            }
        }

        /// <summary>
        /// Gets the foreground URI when there is no Skin.
        /// </summary>
        protected override ResourceUri ForegroundUri
        {
            get
            {
                var directionality = (Model as IDirectionalControl).GetValueOrDefault(c => c.Directionality);
                return new ResourceUri(typeof(PathSelectorViewModel), 
                        string.Format(CultureInfo.InvariantCulture, "Resources/FrontPanel/NeutralPath{0}", directionality));
            }
        }

        /// <summary>
        /// Sets the dp property.
        /// </summary>
        /// <param name="identifier">A dynamic property identifier.</param>
        /// <param name="value">The value.</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            try
            {
                _inSetProperty = true;
                var pathSelector = ProxiedElement as PathSelector;
                if (pathSelector == null)
                {
                    // Without a PathSelector view, every property goes to the base handler.
                    base.SetProperty(identifier, value); return;
                }
                switch (identifier.Name)
                {
                    case "Path":
                        pathSelector.Path = (NIPath)value; break;
                    case "Filter":
                        // Empty or whitespace text clears the extensions; any other text is handed
                        // to the model's own extension parser.
                        GetOrCreateFilter(pathSelector).Extensions = string.IsNullOrWhiteSpace((string)value) ? new string[] { } : Controls.SourceModel.PathSelectorModel.ParseFilterExtensions((string)value); break;
                    case "FilterPatterns":
                        // Patterns are ';'-separated with empty entries dropped, so "*.txt;;*.csv"
                        // yields two patterns; this is the format ApplyFileTypes produces.
                        GetOrCreateFilter(pathSelector).Patterns = string.IsNullOrWhiteSpace((string)value) ? new string[] { } : ((string)value).Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries); break;
                    case "FilterLabel":
                        GetOrCreateFilter(pathSelector).Label = (string)value; break;
                    case "InitialDirectory":
                        pathSelector.InitialDirectory = (string)value; break;
                    case "InteractionMode":
                        var mode = (PathSelectorInteractionModes)value;
                        // None has no view equivalent, so the view gets ButtonBrowseOnly instead.
                        if (mode == PathSelectorInteractionModes.None)
                            mode = PathSelectorInteractionModes.ButtonBrowseOnly;
                        pathSelector.InteractionMode = mode;
                        // Uses the original value, not the mapped one, so the render indicator is
                        // on only when the model says None.
                        ViewAppearance.SetRenderIndicator(pathSelector, ((PathSelectorInteractionModes)value) == PathSelectorInteractionModes.None);
                        break;
                    case "BrowseOption": pathSelector.BrowseOption = (BrowseOption)value; break;
                    case "BrowseDialogTitle": pathSelector.Prompt = (string)value; break;
                    case "TextAlignment": pathSelector.TextAlignment = SMTextAlignmentConverter.ToTextAlignment((SMTextAlignment)value); break;
                    case "WrapText": pathSelector.TextWrapping = ((bool)value) ? TextWrapping.Wrap : TextWrapping.NoWrap; break;
                    default: base.SetProperty(identifier, value); break;
                }
            }
            finally
            {
                _inSetProperty = false;
            }
        }

        private static FileDialogFilter GetOrCreateFilter(PathSelector pathSelector)
        {
            // With only the default all-files filter, the count is 1, so the first call inserts a
            // new filter at index 0, giving two. Later calls reuse index 0, so Filter,
            // FilterPatterns and FilterLabel all edit the same filter.
            if (pathSelector.Filters.Count > 1)
                return pathSelector.Filters[0];
            var result = new FileDialogFilter();
            pathSelector.Filters.Insert(0, result);
            return result;
        }

        private void OnPathChanged(object sender, EventArgs e)
        {
            if (!this._inSetProperty)
            {
                var model = Model as Controls.SourceModel.PathSelectorModel;
                var viewCtrl = sender as PathSelector;

                // Without a transaction manager the change is not written, because the model is
                // only changed inside a transaction.
                if (model == null || viewCtrl == null || Model.TransactionManager == null)
                    return;

                // Equal paths produce no transaction, which also covers the view re-raising
                // PathChanged with the value it already shows.
                if (viewCtrl.Path != model.Path)
                {
                    using (var transaction = Model.TransactionManager.BeginTransaction(
                                                "Update CurrentPath",
                                                TransactionPurpose.User))
                    {
                        // The model change and the Commit happen inside the using block, so the
                        // transaction is disposed even if the assignment throws.
                        model.Path = viewCtrl.Path;
                        transaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Creates commands in the given context that describe choices that a user can make about the Model the
        /// ViewModel presents and how that Model is rendered during editing or running.
        /// </summary>
        /// <param name="context">The context in which the commands are being created.</param>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
                {
                    // The factory gets the parser chosen in CreateView, so a Linux target edits
                    // its default path with Linux syntax.
                    context.Add(StringCommands.BindDefaultPathCommand, new PathSelectorFactory { PathParser = _pathParser });
                    context.Add(StringCommands.PathFilterLabelCommand);

                    if (Restricted.FeatureToggles.ControlsDesignFeatureToggles.IsPathSelectorPatternsEnabled)
                    {
                        context.Add(StringCommands.PathFilterPatternsCommand);
                    }
                    else
                    {
                        context.Add(StringCommands.PathFilterExtensionCommand);
                    }

                    // Shows the three dialog types as a combo box in the configuration pane.
                    using (context.AddGroup(StringCommands.PathSelectorSetDialogTypeCommand, ComboBoxLayoutFactory.ForConfigurationPane))                       
                    {
                        context.Add(StringCommands.SetDialogTypeOpenFileCommand);
                        context.Add(StringCommands.SetDialogTypeSelectFolderCommand);
                        context.Add(StringCommands.SetDialogTypeSaveAsCommand);
                    }
                    context.Add(CommandHelpers.SeparatorItem);
                }

                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                {
                    using (context.AddGroup(ContentFontSettingCommand.ContentFontSubgroupCommand))
                    {
                        // Adds the text-wrapping check box inside the content-font subgroup; it
                        // maps to the WrapText case in SetProperty.
                        context.Add(StringCommands.PathTextWrappingCommand, CheckBoxFactory.ForConfigurationPane);
                    }
                }
            }
        }

        /// <summary>
        /// Returns an image view of the path selector.
        /// </summary>
        /// <param name="name">the image name</param>
        /// <param name="bounds">the bounds</param>
        /// <returns>a PlatformImage</returns>
        public override NationalInstruments.Core.PlatformImage GetContentPlaceholderImage(string name, NationalInstruments.Core.SMRect bounds)
        {
            // Renders the model's path as Windows-path text, using the model's font and a solid
            // brush of its foreground colour.
            return NationalInstruments.PanelCommon.SourceModel.ControlEditInitializeHelpers.CreateImageFromContent(Model, bounds, ((Controls.SourceModel.PathSelectorModel)Model).Path.ToWindowsPath(), Model.Font, new SMSolidColorBrush(Model.Foreground));
        }

        /// <summary>
        /// This method is called when the panel has finished running.
        /// </summary>
        /// <param name="runtimeVisual">The runnable visual that was used when running.</param>
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            base.OnRunFinished(runtimeVisual);
            // Casting through object lets the compiler accept this conversion. It throws
            // InvalidCastException if the run-time visual is not a PathSelector.
            var runtimeControl = (PathSelector)(object)runtimeVisual;
            var model = (Controls.SourceModel.PathSelectorModel)Model;

            model.BrowseOptions = runtimeControl.BrowseOption;

            // The helper receives both the run-time prompt and the current model title and decides
            // which one to keep; the "as string" turns a non-string result into null.
            model.BrowseDialogTitle = RunnableUIViewModelHelper.GetValueToRestoreToModelFromVisual(
                runtimeVisual,
                model,
                Controls.SourceModel.PathSelectorModel.BrowseDialogTitleSymbol,
                runtimeControl.Prompt,
                model.BrowseDialogTitle) as string;

            // The browse option and the initial directory are copied straight from the run-time
            // control, with no such choice.
            model.InitialDirectory = runtimeControl.InitialDirectory;
        }
    }
}
