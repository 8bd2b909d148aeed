/*
 * Turns each kind of operation (add, remove, set value, invoke, move, resize) into one animation
 * instance, using the animation builder taken from the operation context. Every Apply method
 * follows the same fixed sequence: get the builder, call BeginCreate on the target, start exactly
 * one animation, call EndCreate, and return the first element of the resulting array. Add and
 * remove are opacity fades on a control. Set, invoke and move delegate to the builder's
 * specialised start methods. Resize uses a private animatable property that reads and writes a
 * data object's size through BoundsHelper.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation;

namespace Infragistics.Prototypes.Model.Views.Animations
{
	internal static class OperationAnimations
	{
		/// <summary>
		/// A single shared instance serves every resize animation; the class keeps no per-animation
		/// state, and the target is passed into each call.
		/// </summary>
		private static readonly AnimatableResizeProperty _ResizeProperty = new AnimatableResizeProperty();

		/// <summary>
		/// Forwards to the builder's static check, so callers can ask whether a property change is
		/// animatable without fetching a builder from a context.
		/// </summary>
		public static bool OperationSetValueIsAnimatable(DataProperty property)
		{
			return AnimationBuilder.OperationSetValueIsAnimatable(property);
		}

		public static IAnimationInstance ApplyAdd(OperationContext context, Control target, int duration, int beginMilliseconds, Easing easing, object owner)
		{
			AnimationBuilder animationBuilder = context.GetAnimationBuilder();
			animationBuilder.BeginCreate(target);
			// The control's current opacity becomes the fade-in end value. The control is then set
			// fully transparent before the animation is started, so the fade begins from invisible
			// rather than from its normal opacity.
			double opacity = target.Opacity;
			target.Opacity = 0.0;
			animationBuilder.StartAnimation((object) target, AnimatableProperties.ModelOpacity, 0.0, opacity, duration, beginMilliseconds, easing, null, owner);
			IAnimationInstance[] animationInstanceArray = animationBuilder.EndCreate();
			// Exactly one animation was started between BeginCreate and EndCreate, so element zero
			// is the instance handed back.
			return animationInstanceArray[0];
		}

		public static IAnimationInstance ApplyRemove(OperationContext context, Control target, int duration, int beginMilliseconds, Easing easing, object owner, Action<bool> onEnded)
		{
			AnimationBuilder animationBuilder = context.GetAnimationBuilder();
			animationBuilder.BeginCreate(target);
			// Fades from whatever opacity the control has now down to zero. This is the only Apply
			// method that forwards a completion callback, so the caller learns when the fade ends.
			animationBuilder.StartAnimation((object) target, AnimatableProperties.ModelOpacity, target.Opacity, 0.0, duration, beginMilliseconds, easing, onEnded, owner);
			IAnimationInstance[] animationInstanceArray = animationBuilder.EndCreate();
			return animationInstanceArray[0];
		}

		public static IAnimationInstance ApplySet(OperationContext context, ViewElement target, DataProperty property, object value, int duration, int beginMilliseconds, Easing easing, object owner)
		{
			AnimationBuilder animationBuilder = context.GetAnimationBuilder();
			animationBuilder.BeginCreate(target);
			animationBuilder.StartAnimation(property, value, duration, beginMilliseconds, easing, null, owner);
			IAnimationInstance[] animationInstanceArray = animationBuilder.EndCreate();
			return animationInstanceArray[0];
		}

		public static IAnimationInstance ApplyInvoke(OperationContext context, ViewElement target, DataAction action, object[] arguments, int duration, int beginMilliseconds, Easing easing, object owner)
		{
			AnimationBuilder animationBuilder = context.GetAnimationBuilder();
			animationBuilder.BeginCreate(target);
			animationBuilder.StartAnimation(action, arguments, duration, beginMilliseconds, easing, null, owner);
			IAnimationInstance[] animationInstanceArray = animationBuilder.EndCreate();
			return animationInstanceArray[0];
		}

		public static IAnimationInstance ApplyMove(OperationContext context, ViewElement target, ViewElement before, IDataCollection source, int sourceIndex, Position? sourcePosition, IDataCollection destination, int destinationIndex, Position? destinationPosition, int duration, int beginMilliseconds, Easing easing, object owner)
		{
			AnimationBuilder animationBuilder = context.GetAnimationBuilder();
			animationBuilder.BeginCreate(target);
			animationBuilder.StartMoveAnimation(target, before, source, sourceIndex, sourcePosition, destination, destinationIndex, destinationPosition, duration, beginMilliseconds, easing, null, owner);
			IAnimationInstance[] animationInstanceArray = animationBuilder.EndCreate();
			return animationInstanceArray[0];
		}

		public static IAnimationInstance ApplyResize(OperationContext context, DataObject target, Dimensions to, int duration, int beginMilliseconds, Easing easing, object owner)
		{
			AnimationBuilder animationBuilder = context.GetAnimationBuilder();
			animationBuilder.BeginCreate(target);
			// The generic overload is used with the custom resize property rather than a data
			// property, so the builder animates a Dimensions value through the get and set methods
			// below.
			animationBuilder.StartAnimation<Dimensions>((object) target, _ResizeProperty, to, duration, beginMilliseconds, easing, null, owner);
			IAnimationInstance[] animationInstanceArray = animationBuilder.EndCreate();
			return animationInstanceArray[0];
		}

		/// <summary>
		/// Animates only the size part of a data object's bounds; ResizeTo keeps the location that
		/// the bounds already hold.
		/// </summary>
		private class AnimatableResizeProperty : AnimatableProperty<Dimensions>
		{
			public override Dimensions GetValue(object obj)
			{
				return BoundsHelper.GetBounds((DataObject) obj).Size;
			}

			public override void SetValue(object obj, Dimensions value)
			{
				DataObject dataObject = (DataObject) obj;
				Bounds currentBounds = BoundsHelper.GetBounds(dataObject);
				BoundsHelper.SetBounds(dataObject, currentBounds.ResizeTo(value));
			}

			/// <summary>
			/// Width and height are each interpolated linearly and truncated to int. For example,
			/// from width 100 to width 200 at normalizedTime 0.25 gives 100 + 100 × 0.25 = 125.
			/// </summary>
			public override void SetValue(object obj, Dimensions from, Dimensions to, double normalizedTime)
			{
				DataObject dataObject = (DataObject) obj;
				Bounds currentBounds = BoundsHelper.GetBounds(dataObject);
				Bounds newBounds = currentBounds.ResizeTo((int) ((double) from.Width + (double) (to.Width - (double) from.Width) * normalizedTime), (int) ((double) from.Height + (double) (to.Height - (double) from.Height) * normalizedTime));
				BoundsHelper.SetBounds(dataObject, newBounds);
			}
		}
	}
}
