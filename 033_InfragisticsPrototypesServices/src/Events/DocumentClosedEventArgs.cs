namespace Infragistics.Prototypes.Services.Events
{
    using Infragistics.Prototypes.Model.Ide;


    /// <summary>
    /// Represents the event data for a document closing event.
    /// </summary>
    public class DocumentClosedEventArgs : DocumentActionEventArgs
    {
        #region Fields

        /// <summary>
        /// True when the document was closed without keeping its unsaved changes.
        /// </summary>
        private readonly bool           _changesDiscarded;
        /// <summary>
        /// True when no other document of the same project remains open after this one closed.
        /// </summary>
        private readonly bool           _lastOpenedInProject;

        #endregion // Fields

        
        #region Constructor
            
        /// <summary>
        /// Both flags are fixed at construction; the base class receives the closed document and
        /// this type adds only how the close happened.
        /// </summary>
        public DocumentClosedEventArgs(OpenItem document, bool changesDiscarded, bool lastOpenedInProject) : base(document)
        {
            _changesDiscarded       = changesDiscarded;
            _lastOpenedInProject    = lastOpenedInProject;
        }

        #endregion // Constructor


        /// <summary>
        /// Gets a value indicating whether the changes to the document were discarded when it was closed.
        /// </summary>
        public bool                     ChangesDiscarded                    { get { return _changesDiscarded; } }


        /// <summary>
        /// Gets a value indicating whether the document was the last one of the project that was opened.
        /// </summary>
        /// <value>
        /// <see langword="true" /> if the document is the last of the project that was opened; <see langword="false" />, otherwise.
        /// </value>
        public bool                     LastOpenedInProject                 { get { return _lastOpenedInProject; } }

    }
}
