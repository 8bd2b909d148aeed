/*
 * Plain data holder for a control's reference string, its view element, an action list, a name
 * view model and selected scene controls; nothing here checks or links them.
 */
using System.Collections.ObjectModel;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data
{
    public class TimelineControlData
    {
        #region Constructor

        /// <summary>
        /// Sets nothing, so every property stays null until a caller assigns it.
        /// </summary>
        public TimelineControlData()
        {
        }

        #endregion

        public string ControlReference { get; set; }

        public ViewElement Control { get; set; }

        public ObservableCollection<object> Actions { get; set; }

        public ControlNameViewModel ControlNameViewModel { get; set; }

        public Model.Views.Control[] SelectedSceneControls { get; set; }
    }
}
