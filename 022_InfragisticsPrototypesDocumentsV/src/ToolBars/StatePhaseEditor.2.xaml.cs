/*
 * Code-behind for a user control that hosts a property editor and a timeline, exposes both, and
 * passes control selection on to the timeline so that the first selected control can be scrolled
 * into view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public partial class StatePhaseEditor : UserControl
    {
        public StatePhaseEditor()
        {
            this.InitializeComponent();
        }

        public Infragistics.Models.PropertyEditor.DataPropertyEditor PropertyEditor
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
            // Returning on a null or empty input leaves the selection untouched and keeps First
            // below from throwing.
            if (controls == null || !controls.Any())
            {
                return;
            }

            this.TimelineControl.SelectControls(controls);
            // Only the first name is scrolled to; if no control bar has that reference, the
            // controls are still selected but nothing scrolls.
            TimelineControlBar controlBar = this.Timeline.ControlBars.FirstOrDefault(c => c.ControlReference == controls.First());
            if (controlBar != null)
            {
                this.TimelineControl.ScrollIntoView(controlBar);
            }
        }
    }
}
