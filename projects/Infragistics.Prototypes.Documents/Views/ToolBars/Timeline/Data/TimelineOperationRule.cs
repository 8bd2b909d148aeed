/*
 * Base for rules that decide which operations appear on the timeline and react to their explicit
 * removal and to property changes. Subclasses must implement the add, removal and change members;
 * InitRule and VisitOperation are optional hooks that do nothing by default.
 */
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data
{
	public abstract class TimelineOperationRule
	{
		public virtual void InitRule()
		{
		}

		public abstract bool ShouldAddOperationToTimeline(Operation operation, ViewElement element);
		public abstract void OperationExplicitlyRemovedFromTimeline(Operation operation, ViewElement element);

		public virtual void VisitOperation(Operation operation, ViewElement element)
		{
		}

		public abstract bool ShouldNotifyOnOperationChanged(Operation operation);
		public abstract void OperationTimelinePropertyChanged(Operation operation, System.Action<Operation> setValueAction);
	}
}
