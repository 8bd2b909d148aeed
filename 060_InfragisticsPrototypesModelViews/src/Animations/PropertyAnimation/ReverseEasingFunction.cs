/*
 * Plays a wrapped easing backwards: the result at time t is 1 minus the wrapped easing evaluated
 * at 1 − t. When the linked animation has a nonzero duration, t is first remapped so the reverse
 * begins partway, at the point matching the already-adjusted duration.
 */
using Infragistics.UX.Interfaces;

namespace Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation
{
	#region ReverseEasingFunction

	internal class ReverseEasingFunction : IEasing
	{
		#region Private Members

		private readonly Easing _easing;

		#endregion Private Members

		#region Constructor

		public ReverseEasingFunction(Easing easing)
		{
			_easing = easing;
		}

		#endregion Constructor

		public IAnimationInstance Animation { get; set; }

		public EasingMode Mode
		{
			get { return _easing.Mode; }
		}

		public double Ease(double normalizedTime)
		{
			if(Animation == null || Animation.DurationTicks == 0)
				return 1.0 - _easing.Ease(1.0 - normalizedTime);

			// With D = DurationTicks and A = DurationAdjustedTicks, the remapped time is (D − A +
			// A·t) / D. For example, D = 400 and A = 200 map t = 0 to 0.5 and t = 1 to 1.
			double normalizedTime2 = Animation.DurationTicks - Animation.DurationAdjustedTicks + Animation.DurationAdjustedTicks * normalizedTime;
			double normalizedTime3 = normalizedTime2 / Animation.DurationTicks;

			return 1.0 - _easing.Ease(1.0 - normalizedTime3);
		}
	}

	#endregion ReverseEasingFunction
}
