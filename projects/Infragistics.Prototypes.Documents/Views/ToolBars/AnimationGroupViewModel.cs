/*
 * Holds an animation group's start, duration and selection state for a state phase editor. End is
 * derived as Start plus Duration, so Start 100 with Duration 250 gives End 350.
 */
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class AnimationGroupViewModel : ViewModelBase
    {
		private int _start = 0;
		private int _duration = 0;
		private bool _isSelected = false;

        public StatePhaseEditorViewModel Parent { get; set; }
        public int Duration 
		{ 
			get { return _duration; } 
			// The Duration and Start setters each list End alongside their own name when calling
			// SetValue, because End has no backing field of its own.
			set { SetValue(ref _duration, value, "Duration", "End"); }
		}
        public int Start 
		{ 
			get { return _start; } 
			set { SetValue(ref _start, value, "Start", "End"); }
		}
        public int End { get { return Start + Duration; } }
        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetValue(ref _isSelected, value, "IsSelected"); }
        }
        public KeyFrame KeyFrame { get; set; }

    }
}
