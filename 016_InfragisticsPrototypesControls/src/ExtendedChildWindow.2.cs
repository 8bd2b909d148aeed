/*
 * Extends ChildWindow with two ways to dismiss it: pressing Escape when DismissOnEsc is true,
 * which is its default, and left-clicking the template's Overlay panel when DismissOnClick is
 * true, which defaults to false. Both paths go through OnDismiss, which derived classes may
 * override and which by default closes the window. The template's ContentRoot grid has its render
 * transform replaced on each size change, and OnClosed detaches the handlers that OnApplyTemplate
 * added.
 */
#pragma warning disable 1591

namespace Infragistics.Prototypes.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using Infragistics.UX.Input;

    public class ExtendedChildWindow : ChildWindow
    {
        #region Member Variables

        private Panel _overlay;

        private Grid _contentRoot;

        #endregion

        #region Dependency Properties

        public static readonly DependencyProperty DismissOnClickProperty = DependencyProperty.Register("DismissOnClick", typeof(bool), typeof(ExtendedChildWindow), new PropertyMetadata(false));
        public static readonly DependencyProperty DismissOnEscProperty = DependencyProperty.Register("DismissOnEsc", typeof(bool), typeof(ExtendedChildWindow), new PropertyMetadata(true));

        #endregion

        #region Constructors

        public ExtendedChildWindow()
        {
            this.DefaultStyleKey = typeof(ExtendedChildWindow);

            // The built-in close button is hidden, so closing is left to Escape, overlay clicks or
            // code that calls Close.
            this.HasCloseButton = false;
        }

        #endregion

        #region Public Properties

        public bool DismissOnEsc
        {
            get { return (bool)GetValue(DismissOnEscProperty); }
            set { SetValue(DismissOnEscProperty, value); }
        }

        public bool DismissOnClick
        {
            get { return (bool)GetValue(DismissOnClickProperty); }
            set { SetValue(DismissOnClickProperty, value); }
        }

        #endregion

        #region Overrides

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The overlay is looked up only while _overlay is null, which OnClosed restores, so a
            // window reopened after closing hooks the overlay again.
            if (this._overlay == null)
            {
                this._overlay = this.GetTemplateChild("Overlay") as Panel;
                if (this._overlay != null)
                {
                    this._overlay.MouseLeftButtonDown += new MouseButtonEventHandler(this.OnOverlayClick);
                }
            }

            // The size handler moves from any previous ContentRoot to the new one, so a reapplied
            // template does not leave two subscriptions.
            if (this._contentRoot != null)
            {
                this._contentRoot.SizeChanged -= this.ExtendedChildWindowSizeChanged;
            }

            this._contentRoot = GetTemplateChild("ContentRoot") as Grid;
            if (this._contentRoot != null)
            {
                this._contentRoot.SizeChanged += this.ExtendedChildWindowSizeChanged;
            }
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            // Marking right-button presses handled keeps them from bubbling past the window.
            e.Handled = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (this.DismissOnEsc && e.Key == Key.Escape)
            {
                // Escape is marked handled after the dismiss so the base key handling does not see
                // it; other keys pass to the base class.
                this.OnDismiss(new DismissEventArgs(e, DismissAction.EscPressed));
                e.Handled = true;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        protected override void OnClosed(System.EventArgs e)
        {
            base.OnClosed(e);

            // Application.Current.EnableRootVisual is called after the base close logic has run.
            Application.Current.EnableRootVisual();

            if (this._contentRoot != null)
            {
                this._contentRoot.SizeChanged -= this.ExtendedChildWindowSizeChanged;
            }

            if (this._overlay != null)
            {
                // Removing a newly built delegate works because delegates for the same method and
                // target compare equal.
                this._overlay.MouseLeftButtonDown -= new MouseButtonEventHandler(this.OnOverlayClick);
                this._overlay = null;
            }
        }

        protected virtual void OnDismiss(DismissEventArgs e)
        {
            this.Close();
        }

        private void ExtendedChildWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Replaces ContentRoot's render transform with an empty group, which discards any
            // offset or scale on it; deferring the change through the dispatcher runs it after the
            // current size-change notification rather than inside it.
            Deployment.Current.Dispatcher.BeginInvoke(() => this._contentRoot.RenderTransform = new TransformGroup());
        }
        #endregion

        #region Event Handling

        private void OnOverlayClick(object sender, MouseButtonEventArgs e)
        {
            if (this.DismissOnClick)
            {
                this.OnDismiss(new DismissEventArgs(e, DismissAction.LeftButtonClick));
            }
        }

        #endregion
    }
}

#pragma warning restore 1591
