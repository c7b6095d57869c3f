using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments.Compiler;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Represents the view model for masked input control.
    /// </summary>
    public class MaskedInputControlViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Creates a new instance of <see cref="MaskedInputControlViewModel"/>
        /// </summary>
        public MaskedInputControlViewModel(Element model) : base(model)
        {
            // The shared masked input properties are attached as a service of this view model.
            AttachService(new MaskedInputControlCommonViewModel((MaskedInputControlModel)model, this));
        }

        /// <summary>
        /// Returns the UI element for the masked input control
        /// </summary>
        public override object CreateView()
        {
            var passwordBox = new LVPasswordBox();
            passwordBox.PasswordChanged += PasswordBoxPasswordChanged;
            return passwordBox;
        }

        private void PasswordBoxPasswordChanged(object sender, ValueChangedEventArgs<string> args)
        {
            var controlModel = (MaskedInputControlModel)Model;
            var passwordBox = (LVPasswordBox)ProxiedElement;
            // Setting MaskedValue from the model assigns Password, which raises this event again.
            // Equal values are skipped, so model-driven updates create no extra transaction.
            if (passwordBox.Password != controlModel.MaskedValue)
            {
                using (var transaction = controlModel.TransactionManager.BeginTransaction(
                                    "Update value",
                                    TransactionPurpose.User))
                {
                    controlModel.MaskedValue = passwordBox.Password;
                    transaction.Commit();
                }
            }
        }
        
        /// <summary>
        /// override <see cref="FrameworkElementViewModel.SetProperty(PropertySymbol,object)"/>
        /// to set different on appearance controls based on changed model property.
        /// </summary>
        /// <param name="identifier">The identifier for the property being set</param>
        /// <param name="value">Value of the property</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            var passwordBox = (LVPasswordBox)ProxiedElement;
            switch (identifier.Name)
            {
                // Property names are matched as plain strings. Renaming a model property silently
                // sends it to the base class.
                case "MaskedValue":
                    passwordBox.Password = (string)value;
                    break;
                case "IsReadOnly":
                    // At design time the box always stays editable. The read-only state is only
                    // shown through the render indicator.
                    passwordBox.IsReadOnly = false;
                    ViewAppearance.SetRenderIndicator(passwordBox, (bool)value);
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <summary>
        /// Static Resource URI of the large Foreground Image
        /// </summary>
        protected override ResourceUri ForegroundUri => MaskedInputControlCommonViewModel.ForegroundUri;

        /// <summary>
        /// Should update height or not when font size changes
        /// </summary>
        protected override bool ShouldUpdateHeightWhenFontSizeChanges => true;

        /// <summary>
        /// Skin types are currently not supported for masked input control
        /// </summary>
        public override IEnumerable<Type> SkinTypes => System.Linq.Enumerable.Empty<Type>();
    }
}
