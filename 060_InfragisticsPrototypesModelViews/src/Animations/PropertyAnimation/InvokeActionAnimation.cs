/*
 * A timed placeholder with no visual effect: when its progress reaches exactly 1.0 it runs the
 * supplied callback once. Rollback has nothing to undo, so it only notifies the context that it
 * has ended.
 */
using System;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation
{

	internal class InvokeActionAnimation : ActiveAnimation
	{
		private readonly Action _actionToInvoke;

		public InvokeActionAnimation(AnimationOptions options, Action actionToInvoke)
			: base(options)
		{
			_actionToInvoke = actionToInvoke;
		}

		/// <summary>
		/// Never reports a match, so this animation is never considered equal to another one.
		/// </summary>
		public override bool IsEqual(object target, object key)
		{
			return false;
		}

		public override void Rollback(RollbackContext context)
		{
			context.NotifyEnded(true);
		}

		protected override void OnAnimationStarted()
		{
		}

		protected override void SetValue(double normalizedTime)
		{
			if (normalizedTime == 1.0)
			{
				_actionToInvoke();
			}
		}
	}
}
