using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using NationalInstruments.Core;
using NationalInstruments.Controls;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DataValues;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.MocCommon.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Restricted;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.RuntimeSerialization;
using NationalInstruments.PanelCommon.SourceModel;
 namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The base class for VariantControlViewModels, others derive from this to add variants to palettes
    /// </summary>
    public class VariantControlViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Creates a new instance of VariantControlViewModel using the given model element.
        /// </summary>
        public VariantControlViewModel(Element model) : base(model)
        {
        }

        /// <summary>
        /// Override for Foreground resource key
        /// </summary>
        protected override ResourceUri ForegroundUri
        {
            get
            {
                var directionalControl = this.Model as IDirectionalControl;
                var directionality = directionalControl.GetValueOrDefault(c => c.Directionality);

                // The directionality name is appended to the path, so each directionality needs
                // its own resource, for example NeutralVariantIndicator.
                return new ResourceUri(typeof(VariantControlViewModel), string.Format(CultureInfo.InvariantCulture, "Resources/FrontPanel/NeutralVariant{0}", directionality));
            }
        }

        /// <summary>
        /// Variant does not currently support skinning
        /// </summary>
        public override IEnumerable<Type> SkinTypes
        {
            get
            {
                return Enumerable.Empty<Type>();
            }
        }

        /// <summary>
        /// Provides an instance of the runtime view for this element.
        /// </summary>
        /// <returns> A new visual instance of this element.</returns>
        public override object CreateView()
        {
            var view = new VariantControl();

            // Stays null when there is no EditControl, and that null is still passed to the
            // attached behavior.
            var focusDispatcher = default(PlatformVisual);
            if (EditControl != null)
            {
                // expose the PropertiesView as the dispatcher to handle event in VariantControl
                focusDispatcher = EditControl.EditPanel;
            }

            ControlFocusBehavior.SetIsAttachedControlFocusBehavior(view, focusDispatcher);

            return view;
        }

        /// <summary>
        /// Pushes a property value to the variant control.
        /// </summary>
        /// <param name="identifier">The property being set.</param>
        /// <param name="value">The new value.</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            VariantControl proxiedControl = ProxiedElement as VariantControl;
            // Without a live variant view, the property is dropped, including the cases the base
            // would handle.
            if (proxiedControl == null) return;

            switch (identifier.Name)
            {
                case "VariantValue":
                    proxiedControl.VariantValue = value as NIVariant;
                    break;
                case "IsIndicator":
                    proxiedControl.IsIndicator = (bool)value;
                    // IsIndicator is applied both to the control and to its indicator rendering
                    // appearance.
                    ViewAppearance.SetRenderIndicator(proxiedControl, (bool)value);
                    break;
                case "ShowData":
                    proxiedControl.ShowData = (bool)value;
                    break;
                case "ShowInnerType":
                    proxiedControl.ShowInnerType = (bool)value;
                    break;
                case "TextAlignment":
                    ((TextBox)proxiedControl).TextAlignment = SMTextAlignmentConverter.ToTextAlignment((SMTextAlignment)value);
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <summary>
        /// Adds the show data and type content to the configuration pane.
        /// </summary>
        /// <param name="context">The command presentation context.</param>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);
            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
                {
                    context.AddShowDataAndTypeContent();
                }
            }
        }

        /// <summary>
        /// Adds the show data and type content to the context menu unless the element depends on a type definition.
        /// </summary>
        /// <param name="args">The context menu event arguments.</param>
        protected override void OnCreateContextMenu(CreateContextMenuRoutedEventArgs args)
        {
            var proxiedContext = args.ViewModelSource as ViewElementViewModel;
            // Sources that are not ViewElementViewModels get no menu items, and the base handler
            // is skipped for them too.
            if (proxiedContext == null)
            {
                return;
            }
            
            if (!TypeDefinitionSupport.HasTypeDefinitionDependency(proxiedContext.Model as Element))
            {
                ((ICommandPresentationContext)args).AddShowDataAndTypeContent();
            }

            base.OnCreateContextMenu(args);
        }
        
        /// <summary>
        /// Gets placeholder content while editing.
        /// </summary>
        /// <param name="name">The name of the content.</param>
        /// <param name="bounds">The area the content will occupy.</param>
        /// <returns> An <see cref="PlatformImage"/> representing the content.</returns>
        public override PlatformImage GetContentPlaceholderImage(string name, SMRect bounds)
        {
            // The placeholder draws the value's ToString text using the model's font and
            // foreground color.
            return ControlEditInitializeHelpers.CreateImageFromContent(this.Model, bounds, ((VariantControlModel)this.Model).VariantValue.ToString(), this.Model.Font, new SMSolidColorBrush(this.Model.Foreground));
        }
    }
}
