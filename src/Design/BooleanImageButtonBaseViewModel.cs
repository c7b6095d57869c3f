/*
 * Provides the design-time view model for boolean buttons that show a true image and a false image
 * on a BooleanContentButton. CreateView builds the button and hooks its ValueChanged event, so
 * value changes made on the button flow back to the model through the base class's transaction
 * logic. ImageModel-valued properties are routed to the button's true or false content slots, and
 * externally managed edits to the true or false content resize the element. BooleanImageHelper
 * offers the file dialog and the undoable transaction used to embed a chosen image file into one
 * or more models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using NationalInstruments.Composition;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.Shell;
using Microsoft.Win32;
using System.Globalization;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// A base class for the design time boolean view model that contains an image.
    /// </summary>
    public abstract class BooleanImageButtonBaseViewModel : BooleanControlViewModel
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BooleanImageButtonBaseViewModel"/> class.
        /// </summary>
        /// <param name="model">The model passed to the BooleanControlViewModel.</param>
        protected BooleanImageButtonBaseViewModel(BooleanImageButtonBaseModel model)
            : base(model)
        {
        }

        /// <summary>
        /// The CreateView function.
        /// </summary>
        /// <param name="booleanControlModel"></param>
        /// <returns></returns>
        protected override BooleanButton CreatePlatformView(BooleanControlModel booleanControlModel)
        {
            // An image button always starts out the same; it then morphs into an image switch
            // when an image is imported.
            return new BooleanContentButton();
        }

        /// <summary>
        /// Hard cast: it throws if the proxied element is not a BooleanContentButton, which
        /// CreatePlatformView guarantees for views it creates.
        /// </summary>
        private BooleanContentButton BooleanContentElement => (BooleanContentButton)ProxiedElement;

        #endregion

        /// <summary>
        /// The minimum size as determined by the contents and the current state.
        /// </summary>
        public override SMSize ViewMinimumSize
            => SMSize.Union(new SMSize(13, 13), base.ViewMinimumSize);

        /// <summary>
        /// Image buttons show no text, so new text content keeps the model's size.
        /// </summary>
        protected override SizeWithMinimums CalculateSizeForUpdatedTextContent(string content)
            => new SizeWithMinimums(Model.Width, Model.Height, ViewMinimumSize.Width, ViewMinimumSize.Height);
        
        #region IUIViewModel

        /// <summary>
        /// The CreateView function.
        /// </summary>
        /// <returns></returns>
        public override object CreateView()
        {
            var view = CreatePlatformView((BooleanImageButtonBaseModel)Model);
            // Without this subscription, toggling the button on the canvas would not reach the
            // model; the base handler commits a non-user transaction only when the new value
            // differs from the model's.
            RegisterValueChangeFromView(view);
            return view;
        }

        /// <summary>
        /// The SetProperty function.
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="value"></param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // Any property whose value is an ImageModel is handled entirely here and never reaches
            // base.SetProperty, including names other than TrueImage and FalseImage.
            var uiModel = value as UIModel;
            if (uiModel is ImageModel)
            {
                // The child view model is found or created before the name is checked, so it
                // exists even when the name matches neither case.
                var childViewModel = (IUIViewModel)FindOrCreateChildViewModel(uiModel);

                switch (identifier.Name)
                {
                    case "TrueImage":
                        UIViewModelHelpers.EnsureViewCreated(childViewModel);
                        // The child's view must exist before its platform view can be placed into
                        // the button's true-state content slot.
                        BooleanContentElement.SetValue(BooleanContentButton.TrueContentProperty, childViewModel.View.AsPlatformSpecificView);
                        break;

                    case "FalseImage":
                        UIViewModelHelpers.EnsureViewCreated(childViewModel);
                        BooleanContentElement.SetValue(BooleanContentButton.FalseContentProperty, childViewModel.View.AsPlatformSpecificView);
                        break;
                }

                // Returning here keeps base.SetProperty from treating the ImageModel as plain
                // content.
                return;
            }

            // Non-image values, including null, fall through to the base switch for ClickMode,
            // Value, Content and other properties.
            base.SetProperty(identifier, value);
        }

        /// <summary>
        /// Called when a model property is changed.
        /// </summary>
        /// <param name="modelElement">The modified model element.</param>
        /// <param name="propertyName">The modified model property name.</param>
        /// <param name="transactionItem">The model transaction item.</param>
        public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
        {
            base.ModelPropertyChanged(modelElement, propertyName, transactionItem);

            if (propertyName == "TrueContent" ||
               propertyName == "FalseContent")
            {
                // Content is resized here only when the entry is externally managed.
                if (Entry != null && Entry.IsExternallyManaged)
                {
                    // Undo and redo return early, so no resize runs on undo or redo.
                    if (transactionItem.State == TransactionState.Redo ||
                       transactionItem.State == TransactionState.Undo)
                        return;

                    var model = (BooleanImageButtonBaseModel)Model;
                    // A TrueContent change selects the model's TrueImage; a FalseContent change
                    // selects FalseImage.
                    var content = propertyName == "TrueContent" ?
                                  model.TrueImage : model.FalseImage;

                    BooleanResizeHelper.UpdateContent(Model, BooleanContentElement, content);
                }
            }
        }

        #endregion

        #region Command Context

        /// <summary>
        /// Adds nodes to the given command presentation context.
        /// </summary>
        /// <param name="context">The context to which to add commands.</param>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // The base adds the behavior group and, for models that are not
            // BooleanContentButtonModel, its own visual style entries; the groups below add to
            // those same configuration pane groups.
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                {
                    // Adds the overridable color commands with FalseBackgroundCommand, so both the
                    // true and false background colors can be set.
                    BooleanControlCommands.AddOverridableColorCommands(context, false, BooleanControlCommands.FalseBackgroundCommand, null);

                    using (context.AddGroup(BooleanControlCommands.ValuesSubgroupCommand))
                    {
                        context.Add(BooleanControlCommands.ImageVisibilityCommand, CheckBoxFactory.ForConfigurationPane);
                        // True and false image pickers share the same 32 by 32, uniformly
                        // stretched, unmasked large-button preview.
                        context.Add(
                          BooleanControlCommands.TrueImageContentCommand,
                          new ButtonFactory
                          {
                              Large = true,
                              ImageSize = new Size(32.0, 32.0),
                              ImageStretch = System.Windows.Media.Stretch.Uniform,
                              RenderImageAsMask = false
                          });

                        context.Add(
                          BooleanControlCommands.FalseImageContentCommand,
                          new ButtonFactory
                          {
                              Large = true,
                              ImageSize = new Size(32.0, 32.0),
                              ImageStretch = System.Windows.Media.Stretch.Uniform,
                              RenderImageAsMask = false
                          });
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Provides helpers for importing images into boolean image buttons.
    /// </summary>
    internal static class BooleanImageHelper
    {
        internal static OpenFileDialog CreateImageDialog()
        {
            // The filter joins two entries with a pipe: one for .png, .bmp and .jpg files and one
            // for .svg files. CheckFileExists makes the dialog reject names of files that do not
            // exist.
            return new OpenFileDialog
            {
                Filter =
                    StringUtilities.MakeFileNameFilter(
                        Resources.LocalizedStrings.BooleanControlCommands_ChangeContentGlyphDialogFileFilter,
                        new[] { ".png", ".bmp", ".jpg" })
                    + "|" + StringUtilities.MakeFileNameFilter(
                        Resources.LocalizedStrings.BooleanControlCommands_SvgFilesFilter,
                        new[] { ".svg" }),
                Title = Resources.LocalizedStrings.BooleanControlCommands_ChangeContentGlyphDialogTitle,
                CheckFileExists = true
            };
        }

        /// <summary>
        /// Embeds the image file into the image returned by getImageContent for each element, all
        /// inside one user transaction, so a single undo reverts every element.
        /// </summary>
        internal static void TransactImageContent<TImageOwner>(
            IEnumerable<TImageOwner> elements,
            string description,
            Func<TImageOwner, ImageModel> getImageContent,
            string file,
            ICompositionHost host,
            DocumentEditSite site)
            where TImageOwner : BooleanControlModel
        {
            // With no elements, it returns before any transaction is opened, because First() below
            // would throw on an empty sequence.
            if (!elements.Any()) return;

            // The transaction manager of the first element is used for every element, so the
            // elements are expected to share one.
            using (var transaction = elements.First().TransactionManager.BeginTransaction(description, TransactionPurpose.User))
            {
                try
                {
                    ImageCommands.SetEmbeddedImageDataOnModels(elements.Select(getImageContent), file);
                    // Commit is reached only if embedding succeeds. After a UserVisibleException,
                    // the transaction is disposed without being committed.
                    transaction.Commit();
                }
                catch (UserVisibleException ex)
                {
                    // The error dialog is shown only when an IUserInterface export is available;
                    // otherwise the failure is swallowed silently. Exceptions other than
                    // UserVisibleException are not caught here.
                    if (host.GetSharedExportedValue<IUserInterface>() != null)
                    {
                        NIMessageBox.Show(
                           site.RootVisual.AsType<System.Windows.Window>(),
                           string.Format(CultureInfo.CurrentCulture, PlatformFramework.Resources.LocalizedStrings.ImageCommands_ErrorMessageFormat, ex.UserVisibleMessage),
                           PlatformFramework.Resources.LocalizedStrings.ImageCommands_ErrorMessageDialogTitle);
                    }
                }
            }
        }
    }
}
