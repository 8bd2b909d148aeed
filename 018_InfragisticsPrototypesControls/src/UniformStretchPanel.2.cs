/*
 * Lays its children out in one row or column and stretches them to fill the available length.
 * MeasureOverride computes a slot size for each child and caches it in _itemSizes, which
 * ArrangeOverride then reads to place the children end to end, so arrange relies on a measure pass
 * having run with the same child count. With UniformSize on, each child gets an equal whole-pixel
 * share of the length; with it off, each child keeps its desired size plus a share of any leftover
 * space. Arrange also tags each child with a Position value, and changing Orientation invalidates
 * both passes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Panel that divides the available size equally ammong its children
    /// </summary>
    public class UniformStretchPanel : Panel
    {
        #region Static Fields

        /// <summary>
        /// Position attached property definition
        /// </summary>
        public static readonly DependencyProperty PositionProperty = DependencyProperty.RegisterAttached("Position", typeof(PositionEnum), typeof(UniformStretchPanel), null);

        /// <summary>
        /// Orientation dependency property definition
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(UniformStretchPanel), new PropertyMetadata(Orientation.Horizontal, OnOrientationChanged));

        /// <summary>
        /// UniformSize dependency property definition
        /// </summary>
        public static readonly DependencyProperty UniformSizeProperty = DependencyProperty.Register("UniformSize", typeof(bool), typeof(UniformStretchPanel), new PropertyMetadata(true));

        #endregion

        #region Instance Fields

        /// <summary>
        /// Array that stores the desired size of each one of its children.
        /// </summary>
        private Size[] _itemSizes;

        #endregion

        #region Instance Properties

        /// <summary>
        /// The common part of the Position attached property
        /// </summary>
        /// <param name="obj">Affected object</param>
        /// <returns>PositionEnum</returns>
        public static PositionEnum GetPosition(DependencyObject obj)
        {
            return (PositionEnum)obj.GetValue(PositionProperty);
        }

        /// <summary>
        /// The common part of the Position attached property
        /// </summary>
        /// <param name="obj">Affected object</param>
        /// <param name="value">New value of the property</param>
        public static void SetPosition(DependencyObject obj, PositionEnum value)
        {
            obj.SetValue(PositionProperty, value);
        }

        /// <summary>
        /// Property that defines whether to stack children horizontally or vertically
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Property that deninfes whether all the children should have the same size
        /// </summary>
        public bool UniformSize
        {
            get { return (bool)GetValue(UniformSizeProperty); }
            set { SetValue(UniformSizeProperty, value); }
        }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Measure override method
        /// </summary>
        /// <param name="availableSize">The available size within  which this panel needs to fill</param>
        /// <returns>The actual size that the panel used to position its children</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            Orientation orientation = Orientation;
            double newWidth = 0;
            double newHeight = 0;
            UIElementCollection children = Children;

            // The cache is reallocated when the child count changes so every index used in both
            // passes has a slot; with the same count the old array is reused and its entries
            // overwritten below.
            if (_itemSizes == null || _itemSizes.Length != children.Count)
                _itemSizes = new Size[children.Count];

            if (UniformSize)
            {
                // Returning here with no children avoids the divisions by the child count further
                // down.
                if (children.Count == 0)
                    return new Size(0, 0);

                _itemSizes = new Size[children.Count];

                for (int i = 0; i < _itemSizes.Length; i++)
                {
                    // A first measure with the full space fills DesiredSize, which is needed below
                    // to total the children when a dimension is infinite.
                    children[i].Measure(availableSize);
                }

                // An infinite dimension falls back to the sum of the children's desired sizes,
                // giving a finite length to split.
                double horizValue = double.IsInfinity(availableSize.Width) ? children.Sum(child => child.DesiredSize.Width) : availableSize.Width;
                double vertValue = double.IsInfinity(availableSize.Height) ? children.Sum(child => child.DesiredSize.Height) : availableSize.Height;

                // The length is cast to int before dividing, so fractions are dropped and the
                // remainder goes one pixel at a time to the first children: 103 pixels over 4
                // children gives quotient 25 and remainder 3, so slots of 26, 26, 26 and 25.
                int quotientHoriz = (int)horizValue / (_itemSizes.Length);
                int quotientVert = (int)vertValue / (_itemSizes.Length);

                int remainderHoriz = (int)horizValue % (_itemSizes.Length);
                int remainderVert = (int)vertValue % (_itemSizes.Length);

                for (int i = 0; i < _itemSizes.Length; i++)
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        // Across the stacking direction each child takes the full available
                        // height, or its own desired height when that height is infinite.
                        _itemSizes[i].Height = double.IsInfinity(availableSize.Height) ? children[i].DesiredSize.Height : availableSize.Height;
                        _itemSizes[i].Width = quotientHoriz;
                        if (i < remainderHoriz)
                        {
                            _itemSizes[i].Width += 1;
                        }
                    }
                    else
                    {
                        _itemSizes[i].Width= double.IsInfinity(availableSize.Width) ? children[i].DesiredSize.Width : availableSize.Width;
                        _itemSizes[i].Height = quotientVert;
                        if(i < remainderVert)
                        {
                            _itemSizes[i].Height += 1;
                        }
                    }

                    // The child is measured again with its final slot so its layout matches the
                    // size ArrangeOverride will give it.
                    children[i].Measure(new Size(_itemSizes[i].Width, _itemSizes[i].Height));
                }

                // The reported length is the quotient times the count, so remainder pixels are not
                // counted: 103 over 4 children reports 100. Horizontally the cross size is the
                // tallest slot; vertically the width is taken from the first slot.
                if (Orientation == Orientation.Horizontal)
                    return new Size(quotientHoriz * (_itemSizes.Length), _itemSizes.Max(s => s.Height));
                else
                    return new Size(_itemSizes[0].Width, quotientVert * (_itemSizes.Length));
            }
            else
            {
                // Without uniform sizing each child is measured at the full space, its desired
                // size is summed along the stacking direction and the maximum is kept across it.
                for (int i = 0; i < children.Count; i++)
                {
                    var child = children[i];
                    child.Measure(availableSize);

                    var desiredSize = child.DesiredSize;

                    if (orientation == Orientation.Horizontal)
                    {
                        newWidth += desiredSize.Width;
                        newHeight = Math.Max(newHeight, desiredSize.Height);
                    }
                    else
                    {
                        newHeight += desiredSize.Height;
                        newWidth = Math.Max(newWidth, desiredSize.Width);
                    }

                    _itemSizes[i] = desiredSize;
                }

                // Only a finite width is filled or clamped; when the content is wider, only the
                // reported width is cut to the available width and the children keep their desired
                // sizes.
                if (!double.IsPositiveInfinity(availableSize.Width))
                {
                    if (newWidth > availableSize.Width)
                    {
                        newWidth = availableSize.Width;
                    }
                    else if (newWidth < availableSize.Width)
                    {
                        // The leftover width is shared in whole pixels by dividing what is left by
                        // the children still to go: 10 pixels over 3 children gives 3, then 7/2
                        // gives 3, then 4/1 gives 4. In vertical mode each child gets the full
                        // width instead.
                        double distribute = availableSize.Width - newWidth;
                        int count = children.Count;

                        for (int i = 0; i < count; i++)
                        {
                            UIElement child = children[i];
                            int delta = (int)(distribute / (count - i));
                            distribute -= delta;

                            Size size = new Size(orientation == Orientation.Vertical ? availableSize.Width : _itemSizes[i].Width + delta, _itemSizes[i].Height);
                            child.Measure(size);

                            // The stretched slot replaces the desired size, so the height pass
                            // below starts from these widths and ArrangeOverride uses the
                            // stretched sizes.
                            _itemSizes[i] = size;
                        }

                        newWidth = availableSize.Width;
                    }
                }

                if (!double.IsPositiveInfinity(availableSize.Height))
                {
                    if (newHeight > availableSize.Height)
                    {
                        newHeight = availableSize.Height;
                    }
                    else if (newHeight < availableSize.Height)
                    {
                        // Same scheme for the height: horizontal mode gives every child the full
                        // height, vertical mode adds the remaining-pixel shares to each desired
                        // height.
                        double distribute = availableSize.Height - newHeight;
                        int count = children.Count;

                        for (int i = 0; i < count; i++)
                        {
                            UIElement child = children[i];
                            int delta = (int)(distribute / (count - i));
                            distribute -= delta;

                            Size size = new Size(_itemSizes[i].Width, orientation == Orientation.Horizontal ? availableSize.Height : _itemSizes[i].Height + delta);
                            child.Measure(size);

                            _itemSizes[i] = size;
                        }

                        newHeight = availableSize.Height;
                    }
                }

                // A finite dimension always ends up equal to the available size, whether clamped
                // or filled; an infinite one keeps the summed or maximum desired size.
                return new Size(newWidth, newHeight);
            }
        }

        /// <summary>
        /// ArrangeOverride method
        /// </summary>
        /// <param name="finalSize">The final area within the parent of this panel that this panel should use to arrange itself and its children</param>
        /// <returns>The actual size that the panel used to arrange itself and its children</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            Orientation orientation = Orientation;
            double arrangeX = 0;
            double arrangeY = 0;

            // Children are placed from the origin using the slot sizes cached by the last measure;
            // nothing is recomputed here.
            for (int i = 0; i < Children.Count; i++)
            {
                UIElement element = Children[i];
                // Position is set on each child during every arrange, Single for a lone child and
                // otherwise First, Last or Middle by index, so any value set from outside is
                // overwritten.
                if (Children.Count == 1)
                {
                    SetPosition(Children[i], PositionEnum.Single);
                }
                else if (i == 0)
                {
                    SetPosition(Children[i], PositionEnum.First);
                }
                else if (i == Children.Count - 1)
                {
                    SetPosition(Children[i], PositionEnum.Last);
                }
                else
                {
                    SetPosition(Children[i], PositionEnum.Middle);
                }
                // The offset advances by each slot's length, so children abut with no spacing
                // between them.
                Rect rectangle = new Rect(arrangeX, arrangeY, _itemSizes[i].Width, _itemSizes[i].Height);
                element.Arrange(rectangle);

                if (orientation == Orientation.Horizontal)
                {
                    arrangeX += rectangle.Width;
                }
                else
                {
                    arrangeY += rectangle.Height;
                }
            }

            return base.ArrangeOverride(finalSize);
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Changing orientation swaps which dimension is divided, so both passes are invalidated to
        /// rebuild the cached slot sizes.
        /// </summary>
        private static void OnOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UniformStretchPanel panel = (UniformStretchPanel)d;
            panel.InvalidateMeasure();
            panel.InvalidateArrange();
        }

        #endregion
    }
}
