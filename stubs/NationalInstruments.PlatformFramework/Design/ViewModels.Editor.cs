// Stands in for the host's editor side of the view model bases: the edit control a view model lives
// in, the view entry that binds a view model to its view, component notifications, run finish,
// command content, context menus and transaction state notifications. Plain: members do the
// obvious thing (store, pass on, nothing more); the editor that calls them is not here.
using System;
using System.Collections.Generic;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    /// <summary>The editor a view model lives in: it finds or makes the view models of model elements.</summary>
    public interface IEditControl
    {
        /// <summary>The visual of the panel being edited.</summary>
        PlatformVisual EditPanel { get; }

        /// <summary>The view model of <paramref name="model"/>, made (as a child of <paramref name="parent"/>) when there is none yet.</summary>
        IElementViewModel FindOrCreateViewModelForModel(IViewModel parentView, Element element);

        /// <summary>Records <paramref name="designerItem"/> as the editor's item of <paramref name="model"/> (null forgets it).</summary>
        void RegisterDesignerItem(object designerItem, Element model);

        /// <summary>The zoom of the editor's window (1 = 100 %).</summary>
        double WindowZoom { get; }

        /// <summary>The view model of <paramref name="model"/> when the editor has one; null otherwise.</summary>
        IViewModel TryGetViewModelForModel(Element model);

        /// <summary>Whether the editor only shows the document (no edits).</summary>
        bool IsReadOnly { get; }
    }

    /// <summary>The site the editor edits in (what context menu commands act on).</summary>
    public interface IEditSite
    {
        /// <summary>Shows the commands of the selection again (after what they offer changed).</summary>
        void RefreshCommandContent();
    }

    /// <summary>Binds a view model to the view it shows its model in.</summary>
    public class ViewEntry
    {
        public ViewEntry(bool isExternallyManaged = false)
        {
            IsExternallyManaged = isExternallyManaged;
        }

        /// <summary>Whether the view is made and owned by someone else than the view model.</summary>
        public bool IsExternallyManaged { get; set; }

        /// <summary>The view the entry is bound to.</summary>
        public object View { get; private set; }

        /// <summary>The runtime element the view shows.</summary>
        public object ProxiedElement { get; set; }

        public void BindToView(object view, object proxiedElement)
        {
            View = view;
            ProxiedElement = proxiedElement;
        }
    }

    /// <summary>A view model of the web (HTML) editor.</summary>
    public interface IHtmlViewModel
    {
    }

    public abstract partial class ElementViewModel
    {
        /// <summary>The editor this view model lives in; null outside an editor.</summary>
        public DesignerEditControlViewModel EditControl { get; set; }

        /// <summary>The entry binding this view model to its view; null before binding.</summary>
        public ViewEntry Entry { get; set; }

        /// <summary>The site the editor edits in.</summary>
        public NationalInstruments.Shell.DocumentEditSite EditSite { get; set; }

        /// <summary>The transaction manager of the model.</summary>
        public TransactionManager TransactionManager => Model.TransactionManager;

        /// <summary>Makes the view (once) when it is not made yet.</summary>
        public void EnsureViewCreated()
        {
            if (ProxiedElement == null)
            {
                InitializeView(CreateView());
            }
        }

        /// <summary>The view model of a component of this view model's element.</summary>
        protected IViewModel FindOrCreateChildViewModel(Element child) =>
            EditControl?.FindOrCreateViewModelForModel(this as IViewModel, child);

        /// <summary>A component was added to <paramref name="owner"/>; the base does nothing.</summary>
        public virtual void ComponentAdded(Element owner, Element newComponent, int insertedAtIndex, TransactionItem transactionItem)
        {
        }

        /// <summary>A component was removed from <paramref name="owner"/>; the base does nothing.</summary>
        public virtual void ComponentRemoved(Element owner, Element oldComponent, TransactionItem transactionItem)
        {
        }

        /// <summary>Binds the views of the children to their view models; the base has no children.</summary>
        public virtual void BindChildViewsToViewModels()
        {
        }

        /// <summary>The view model's element was removed from the editor; the base does nothing.</summary>
        public virtual void Removed()
        {
        }

        /// <summary>The entry's view goes away: the view model no longer shows its model there.</summary>
        public virtual void DoRemoveProxiedObject(ViewEntry entry)
        {
        }

        /// <summary>A transaction changed state; the base does nothing.</summary>
        protected virtual void HandleStateChanged(object sender, TransactionEventArgs e)
        {
        }
    }

    public abstract partial class VisualViewModel
    {
        /// <summary>Whether a font size change also changes the control's height.</summary>
        protected virtual bool ShouldUpdateHeightWhenFontSizeChanges => false;

        /// <summary>Replaces the view by <paramref name="newView"/> (a WPF element), which shows the model from now on.</summary>
        protected void ReplaceView(object newView)
        {
            InitializeView(newView);
        }

        /// <summary>A run of the panel finished; <paramref name="runtimeVisual"/> is the control that ran. The base does nothing.</summary>
        public virtual void OnRunFinished(PlatformVisual runtimeVisual)
        {
        }

        /// <summary>Adds the view model's commands to the ribbon or configuration pane; the base adds none.</summary>
        public virtual void CreateCommandContent(ICommandPresentationContext context)
        {
        }

        /// <summary>The context menu of the element is about to show; the base adds nothing.</summary>
        protected virtual void OnCreateContextMenu(CreateContextMenuRoutedEventArgs args)
        {
        }

        /// <summary>The image shown in place of the control's content; none by default.</summary>
        public virtual PlatformImage GetContentPlaceholderImage(string name, SMRect bounds) => null;
    }

    /// <summary>The arguments of a context menu about to show: the commands added to it, the view model it is for and the selection it acts on.</summary>
    public class CreateContextMenuRoutedEventArgs : System.Windows.RoutedEventArgs
    {
        public IList<object> Commands { get; } = new List<object>();

        /// <summary>Adds a command (or a separator) to the menu.</summary>
        public void Add(object command) => Commands.Add(command);

        /// <summary>The view model the menu is made for.</summary>
        public IViewModel ViewModelSource { get; set; }

        /// <summary>The view models the menu's commands act on.</summary>
        public IEnumerable<IViewModel> Selection { get; set; } = new List<IViewModel>();
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>Why a transaction's state changed.</summary>
    public enum TransactionChangeReason
    {
        Committed,
        ChildElementCollectionChanged,
        ModelUnloaded,
        Custom
    }

    /// <summary>What a transaction carries: its tags.</summary>
    public interface ITransactionInfo
    {
        bool HasTag(Type tagType);
    }

    /// <summary>A transaction changed state.</summary>
    public class TransactionEventArgs : EventArgs
    {
        public TransactionEventArgs(TransactionChangeReason reason, ITransactionInfo transactionInfo)
        {
            Reason = reason;
            TransactionInfo = transactionInfo;
        }

        public TransactionChangeReason Reason { get; }

        public ITransactionInfo TransactionInfo { get; }
    }

    /// <summary>Whether a transaction may begin now.</summary>
    public enum BeginTransactionState
    {
        Allowed,
        Disallowed,
        Failed,

        // The same three states under the names the cursor editor's callers use.
        Required = Allowed,
        Better = Disallowed,
        Forbidden = Failed,

        /// <summary>The model does not want a transaction begun now.</summary>
        NoTransaction,

        // The states under the names the graph editor uses.
        BeginsNewTransaction = Allowed,
        BeginTransaction = Allowed,
        RequiresTransaction = Allowed,
        NoActiveTransaction = Allowed,
        TransactionExists = Disallowed,
        DeclineTransaction = NoTransaction,
        Proceed = Allowed,
        NoGroupDefined = Allowed,
        /// <summary>A transaction may begin now (the allowed state under the name the list box uses).</summary>
        Yes = Allowed,

        /// <summary>Whether to begin is not known from here; the caller transacts at the top level.</summary>
        Inconclusive,

        // The states under the names the data grid column's callers use: a new transaction may
        // begin; one is open and the change joins it; none can be begun or joined; none is wanted.
        New = Allowed,
        CurrentTransactionGuaranteed = Disallowed,
        CannotAccessCurrentTransaction = Failed,
        Disabled = NoTransaction,
        /// <summary>No transaction can be begun (the failed state under the name the byte viewer uses).</summary>
        RejectTransaction = Failed
    }

    /// <summary>A diagram terminal (the editor's data type picker may configure one).</summary>
    public class Terminal
    {
    }
}

namespace NationalInstruments.PanelCommon.Design
{
    public abstract partial class PanelControlViewModel
    {
        /// <summary>The names of the font properties of a control's model.</summary>
        protected const string FontSizeName = NationalInstruments.Design.LabelFontCommands.PropertyFontSizeName;
        protected const string FontSettingName = NationalInstruments.Design.LabelFontCommands.PropertyFontName;

        /// <summary>The control's model.</summary>
        public new VisualModel Model => (VisualModel)base.Model;
    }
}
