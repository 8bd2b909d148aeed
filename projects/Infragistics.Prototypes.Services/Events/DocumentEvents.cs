/*
 * Defines events for created and deleted documents. Each event's payload holds one File, fixed at
 * construction.
 */
using System;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.Events
{
    public class DocumentCreatedEventArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor and exposed read-only through Document.
        /// </summary>
        private readonly File _document;

        public DocumentCreatedEventArgs(File document)
        {
            _document = document;
        }

        public File Document
        {
            get { return _document; }
        }
    }

    public class DocumentDeletedEvent : CompositePresentationEvent<DocumentDeletedEventArgs> { }

    public class DocumentCreatedEvent : CompositePresentationEvent<DocumentCreatedEventArgs> { }

    

    public class DocumentDeletedEventArgs : EventArgs
    {

        /// <summary>
        /// Set once in the constructor, as in the created-event payload.
        /// </summary>
        private readonly File _document;

        public DocumentDeletedEventArgs(File document)
        {
            _document = document;
        }

        public File Document
        {
            get { return _document; }
        }
    }
}
