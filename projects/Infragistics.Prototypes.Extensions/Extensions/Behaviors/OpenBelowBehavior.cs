/*
 * Positions a Popup against the application's root visual each time it opens and whenever its
 * child changes size. It starts from offsets that place the popup below BelowElement when
 * GoesBelowElement is set. It then shifts the popup left or up by however far it would run past
 * the root visual's right or bottom edge.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    public class OpenBelowBehavior: System.Windows.Interactivity.Behavior<Popup>
    {
        public static readonly DependencyProperty BelowElementProperty = DependencyProperty.RegisterAttached(
            "BelowElement",
            typeof(FrameworkElement),
            typeof(OpenBelowBehavior),
            null);
        public FrameworkElement BelowElement
        {
            get { return (FrameworkElement)GetValue(BelowElementProperty); }
            set { SetValue(BelowElementProperty, value); }
        }

        /// <summary>
        /// Used as the horizontal offset in place of BelowElement's width when the popup runs past
        /// the bottom edge and BelowElement is null.
        /// </summary>
        public static readonly DependencyProperty BelowElementWidthProperty = DependencyProperty.RegisterAttached(
            "BelowElementWidth",
            typeof(double),
            typeof(OpenBelowBehavior),
            null);
            
        public double BelowElementWidth
        {
            get { return (double)GetValue(BelowElementWidthProperty); }
            set { SetValue(BelowElementWidthProperty, value); }
        }


         public static readonly DependencyProperty GoesBelowElementProperty = DependencyProperty.RegisterAttached(
            "GoesBelowElement",
            typeof(bool),
            typeof(OpenBelowBehavior),
            null);

        public bool GoesBelowElement
        {
            get { return (bool)GetValue(GoesBelowElementProperty); }
            set { SetValue(GoesBelowElementProperty, value); }
        }


        protected override void OnAttached()
        {
            base.AssociatedObject.Opened += new EventHandler(AssociatedObjectOpened);
            // The child's SizeChanged is hooked at once if the child already exists, otherwise
            // after the popup's Loaded event. The cast needs the child to be a FrameworkElement.
            if (base.AssociatedObject.Child != null)
            {
                ((FrameworkElement)base.AssociatedObject.Child).SizeChanged += new SizeChangedEventHandler(ChildSizeChanged);
                return;
            }
            base.AssociatedObject.Loaded += delegate(object obj, RoutedEventArgs args)
            {
                ((FrameworkElement)base.AssociatedObject.Child).SizeChanged += new SizeChangedEventHandler(ChildSizeChanged);
            };
        }

        protected override void OnDetaching()
        {
            base.AssociatedObject.Opened -= new EventHandler(AssociatedObjectOpened);
            ((FrameworkElement)base.AssociatedObject.Child).SizeChanged -= new SizeChangedEventHandler(ChildSizeChanged);
        }

        private void ChildSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.UpdatePopupPosition();
        }

        private void AssociatedObjectOpened(object sender, EventArgs e)
        {
            this.UpdatePopupPosition();
        }

        private void UpdatePopupPosition()
        {
             FrameworkElement child = (FrameworkElement)base.AssociatedObject.Child;
             Point pop = child.TransformToVisual(Application.Current.RootVisual).Transform(new Point());
             // Subtracting the current offsets gives the child's root-relative position as if both
             // offsets were zero, so repeated calls do not pile up earlier shifts.
             pop.X -= base.AssociatedObject.HorizontalOffset;
             pop.Y -= base.AssociatedObject.VerticalOffset;

            double popX = 0;
			double popY = GoesBelowElement ? BelowElement.ActualHeight : 0;

			//If we're outside of the window in the horizontal dimension, move it left
			if(pop.X + child.ActualWidth > Application.Current.RootVisual.RenderSize.Width) 
			{
				// For example, a root width of 800 with the child at X 700 and 200 wide gives popX
				// = 800 - 900 = -100, which moves it left by the overflow.
				popX = Application.Current.RootVisual.RenderSize.Width - (pop.X + child.ActualWidth);
			}
			
			//If we're outside the window vertically move it up and move it horizontally to be right under BelowElement
			if(pop.Y + child.ActualHeight > Application.Current.RootVisual.RenderSize.Height)
			{
				// A bottom overflow sets a negative vertical offset the same way. It replaces any
				// left shift with BelowElement's width, or with BelowElementWidth when no element
				// is set.
				popY = Application.Current.RootVisual.RenderSize.Height - (pop.Y + child.ActualHeight);
				popX = BelowElement != null ? BelowElement.ActualWidth : BelowElementWidth;
			}

			base.AssociatedObject.HorizontalOffset = popX;
			base.AssociatedObject.VerticalOffset = popY;
        }
    }
}
