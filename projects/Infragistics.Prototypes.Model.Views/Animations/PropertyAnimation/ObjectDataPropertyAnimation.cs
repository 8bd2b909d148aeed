/*
 * Animates an object-typed data property without interpolating it. The value stays at its initial
 * value while normalized time is zero and switches to the target value at any later time. Rollback
 * starts a zero-duration property animation from To back to From with a reversed easing. It passes
 * this class's Create as the factory, so the reverse is the same kind of animation.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation
{
    internal class ObjectDataPropertyAnimation : DataPropertyAnimation<object>
    {
        private ObjectDataPropertyAnimation( AnimationOptions options, DataObject target, DataProperty property, object from, object current, object to )
            : base( options, target, property, from, current, to )
        {
        }

        public static ActivePropertyAnimation<object> Create( AnimationOptions options, DataObject target, DataProperty key, object from, object current, object to )
        {
            return new ObjectDataPropertyAnimation( options, target, key, from, current, to );
        }

        public override void Rollback( RollbackContext context )
        {
            ReverseEasingFunction reverseEasing = new ReverseEasingFunction( Easing );
            long begin = ( context.ApplyTransitions ) ? context.BeginTicks : 0;

            IAnimationInstance animation = AnimationManager.StartPropertyAnimation( Target, Property, To, From, 0, begin, new Easing( "Reverse", reverseEasing ), context.NotifyEnded, GetValue, SetValue, GetAnimationTo, Create, Source );

            reverseEasing.Animation = animation;
            context.AnimationPending( animation );
        }

        protected override void SetValue( double normalizedTime )
        {
            // For example, normalizedTime 0 keeps InitialValue, while 0.01 already sets To.
            Property.SetValue( Target, ( normalizedTime == 0 ) ? InitialValue : To );
        }
    }
}
