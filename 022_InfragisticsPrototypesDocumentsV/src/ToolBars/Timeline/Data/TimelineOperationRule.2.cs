/*
 * Base for rules that decide which operations show on the timeline and how timeline edits and
 * removals carry over to related operations; InitRule does nothing unless overridden.
 */
using System;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data
{
    public abstract class TimelineOperationRule
    {
        public virtual void InitRule()
        { }

        public abstract bool ShouldAddOperationToTimeline(Operation operation, ViewElement element);
        public abstract void OperationExplicitlyRemovedFromTimeline(Operation operation, ViewElement element);
        public abstract bool ShouldNotifyOnOperationChanged(Operation operation);
        public abstract void OperationTimelinePropertyChanged(Operation operation, object newValue, Action<Operation, object> setValueAction);
    }
}
