namespace Infragistics.Designers
{
    /// <summary>
    /// Kind of an undo / redo transaction.
    /// </summary>
    internal enum UndoRedoTransactionKind
    {
        New = 0,
        Undo = 1,
        Redo = 2,
        Rejected = 3,
    }
}
