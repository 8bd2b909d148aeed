using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Controls.Grids.Primitives
{
    //// Just uses the first child in the list as its work space. Any additional children will get their desired size
    //// measured with no constraints, there arrange positions will be set to 0,0, and they'll paint outside their 
    //// arrange bounds. Note, children are arranged on top of each other. So, it could be set up such that these
    //// guys are useful for inducing z-order changes.
    //// From user perspective, if the width and height are constrained, one will only see the first child its
    //// desired size. This size will equal the available size if the available size is not Infinity.
    //// From the users perspective, if an angle (in degrees) is set, that child will be rotated by that angle.
    //// Further note, that the resulting arrange region size is the size of the region enclosing this uniform
    //// rotation. If that region won't fit in the view port, then it will just cut off the rotated child.
    //// Note, one is probably best to use this container in a layout where the target element is centered.
    //// Meaning the layout should start rendering from this arranged element and grow outward to get that effect.
    public class SingleSpinPanel : Panel
    {
        #region Properties

        /// <summary>
        /// The rotation of the first child in degrees. Any value is accepted, and it is normalized
        /// to 0–360 for layout.
        /// </summary>
        public double Angle
        {
            get { return (double)this.GetValue(AngleProperty); }
            set { this.SetValue(AngleProperty, value); }
        }

        #endregion

        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.Register("Angle", typeof(double), typeof(SingleSpinPanel),
            new PropertyMetadata(OnAngleChanged));

        /// <summary>
        /// Re-measuring also reapplies the rotation, because the measure pass sets the transform
        /// angle.
        /// </summary>
        private static void OnAngleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var currentPanel = (SingleSpinPanel)d;
            currentPanel.InvalidateMeasure();
        }

        /// <summary>
        /// An existing RotateTransform is reused. Any other RenderTransform on the element is
        /// replaced.
        /// </summary>
        protected virtual void OnApplyRotateTransform(UIElement element)
        {
            var rotateTransform = element.RenderTransform as RotateTransform;

            if (rotateTransform == null)
            {
                rotateTransform = new RotateTransform();
                element.RenderTransform = rotateTransform;
            }

            rotateTransform.Angle = Angle;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            if (Children.Count == 0)
                return base.MeasureOverride(availableSize);

            var uiChild = Children[0];

            // "current" child measure is dependent on rotation, rotating this element
            uiChild.Measure(availableSize);
            // Render transforms do not change DesiredSize, so the rotated size is computed below
            // rather than measured.
            OnApplyRotateTransform(uiChild);

            var desired = uiChild.DesiredSize;

            if (Angle != 0)
            {
                double angle = Angle;
                double radians = ToRadians(ref angle);

                // This is the bounding box of the rotated child, w·|cos| + h·|sin| by h·|cos| +
                // w·|sin|, since cos(π/2 − θ) equals sin θ. A 100×20 child at 90° gives 20×100,
                // and at 45° gives about 84.9×84.9.
                var desiredWidth =
                uiChild.DesiredSize.Width * Math.Abs(Math.Cos(radians))
                + uiChild.DesiredSize.Height * Math.Abs(Math.Cos(Math.PI / 2 - radians));

                var desiredHeight =
                uiChild.DesiredSize.Width * Math.Abs(Math.Sin(radians))
                + uiChild.DesiredSize.Height * Math.Abs(Math.Sin(Math.PI / 2 - radians));

                desired = new Size(Math.Abs(desiredWidth), Math.Abs(desiredHeight));
            }

            // Layout calls the measure with infinity in the proceeding dimension; in that case
            // we'll just use the desired width and height and return that
            return desired;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (Children.Count == 0)
                return base.ArrangeOverride(finalSize);

            var uiChild = Children[0];

            if (uiChild == null)
                return base.ArrangeOverride(finalSize);

            // These clipped sizes are only returned when Angle is 0. For any other angle they are
            // replaced by the rotated box.
            var width = Math.Min(
            uiChild.DesiredSize.Width,
            finalSize.Width);

            var height = Math.Min(
            uiChild.DesiredSize.Height,
            finalSize.Height);

            var arrangeRegion = new Size(width, height);

            var moveX = 0.0;
            var moveY = 0.0;

            if (Angle != 0)
            {
                var angle = Angle;

                double radians = ToRadians(ref angle);

                var widthRotate =
                uiChild.DesiredSize.Width * Math.Abs(Math.Cos(radians))
                + uiChild.DesiredSize.Height * Math.Abs(Math.Cos(Math.PI / 2 - radians));

                var heightRotate =
                uiChild.DesiredSize.Width * Math.Abs(Math.Sin(radians))
                + uiChild.DesiredSize.Height * Math.Abs(Math.Sin(Math.PI / 2 - radians));

                // After ToRadians, angle lies in 0–360, except that multiples of 360 keep their
                // value and fall into the last branch with zero offsets. Each offset shifts the
                // child so that, rotated about its top-left corner, it lands inside the box. For
                // example, at 90° a 100×20 child is moved right by 20.
                if (angle <= 90)
                {
                    moveX = uiChild.DesiredSize.Height * Math.Cos(Math.PI / 2 - radians);
                    moveY = 0;
                }
                else if (angle <= 180)
                {
                    moveX = widthRotate;
                    moveY = uiChild.DesiredSize.Height * Math.Abs(Math.Sin(Math.PI / 2 - radians));
                }
                else if (angle <= 270)
                {
                    moveX = uiChild.DesiredSize.Width * Math.Abs(Math.Cos(radians));
                    moveY = heightRotate;
                }
                else
                {
                    moveX = 0;
                    moveY = uiChild.DesiredSize.Width * Math.Abs(Math.Sin(radians));
                }

                arrangeRegion = new Size(Math.Abs(widthRotate), Math.Abs(heightRotate));
            }

            // The child is arranged at its unrotated desired size, while the panel reports the
            // rotated bounding box.
            uiChild.Arrange(new Rect(moveX, moveY, uiChild.DesiredSize.Width, uiChild.DesiredSize.Height));

            return new Size(arrangeRegion.Width, arrangeRegion.Height);
        }

        /// <summary>
        /// The C# % operator keeps the sign, so -90 becomes 270. When the remainder is 0, angle is
        /// left as passed, so 720 stays 720 while 0 radians are returned.
        /// </summary>
        private double ToRadians(ref double angle)
        {
            var moddedAngle = angle % 360;

            if (moddedAngle != 0)
            {
                if (moddedAngle < 0)
                    moddedAngle += 360;

                angle = moddedAngle;
            }

            return moddedAngle * Math.PI / 180;
        }
    }
}
