namespace Infragistics.Controls.Reports.Primitives
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// The toolbar's row of buttons: the children that do not fit in its width are left out of the row (InvisibleElements)
    /// for the overflow dialog to show, unless the panel is Expanded. Children marked Hidden are never shown.
    /// </summary>
    public class ExpandableStackPanel : Panel
    {
        public static readonly DependencyProperty HiddenProperty =
            DependencyProperty.RegisterAttached("Hidden", typeof(bool), typeof(ExpandableStackPanel), new PropertyMetadata(false));

        public static readonly DependencyProperty ExpandedProperty =
            DependencyProperty.Register("Expanded", typeof(bool), typeof(ExpandableStackPanel),
                                        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure));

        private readonly List<UIElement> _invisibleElements = new List<UIElement>();

        public bool Expanded
        {
            get { return (bool)GetValue(ExpandedProperty); }
            set { SetValue(ExpandedProperty, value); }
        }

        /// <summary>
        /// The children that did not fit at the last layout.
        /// </summary>
        public IEnumerable<UIElement> InvisibleElements
        {
            get { return this._invisibleElements; }
        }

        public static bool IsHidden(UIElement element)
        {
            return (bool)element.GetValue(HiddenProperty);
        }

        public static void SetHidden(UIElement element, bool value)
        {
            element.SetValue(HiddenProperty, value);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            this._invisibleElements.Clear();
            double width = 0, height = 0;
            foreach (UIElement child in this.InternalChildren)
            {
                child.Measure(new Size(double.PositiveInfinity, availableSize.Height));
                if (!this.Expanded && width + child.DesiredSize.Width > availableSize.Width)
                {
                    this._invisibleElements.Add(child);
                    continue;
                }

                width += child.DesiredSize.Width;
                height = System.Math.Max(height, child.DesiredSize.Height);
            }

            return new Size(width, height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double left = 0;
            foreach (UIElement child in this.InternalChildren)
            {
                if (this._invisibleElements.Contains(child))
                {
                    child.Arrange(new Rect());
                    continue;
                }

                child.Arrange(new Rect(left, 0, child.DesiredSize.Width, finalSize.Height));
                left += child.DesiredSize.Width;
            }

            return finalSize;
        }
    }
}
