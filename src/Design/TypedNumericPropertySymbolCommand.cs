using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using NationalInstruments.Controls.Design;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// A property symbol command that is only visible when every selected numeric has the same value type.
    /// </summary>
    ///<remarks> Derives from <see cref="PropertySymbolCommand"/> and can be disabled for indicators of a given
    /// view model type and for pointers showing text labels. </remarks>
    public class TypedNumericPropertySymbolCommand : PropertySymbolCommand
    {

        /// <summary>
        /// Stays null for the constructors that do not take it. In that case no selected view
        /// model's type matches, and indicators never disable the command.
        /// </summary>
        private Type _typeToDisable;

        ///<summary>
        /// Creates a typed numeric property symbol command using the default wire checkstate converter and inheriting the propertyEditChangeType.
        ///</summary>
        ///<param name="targetProperty">The propertySymbol this command will control.</param>
        ///<param name="propertySymbolDataModelCreator">The data model creator for the propertysymbol.</param>
        public TypedNumericPropertySymbolCommand(PropertySymbol targetProperty, PropertySymbolDataModelCreator propertySymbolDataModelCreator)
            : base(targetProperty, propertySymbolDataModelCreator)
        {
        }

        ///<summary>
        /// Creates a typed numeric property symbol command that turns off for indicators of the specified view model type. Uses the default converter.
        ///</summary>
        ///<param name="targetProperty">The propertySymbol this command will control.</param>
        ///<param name="propertySymbolDataModelCreator">The data model creator for the propertysymbol.</param>
        /// <param name="typeToDisable">The type that should be disabled with this command.</param>
        public TypedNumericPropertySymbolCommand(PropertySymbol targetProperty, PropertySymbolDataModelCreator propertySymbolDataModelCreator, Type typeToDisable)
            : base(targetProperty, propertySymbolDataModelCreator)
        {
            _typeToDisable = typeToDisable;
        }

        ///<summary>
        /// Creates a typed numeric property symbol command that uses the given converter, inheriting the propertyeditchangetype.
        ///</summary>
        ///<param name="targetProperty">The propertySymbol this command will control.</param>
        ///<param name="propertySymbolDataModelCreator">The data model creator for the propertysymbol.</param>
        ///<param name="converter"> The converter used to updat the command's checkState.</param>
        public TypedNumericPropertySymbolCommand(PropertySymbol targetProperty, PropertySymbolDataModelCreator propertySymbolDataModelCreator, IValueConverter converter)
            : base(targetProperty, propertySymbolDataModelCreator, converter)
        {
        }

        /// <summary>
        /// Determines whether the command can be executed.
        /// </summary>
        public override bool CanExecute(ICommandParameter parameter, IEnumerable<IViewModel> selection,
            NationalInstruments.Composition.ICompositionHost host,
            DocumentEditSite site)
        {
            // The command should only be visible if everything is of the same value type
            var firstModelType = ((NumericControlModel)((NumericControlViewModel)selection.First()).Model).ValueType;
            // Every selected view model's Model is cast to NumericControlModel. A selection with
            // mixed value types sets Visible to false and hides the command.
            bool hideStems = selection.All(vM => ((NumericControlModel)vM.Model).ValueType == firstModelType);
            parameter.Visible = hideStems;

            bool isEnabled = true;

            // Disable the command for indicators of the disabled type, and for pointers with text labels unless the property is the interval.

            if (hideStems)
            {
                // The command is disabled if any selected view model of exactly _typeToDisable
                // (not a subclass) is an indicator. It is also disabled if any
                // NumericPointerViewModel has text labels enabled, unless the target is
                // IntervalSymbol. For example, one pointer with text labels blocks every property
                // except the interval.
                isEnabled = !selection.Where(s => s.GetType() == _typeToDisable).Any(
                        vm => vm.Model is IDirectionalControl && ((IDirectionalControl)vm.Model).Directionality == Directionality.Indicator)
                        && (!selection.Where(v => v is NumericPointerViewModel).Any(
                        vm => vm.Model is NumericPointerModel && ((NumericPointerModel)vm.Model).EnableTextLabels)
                        || TargetProperty == NumericControlModel.IntervalSymbol);
            }

            // Enable/disable the command based upon whether the viewmodels in the selection are of the same value type and if the command is applicable.
            return hideStems && isEnabled;
        }
    }
}
