// Stands in for the host's transaction states: when a change is reported (committed, or while an
// undo or a redo replays it). Undo is not rebuilt here, so every change is reported as committed.
namespace NationalInstruments.SourceModel
{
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
