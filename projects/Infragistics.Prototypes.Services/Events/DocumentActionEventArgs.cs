/*
 * Carries event data for an action on an open document. The constructor checks its arguments, so
 * every instance holds a non-null OpenItem whose File is set. DocumentClosedEventArgs adds two
 * flags supplied when the document closes: whether its changes were discarded, and whether it was
 * the last open item in its project.
 */
using System;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Ide;

namespace Infragistics.Prototypes.Services.Events
{
    public class DocumentActionEventArgs : EventArgs
    {
        private readonly OpenItem _document;

        public DocumentActionEventArgs(OpenItem document)
        {
            // Both checks run before the field is assigned, so a failing contract leaves no
            // half-built instance.
            DataContract.NotNull(document, "document");
            DataContract.Requires(document.File != null, "document.File != null");

            _document = document;
        }

        public OpenItem Document
        {
            get { return _document; }
        }
    }

    public class DocumentClosedEventArgs : DocumentActionEventArgs
    {
        private readonly bool _changesDiscarded;
        private readonly bool _lastOpenedInProject;

        public DocumentClosedEventArgs(OpenItem document, bool changesDiscarded, bool lastOpenedInProject)
            : base(document)
        {
            _changesDiscarded = changesDiscarded;
            _lastOpenedInProject = lastOpenedInProject;
        }

        public bool ChangesDiscarded
        {
            get { return _changesDiscarded; }
        }

        public bool LastOpenedInProject
        {
            get { return _lastOpenedInProject; }
        }
    }
}
