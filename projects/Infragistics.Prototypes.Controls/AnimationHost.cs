/*
 * Drives animation updates from a one-millisecond Storyboard. Each completion records the current
 * UTC ticks, raises PropertyChanged for LastProcessedTicks, and asks the attached AnimationManager
 * to update its active animations. The clock restarts while that call returns true, and stops
 * otherwise or when no manager is attached.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Animations;

namespace Infragistics.Prototypes.Controls
{
	public class AnimationHost : IAnimationHost, INotifyPropertyChanged
	{
		#region Members

		private readonly Storyboard _clock;

		private View _view;

		private AnimationManager _animationManager;

		private bool _animationRunning;

		private long _lastProcessedTicks;

		#endregion Members

		#region Events

		public event PropertyChangedEventHandler PropertyChanged;

		public event EventHandler AnimationStarted;

		#endregion

		#region Constructor

		public AnimationHost()
		{
			_clock = new Storyboard();
			// The 1 ms duration makes Completed fire soon after each Begin, so each completion
			// acts as one tick.
			_clock.Duration = TimeSpan.FromMilliseconds(1);
			_clock.Completed += OnClockTick;
		}

		#endregion Constructor

		#region Properties

		public long CurrentTicks
		{
			get
			{
				return DateTime.UtcNow.Ticks;
			}
		}

		public long LastProcessedTicks
		{
			get
			{
				return _lastProcessedTicks;
			}
		}

		#endregion Properties

		#region Public Methods

		public void Attach(View view)
		{
			_view = view;
			_animationManager = AnimationManager.AttachHost(view, this);
		}

		public void Detach()
		{
			// Detach with nothing attached does nothing.
			if (_view != null)
			{
				AnimationManager.DetachHost(_view, this);
				_view = null;
				_animationManager = null;
			}
		}

		void IAnimationHost.StartAnimationClock()
		{
			// A repeated start while running is ignored, so AnimationStarted fires once per run.
			if (_animationRunning)
				return;

			_clock.Begin();
			_animationRunning = true;

			if (AnimationStarted != null)
				AnimationStarted(this, null);
		}

		void IAnimationHost.StopAnimationClock()
		{
			_clock.Stop();
			_animationRunning = false;
		}

		#endregion Public Methods

		#region Event Handlers

		private void OnClockTick(object sender, EventArgs e)
		{
			// UTC ticks are 100-nanosecond units, so ticks 16 ms apart differ by 160,000.
			_lastProcessedTicks = CurrentTicks;

			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs("LastProcessedTicks"));

			if (_animationManager != null)
			{
				if (_animationManager.UpdateActiveAnimations())
				{
					// NOTE: Instead of using repeat behavior, just call Begin again here.
					_clock.Begin();
				}
				else
				{
					// Clearing the flag lets a later StartAnimationClock call begin the clock
					// again.
					_clock.Stop();
					_animationRunning = false;
				}
			}
			else
			{
				// There is no animation manager attached so just stop processing.
				_clock.Stop();
				_animationRunning = false;
			}
		}

		#endregion Event Handlers
	}
}
