/*
 * Supplies the design-time view model for the picture control. It creates the PictureControl view,
 * pushes source-model property changes into that view, and adds the control's commands to the
 * configuration pane. When a run ends, it copies the runtime control's image source and scroll
 * offsets onto the design-time control, so the editor shows the state the run left behind.
 * Property names it does not handle are passed on to PanelControlViewModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Represents the design-time ViewModel for a <see cref="PictureControl"/>.
    /// </summary>
    public class PictureControlViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PictureControlViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public PictureControlViewModel(NationalInstruments.SourceModel.Element model)
            : base(model)
        {
        }

        /// <inheritdoc />
        public override IEnumerable<Type> SkinTypes
        {
            get
            {
                // No skin types are offered for this control.
                return Enumerable.Empty<Type>();
            }
        }

        /// <inheritdoc />
        public override object CreateView()
        {
            // SetProperty and OnRunFinished later cast ProxiedElement to this same PictureControl
            // type.
            return new PictureControl();
        }

        /// <inheritdoc />
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            // Base handling runs first; then the runtime image and both scroll offsets are copied
            // to the design-time control.
            base.OnRunFinished(runtimeVisual);
            var runtimePicture = runtimeVisual.AsFrameworkElement as PictureControl;
            var displayPicture = this.ProxiedElement as PictureControl;
            PictureImageSourceBehavior.UpdatePictureControlImageSource(displayPicture, runtimePicture);

            // Offsets are read from the runtime control and set on the design-time control through
            // the attached behaviors, vertical first and then horizontal.
            RuntimeAttachedBehaviors.SetVerticalScrollOffset(displayPicture, RuntimeAttachedBehaviors.GetVerticalScrollOffset(runtimePicture));
            RuntimeAttachedBehaviors.SetHorizontalScrollOffset(displayPicture, RuntimeAttachedBehaviors.GetHorizontalScrollOffset(runtimePicture));
        }

        /// <inheritdoc />
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // Each case unboxes value to the type its property holds; the scroll bar cases convert
            // the source-model enum to the WPF enum, the reverse of the conversion the scroll bar
            // commands perform.
            var view = this.ProxiedElement as PictureControl;
            switch (identifier.Name)
            {
                case "Data":
                    view.Data = (string)value;
                    break;
                case "HorizontalScrollBarVisibility":
                    view.HorizontalScrollBarVisibility = ScrollBarVisibilityHelper.GetScrollBarVisibility((SMScrollBarVisibility)value);
                    break;
                case "VerticalScrollBarVisibility":
                    view.VerticalScrollBarVisibility = ScrollBarVisibilityHelper.GetScrollBarVisibility((SMScrollBarVisibility)value);
                    break;
                case "ZoomFactor":
                    view.ZoomFactor = (double)value;
                    break;
                case "EraseFirst":
                    view.EraseFirst = (bool)(value);
                    break;
                // Names not listed above are left to the base class.
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <summary>
        /// Overriden to add Picture Control specific Commands.
        /// </summary>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // Base commands are added first. Each using block closes its group before the next
            // opens, so zoom and erase-first land under Behavior and both scroll bar settings
            // under Layout.
            base.CreateCommandContent(context);
            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
                {
                    context.Add(PictureControlCommands.ZoomFactorCommand);
                    context.Add(PictureControlCommands.EraseFirstCommand);
                }

                using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
                {
                    // The scroll bar commands are drawn as radio groups built from the Hidden and
                    // Auto choices of ScrollBarCommandParameter.
                    context.Add(PictureControlCommands.HorizontalScrollBarVisibilityCommand, ChoiceRadioGroupFactory.ForConfigurationPane);
                    context.Add(PictureControlCommands.VerticalScrollBarVisibilityCommand, ChoiceRadioGroupFactory.ForConfigurationPane);
                }
            }
        }
    }
}
