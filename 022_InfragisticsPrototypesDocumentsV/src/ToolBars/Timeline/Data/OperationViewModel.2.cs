/*
 * View model for one operation on the timeline: Start, Duration and Description go through
 * SetValue with their property names for data binding, while AnimationGroup and Operation are
 * plain properties that report nothing.
 */
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data
{
    public class OperationViewModel : ViewModelBase
    {
        public OperationViewModel()
        {
            
        }

        #region Public Properties

        public AnimationGroupViewModel AnimationGroup { get; set; }

        private int _start;
        /// <summary>
        /// OperationBoundViewModel fills this from the operation's StartTimeMilliseconds, so it
        /// holds milliseconds when bound that way.
        /// </summary>
        public int Start
        {
            get { return _start; }
            set { SetValue(ref _start, value, "Start"); }
        }

        private int _duration;
        public int Duration
        {
            get { return _duration; }
            set { SetValue(ref _duration, value, "Duration"); }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set { SetValue(ref _description, value, "Description"); }
        }

        public Operation Operation { get; set; }

        #endregion // Public Properties
    }
}
