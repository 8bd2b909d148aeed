/*
 * Runs a plain Action as an animation step. Nothing changes while time advances, and the action
 * fires only when normalized time equals exactly 1. IsEqual always returns false, so this
 * animation never matches another one. Rolling it back just reports completion through the context
 * and undoes nothing.
 */
using System;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation
{
    internal class InvokeActionAnimation : ActiveAnimation
    {
        private readonly Action _actionToInvoke;

        public InvokeActionAnimation( AnimationOptions options, Action actionToInvoke )
            : base( options )
        {
            _actionToInvoke = actionToInvoke;
        }

        public override bool IsEqual( object target, object key )
        {
            return false;
        }

        public override void Rollback( Operations.RollbackContext context )
        {
            context.NotifyEnded( true );
        }

        protected override void OnAnimationStarted()
        {
            
        }

        protected override void SetValue( double normalizedTime )
        {
            if( normalizedTime == 1 )
            {
                _actionToInvoke.Invoke();
            }
        }
    }
}
