using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataValues;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.ExecutionFramework;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// IONameControlModel ViewModel
    /// </summary>
    public class IONameControlViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IONameControlViewModel"/> class.
        /// </summary>
        /// <param name="model">the underlying model</param>
        public IONameControlViewModel(Element model) : base(model)
        {
        }

        /// <summary>
        /// The name control has no skins (its XAML helper says so too).
        /// </summary>
        public override IEnumerable<Type> SkinTypes => Enumerable.Empty<Type>();

        /// <summary>
        /// Gets the foreground URI when there is no Skin: one resource per directionality.
        /// </summary>
        protected override ResourceUri ForegroundUri
        {
            get
            {
                var directionality = (Model as IDirectionalControl).GetValueOrDefault(c => c.Directionality);
                return new ResourceUri(typeof(IONameControlViewModel),
                    string.Format(CultureInfo.InvariantCulture, "Resources/FrontPanel/NeutralIOName{0}", directionality));
            }
        }

        /// <summary>
        /// Provides an instance of the runtime view for this element.
        /// </summary>
        /// <returns>A new IONameControl.</returns>
        public override object CreateView()
        {
            var view = new IONameControl();
            // The editor's panel dispatches the control's focus; without an editor there is none.
            ControlFocusBehavior.SetIsAttachedControlFocusBehavior(view, EditControl != null ? EditControl.EditPanel : default(PlatformVisual));
            return view;
        }

        /// <summary>
        /// Pushes a property value to the name control, under the names its generated XAML uses.
        /// </summary>
        /// <param name="identifier">The property being set.</param>
        /// <param name="value">The new value.</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            var nameControl = ProxiedElement as IONameControl;
            // Without a live name control view, the property goes to the base handling.
            if (nameControl == null)
            {
                base.SetProperty(identifier, value);
                return;
            }

            switch (identifier.Name)
            {
                case IONameControlModel.AllowUndefinedValuesName:
                    nameControl.AllowUndefinedValues = (bool)value;
                    break;
                case IONameControlModel.ShowTypeName:
                    nameControl.ShowType = (bool)value;
                    break;
                case IONameControlModel.ShowUserBrowseName:
                    nameControl.ShowUserBrowse = (bool)value;
                    break;
                case IONameControlModel.ShowUserCreateResourceName:
                    nameControl.ShowUserCreateResource = (bool)value;
                    break;
                case IONameControlModel.ShowUserRefreshName:
                    nameControl.ShowUserRefresh = (bool)value;
                    break;
                case IONameControlModel.MultipleSelectionModeName:
                    nameControl.MultipleSelectionMode = (MultipleSelectionModes)value;
                    break;
                case IONameControlModel.SelectedResourceName:
                    // The model holds a tag refnum, or plain text for tag controls; the view shows
                    // the text either way.
                    nameControl.SelectedResource = value is TagRefnum refnum ? refnum.Value : value as string;
                    break;
                case IONameControlModel.IsReadOnlyName:
                    nameControl.IsReadOnly = (bool)value;
                    // A read-only name control is an indicator, and renders as one.
                    ViewAppearance.SetRenderIndicator(nameControl, (bool)value);
                    break;
                case IONameControlModel.IsCaseSensitiveName:
                    nameControl.IsCaseSensitive = (bool)value;
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }
    }
}
