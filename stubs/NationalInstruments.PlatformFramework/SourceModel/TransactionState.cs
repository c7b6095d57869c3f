// Stands in for the host's transaction states: when a change is reported (committed, or while an
// undo or a redo replays it). Undo is not rebuilt here, so every change is reported as committed.
// Also why a transaction is made (its purpose).
namespace NationalInstruments.SourceModel
{
    /// <summary>Why a transaction is made.</summary>
    public enum TransactionPurpose
    {
        None,
        /// <summary>A change that belongs with the user's last change (undone and redone with it).</summary>
        UndoRedo,
        User,
        /// <summary>The user's own action, under the name the attitude view model uses.</summary>
        UserAction = User,
        /// <summary>A change made for the user, as part of what the user did.</summary>
        UserChange,
        NonUser,
        PropertyChange,
        StateChange,
        Compensating,
        DataEdit,
        Common,
        /// <summary>A change the running panel feeds back to the model; the least important purpose.</summary>
        RuntimeFeedback,
        /// <summary>A change made as a consequence of another (an item removed drops it from the selection).</summary>
        Other,
        /// <summary>An edit the user makes in a control's view (its data).</summary>
        TransactionPurposeEditing,
        /// <summary>A change that is recorded for undo on its own.</summary>
        Undoable,
        /// <summary>A change of no particular kind.</summary>
        General,
        /// <summary>A change the editor makes by itself, not at the user's request.</summary>
        System,
        /// <summary>A change that follows the model (e.g. the view catching up with it), not a user's edit.</summary>
        ModelChange,
        /// <summary>A change a command makes.</summary>
        Command,
        /// <summary>Graph editor purposes: low-level input, a standard change, an interactive change, a user command, a cosmetic change.</summary>
        LowLevelInput,
        Standard,
        Interactive,
        UserCommand,
        Cosmetic,
        UserInteraction,
        UserOperation,
        PartOfExistingInteractiveOperation,
        StartNewInteractiveOperation,
        SavePreservingClosing,
        /// <summary>A change committed on its own, apart from any open transaction (a byte viewer's edit).</summary>
        IndependentCommit
    }

    public enum TransactionState
    {
        Committed,
        PostUndo,
        PreRedo,
        Undone,
        Started,
        Continued,
        Apply,
        RevertAndApply,
        Updating,
        Undo,
        Redo,
        Redone,
        Preview,
        ResumePreviewing,
        Executing,
        AboutToRollback,
        Inconsistent,

        // The committed state under the name the boolean view models use.
        AfterCommit = Committed,
    }
}
