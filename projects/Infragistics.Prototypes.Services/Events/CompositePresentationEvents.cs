/*
 * Declares composite event types and their payloads: moving a tab with a direction, refresh start
 * and end, delete start and end, undo delete, home operation start and end, and a promotion dialog
 * event.
 */
using System;
using System.Windows;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;


namespace Infragistics.Prototypes.Services.Events
{
    public class PromotionEvent : CompositePresentationEvent<IPromotionDialog> { }

    public class MoveTabEvent : CompositePresentationEvent<MoveTabEventArgs> { }

    public class MoveTabEventArgs : EventArgs
    {
        public MoveTabEventArgs() { }

        /// <summary>
        /// new MoveTabEventArgs() binds to the parameterless constructor, not this one. Both leave
        /// LeftToRight, because that is the enum's zero value.
        /// </summary>
        public MoveTabEventArgs(FlowDirection direction = FlowDirection.LeftToRight)
        {
            FlowDirection = direction;
        }

        /// <summary>
        /// Set only by a constructor.
        /// </summary>
        public FlowDirection FlowDirection { get; private set; }
    }

    // UI should consume the event and operate
    public class RefreshEndedEvent : CompositePresentationEvent { }

    public class RefreshStartedEvent : CompositePresentationEvent { }

    // UI should consume the event and operate
    public class UndoDeleteEventArgs : EventArgs
    {
        public Project Project { get; set; }
    }

    // UI should consume the event and operate
    public class DeleteEndedEvent : CompositePresentationEvent<DeleteEndedEventArgs> { }

    public class DeleteEndedEventArgs : EventArgs
    {
        /// <summary>
        /// Together with the next two properties, carries the kind of delete, how many items were
        /// deleted and the project involved.
        /// </summary>
        public DeleteType DeleteType { get; set; }

        public int DeleteCount { get; set; }

        public Project Project { get; set; }
    }

    // UI should consume the event and operate
    public class UndoDeleteEvent : CompositePresentationEvent<UndoDeleteEventArgs> { }

    public class HomeOperationEndedEvent : CompositePresentationEvent { }

    public class DeleteStartedEvent : CompositePresentationEvent<DeleteStartedEventArgs> { }

    public class HomeOperationStartedEvent : CompositePresentationEvent { }
}
