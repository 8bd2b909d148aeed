namespace Infragistics.Prototypes.Services.Events
{
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Ide;


    /// <summary>
    /// Represents the event data for a document renaming event.
    /// </summary>
    public class DocumentRenamedEventArgs : DocumentActionEventArgs
    {
        #region Constructor
            
        /// <summary>
        /// The old name keeps the full document reference while the new name is only a string, so
        /// handlers needing the new reference must build it themselves.
        /// </summary>
        public DocumentRenamedEventArgs(OpenItem document, DocRef oldName, string newName) : base(document)
        {
            OldName = oldName;
            NewName = newName;
        }

        #endregion // Constructor


        /// <summary>
        /// Gets the old name of the document.
        /// </summary>
        public DocRef                   OldName                             { get; private set; }


        /// <summary>
        /// Gets the new name of the document.
        /// </summary>
        public string                   NewName                             { get; private set; }

    }
}
