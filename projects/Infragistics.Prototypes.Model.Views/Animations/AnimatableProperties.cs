/*
 * Supplies shared, single-instance descriptors that read and write six visual values on an
 * element: the model opacity, the element opacity, the X and Y offsets of a TranslateTransform,
 * and the left and top edges of a rectangular clip. Each descriptor casts the incoming object to
 * the type it needs without checking it. It reads with GetValue and writes with the two-argument
 * SetValue, and its four-argument SetValue interpolates linearly between from and to before
 * writing. The translate descriptors share GetTransform, which finds or inserts the
 * TranslateTransform in the render transform. The clip descriptors rebuild the clip rectangle
 * while keeping its opposite edge fixed.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Model.Views.Animations
{
    /// <summary>
    /// Provides descriptors for properties that are animatable.
    /// </summary>
    /// <status>Under Construction</status>
    public static partial class AnimatableProperties
    {
        /// <summary>
        /// Provides animatable property descriptor for the Model's Opacity
        /// property of all animatable elements.
        /// </summary>
        public static readonly AnimatableProperty<Double> ModelOpacity = 
            new ModelOpacityAnimatableProperty();

        /// <summary>
        /// Finds the element's render transform of type T, alone or inside a TransformGroup;
        /// with create, adds one when there is none.
        /// </summary>
        private static T GetTransform<T>(UIElement element, bool create) where T : Transform, new()
        {
            // A render transform that is itself a T is used directly.
            T transform = element.RenderTransform as T;
            TransformGroup group = element.RenderTransform as TransformGroup;
            // Otherwise the first T among the group's direct children wins; groups nested inside
            // the group are not searched.
            if (transform == null && group != null)
                foreach (Transform child in group.Children)
                    if ((transform = child as T) != null)
                        break;
            // Reads pass create as false, so they never alter the element's transforms and get
            // null when no T exists.
            if (transform != null || !create)
                return transform;
            transform = new T();
            // With no group, a new one replaces the render transform and keeps any existing
            // non-identity transform as its first child. An element with a ScaleTransform ends up
            // with the group [ScaleTransform, T], while the identity default is dropped.
            if (group == null)
            {
                group = new TransformGroup();
                if (element.RenderTransform != null && element.RenderTransform != Transform.Identity)
                    group.Children.Add(element.RenderTransform);
                element.RenderTransform = group;
            }
            // The new T is appended last, so it applies after any transforms already in the group.
            group.Children.Add(transform);
            return transform;
        }

        /// <summary>
        /// Provides animatable property descriptor for the Opacity
        /// property of all animatable elements.
        /// </summary>
        public static readonly AnimatableProperty<Double> Opacity = new OpacityAnimatableProperty();

        /// <summary>
        /// Provides animatable property descriptor for the TranslateX
        /// property of all animatable elements.
        /// </summary>
        public static readonly AnimatableProperty<Double> TranslateX = new TranslateXAnimatableProperty();

        /// <summary>
        /// Provides animatable property descriptor for the TranslateY
        /// property of all animatable elements.
        /// </summary>
        public static readonly AnimatableProperty<Double> TranslateY = new TranslateYAnimatableProperty();

        /// <summary>
        /// Provides animatable property descriptor for the Left
        /// property of the clip geometry of all animatable elements.
        /// </summary>
        public static readonly AnimatableProperty<Double> ClipLeft = new ClipLeftAnimatableProperty();

        /// <summary>
        /// Provides animatable property descriptor for the Top
        /// property of the clip geometry of all animatable elements.
        /// </summary>
        public static readonly AnimatableProperty<Double> ClipTop = new ClipTopAnimatableProperty();

        /// <summary>
        /// Targets the opacity kept on the model Control through Control.OpacityProperty, not the
        /// WPF UIElement.OpacityProperty used by the Opacity descriptor.
        /// </summary>
        private class ModelOpacityAnimatableProperty : AnimatableProperty<Double>
        {
            public override double GetValue(Object obj)
            {
                // The object must be a Control.
                return (Double)Control.OpacityProperty.GetValue((Control)obj);
            }

            public override void SetValue(Object obj, Double value)
            {
                Control.OpacityProperty.SetValue((Control)obj, value);
            }

            public override void SetValue(Object obj, Double from, Double to, Double normalizedTime)
            {
                // Linear interpolation: from 0.2 to 1.0 at normalizedTime 0.5 writes 0.6.
                Double current = from + (to - from) * normalizedTime;
                this.SetValue(obj, current);
            }
        }

        /// <summary>
        /// Targets UIElement.OpacityProperty on any DependencyObject passed in.
        /// </summary>
        private class OpacityAnimatableProperty : AnimatableProperty<Double>
        {
            public override double GetValue(Object obj)
            {
                return (Double)((DependencyObject)obj).GetValue(UIElement.OpacityProperty);
            }

            public override void SetValue(Object obj, Double value)
            {
                ((DependencyObject)obj).SetValue(UIElement.OpacityProperty, value);
            }

            public override void SetValue(Object obj, Double from, Double to, Double normalizedTime)
            {
                Double current = from + (to - from) * normalizedTime;
                this.SetValue(obj, current);
            }
        }

        private class TranslateXAnimatableProperty : AnimatableProperty<Double>
        {
            public override double GetValue(Object obj)
            {
                // Reads with create false, so an element with no TranslateTransform reports a 0
                // offset and its transforms are left untouched.
                TranslateTransform transform = AnimatableProperties.GetTransform<TranslateTransform>(
                    (UIElement)obj,
                    false);
                
                return null != transform 
                    ? transform.X 
                    : 0.0;
            }

            public override void SetValue(Object obj, Double value)
            {
                // Writes create a TranslateTransform on demand, so the first set inserts one into
                // the render transform.
                TranslateTransform transform = AnimatableProperties.GetTransform<TranslateTransform>(
                    (UIElement)obj,
                    true);
                
                transform.X = value;
            }

            public override void SetValue(Object obj, Double from, Double to, Double normalizedTime)
            {
                // Same linear blend as the other descriptors: from 0 to 100 at normalizedTime 0.25
                // moves the element 25 units along X.
                Double current = from + (to - from) * normalizedTime;
                this.SetValue(obj, current);
            }
        }
        

        private class TranslateYAnimatableProperty : AnimatableProperty<Double>
        {
            public override double GetValue(Object obj)
            {
                TranslateTransform transform = AnimatableProperties.GetTransform<TranslateTransform>(
                    (UIElement)obj,
                    false);
                
                // As with X, no TranslateTransform means an offset of 0.
                return null != transform 
                    ? transform.Y 
                    : 0.0;
            }

            public override void SetValue(Object obj, Double value)
            {
                TranslateTransform transform = AnimatableProperties.GetTransform<TranslateTransform>(
                    (UIElement)obj,
                    true);
                
                transform.Y = value;
            }

            public override void SetValue(Object obj, Double from, Double to, Double normalizedTime)
            {
                Double current = from + (to - from) * normalizedTime;
                this.SetValue(obj, current);
            }
        }

        /// <summary>
        /// Moves the clip's left edge while keeping its right edge where it is.
        /// </summary>
        private class ClipLeftAnimatableProperty : AnimatableProperty<Double>
        {
            public override double GetValue(Object obj)
            {
                FrameworkElement element = (FrameworkElement)obj;
                RectangleGeometry rect = element.Clip as RectangleGeometry;

                // A clip that isn't a RectangleGeometry reads as 0, the same as no clip.
                return rect == null
                    ? 0
                    : rect.Rect.X;
            }

            public override void SetValue(Object obj, Double value)
            {
                FrameworkElement element = (FrameworkElement)obj;
                RectangleGeometry rect = element.Clip as RectangleGeometry;

                // With no rectangular clip, any other clip geometry is replaced, and the new
                // rectangle runs from value to the element's current right edge. ActualWidth 200
                // and value 50 give Rect(50, 0, 150, ActualHeight).
                if (rect == null)
                    element.Clip = new RectangleGeometry()
                    {
                        Rect = new Rect(value, 0, Math.Max(0, element.ActualWidth - value), element.ActualHeight)
                    };
                else
                {
                    // With an existing rectangle, the width shrinks by how far the left edge
                    // moved. X 50, width 150 and value 80 give width 120, so the right edge stays
                    // at 200. Math.Max keeps the width from going negative once value passes that
                    // edge.
                    Rect original = rect.Rect;
                    // A new RectangleGeometry is assigned on every write rather than changing the
                    // current one.
                    element.Clip = new RectangleGeometry()
                    {
                        Rect = new Rect(value, original.Y, Math.Max(0, original.Width - (value - original.X)), original.Height)
                    };
                }
            }

            public override void SetValue(Object obj, Double from, Double to, Double normalizedTime)
            {
                Double current = from + (to - from) * normalizedTime;
                this.SetValue(obj, current);
            }
        }

        /// <summary>
        /// Top-edge counterpart of ClipLeft: the bottom edge stays fixed while the top moves.
        /// </summary>
        private class ClipTopAnimatableProperty : AnimatableProperty<Double>
        {
            public override double GetValue(Object obj)
            {
                FrameworkElement element = (FrameworkElement)obj;
                RectangleGeometry rect = element.Clip as RectangleGeometry;

                return rect == null
                    ? 0
                    : rect.Rect.Y;
            }

            public override void SetValue(Object obj, Double value)
            {
                FrameworkElement element = (FrameworkElement)obj;
                RectangleGeometry rect = element.Clip as RectangleGeometry;

                // With no rectangular clip, ActualHeight 100 and value 30 give Rect(0, 30,
                // ActualWidth, 70).
                if (rect == null)
                    element.Clip = new RectangleGeometry()
                    {
                        Rect = new Rect(0, value, element.ActualWidth, Math.Max(0, element.ActualHeight - value))
                    };
                else
                {
                    // X and width are kept and only the top and height change. Y 30, height 70 and
                    // value 50 give height 50, with the bottom still at 100.
                    Rect original = rect.Rect;
                    element.Clip = new RectangleGeometry()
                    {
                        Rect = new Rect(original.X, value, original.Width, Math.Max(0, original.Height - (value - original.Y)))
                    };
                }
            }

            public override void SetValue(Object obj, Double from, Double to, Double normalizedTime)
            {
                // Interpolation uses the caller's from and to, not the current clip, so a clip
                // changed elsewhere mid-animation is overwritten on the next tick.
                Double current = from + (to - from) * normalizedTime;
                this.SetValue(obj, current);
            }
        }
    }
}
