/*
 * Holds the data for a rename. NewName is read from file.Content, not parsed from newNameString,
 * so file must not be null. The two forms of the new name are kept side by side.
 */
using System;

using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services.Events
{
    public class DocumentRenamedEventArgs : EventArgs
    {
        public DocumentRenamedEventArgs(DocRef oldName, string newNameString, File file)
        {
            OldName = oldName;
            NewName = file.Content;
            NewNameString = newNameString;
            File = file;
        }

        public DocRef OldName { get; private set; }

        public DocRef NewName { get; private set; }

        public string NewNameString { get; private set; }

        public File File { get; private set; }
    }
}
