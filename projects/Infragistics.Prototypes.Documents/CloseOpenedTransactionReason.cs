using Infragistics.Models.Data.Transactions;

namespace Infragistics.Prototypes.Documents
{
    /// <summary>
    /// Provides additional context to why a <see cref="SaveableDataTransactionStateManagerBase.CloseOpenedTransaction"/> was called
    /// to allow different handling depending on the reason.
    /// </summary>
    public enum CloseOpenedTransactionReason
    {
        /// <summary>
        /// The transaction is being committed because its parent document is being closed.
        /// The <paramref name="relinquishFocus"/> parameter can be ignored in this scenario.
        /// </summary>
        DocumentBeingClosed,
        /// <summary>
        /// The transaction is being committed because the active document was changed.
        /// Normally the <paramref name="relinquishFocus"/> should be false in this scenario.
        /// </summary>
        ActiveDocumentChanged,
        /// <summary>
        /// The transaction is being committed because the parent document is being saved.
        /// Normally the <paramref name="relinquishFocus"/> should be false in this scenario.
        /// </summary>
        DocumentSaved,
        /// <summary>
        /// The transaction is being committed because the <see cref="SaveableDataTransactionStateManagerBase.IsDirty"/>
        /// state was being changed (false to true or true to false).
        /// </summary>
        /// <remarks>
        /// Care should be used when committing the transaction as the current call stack is within the
        /// transaction state manager object while setting the IsDirty property. Once the transaction is committed 
        /// this property will be changed to false through ApplyIsDirty and again to true through OnTransactionStarting.
        /// </remarks>
        StateChanged,
        EditedStateChange,
        BeginSceneEditingEvent
    }
}
