/*
 * Delays invoking a DataAction on a DataObject until the animation reaches its end. The action is
 * then called with the stored arguments plus this animation appended as the last argument. Two
 * animations are equal when they have the same target and action, so a repeated request for that
 * pair matches this one. Rollback starts a new invoke animation for the same action, flagged true,
 * with a reversed easing. It hands that animation the context's completion callback and registers
 * it as pending.
 */
using System;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation
{
    internal class InvokeAnimation : ActiveAnimation
    {
        private readonly DataObject _target;
        private readonly DataAction _action;
        private readonly Object[] _arguments;

        public InvokeAnimation( AnimationOptions options, DataObject target, DataAction action, Object[] arguments )
            : base( options )
        {
            _target = target;
            _action = action;
            _arguments = arguments;
        }

        public override bool IsEqual( object target, object key )
        {
            return ( _target == target ) && ( _action == key );
        }

        public override void Rollback( RollbackContext context )
        {
            ReverseEasingFunction reverseEasing = new ReverseEasingFunction( Easing );
            // With transitions off, both duration and begin are zero and the reverse runs at once.
            // Otherwise the duration is scaled by SpeedUp; for example, 0.5 times 4,000,000 ticks
            // gives 2,000,000.
            long duration = ( context.ApplyTransitions ) ? (long)( context.SpeedUp * DurationTicks ) : 0;
            long begin = ( context.ApplyTransitions ) ? context.BeginTicks : 0;

            IAnimationInstance animation = AnimationManager.StartInvokeAnimation( _target, _action, _arguments,  true, duration, begin, new Easing( "Reverse", reverseEasing ), context.NotifyEnded, Source );

            // The reverse easing reads its durations from the new instance, so it is attached only
            // after the start call returns it.
            reverseEasing.Animation = animation;
            context.AnimationPending( animation );
        }

        protected override void OnAnimationStarted()
        {
            
        }

        protected override void SetValue( double normalizedTime )
        {
            if( normalizedTime == 1 )
            {
                InvokeAction();
            }
        }

        private void InvokeAction()
        {
            if( _action != null )
            {
                // The argument array grows by one slot. For example, two stored arguments become
                // three, with this animation at index 2.
                Object[] arguments = new Object[ _arguments.Length + 1 ];

                _arguments.CopyTo( arguments, 0 );
                arguments[ _arguments.Length ] = this;

                _action.Invoke( _target, arguments );
            }
        }
    }
}
