/*
 * Holds a timeline segment's start, duration and selection state for the toolbar, and derives End
 * from the other two.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
	public class AnimationGroupViewModel : ViewModelBase
	{
		int _start, _duration;
		bool _isSelected;

		public StatePhaseEditorViewModel Parent { get; set; }

		public int Duration
		{
			get { return _duration; }
			set
			{
				SetValue(ref _duration, value, "Duration");
				// End is computed rather than stored, so each setter of Start or Duration also
				// raises a change for End.
				OnPropertyChanged("End");
			}
		}

		public int Start
		{
			get { return _start; }
			set 
			{
				SetValue(ref _start, value, "Start");
				OnPropertyChanged("End");
			}
		}

		public int End 
		{
			// For example, Start 100 and Duration 250 give End 350.
			get { return Start + Duration; }
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				SetValue(ref _isSelected, value, "IsSelected");
			}
		}

		public KeyFrame KeyFrame { get; set; }
	}
}
