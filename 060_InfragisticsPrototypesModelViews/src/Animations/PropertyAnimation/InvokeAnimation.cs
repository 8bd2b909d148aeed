/*
 * Calls a DataAction on a data object once the animation's progress reaches exactly 1.0. Rollback
 * starts a new invoke animation for the same target, action and arguments through the animation
 * manager, using reversed easing. The rollback reports back to the rollback context when it ends.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.UX.Interfaces;

namespace Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation
{
	#region Method Animation

	internal class InvokeAnimation : ActiveAnimation
	{
		private readonly DataObject _target;
		private readonly DataAction _action;
		private readonly object[] _arguments;

		public InvokeAnimation(AnimationOptions options, DataObject target, DataAction action, object[] arguments)
			: base(options)
		{
			_target = target;
			_action = action;
			_arguments = arguments;
		}

		public override bool IsEqual(object target, object key)
		{
			// Two invoke animations match when they have the same target and the same action,
			// compared by reference.
			return _target == target && _action == key;
		}

		#region Rollback

		public override void Rollback(RollbackContext context)
		{
			ReverseEasingFunction reverse = new ReverseEasingFunction(Easing);

			// Without transitions the reverse runs with zero duration and no delay. Otherwise its
			// duration is scaled, for example SpeedUp 0.5 on 4000 ticks gives 2000.
			long durationTicks = context.ApplyTransitions ? (long) (context.SpeedUp * this.DurationTicks) : 0;
			long beginTicks = context.ApplyTransitions ? context.BeginTicks : 0;
			IAnimationInstance animation = this.AnimationManager.StartInvokeAnimation(_target, _action, _arguments, true, durationTicks, beginTicks, new Easing("Reverse", reverse), context.NotifyEnded, this.Source);
			// The reverse easing reads its durations from the new instance, so the link must be
			// set before the animation is handed to the context.
			reverse.Animation = animation;
			context.AnimationPending(animation);

		}

		#endregion

		protected override void OnAnimationStarted()
		{
		}

		protected override void SetValue(double normalizedTime)
		{
			if (normalizedTime == 1.0)
			{
				this.InvokeAction();
			}
		}

		private void InvokeAction()
		{
			if (_action != null)
			{
				// The animation itself is appended as an extra last argument; for example, two
				// stored arguments become a three-element array with this in slot 2.
				object[] arguments = new object[_arguments.Length + 1];
				_arguments.CopyTo(arguments, 0);
				arguments[_arguments.Length] = this;
				_action(_target, arguments);
			}
		}
	}
	#endregion
}
