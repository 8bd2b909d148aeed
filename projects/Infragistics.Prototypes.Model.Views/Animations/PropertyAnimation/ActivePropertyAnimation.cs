/*
 * Adds the typed end value To to the running-animation base, which each property animation must
 * expose.
 */
namespace Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation
{
    internal abstract class ActivePropertyAnimation<TValue> : ActiveAnimation
    {
        protected ActivePropertyAnimation(AnimationOptions animationOptions)
            : base(animationOptions)
        { 
        }

        public abstract TValue To
        {
            get;
        }
    }
}
