/*
 * Sizes a content control either from its layout slot (or its parent's actual size when the slot
 * is unbounded), scaled by optional width and height ratios, or, when FitContents is set, from the
 * content's own desired size. MeasureOverride and ArrangeOverride lay out the template's first
 * visual child and then the content with the same size. Changes to any of the three dependency
 * properties request a new measure pass, and so does a content size change while FitContents is
 * on. The visual parent is looked up lazily, cached, and dropped on Unload.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Represents a content control that slides in and out of view.
    /// </summary>
    public class SlideInPanel : ContentControl
    {
        /// <summary>
        /// Identifies the HeightRatio dependency property.
        /// </summary>
        public static readonly DependencyProperty HeightRatioProperty =
            DependencyProperty.Register("HeightRatio", typeof(double), typeof(SlideInPanel), new PropertyMetadata(double.NaN, OnHeightRatioChanged));

        /// <summary>
        /// Identifies the WidthRatio dependency property.
        /// </summary>
        public static readonly DependencyProperty WidthRatioProperty =
            DependencyProperty.Register("WidthRatio", typeof(double), typeof(SlideInPanel), new PropertyMetadata(double.NaN, OnWidthRatioChanged));

        /// <summary>
        /// Identifies the FitContents dependency property.
        /// </summary>
        public static readonly DependencyProperty FitContentsProperty =
            DependencyProperty.Register("FitContents", typeof(bool), typeof(SlideInPanel), new PropertyMetadata(false, OnFitContentsChanged));

        /// <summary>
        /// Cache for VisualParent; it is filled on first use and reset in OnUnloaded.
        /// </summary>
        private FrameworkElement _visualParent;

        /// <summary>
        /// Initializes a new instance of the SlideInPanel class.
        /// </summary>
		public SlideInPanel()
        {
            this.DefaultStyleKey = typeof(SlideInPanel);
            // Clears the cached parent so the next use after a reload looks up the parent again.
            this.Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Gets or sets the proportion  of the content control's parent's with to use as the control's total width.
        /// </summary>
        public double WidthRatio
        {
            get { return (double)GetValue(WidthRatioProperty); }
            set { SetValue(WidthRatioProperty, value); }
        }

        /// <summary>
        /// Gets or sets the proportion  of the content control's parent's height to use as the control's total height.
        /// </summary>
        public double HeightRatio
        {
            get { return (double)GetValue(HeightRatioProperty); }
            set { SetValue(HeightRatioProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control should adjust its total width and height 
        /// to remain within the bounds of its content control's parent.
        /// </summary>
        public bool FitContents
        {
            get { return (bool)GetValue(FitContentsProperty); }
            set { SetValue(FitContentsProperty, value); }
        }

        private FrameworkElement VisualParent
        {
            get
            {
                // If the parent is missing or is not a FrameworkElement, the field stays null and
                // the lookup runs again on the next access.
                return _visualParent ?? (_visualParent = VisualTreeHelper.GetParent(this) as FrameworkElement);
            }
        }

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
        /// <inheritdoc />
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            // Moves the SizeChanged subscription from the old content to the new one; content that
            // is not a FrameworkElement is treated as null.
            UpdateContent(oldContent as FrameworkElement, newContent as FrameworkElement);
        }
        /// <inheritdoc />
        protected override Size MeasureOverride(Size availableSize)
        {
            if (this.FitContents)
            {
                // An axis with a ratio is measured unconstrained so the content reports its
                // natural size, which GetFitToContentsSize then scales. For example, WidthRatio
                // 0.5 with content 200 wide gives a width of 100. An axis without a ratio keeps
                // the available size.
                Size infinity = new Size(double.IsNaN(this.WidthRatio) ? availableSize.Width : double.PositiveInfinity,
                                         double.IsNaN(this.HeightRatio) ? availableSize.Height : double.PositiveInfinity);

                FrameworkElement content = GetContent();
                if (content != null)
                    MeasureContent(content, infinity);

                Size contentSize = GetContentDesiredSize();
                return GetFitToContentsSize(contentSize, availableSize);
            }
            else
            {
                // Outside FitContents mode, the ratios apply to the slot or the parent, not to the
                // content.
                Size controlSize = GetAvailableSize(availableSize);

                FrameworkElement content = GetContent();
                if (content != null)
                    MeasureContent(content, controlSize);

                Size contentSize = GetContentDesiredSize();

                // An axis that is still infinite falls back to the content's size plus margin,
                // because layout does not accept an infinite desired size. This happens with no
                // ratio and an unbounded slot, or with no parent.
                return new Size(double.IsPositiveInfinity(controlSize.Width) ? contentSize.Width : controlSize.Width,
                                double.IsPositiveInfinity(controlSize.Height) ? contentSize.Height : controlSize.Height);
            }
        }
        /// <inheritdoc />
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (this.FitContents)
            {
                FrameworkElement content = GetContent();
                if (content != null)
                    ArrangeContent(content, new Rect(0, 0, finalSize.Width, finalSize.Height));

                return finalSize;
            }
            else
            {
                // Arranges at the measured size rather than finalSize, so extra space offered by
                // the parent is not used.
                Size desiredSize = this.DesiredSize;

                FrameworkElement content = GetContent();
                if (content != null)
                    ArrangeContent(content, new Rect(0, 0, desiredSize.Width, desiredSize.Height));

                return desiredSize;
            }
        }

        /// <summary>
        /// This handler and the other two property handlers only invalidate measure; all size logic
        /// runs in MeasureOverride.
        /// </summary>
        private static void OnHeightRatioChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SlideInPanel)d).UpdateHeight();
        }

        private static void OnWidthRatioChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SlideInPanel)d).UpdateWidth();
        }

        private static void OnFitContentsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SlideInPanel)d).UpdateFitContents();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            _visualParent = null;
        }

        private void UpdateContent(FrameworkElement oldContent, FrameworkElement newContent)
        {
            // Detaching from the old content stops a replaced element from triggering measure
            // passes on this control.
            if (oldContent != null)
                oldContent.SizeChanged -= OnContentSizeChanged;
            if (newContent != null)
                newContent.SizeChanged += OnContentSizeChanged;
        }

        private void OnContentSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only FitContents mode reacts to content resizing, since in that mode the control's
            // size follows the content.
            if (this.FitContents)
                this.InvalidateMeasure();
        }

        private void UpdateHeight()
        {
            this.InvalidateMeasure();
        }

        private void UpdateWidth()
        {
            this.InvalidateMeasure();
        }

        private void UpdateFitContents()
        {
            this.InvalidateMeasure();
        }

        private Size GetContentDesiredSize()
        {
            FrameworkElement content = GetContent();
            if (content != null)
            {
                Size desiredSize = content.DesiredSize;
                // Size.Empty gives the same 0x0 result as having no content.
                if (!desiredSize.IsEmpty)
                {
                    Thickness margin = content.Margin;
                    // Adds the content's margin on each axis. For example, a desired size of
                    // 100x50 with a margin of 5 on every side gives 110x60.
                    return new Size(desiredSize.Width + margin.Left + margin.Right,
                                    desiredSize.Height + margin.Top + margin.Bottom);
                }
            }
            return new Size(0, 0);
        }

        private Size GetFitToContentsSize(Size contentSize, Size availableSize)
        {
            double width;
            double widthRatio = this.WidthRatio;
            if (!double.IsNaN(widthRatio))
            {
                // The ratio scales the content size, not the available space, and the result is
                // not clamped. For example, content 300 wide with a ratio of 0.5 gives 150.
                width = contentSize.Width * widthRatio;
            }
            else
            {
                // With no ratio, the content size is clamped to a bounded slot. For example,
                // content 300 wide in a 250 slot gives 250.
                width = double.IsPositiveInfinity(availableSize.Width) ? contentSize.Width : Math.Min(contentSize.Width, availableSize.Width);
            }

            double height;
            double heightRatio = this.HeightRatio;
            if (!double.IsNaN(heightRatio))
            {
                height = contentSize.Height * heightRatio;
            }
            else
            {
                height = double.IsPositiveInfinity(availableSize.Height) ? contentSize.Height : Math.Min(contentSize.Height, availableSize.Height);
            }

            return new Size(width, height);
        }

        private Size GetAvailableSize(Size availableSize)
        {
            double width;
            double widthRatio = this.WidthRatio;
            if (!double.IsNaN(widthRatio))
            {
                // A zero ratio collapses the axis to 0 even when the slot is unbounded.
                if (widthRatio == 0)
                {
                    width = 0;
                }
                else if (!double.IsInfinity(availableSize.Width))
                {
                    // With a bounded slot, the ratio applies to it directly. For example, 800
                    // available with a ratio of 0.25 gives 200.
                    width = availableSize.Width * widthRatio;
                }
                else if (VisualParent != null)
                {
                    // With an unbounded slot, the ratio applies to the parent's ActualWidth from
                    // its last layout pass, which is 0 before the parent is first laid out.
                    width = VisualParent.ActualWidth * widthRatio;
                }
                else
                {
                    // Stays infinite here; MeasureOverride then substitutes the content's width.
                    width = availableSize.Width;
                }
            }
            else
            {
                width = availableSize.Width;
            }

            double height;
            double heightRatio = this.HeightRatio;
            if (!double.IsNaN(heightRatio))
            {
                if (heightRatio == 0)
                {
                    height = 0;
                }
                else if (!double.IsNaN(availableSize.Height) && !double.IsInfinity(availableSize.Height))
                {
                    height = availableSize.Height * heightRatio;
                }
                else if (VisualParent != null)
                {
                    height = VisualParent.ActualHeight * heightRatio;
                }
                else
                {
                    // Stays infinite or NaN here; MeasureOverride replaces only a
                    // positive-infinity height with the content's height.
                    height = availableSize.Height;
                }
            }
            else
            {
                height = availableSize.Height;
            }

            return new Size(width, height);
        }

        private FrameworkElement GetContent()
        {
            // Content that is not a FrameworkElement counts as absent, so layout then falls back
            // to zero content size.
            return this.Content as FrameworkElement;
        }

        // The template's ContentPresenter puts the content into the visual tree only when it is itself measured
        // and arranged, so it is laid out first, with the same size as the content.
        private void MeasureContent(FrameworkElement content, Size size)
        {
            // Without an applied template there are no visual children, and only the content is
            // measured.
            var presenter = VisualChildrenCount > 0 ? GetVisualChild(0) as UIElement : null;
            if (presenter != null)
                presenter.Measure(size);
            // The content is measured directly as well, so GetContentDesiredSize reads a
            // DesiredSize computed with this size.
            content.Measure(size);
        }

        private void ArrangeContent(FrameworkElement content, Rect rect)
        {
            // Uses the same first-child lookup as MeasureContent, so the presenter and the content
            // share one rectangle at the control's origin.
            var presenter = VisualChildrenCount > 0 ? GetVisualChild(0) as UIElement : null;
            if (presenter != null)
                presenter.Arrange(rect);
            content.Arrange(rect);
        }
    }
}
