/*
 * Defines the events published when a document is created or deleted. Each event's arguments carry
 * the affected File, which is fixed in the constructor and has no setter. The event classes add
 * nothing to CompositePresentationEvent beyond binding these argument types.
 */
using System;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services.Events
{
    public class DocumentCreatedEventArgs : EventArgs
    {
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

    public class DocumentDeletedEvent : CompositePresentationEvent<DocumentDeletedEventArgs>
    {
        #region Constructor
        /// <summary>
        /// The empty constructor adds no behaviour; publishing and subscribing come from the base
        /// class.
        /// </summary>
        public DocumentDeletedEvent()
        {
        }
        #endregion
    }

    public class DocumentCreatedEvent : CompositePresentationEvent<DocumentCreatedEventArgs>
    {
        #region Constructor
        public DocumentCreatedEvent()
        {
        }
        #endregion
    }

    public class DocumentDeletedEventArgs : EventArgs
    {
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
