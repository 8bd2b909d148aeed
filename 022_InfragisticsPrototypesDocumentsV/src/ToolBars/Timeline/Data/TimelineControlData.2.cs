using System.Collections.ObjectModel;
using Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames;
using ViewControl = Infragistics.Prototypes.Model.Views.Control;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data
{
    /// <summary>
    /// Holds the data for one control row in the timeline.
    /// </summary>
    public class TimelineControlData
    {
        /// <summary>
        /// Falls back to the name only when Control is null, so it can still identify a control
        /// that is not present.
        /// </summary>
        public string ControlReference { get; set; } // The control Id if control is not null or the control name otherwise

        public Infragistics.Prototypes.Model.Views.ViewElement Control { get; set; }

        /// <summary>
        /// Holds the row's actions as plain objects, so their concrete types are not fixed here.
        /// </summary>
        public ObservableCollection<object> Actions { get; set; }

        // Control Name/Reference data used on Control Names Tab
        public ControlNameViewModel ControlNameViewModel { get; set; }

		// The controls in the current scene needed by the visible in state control wrapper of the control names
		public ViewControl[] SelectedSceneControls { get; set; }
    }
}
