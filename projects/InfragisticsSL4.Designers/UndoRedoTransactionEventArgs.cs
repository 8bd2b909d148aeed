/*
 * Describes one undo/redo transaction by its kind and by whether it should touch the undo stack.
 * The constructor is private, so every instance is one of the five shared static fields below.
 */
using System;

namespace Infragistics.Designers
{
    public class UndoRedoTransactionEventArgs : EventArgs
    {
        private readonly UndoRedoTransactionKind _kind;

        private readonly bool _affectUndoStack;

        internal static readonly UndoRedoTransactionEventArgs UndoTransaction =
            new UndoRedoTransactionEventArgs(UndoRedoTransactionKind.Undo, affectUndoStack: true);

        internal static readonly UndoRedoTransactionEventArgs RedoTransaction =
            new UndoRedoTransactionEventArgs(UndoRedoTransactionKind.Redo, affectUndoStack: true);

        internal static readonly UndoRedoTransactionEventArgs NewTransaction =
            new UndoRedoTransactionEventArgs(UndoRedoTransactionKind.New, affectUndoStack: true);

        /// <summary>
        /// Same kind as NewTransaction but leaves the undo stack alone; IsNew is true for both, so
        /// only AffectUndoStack tells them apart.
        /// </summary>
        internal static readonly UndoRedoTransactionEventArgs NewSilentTransaction =
            new UndoRedoTransactionEventArgs(UndoRedoTransactionKind.New, affectUndoStack: false);

        internal static readonly UndoRedoTransactionEventArgs RejectedTransaction =
            new UndoRedoTransactionEventArgs(UndoRedoTransactionKind.Rejected, affectUndoStack: false);
        
        private UndoRedoTransactionEventArgs(UndoRedoTransactionKind kind, bool affectUndoStack)
        {
            _kind = kind;
            _affectUndoStack = affectUndoStack;
        }

        /// <summary>
        /// Each Is* property compares the single stored kind, so for every shared instance exactly
        /// one of IsUndo, IsRedo, IsNew and IsRejected is true.
        /// </summary>
        public bool IsUndo
        {
            get { return _kind == UndoRedoTransactionKind.Undo; }
        }

        public bool IsRedo
        {
            get { return _kind == UndoRedoTransactionKind.Redo; }
        }

        public bool IsNew
        {
            get { return _kind == UndoRedoTransactionKind.New; }
        }

        public bool IsRejected
        {
            get { return _kind == UndoRedoTransactionKind.Rejected; }
        }

        /// <summary>
        /// True for Undo, Redo and NewTransaction; false for NewSilentTransaction and
        /// RejectedTransaction.
        /// </summary>
        public bool AffectUndoStack
        {
            get { return _affectUndoStack; }
        }

        internal UndoRedoTransactionKind Kind
        {
            get { return _kind; }
        }
    }
}
