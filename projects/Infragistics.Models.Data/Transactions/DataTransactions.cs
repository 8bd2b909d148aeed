using System;
using Infragistics.Models.Data.Visitors;

namespace Infragistics.Models.Data.Transactions
{
    /// <summary>
    /// Provides transaction-related operations and helper methods.
    /// </summary>
    public static class DataTransactions
    {
        /// <summary>
        /// Invalidates the transaction context if <paramref name="obj"/> is specified
        /// and all its children, marking them as invalidated.
        /// </summary>
        /// <param name="obj">Optionally specifies an object to invalidate as well as its children.</param>
        /// <param name="parent">Parent object whose transaction context will be marked as
        /// invalidated and whose children will always be marked as invalidated.</param>
        /// <remarks>
        /// See <see cref="DataProperty.IsWeak"/> and <see cref="DataProperty.IsUndoable"/> and <see cref="DataTransactions.IsAttached"/>
        /// </remarks>
        public static void InvalidateTransactionContext(DataObject obj, DataObject parent)
        {
            // Only parent is required. obj may be null, in which case parent's children are
            // invalidated instead.
            DataContract.NotNull( parent, "parent" );
            
            // One stamp is shared by every object touched in this call, so they can be recognised
            // as invalidated together.
            var invalidatedAt = DataTask.NextTaskId();

            if ( obj != null )
            {
                // Runs before parent's context is checked, so obj and its children are already
                // stamped when the exception below is thrown.
                DataTransactions.InvalidateTransactionContext( obj, invalidatedAt );
                DataTransactions.InvalidateChildrenTransactionContext( obj, invalidatedAt );
            }

            var ac = parent.DataContext as AttachingContext;
            if (ac == null)
                throw new InvalidOperationException(SR.DataObjectDoesNotSupportTransactions);

            // The parent records when a child was invalidated; its own InvalidatedAt is left
            // unchanged.
            ac.ChildInvalidatedAt = invalidatedAt;

            // With no obj, all of parent's children take the stamp.
            if ( obj == null )
                DataTransactions.InvalidateChildrenTransactionContext( parent, invalidatedAt );
        }

