/*
 * Payload holding the RenameResult for the end of a reference refactor.
 */
using System;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services.Events
{
    public class ReferenceRefactorEndedEventArgs : EventArgs
    {
        public RenameResult RenameResult { get; set; }
    }
}
