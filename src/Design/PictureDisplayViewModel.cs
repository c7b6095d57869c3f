/*
 * Builds and maintains the design-time view for a picture display element. The view is a
 * PictureDisplay whose Source comes from a multi-binding over the control itself, its Value, the
 * runtime path resolver and its image info list, all combined by PictureDisplayImageConverter. The
 * view model observes each PictureModel child: it registers those present in the constructor and
 * updates the set as components are added or removed, so target changes on single pictures reach
 * ModelPropertyChanged. Whenever the picture list or a target changes, UpdateImageCollection
 * rebuilds the ImageInfo list from the model's image dependencies and sets it on the view, where
 * the fourth binding path watches it.
 */
using NationalInstruments.Compiler;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Design;
using NationalInstruments.ExecutionFramework;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.RuntimeSerialization;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;
using System;
using System.Linq;
using System.Windows;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Create FrontPanel display for the Picture Display.
    /// </summary>
    public class PictureDisplayViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Constructs a PictureDisplayViewModel.
        /// </summary>
        /// <param name="model">Element for which to create ViewModel.</param>
        public PictureDisplayViewModel(Element model) : base(model)
        {
            // Observes only the pictures present at construction; ComponentAdded picks up later
            // ones. The cast requires the element to be a PictureDisplayModel, and any other
            // element throws InvalidCastException.
            foreach (var picture in ((PictureDisplayModel)model).Pictures)
            {
                picture.AddObserver(this);
            }
        }

        /// <inheritdoc/>
        protected override ResourceUri ForegroundUri =>  new ResourceUri(typeof(PictureDisplayViewModel), "Resources/FrontPanel/PictureDisplay");

        /// <inheritdoc/>
        public override object CreateView()
        {
            var pictureDisplay = new PictureDisplay();

            // All four bindings take the PictureDisplay itself as source through RelativeSource
            // Self, so the converter receives the control, its Value, the path resolver and the
            // image infos, in the order they are added.
            var multiBinding = new System.Windows.Data.MultiBinding
            {
                Converter = new PictureDisplayImageConverter()
            };
            // This binding has no path, so it hands the control object itself to the converter.
            multiBinding.Bindings.Add(new System.Windows.Data.Binding
            {
                RelativeSource = new System.Windows.Data.RelativeSource(System.Windows.Data.RelativeSourceMode.Self)
            });
            multiBinding.Bindings.Add(new System.Windows.Data.Binding
            {
                RelativeSource = new System.Windows.Data.RelativeSource(System.Windows.Data.RelativeSourceMode.Self),
                Path = new PropertyPath(PictureDisplayImageManager.ValueProperty)
            });
            multiBinding.Bindings.Add(new System.Windows.Data.Binding
            {
                RelativeSource = new System.Windows.Data.RelativeSource(System.Windows.Data.RelativeSourceMode.Self),
                Path = new PropertyPath(PanelRuntime.PanelCanvas.RuntimePathResolverProperty)
            });
            multiBinding.Bindings.Add(new System.Windows.Data.Binding()
            {
                RelativeSource = new System.Windows.Data.RelativeSource(System.Windows.Data.RelativeSourceMode.Self),
                Path = new PropertyPath(PictureDisplayImageManager.ImageInfosProperty)
            });
            pictureDisplay.SetBinding(PictureDisplay.SourceProperty, multiBinding);

            // Fills the image list at once so a fresh view shows the current pictures before any
            // model change arrives; the new view is passed directly instead of being read from
            // ProxiedElement.
            UpdateImageCollection((PictureDisplayModel)Model, pictureDisplay);
            return pictureDisplay;
        }

        /// <inheritdoc/>
        protected override void SetProperty(DynamicProperties.PropertySymbol identifier, object value)
        {
            var pictureDisplay = (PictureDisplay)ProxiedElement;
            switch (identifier.Name)
            {
                case "Stretch":
                    // Converts the source-model stretch enum into the WPF Stretch the control
                    // uses.
                    pictureDisplay.Stretch = SMStretchConverter.ToStretch((Core.SMStretch)value);
                    break;
                case "Value":
                    // A null Value is ignored and the previous index stays; any non-null value
                    // must be a boxed int or the cast throws.
                    if (value != null)
                        PictureDisplayImageManager.SetValue(pictureDisplay, (int)value);
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <inheritdoc/>
        public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
        {
            base.ModelPropertyChanged(modelElement, propertyName, transactionItem);

            // ProxiedElement can be null when no view exists yet, and UpdateImageCollection does
            // nothing in that case.
            var pictureDisplay = (PictureDisplay)ProxiedElement;
            PictureDisplayModel pictureDisplayModel;
            // On the display model itself, PictureTargetUnresolved rebuilds the list only when a
            // view exists, while PictureCollectionChanged always calls the rebuild.
            if (((pictureDisplayModel = modelElement as PictureDisplayModel) != null) &&
                ((propertyName == "PictureTargetUnresolved" && pictureDisplay != null) ||
                 (propertyName == "PictureCollectionChanged")))
            {
                UpdateImageCollection(pictureDisplayModel, pictureDisplay);
            }
            // These notifications come from an observed child picture, but the rebuild always runs
            // over the whole owning display model rather than the single picture.
            if (modelElement is PictureModel)
            {
                pictureDisplayModel = (PictureDisplayModel)Model;
                if (propertyName == "PictureTargetChanged" || propertyName == "PictureTargetResolved")
                {
                    UpdateImageCollection(pictureDisplayModel, pictureDisplay);
                }
            }
        }

        /// <inheritdoc/>
        public override void ComponentAdded(Element owner, Element newComponent, int insertedAtIndex, TransactionItem transactionItem)
        {
            base.ComponentAdded(owner, newComponent, insertedAtIndex, transactionItem);

            // Only PictureModel children are observed; every other component goes only to the base
            // handling.
            var model = newComponent as PictureModel;
            if (model != null)
            {
                model.AddObserver(this);
            }
        }

        /// <inheritdoc/>
        public override void ComponentRemoved(Element owner, Element oldComponent, TransactionItem transactionItem)
        {
            base.ComponentRemoved(owner, oldComponent, transactionItem);

            var model = oldComponent as PictureModel;
            if (model != null)
            {
                // Stops observing the removed picture so its later target changes no longer
                // trigger rebuilds of this display.
                model.RemoveObserver(this);
            }
        }

        /// <inheritdoc />
        public override void CreateCommandContent(Core.ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            {
                // The image collection editor comes first in the pane, followed by the layout
                // group holding a combo box with the four stretch modes.
                PictureDisplayCommands.AddImageCollectionEditor(context);
                using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
                using (context.AddGroup(ImageCommands.StretchModeCommand, factory: ComboBoxLayoutFactory.ForConfigurationPane))
                {
                    context.Add(ImageCommands.StretchModeNoneCommand);
                    context.Add(ImageCommands.StretchModeUniformCommand);
                    context.Add(ImageCommands.StretchModeUniformToFillCommand);
                    context.Add(ImageCommands.StretchModeFillCommand);
                }
            }
        }

        private static void UpdateImageCollection(PictureDisplayModel pictureDisplayModel, PictureDisplay pictureDisplay)
        {
            if (pictureDisplay != null)
            {
                var imageInfoCollection = new ImageInfoCollection();

                // Dependencies are keyed by TargetName; ToDictionary throws ArgumentException if
                // two image dependencies share the same TargetName.
                var dependenciesDictionary = pictureDisplayModel.Dependencies.OfType<ImageDependency>(pictureDisplayModel).
                    ToDictionary(d => d.TargetName);

                // Adds one ImageInfo per picture, in picture order, so each entry's position
                // matches its picture's position in Pictures.
                foreach (var pictureModel in pictureDisplayModel.Pictures)
                {
                    ImageDependency imageDependency;
                    if (!dependenciesDictionary.TryGetValue(pictureModel.Target, out imageDependency))
                    {
                        // A picture with no matching dependency still gets an entry with empty
                        // strings, so later entries keep their positions.
                        imageInfoCollection.Add(new ImageInfo { ImageEncodedName = string.Empty, ImageRelativeToComponent = string.Empty });
                    }
                    else
                    {
                        string imageEncodedName = string.Empty;

                        var lastName = imageDependency.TargetName.Last;
                        // Without a selected target envoy the encoded name stays empty, but the
                        // relative path is still filled in below.
                        if (imageDependency.SelectedTargetEnvoy != null)
                        {
                            // The encoded runtime name is built relative to the absolute qualified
                            // name of the envoy's owning true target scope.
                            var root = imageDependency.SelectedTargetEnvoy.GetOwningTrueTargetScope().Envoy.MakeAbsoluteQualifiedName();
                            imageEncodedName = imageDependency.SelectedTargetEnvoy.GetCompilableDefinitionName().ConvertToEncodedRuntimeName(root);
                        }
                        // ImageRelativeToComponent is the ending segment of the dependency target,
                        // with its parts joined by "::".
                        imageInfoCollection.Add(new ImageInfo { ImageEncodedName = imageEncodedName, ImageRelativeToComponent = imageDependency.Target.EndingSegment.ToString("::") });
                    }
                }

                PictureDisplayImageManager.SetImageInfos(pictureDisplay, imageInfoCollection);
            }
        }
    }
}
