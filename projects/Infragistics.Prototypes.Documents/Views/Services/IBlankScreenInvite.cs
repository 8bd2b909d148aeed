/*
 * Describes an invite with view model content, an active flag, an integer priority and an event
 * raised when the active flag changes.
 */
using System;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public interface IBlankScreenInvite
    {
        ViewModelBase Content { get; }

        bool IsActive { get; }

        int Priority { get; }
        event EventHandler<EventArgs> IsActiveChanged;
    }
}
