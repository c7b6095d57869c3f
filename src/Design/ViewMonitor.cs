using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;
using System.Xml.Linq;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Base class to help track changes on the View and commit to the Model.
    /// </summary>
    /// <typeparam name="TView">View type</typeparam>
    /// <typeparam name="TModel">Model type</typeparam>
    public abstract class ViewMonitor<TView, TModel> : DependencyObject, IViewMonitor
        where TView : DependencyObject
        where TModel : Element
    {
        /// <summary>
        /// View model that will receive the notifications.
        /// </summary>
        private readonly ElementViewModel _owner;

        /// <summary>
        /// View to monitor for changes.
        /// </summary>
        private readonly TView _view;

        /// <summary>
        /// Flag to avoid setting back a property back on the model because of a value already
        /// set on the view.
        /// </summary>
        private bool _isFromView;

        bool IViewMonitor.IsFromView => _isFromView;

        bool IViewMonitor.DisableViewNotifications { get; set; }
        
        /// <summary>
        /// Subscribe on the properties from the view that this instance should monitor for changes.
        /// </summary>
        /// <param name="owner">View model that will receive the notifications.</param>
        /// <param name="view">View to monitor for changes.</param>
        /// <param name="properties">Properties on the view that should be observed.</param>
        protected ViewMonitor(ElementViewModel owner, TView view, params DependencyProperty[] properties)
        {
            // Each property is bound to the property of the same name on the view, so the view
            // must expose a property with that name. The same DependencyProperty must also be
            // valid on this monitor.
            foreach (var p in properties)
            {
                var binding = new Binding(p.Name) { Source = view };
                BindingOperations.SetBinding(this, p, binding);
            }
            // Owner and view are assigned only after the bindings exist. A change callback raised
            // while binding therefore sees a null owner.
            _owner = owner;
            _view = view;
        }

        /// <summary>
        /// Handler of the properties from the view.
        /// </summary>
        /// <param name="d"> ViewMonitor instance.</param>
        /// <param name="e">Event arguments containing the dependency property name and value.</param>
        protected static void OnPropertyChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var propertyName = e.Property.Name;
            var t = (ViewMonitor<TView, TModel>)d;
            // A null owner can only occur during construction. The model is then treated as
            // missing and nothing is written back.
            var model = t._owner == null ? default(TModel) : t.GetModel(t._owner, t._view);
            if ((model is null) || !t.ShouldUpdateModelProperty(model))
            {
                return;
            }

            t.SetModelProperty(model, propertyName, e.NewValue);
        }

        /// <summary>
        /// Gets the get model.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="view">The view.</param>
        protected abstract TModel GetModel(ElementViewModel owner, TView view);

        /// <summary>
        /// Sets the model property.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        protected virtual void SetModelProperty(
            TModel model,
            string propertyName,
            object value)
        {
            // The flag stays set for the whole write so IsFromView can report that the model
            // change originated from the view. This lets the change avoid being pushed back onto
            // it.
            _isFromView = true;
            // Model values held as a PropertyExpression are compared by their current value. View
            // enums are first mapped to their model form, so an unchanged value opens no
            // transaction.
            var currentValue = GetCurrentValue(GetModelValue(model, propertyName));
            var convertedValue = GetConvertedViewValue(value);
            if (!Equals(currentValue, convertedValue))
            {
                var purpose = GetTransactionPurpose(model, propertyName);

                // We should transact if the transaction will be on the top. If it is a RealTimeModel, we don't mind if the owner is null or not since currently there is no support for TopLevelTransaction on RealTimeModel.

                if (model.TransactionManager.ShouldBeginTransaction() == BeginTransactionState.Forbidden || model.TransactionManager.InteractiveTransactionOwner is null)
                {
                    model.TransactionManager.TransactTopLevel(
                    $"editing view property: {propertyName}",
                    purpose,
                        () =>
                        {
                            SetProperty(model, propertyName, value);
                        });
                }
                else
                {
                    using (var transaction = model.TransactionManager.BeginTransaction(
                    $"editing view property: {propertyName}",
                        purpose))
                    {
                        SetProperty(model, propertyName, value);
                        // The transaction is committed only after SetProperty returns.
                        transaction.Commit();
                    }
                }
            }

            _isFromView = false;
        }

        private static object GetCurrentValue(object modelValue)
        {
            return modelValue is PropertyExpression propertyExpression
                ? propertyExpression.CurrentValue
                : modelValue;
        }

        /// <summary>
        /// In some cases the view should be able to override the model without applying a transaction.
        /// Design time screens that include editing components of the model do not require a transaction to be exercised (and may not), thus template parts CAN work.
        /// If derived from ViewModel, and small modifications do not require a transaction, feel free to override this method as necessary.
        /// </summary>
        /// <param name="model">The model.</param>
        protected virtual bool ShouldUpdateModelProperty(TModel model)
        {
            // Writes are skipped while the transaction manager is rolling back or recommitting, so
            // values the view echoes during replay are not written back as new edits. They are
            // also skipped when view notifications are disabled.
            return !(model is null)
                   && !(model.TransactionManager is null)
                   && !model.TransactionManager.IsInRollback
                   && !model.TransactionManager.IsInRecommit
                   && !((IViewMonitor)this).DisableViewNotifications;
        }

        /// <summary>
        /// Defines the purpose of the transaction initiated by changes coming from the view.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual TransactionPurpose GetTransactionPurpose(TModel model, string propertyName)
        {
            return TransactionPurpose.Common;
        }
      
        /// <summary>
        /// Returns the model value for the property
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="propertyName">The propertyName.</param>  
        /// <returns>The value.</returns>
        protected virtual object GetModelValue(TModel model, string propertyName)
        {
            // The result of TryGetValue is not checked; whatever the out value holds is returned.
            model.TryGetValue(model.GetSymbolForParsing(XName.Get(propertyName)), out object modelValue);

            return modelValue;
        }

        /// <summary>
        /// Returns the view converted value for the property
        /// </summary>
        /// <param name="viewValue">Value set by the view</param>  
        /// <returns>The value.</returns>
        protected virtual object GetConvertedViewValue(Object viewValue)
        {
            // Null passes through unchanged and compares equal only to a null model value.
            if (viewValue == null)
            {
                return null;
            }

            var newViewValue = viewValue;

            // The match is on the exact type, so only Visibility and Orientation are mapped to
            // model values. Every other value is returned as is.
            if (viewValue.GetType() == typeof(Visibility))
            {
                newViewValue = SMVisibilityConverter.FromVisibility((Visibility)viewValue);
            }
            else if (viewValue.GetType() == typeof(System.Windows.Controls.Orientation))
            {
                newViewValue = SMOrientationConverter.FromOrientation(
                    (System.Windows.Controls.Orientation)viewValue);
            }

            return newViewValue;
        }

        /// <summary>
        /// Gets the owner.
        /// </summary>
        protected ElementViewModel Owner => _owner;

        /// <summary>
        /// Implementation of setting the model property.
        /// It is left as a responsibility of the implementer what model default value and null should be mapped as.
        /// </summary>
        /// <param name="model">Model whose property should be changed.</param>
        /// <param name="propertyName">Property name to be changed.</param>
        /// <param name="value">Value to change the property to.</param>
        protected abstract void SetProperty(TModel model, string propertyName, object value);
    }
}
