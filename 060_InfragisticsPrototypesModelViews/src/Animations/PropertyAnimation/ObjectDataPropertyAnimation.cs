/*
 * Property animation for values of any type that cannot be blended: it switches instead of
 * interpolating, writing the initial value when time is zero and the target value at every other
 * time. The static Create method serves as the factory passed to the animation manager when a
 * rollback animation is started.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.UX.Interfaces;

namespace Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation
{
    internal class ObjectDataPropertyAnimation : DataPropertyAnimation<object>
	{
        #region Constructor

		private ObjectDataPropertyAnimation(AnimationOptions options, DataObject target, DataProperty property, object from, object current, object to)
			: base(options, target, property, from, current, to)
		{
		}

	    #endregion

		#region Animate

		public static ActivePropertyAnimation<object> Create(AnimationOptions options, DataObject target, DataProperty key, object from, object current, object to)
		{
            return new ObjectDataPropertyAnimation(options, target, key, from, current, to);
		}

		#endregion

		#region Rollback

		public override void Rollback(RollbackContext context)
		{
			ReverseEasingFunction reverse = new ReverseEasingFunction(Easing);

			long beginTicks = context.ApplyTransitions ? context.BeginTicks : 0;
			// The reverse swaps To and From and uses zero duration, so the old value is restored
			// as soon as the begin delay has passed. The accessor methods and the factory are
			// passed so the manager can create another animation of this kind.
			IAnimationInstance animation = this.AnimationManager.StartPropertyAnimation(
			    this.Target,
				this.Property,
				this.To,
				this.From,
				0,
				beginTicks,
				new Easing("Reverse", reverse),
				context.NotifyEnded,
				GetValue,
				SetValue,
				GetAnimationTo,
				Create,
				this.Source);
			// The reverse easing needs the new instance to read its durations, so the link is set
			// before the animation is handed to the context.
			reverse.Animation = animation;
			context.AnimationPending(animation);
		}

		#endregion

		protected override void SetValue(double normalizedTime)
		{
			Property.SetValue(Target, normalizedTime == 0 ? InitialValue : To);
		}
	}
}
