namespace Infragistics.Controls.Reports.Primitives
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// The toolbar's row of buttons: the children that do not fit in its width are left out of the row (InvisibleElements)
    /// for the overflow dialog to show, unless the panel is Expanded. Children marked Hidden are never shown. The dialog takes
    /// them from the panel (InvisibleElements) and lets them go on closing; they then come back to their places in the row.
    /// </summary>
    public class ExpandableStackPanel : Panel
    {
        public static readonly DependencyProperty HiddenProperty =
            DependencyProperty.RegisterAttached("Hidden", typeof(bool), typeof(ExpandableStackPanel), new PropertyMetadata(false));

        public static readonly DependencyProperty ExpandedProperty =
            DependencyProperty.Register("Expanded", typeof(bool), typeof(ExpandableStackPanel),
                                        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure));

        private readonly List<UIElement> _invisibleElements = new List<UIElement>();
        private readonly List<UIElement> _handedOver = new List<UIElement>();
        private List<UIElement> _order;

        public bool Expanded
        {
            get { return (bool)GetValue(ExpandedProperty); }
            set { SetValue(ExpandedProperty, value); }
        }

        /// <summary>
        /// The children that did not fit at the last layout, handed over: they leave the panel, so that another panel can
        /// take them (an element has one parent), and each comes back to its place in the row once it has no parent again.
        /// </summary>
        public IEnumerable<UIElement> InvisibleElements
        {
            get
            {
                var elements = this._invisibleElements.Where(this.InternalChildren.Contains).ToList();
                if (elements.Count > 0 && this._handedOver.Count == 0)
                {
                    this._order = this.InternalChildren.Cast<UIElement>().ToList();
                    this.LayoutUpdated += this.TakeBackElements;
                }

                foreach (var element in elements)
                {
                    this.InternalChildren.Remove(element);
                    this._handedOver.Add(element);
                }

                return elements;
            }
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

        /// <summary>
        /// Puts each handed over element that its other panel has let go back among the children, after those that stood
        /// before it.
        /// </summary>
        private void TakeBackElements(object sender, EventArgs e)
        {
            foreach (var element in this._handedOver.Where(element => VisualTreeHelper.GetParent(element) == null && LogicalTreeHelper.GetParent(element) == null).ToList())
            {
                this._handedOver.Remove(element);
                this.InternalChildren.Insert(this._order.TakeWhile(other => other != element).Count(this.InternalChildren.Contains), element);
            }

            if (this._handedOver.Count == 0)
            {
                this.LayoutUpdated -= this.TakeBackElements;
            }
        }
    }
}
