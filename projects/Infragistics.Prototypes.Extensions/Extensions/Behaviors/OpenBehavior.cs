/*
 * Keeps a Popup's content inside the application root visual and, when HandleMouseInteractions is
 * set, lets a click outside the content close the popup. Initialize runs once the Popup has a
 * Child. It watches the child's size and, in mouse mode, wraps the child in a transparent Canvas
 * overlay stretched over the whole root that follows root size changes. On open and on each child
 * resize, UpdatePopupPosition measures the popup against the root's RenderSize and shifts it left
 * or up by the overflow. Terminate puts the child back as the Popup's direct content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Input;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    public class OpenBehavior : Behavior<Popup>
    {
        /// <summary>
        /// Given a transparent rather than null background so that the empty canvas area still
        /// receives clicks.
        /// </summary>
        private readonly Canvas _overlay;
        private FrameworkElement _root;
        /// <summary>
        /// Set by Opened and cleared by Closed; overlay resizing is skipped while the popup is
        /// closed.
        /// </summary>
        private bool _isOpen;

        public static readonly DependencyProperty BelowElementProperty =
            DependencyProperty.RegisterAttached("BelowElement",
            typeof(FrameworkElement), typeof(OpenBehavior), null);

        public static readonly DependencyProperty BelowElementWidthProperty =
            DependencyProperty.RegisterAttached("BelowElementWidth",
            typeof(double), typeof(OpenBehavior), null);

        public static readonly DependencyProperty HandleMouseInteractionsProperty =
            DependencyProperty.Register("HandleMouseInteractions", typeof(bool), typeof(OpenBehavior),
                                         new PropertyMetadata(false));

        public OpenBehavior()
        {
            this._overlay = new Canvas { Background = new SolidColorBrush(Colors.Transparent) };

            this._overlay.MouseLeftButtonUp += this.OverlayMouseLeftButtonUp;
        }

        public bool HandleMouseInteractions
        {
            get { return (bool)GetValue(HandleMouseInteractionsProperty); }
            set { SetValue(HandleMouseInteractionsProperty, value); }
        }

        public FrameworkElement BelowElement
        {
            get { return (FrameworkElement)GetValue(BelowElementProperty); }
            set { SetValue(BelowElementProperty, value); }
        }

        public double BelowElementWidth
        {
            get { return (double)GetValue(BelowElementWidthProperty); }
            set { SetValue(BelowElementWidthProperty, value); }
        }

        private bool HasOverlay
        {
            // True only in mouse mode, between Initialize and Terminate.
            get { return this.AssociatedObject.Child == this._overlay; }
        }

        protected override void OnAttached()
        {
            this.AssociatedObject.Opened += this.AssociatedObjectOpened;
            this.AssociatedObject.Closed += this.AssociatedObjectClosed;

            // With no Child yet, initialization waits for the first Loaded, whose handler then
            // unsubscribes itself.
            if (this.AssociatedObject.Child != null)
                Initialize();
            else
                this.AssociatedObject.Loaded += this.AssociatedObjectLoaded;
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.Opened -= this.AssociatedObjectOpened;
            this.AssociatedObject.Closed -= this.AssociatedObjectClosed;

            Terminate();
        }
        private void AssociatedObjectClosed(object sender, System.EventArgs e)
        {
            this._isOpen = false;
        }

        private void AssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            this.AssociatedObject.Loaded -= this.AssociatedObjectLoaded;
            Initialize();
        }

        private void Terminate()
        {
            if (HasOverlay)
            {
                // The overlay holds the original child at index 0; it is cleared from the canvas
                // before being reassigned, since an element can have only one parent.
                UIElement content = this._overlay.Children[0];
                this._overlay.Children.Clear();
                this.AssociatedObject.Child = content;

                if (this._root != null)
                    this._root.SizeChanged -= this.ApplicationRootSizeChanged;
            }

            ((FrameworkElement)this.AssociatedObject.Child).SizeChanged -= this.ChildSizeChanged;
        }

        private void Initialize()
        {
            FrameworkElement child = (FrameworkElement)this.AssociatedObject.Child;

            child.SizeChanged += this.ChildSizeChanged;

            if (this.HandleMouseInteractions)
            {
                // The child is detached from the Popup by replacing Child with the overlay before
                // it is added to the canvas.
                this.AssociatedObject.Child = this._overlay;
                this._overlay.Children.Add(child);

                this._root = Application.Current.RootVisual as FrameworkElement;
                if (this._root != null)
                    this._root.SizeChanged += this.ApplicationRootSizeChanged;
            }
        }

        private void UpdateOverlaySize()
        {
            if (!this._isOpen)
                return;

            // A popup at (120, 80) gets offsets (-120, -80), so the overlay starts at the root's
            // corner and covers it, while the child is placed back at Left 120, Top 80.
            Point popupLocation = this.AssociatedObject.TransformToVisual(Application.Current.RootVisual).Transform(new Point());

            Size rv = Application.Current.RootVisual.RenderSize;

            this.AssociatedObject.VerticalOffset = -popupLocation.Y;
            this.AssociatedObject.HorizontalOffset = -popupLocation.X;

            UIElement child = this._overlay.Children[0];
            Canvas.SetLeft(child, popupLocation.X);
            Canvas.SetTop(child, popupLocation.Y);

            this._overlay.Width = rv.Width;
            this._overlay.Height = rv.Height;
        }

        private void ApplicationRootSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this._isOpen)
                UIElementExtensions.RunOnUi(this.UpdateOverlaySize, true);
        }

        private void ChildSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.UpdatePopupPosition();
        }

        private void AssociatedObjectOpened(object sender, System.EventArgs e)
        {
            this._isOpen = true;
            this.UpdatePopupPosition();
        }

        private void UpdatePopupPosition()
        {
            FrameworkElement element;

            if (HasOverlay)
            {
                // The canvas is rebuilt first, resetting the child's Left and Top, before the
                // overflow offsets are added.
                this.UpdateOverlaySize();
                element = (FrameworkElement)this._overlay.Children[0];
            }
            else
            {
                element = (FrameworkElement)this.AssociatedObject.Child;
            }

            Point popupPosition = this.AssociatedObject.TransformToVisual(Application.Current.RootVisual).Transform(new Point());

            double offsetX = 0;
            double offsetY = 0;

            // Overflow past the right edge gives a negative shift: root width 800, popup X 700 and
            // content width 150 give offsetX -50.
            if (popupPosition.X + element.ActualWidth > Application.Current.RootVisual.RenderSize.Width)
            {
                offsetX = Application.Current.RootVisual.RenderSize.Width - (popupPosition.X + element.ActualWidth);
            }

            if (popupPosition.Y + element.ActualHeight > Application.Current.RootVisual.RenderSize.Height)
            {
                offsetY = Application.Current.RootVisual.RenderSize.Height - (popupPosition.Y + element.ActualHeight);
                // When the content overflows the bottom, the horizontal shift is replaced by the
                // width of BelowElement, or by BelowElementWidth if none is set.
                offsetX =
                    this.BelowElement != null ? this.BelowElement.ActualWidth : this.BelowElementWidth;
            }

            if (HasOverlay)
            {
                UIElement child = this._overlay.Children[0];
                Canvas.SetLeft(child, Canvas.GetLeft(child) + offsetX);
                Canvas.SetTop(child, Canvas.GetTop(child) + offsetY);
            }
            else
            {
                // Without the overlay the offsets are absolute, so a popup that fits gets both
                // offsets reset to 0.
                this.AssociatedObject.HorizontalOffset = offsetX;
                this.AssociatedObject.VerticalOffset = offsetY;
            }
        }

        private void OverlayMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only clicks on the bare overlay close the popup; clicks inside the content have
            // another OriginalSource.
            if (e.OriginalSource == this._overlay)
                this.AssociatedObject.IsOpen = false;
        }
    }
}
