/*
 * Holds bindable tooltip state for the timeline action bar: the duration, start and stop values,
 * pixel offsets, and resizing and open flags. Each setter stores through the base SetValue helper
 * with its backing field passed by reference.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline {
	using Infragistics.Prototypes.Extensions;

	public class TimelineActionBarTooltipViewModel : ViewModelBase {
		private double _duration;

		private double _start;

		private double _stop;

		/// <summary>
		/// The offsets are whole numbers, unlike the double timing values above.
		/// </summary>
		private int _horizontalOffset;

		private int _verticalOffset;

		private bool _isResizing;

		private bool _isOpen;

		public double Duration {
			get { return _duration; }
			set {
				this.SetValue(ref _duration, value);
			}
		}

		public double Start {
			get { return _start; }
			set {
				SetValue(ref _start, value);
			}
		}

		public double Stop {
			get { return _stop; }
			set {
				this.SetValue(ref _stop, value);
			}
		}

		public int HorizontalOffset {
			get { return _horizontalOffset; }
			set {
				this.SetValue(ref _horizontalOffset, value);
			}
		}

		public int VerticalOffset {
			get { return _verticalOffset; }
			set {
				this.SetValue(ref _verticalOffset, value);
			}
		}

		public bool IsResizing {
			get { return _isResizing; }
			set {
				this.SetValue(ref _isResizing, value);
			}
		}

		public bool IsOpen {
			get { return _isOpen; }
			set {
				this.SetValue(ref _isOpen, value);
			}
		}
	}
}
