/*
 * Builds one animation for each kind of model operation. Add fades a control in, remove fades it
 * out, set and invoke animate a data property or action, move relocates an element, and resize
 * changes an object's size. Each Apply method takes the AnimationBuilder from the operation
 * context and calls BeginCreate on the target, then one Start call, then EndCreate, and returns
 * the first instance of the array EndCreate produces. The private resize property maps Dimensions
 * onto the bounds kept through BoundsHelper, so the builder can drive size like any other
 * animatable value.
 */
using System;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Model.Views.Animations
{
    internal static class OperationAnimations
    {
        /// <summary>
        /// Delegates to AnimationBuilder, which decides whether a set-value operation on this
        /// property is animated.
        /// </summary>
        public static bool OperationSetValueIsAnimatable( DataProperty property )
        {
            return AnimationBuilder.OperationSetValueIsAnimatable( property );
        }

        public static IAnimationInstance ApplyAdd( OperationContext context, Control target, int duration, int beginMilliseconds, Easing easing, object owner )
        {            
            AnimationBuilder builder = context.GetAnimationBuilder();

            builder.BeginCreate( target );

            // The control's current opacity is saved before it is forced to zero, so the fade runs
            // from 0 back up to it. For example, a control at 0.8 drops to 0 and then animates up
            // to 0.8.
            double opacity = target.Opacity;

            target.Opacity = 0;

            builder.StartAnimation( target, AnimatableProperties.ModelOpacity, 0, opacity, duration, beginMilliseconds, easing, null, owner );

            IAnimationInstance[] animations = builder.EndCreate();

            // Only the first instance is returned, because exactly one Start call was made between
            // BeginCreate and EndCreate.
            return animations[ 0 ];
        }

        public static IAnimationInstance ApplyRemove( OperationContext context, Control target, int duration, int beginMilliseconds, Easing easing, object owner, Action<bool> onEnded )
        {
            AnimationBuilder builder = context.GetAnimationBuilder();

            builder.BeginCreate( target );

            // Fades from the current opacity down to zero. This is the only Apply method that
            // forwards a completion callback, so onEnded tells the caller when the fade has
            // finished.
            builder.StartAnimation( target, AnimatableProperties.ModelOpacity, target.Opacity, 0, duration, beginMilliseconds, easing, onEnded, owner );

            IAnimationInstance[] animations = builder.EndCreate();

            return animations[ 0 ];
        }

        public static IAnimationInstance ApplySet( OperationContext context, ViewElement target, DataProperty property, Object value, int duration, int beginMilliseconds, Easing easing, object owner )
        {
            AnimationBuilder builder = context.GetAnimationBuilder();

            builder.BeginCreate( target );

            // Unlike add and remove, no start value is supplied here; the builder receives only
            // the property and the target value.
            builder.StartAnimation( property, value, duration, beginMilliseconds, easing, null, owner );

            IAnimationInstance[] animations = builder.EndCreate();

            return animations[ 0 ];
        }

        public static IAnimationInstance ApplyInvoke( OperationContext context, ViewElement target, DataAction action, Object[] arguments, int duration, int beginMilliseconds, Easing easing, object owner )
        {
            AnimationBuilder builder = context.GetAnimationBuilder();

            builder.BeginCreate( target );

            builder.StartAnimation( action, arguments, duration, beginMilliseconds, easing, null, owner );

            IAnimationInstance[] animations = builder.EndCreate();

            return animations[ 0 ];
        }

        public static IAnimationInstance ApplyMove( OperationContext context, ViewElement target, ViewElement before, IDataCollection source, int sourceIndex, Position? sourcePosition, IDataCollection destination, int destinationIndex, Position? destinationPosition, int duration, int beginMilliseconds, Easing easing, object owner )
        {
            AnimationBuilder builder = context.GetAnimationBuilder();

            builder.BeginCreate( target );

            // Both collections, both indexes and both optional positions are passed, so the move
            // can reposition the element and also reinsert it into the destination.
            builder.StartMoveAnimation( target, before, source, sourceIndex, sourcePosition, destination, destinationIndex, destinationPosition, duration, beginMilliseconds, easing, null, owner );

            IAnimationInstance[] animations = builder.EndCreate();

            return animations[ 0 ];
        }

        /// <summary>
        /// One shared instance serves every resize. It keeps no per-target state and reads and
        /// writes through the object it is handed.
        /// </summary>
        private static readonly AnimatableResizeProperty _ResizeProperty = new AnimatableResizeProperty();

        public static IAnimationInstance ApplyResize( OperationContext context, DataObject target, Dimensions to, int duration, int beginMilliseconds, Easing easing, object owner )
        {
            AnimationBuilder builder = context.GetAnimationBuilder();

            builder.BeginCreate( target );

            builder.StartAnimation( target, _ResizeProperty, to, duration, beginMilliseconds, easing, null, owner );

            IAnimationInstance[] animations = builder.EndCreate();

            return animations[ 0 ];
        }

        /// <summary>
        /// Maps a DataObject's bounds size onto AnimatableProperty&lt;Dimensions&gt;. Every write
        /// goes through ResizeTo on the current bounds, so the location is left unchanged.
        /// </summary>
        private class AnimatableResizeProperty : AnimatableProperty<Dimensions>
        {
            public override Dimensions GetValue( Object obj )
            {
                return BoundsHelper.GetBounds( (DataObject)obj ).Size;
            }

            /// <summary>
            /// Jumps straight to the final size while keeping the current position.
            /// </summary>
            public override void SetValue( Object obj, Dimensions value )
            {
                DataObject target = (DataObject)obj;
                Bounds bounds = BoundsHelper.GetBounds( target );

                BoundsHelper.SetBounds( target, bounds.ResizeTo( value ) );
            }

            /// <summary>
            /// Interpolates each axis linearly and truncates to int. For example, from 100x50 to
            /// 200x150 at normalizedTime 0.25 gives 125x75.
            /// </summary>
            public override void SetValue( Object obj, Dimensions from, Dimensions to, double normalizedTime )
            {
                DataObject target = (DataObject)obj;
                Bounds bounds = BoundsHelper.GetBounds( target );

                Bounds adjusted = bounds.ResizeTo( (int)( from.Width + ( ( to.Width - from.Width ) * normalizedTime ) ),
                                                   (int)( from.Height + ( ( to.Height - from.Height ) * normalizedTime ) ) );

                BoundsHelper.SetBounds( target, adjusted );
            }
        }
    }
}