        /// <summary>
        /// Starts a new transaction for the data object specified.
        /// </summary>
        /// <param name="obj">Data object for which to start a new transaction.</param>
        /// <returns>A new transaction.</returns>
        /// <remarks>
        /// <para>
        /// The specified object needs to be attached to a transaction manager 
        /// first using <see cref="Attach"/>.</para>
        /// <para>
        /// Only one transaction per manager is allowed to exist at once.
        /// </para>
        /// </remarks>
        public static IDataTransaction BeginTransaction(DataObject obj)
        {
            DataContract.NotNull(obj, "obj");

            // Only a TransactionContext can start transactions. Other contexts, or none, throw.
            var tc = obj.DataContext as TransactionContext;
            if (tc == null)
                throw new InvalidOperationException(SR.DataObjectDoesNotSupportTransactions);

            return tc.BeginTransaction();
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="DataObject"/> specified
        /// is attached to a transaction manager.
        /// </summary>
        /// <param name="obj">Data object whose attached status will be returned.</param>
        /// <returns>True if the data object is attached; otherwise false.</returns>
        public static bool IsAttached( DataObject obj )
        {
            // True for any context, even one that does not support transactions; compare
            // SupportsTransactions.
            return obj.DataContext != null;
        }

        /// <summary>
        /// Gets a value indicating whether the data object supports transactions.
        /// </summary>
        /// <param name="obj">Data object on which the test is performed.</param>
        public static bool SupportsTransactions( this DataObject obj )
        {
            return obj.DataContext is TransactionContext;
        }

        /// <summary>
        /// Gets a value indicating whether the data object has an active transaction.
        /// </summary>
        /// <param name="obj">Data object on which the test is performed.</param>
        public static bool IsTransactionInProgress( this DataObject obj )
        {
            var ctx = obj.DataContext as TransactionContext;
            return ctx != null && ctx.ActiveTransaction != null;
        }

        /// <summary>
        /// Attaches a transaction manager to the root data object specified.
        /// </summary>
        /// <param name="obj">Root data object to which a transaction manager will be attached.</param>
        /// <remarks>
        /// The specified data object must not aready be attached.
        /// </remarks>
        public static void AttachTransactionManager(DataObject obj)
        {
            // Creates a new manager per call with autocommit on. Attaching an object that is
            // already attached is not allowed.
            var tm = new TransactionManager() { Autocommit = true };
            tm.Attach(obj);
        }

        /// <summary>
        /// Detaches a transaction manager from the data object specified.
        /// </summary>
        /// <param name="obj">Data object to detach from.</param>
        /// <remarks>
        /// If the specified object is not attached then the method does nothing.
        /// <para>
        /// Once detached, if there exists an active transaction it will be destroyed
        /// without applying the operations contained.
        /// </para>
        /// </remarks>
        public static void DetachTransactionManager(this DataObject obj)
        {
            var tc = obj.DataContext as TransactionContext;
            // Objects without a transactional context are left as they are.
            if (tc != null)
                tc.Manager.Detach(obj);
        }

        /// <summary>
        /// Creates a new undo manager.
        /// </summary>
        /// <returns>A new undo manager.</returns>
        public static IDataUndoManager CreateUndoManager()
        {
            return new DataUndoManager();
        }

        /// <summary>
        /// Runs a task and enables automatic undo-ing through the returned object.
        /// </summary>
        /// <param name="obj">One of the objects that the DataObjects in the task belongs to, to enable tracking.</param>
        /// <param name="action">Action on which to run operations on the managed objects.</param>
        /// <returns>An undoable task.</returns>
        public static DataUndoableTask RunUndoableTask(DataObject obj, Action action)
        {
            var tm = GetTransactionManager( obj );
            return RunUndoableTask(tm , action );
        }

        /// <summary>
        /// Runs a task and enables automatic undo-ing through the returned object.
        /// </summary>
        /// <param name="manager">Manager the data object belongs to.</param>
        /// <param name="action">Action on which to run operations on the managed objects.</param>
        /// <returns>An undoable task.</returns>
        public static DataUndoableTask RunUndoableTask(ITransactionManager manager, Action action)
        {
            // A private undo manager per call collects only what action does.
            var manager2 = new DataUndoManager();

            using (IDataTransaction t = manager2.BeginTransaction(string.Empty, manager))
            {
                // If action throws, CommitChanges is skipped and the exception propagates after
                // the transaction is disposed.
                action();
                t.CommitChanges();
            }

            // When action changes nothing, the task wraps null and its Undo does nothing.
            return new DataUndoableTask(manager2.UndoStack.Count > 0 ? manager2.UndoStack[0] : null);
        }

        /// <summary>
        /// Gets the transaction manager to which the specified <see cref="DataObject"/>
        /// belongs to.
        /// </summary>
        /// <param name="obj">An instance of a data object.</param>
        /// <param name="throwExceptionIfNotFound">Indicates whether to raise an exception if no transaction
        /// manager was found.</param>
        /// <returns>Transaction manager. If the manager was not found and <paramref name="throwExceptionIfNotFound"/>
        /// is <see langword="false"/>, this method returns null.</returns>
        /// <exception cref="InvalidOperationException">The <see cref="DataObject"/> has no
        /// transaction manager attached to it.</exception>
        public static ITransactionManager GetTransactionManager( this DataObject obj, bool throwExceptionIfNotFound = true )
        {
            // Throws by default. With throwExceptionIfNotFound set to false, an unmanaged object
            // gives null.
            var tc = obj.DataContext as TransactionContext;
            if ( tc == null )
            {
                if ( throwExceptionIfNotFound )
                {
                    throw new InvalidOperationException( SR.DataObjectDoesNotSupportTransactions );
                }
                
                return null;                
            }

            return tc.Manager;
        }

        private static void InvalidateChildrenTransactionContext( DataObject obj, long invalidatedAt )
        {
            DataContract.NotNull( obj, "obj" );

            foreach ( DataObject d in DataVisitor.GetObjects( obj, delegate ( DataProperty p )
                {
                    // A null property yields false. Otherwise weak, non-undoable or
                    // immutable-typed properties match.
                    return p != null && (p.IsWeak || !p.IsUndoable || p.Type.IsImmutable);
                } ) )
            {
                // The root is excluded; the caller decides how it is marked.
                if ( d != obj )
                {
                    DataTransactions.InvalidateTransactionContext( d, invalidatedAt );
                }
            }
        }

        private static void InvalidateTransactionContext( DataObject obj, long invalidatedAt )
        {
            var tc = obj.DataContext as ITransactionContext;
            // Objects with no transaction context are ignored.
            if ( tc != null )
            {
                tc.InvalidatedAt = invalidatedAt;
            }
        }
    }
}
