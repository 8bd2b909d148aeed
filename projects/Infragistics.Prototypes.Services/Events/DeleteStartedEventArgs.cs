/*
 * Payload for DeleteStartedEvent, carrying the affected project.
 */
using System;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services.Events
{
    public class DeleteStartedEventArgs : EventArgs
    {
        public Project Project { get; set; }
    }
}
