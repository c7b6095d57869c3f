using NationalInstruments.Controls;
using NationalInstruments.Controls.Internal;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.Restricted;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model for TreeControlModel.
    /// </summary>
    public class TreeControlViewModel : PanelControlViewModel, IClusterable
    {
        /// <summary>
        /// Each call to SetupNewView replaces these listeners, so they follow only the most
        /// recently created view.
        /// </summary>
        private DependencyPropertyListener _columnWidthListener;
        private DependencyPropertyListener _foldingListener;

        /// <summary>
        /// Creates TreeControlViewModel and associates with the given TreeControlModel.
        /// </summary>
        /// <param name="controlModel">A TreeControlModel instance the view model will edit.</param>
        public TreeControlViewModel(TreeControlModel controlModel) : base(controlModel)
        {
            AttachService(new TreeControlCommonViewModel(controlModel, this));
            controlModel.Columns.AddObserver(this); // need to do this manually because peerviewmodel is not created by default.
        }

        /// <summary>
        ///  Creates the view generically.
        /// </summary>
        public override object CreateView()
        {
            TreeControl view = new TreeControl(Host);

            SetupNewView(view);
            view.SelectionChanged += OnTreeSelectionChanged;

            return view;
        }

        private void SetupNewView(TreeControl tree)
        {
            TreeControlModel treeModel = (TreeControlModel)this.Model;
            // Headers and widths are copied before the listeners below are attached, so this first
            // assignment never turns into a model edit.
            tree.ColumnHeaders = treeModel.Columns.GetHeaders().ToArray();
            tree.ColumnWidths = treeModel.Columns.GetWidths().ToArray();

            _columnWidthListener = new DependencyPropertyListener(tree, TreeControl.ColumnWidthsProperty);
            _columnWidthListener.Changed += (sender, e) =>
            {
                // The comparison stops the view from echoing back widths the model just pushed,
                // for example from HandleColumnPropertyChanged. Without it, each model change
                // would start a new transaction.
                if (e.NewValue is IEnumerable<double> newWidths && !treeModel.Columns.GetWidths().SequenceEqual(newWidths))
                {
                    Action action = () => treeModel.Columns.SetWidths(newWidths);

                    // Width changes are recorded as a User edit, while folding and selection
                    // changes use RuntimeFeedback.
                    this.TransactionManager.TransactWhenPossible("Column widths changing.", TransactionPurpose.User, action);
                }
            };

            _foldingListener = new DependencyPropertyListener(tree, TreeControl.FoldingProperty);
            _foldingListener.Changed += (sender, e) =>
            {
                // The comparison ignores order, so the same folded items in a different order make
                // no edit.
                if (e.NewValue is IEnumerable<string> newFolding && !treeModel.Folding.UnorderedEquals(newFolding))
                {
                    Action action = () => treeModel.Folding = newFolding;

                    this.TransactionManager.TransactWhenPossible("Folding changing.", TransactionPurpose.RuntimeFeedback, action);
                }
            };
        }

        /// <summary>
        /// Overrides the skin type for the tree to use the already existing panel control foreground skin
        /// </summary>
        protected override ResourceUri ForegroundUri
        {
            get { return new ResourceUri(typeof(TreeControlViewModel), "Resources/FrontPanel/NeutralTreeControl"); }
        }

        #region MemberManagement

        /// <summary>
        /// SetProperty overridden to set the property value on the tree control.
        /// </summary>
        protected override void SetProperty(NationalInstruments.DynamicProperties.PropertySymbol identifier, object value)
        {
            TreeControl proxiedControl = ProxiedElement as TreeControl;

            switch (identifier.Name)
            {
                case "AllowSelection":
                    proxiedControl.AllowSelection=(bool)value;
                    return;
                case "ColumnHeaderVisibility":
                    proxiedControl.ColumnHeaderVisibility=SMVisibilityConverter.ToVisibility((SMVisibility)value);
                    return;
                case "DataSource":
                    proxiedControl.DataSource = value;
                    return;
                case "DataSourceType":
                    // Because a TreeControl doesn't hold the DataSourceType (because it doesn't expose
                    // it in the public API), it won't be able to serialize it at runtime. We have to
                    // update it manually when the Model.Columns change.
                    HandleColumnsCollectionChanged();
                    return;
                case "Selection":
                    // A null value leaves Selection null on the view rather than setting an empty
                    // array.
                    proxiedControl.Selection=(value as IEnumerable<string>)?.ToArray();
                    return;
                case "SelectionMode":
                    proxiedControl.SelectionMode=SMTreeSelectionModeConverter.ToTreeSelectionMode((SMTreeSelectionMode)value);
                    return;
                case "Folding":
                    proxiedControl.Folding = (value as IEnumerable<string>)?.ToArray();
                    return;
                default:
                    base.SetProperty(identifier, value);
                    return;
            }
        }

        /// <summary>
        /// Called to notify all observers that a model data property has changed. Overridden to have
        /// derived references to the treecontrol updated as the derived classes change, to keep in sync with
        /// the runtime view.
        /// </summary>
        public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
        {
            // Column models are observed by this view model from the constructor and
            // ComponentAdded, so their changes are handled here and never reach the base.
            if (modelElement is TabularControlColumnModel columnModel)
            {
                HandleColumnPropertyChanged(columnModel, propertyName);
            }
            else
            {
                base.ModelPropertyChanged(modelElement, propertyName, transactionItem);
            }
        }

        private void OnTreeSelectionChanged(object sender, TreeSelectionChangedEventArgs args)
        {
            TreeControlModel treeModel = (TreeControlModel)this.Model;
            string[] newSelection = args.NewValue;

            // A null selection from the view is ignored, and the same items in another order make
            // no transaction.
            if (newSelection != null && !treeModel.Selection.UnorderedEquals(newSelection))
            {
                Action action = () => treeModel.Selection = newSelection;

                this.TransactionManager.TransactWhenPossible("Selection changing.", TransactionPurpose.RuntimeFeedback, action);
            }
        }

        // Updates the Columns on the TreeControl when a TabularControlColumnModel has its property modified
        private void HandleColumnPropertyChanged(TabularControlColumnModel columnModel, string propertyName)
        {
            TreeControl proxiedControl = ProxiedElement as TreeControl;
            TreeControlModel treeModel = this.Model as TreeControlModel;

            if (proxiedControl == null || treeModel == null)
                return;

            // Only Header and Width are mirrored to the view; other column property changes are
            // dropped here.
            switch (propertyName)
            {
                case nameof(TabularControlColumnModel.Header):
                    proxiedControl.ColumnHeaders = treeModel.Columns.GetHeaders().ToArray();
                    break;
                case nameof(TabularControlColumnModel.Width):
                    proxiedControl.ColumnWidths = treeModel.Columns.GetWidths().ToArray();
                    break;
            }
        }

        // Updates the DataSourceType on the TreeControl when the Columns collection changes
        private void HandleColumnsCollectionChanged()
        {
            TreeControl proxiedControl = ProxiedElement as TreeControl;
            TreeControlModel treeModel = this.Model as TreeControlModel;

            // Nothing is sent until the model is rooted, so the data source type is only
            // serialized for a rooted model.
            if (proxiedControl == null || treeModel == null || !treeModel.Rooted)
                return;

            proxiedControl.DataSourceTypeJson = treeModel.GetSerializedAndEncodedDataSourceType();
        }
        
        /// <summary>
        /// Called when a component is added to the Columns composition.
        /// Adds new column models to the list of observed elements.
        /// </summary>
        /// <param name="owner">The owning element of the added component.</param>
        /// <param name="newComponent">The new component being added.</param>
        /// <param name="insertedAtIndex">The index of the component, relative to all components with the same owning element.</param>
        /// <param name="transactionItem">A TransactionItem that describes any transactable operation as being done.</param>
        public override void ComponentAdded(Element owner, Element newComponent, int insertedAtIndex, TransactionItem transactionItem)
        {
            // The observer is added before the refresh so that later Header or Width edits on the
            // new column reach ModelPropertyChanged.
            if (newComponent is TabularControlColumnModel)
            {
                NotificationManager.AddObserver(newComponent, this);
                HandleColumnsCollectionChanged();
            }
            
            base.ComponentAdded(owner, newComponent, insertedAtIndex, transactionItem);
        }

        /// <summary>
        /// Called when a component is removed from the Columns composition.
        /// Removes removed column models from the list of observed elements.
        /// </summary>
        /// <param name="owner">The owning element of the added component.</param>
        /// <param name="oldComponent">The old component being removed.</param>
        /// <param name="transactionItem">A TransactionItem that describes any transactable operation as being done.</param>
        public override void ComponentRemoved(Element owner, Element oldComponent, TransactionItem transactionItem)
        {
            if (oldComponent is TabularControlColumnModel)
            {
                NotificationManager.RemoveObserver(oldComponent, this);
                HandleColumnsCollectionChanged();
            }
            
            base.ComponentRemoved(owner, oldComponent, transactionItem);
        }

        /// <summary>
        /// Called when a run finishes; copies the runtime state of the tree back into the model.
        /// </summary>
        /// <param name="runtimeVisual">The runtime visual of the tree.</param>
        public override void OnRunFinished(PlatformVisual runtimeVisual)
        {
            // The base runs first, then the tree's runtime state is written back into the model
            // directly, without a transaction from here.
            base.OnRunFinished(runtimeVisual);

            var proxiedControl = (TreeControl)runtimeVisual.AsFrameworkElement;
            TreeControlModel treeModel = (TreeControlModel)Model;
            
            // A null selection or folding from the runtime is stored as an empty sequence, so the
            // model never gets null from this method.
            treeModel.Selection = proxiedControl.Selection ?? Enumerable.Empty<string>();
            treeModel.Columns.SetHeaders(proxiedControl.ColumnHeaders);
            treeModel.Columns.SetWidths(proxiedControl.ColumnWidths);
            treeModel.Folding = proxiedControl.Folding ?? Enumerable.Empty<string>();
        }

        #endregion

        #region IClusterable Members
        /// <summary>
        /// Gets whether this control can be placed in a cluster.
        /// </summary>
        public bool IsClusterable { get { return false; } }
        #endregion
    }
}
