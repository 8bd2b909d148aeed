/*
 * Code-behind for a user control that exposes its property editor and timeline parts to callers.
 * It forwards control selection and unselection to the timeline, then scrolls to the first
 * selected control.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
	public partial class StatePhaseEditor : UserControl
	{
		public StatePhaseEditor()
		{
			this.InitializeComponent();
		}
		public DataPropertyEditor PropertyEditor
		{
			get
			{
				return this.OperationProperties;
			}
		}
		public Timeline.Timeline Timeline
		{
			get
			{
				return this.TimelineControl;
			}
		}

		public void UnselectControls(IEnumerable<string> controls)
		{
			this.TimelineControl.UnselectControls(controls);
		}

		public void SelectControls(IEnumerable<string> controls)
		{
			// Null or empty input returns early, so the First() calls below cannot throw.
			if (controls == null || !controls.Any())
			{
				return;
			}
			this.TimelineControl.SelectControls(controls);
			// Only the first reference is scrolled into view. If no timeline bar matches it, the
			// selection still applies but nothing scrolls.
			var firstBar = this.Timeline.ControlBars.FirstOrDefault(c => c.ControlReference == controls.First());
			if (firstBar != null)
			{
				this.TimelineControl.ScrollIntoView(firstBar);
			}
		}
	}
}
