/*
 * A ChildWindow that keeps an IsOpen dependency property in step with its open state and adds
 * three ways to dismiss it: the Escape key, a click on the Overlay template part, and the routed
 * DismissCommand. Each path builds a DismissEventArgs with its DismissAction and goes through the
 * virtual OnDismiss, which closes the window. Setting IsOpen calls Show or Close, while OnOpened
 * and OnClosing write the resulting state back into IsOpen. Loaded and Unloaded register the
 * window with ExtendedChildWindowManager, which hands focus to the most recently loaded remaining
 * window when one unloads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls
{
    public class ExtendedChildWindow : ChildWindow
    {
        private Panel _overlay;
        private Grid _contentRoot;
        private Button _closeButton;

        /// <summary>
        /// Registered once for the type, so every instance treats DismissCommand raised from inside
        /// it as a Cancel dismissal.
        /// </summary>
        static ExtendedChildWindow()
        {
            // DismissCommand routes up from a button in the window to here.
            CommandManager.RegisterClassCommandBinding(typeof(ExtendedChildWindow), new CommandBinding(ExtendedChildWindowCommands.DismissCommand,
                (sender, e) => ((ExtendedChildWindow)sender).OnDismiss(new DismissEventArgs(e, DismissAction.Cancel))));
        }

        public ExtendedChildWindow()
        {
            DefaultStyleKey = typeof(ExtendedChildWindow);

            // The built-in close button is off by default, but a CloseButton template part, if
            // present, is still wired to the CloseButtonClick event.
            HasCloseButton = false;

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        #region IsOpen
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register("IsOpen", typeof(bool), typeof(ExtendedChildWindow), new PropertyMetadata(false, OnIsOpenPropertyChanged));

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        private static void OnIsOpenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ExtendedChildWindow)d).UpdateIsOpen();
        }

        /// <summary>
        /// Reached only when IsOpen actually changes value, because dependency property callbacks
        /// are not raised when the same value is set again.
        /// </summary>
        private void UpdateIsOpen()
        {
            if (IsOpen)
            {
                Show();
            }
            else
            {
                Close();
            }
        }
        #endregion //IsOpen

        #region DismissOnEsc
        public static readonly DependencyProperty DismissOnEscProperty = DependencyProperty.Register("DismissOnEsc", typeof(bool), typeof(ExtendedChildWindow), new PropertyMetadata(true));

        public bool DismissOnEsc
        {
            get { return (bool)GetValue(DismissOnEscProperty); }
            set { SetValue(DismissOnEscProperty, value); }
        }
        #endregion // DismissOnEsc

        #region DismissOnClick
        public static readonly DependencyProperty DismissOnClickProperty = DependencyProperty.Register("DismissOnClick", typeof(bool), typeof(ExtendedChildWindow), new PropertyMetadata(false));

        public bool DismissOnClick
        {
            get { return (bool)GetValue(DismissOnClickProperty); }
            set { SetValue(DismissOnClickProperty, value); }
        }
        #endregion // DismissOnClick

        #region SizeResizable
        public static readonly DependencyProperty SizeResizableProperty = DependencyProperty.Register("SizeResizable", typeof(bool), typeof(ExtendedChildWindow), new PropertyMetadata(false));

        /// <summary>Whether the user may resize the window.</summary>
        public bool SizeResizable
        {
            get { return (bool)GetValue(SizeResizableProperty); }
            set { SetValue(SizeResizableProperty, value); }
        }
        #endregion // SizeResizable

        /// <summary>The least height the window takes: MinHeight.</summary>
        public double MinimumHeight
        {
            get { return MinHeight; }
            set { MinHeight = value; }
        }

        /// <summary>The least width the window takes: MinWidth.</summary>
        public double MinimumWidth
        {
            get { return MinWidth; }
            set { MinWidth = value; }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The overlay handler is attached only while the field is null. OnClosed detaches it
            // and clears the field, so a later template application attaches it again.
            if (_overlay == null)
            {
                _overlay = GetTemplateChild("Overlay") as Panel;
                if (_overlay != null)
                {
                    _overlay.MouseLeftButtonDown += OnOverlayClick; 
                }
            }

            // Handlers are removed from the previous ContentRoot and CloseButton parts before the
            // parts are looked up again, so reapplying the template does not subscribe twice.
            if (_contentRoot != null)
            {
                _contentRoot.SizeChanged -= ExtendedChildWindowSizeChanged;
            }

            _contentRoot = GetTemplateChild("ContentRoot") as Grid;
            if (_contentRoot != null)
            {
                _contentRoot.SizeChanged += ExtendedChildWindowSizeChanged;
            }

            if (_closeButton != null)
            {
                _closeButton.Click -= CloseButtonClicked;
            }

            _closeButton = GetTemplateChild("CloseButton") as Button;
            if (_closeButton != null)
            {
                _closeButton.Click += CloseButtonClicked;

            }
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            // prevent removal of the context menu by suppressing this handler
            e.Handled = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Escape is consumed only when DismissOnEsc is true, which is the default. Every other
            // key goes to the base handling.
            if (DismissOnEsc && e.Key == Key.Escape)
            {
                OnDismiss(new DismissEventArgs(e, DismissAction.EscPressed));
                e.Handled = true;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        #region CloseButtonClick Event
        public event EventHandler<RoutedEventArgs> CloseButtonClick;
        private void CloseButtonClicked(object sender, RoutedEventArgs e)
        {
            OnCloseButtonClick(e);
        }
        /// <summary>
        /// Passes on the button's own RoutedEventArgs. This event is separate from the dismiss path
        /// and does not close the window by itself.
        /// </summary>
        private void OnCloseButtonClick(RoutedEventArgs e)
        {
            var handler = CloseButtonClick;
            if (handler != null)
                handler(this, e);
        }
        #endregion // CloseButtonClick Event

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            Application.Current.EnableRootVisual();

            // Pairs with the SizeChanged subscription made in OnApplyTemplate.
            if (_contentRoot != null)
            {
                _contentRoot.SizeChanged -= ExtendedChildWindowSizeChanged;
            }

            if (_overlay != null)
            {
                _overlay.MouseLeftButtonDown -= OnOverlayClick;
                _overlay = null; // force re-attach in the event that OnApplyTemplate is not invoked
            }
            
        }

        private void ExtendedChildWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Queued on the dispatcher so it runs after the current size change has been
            // processed. It replaces any transform on the content root with an empty group.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    _contentRoot.RenderTransform = new TransformGroup();
                });
        }

        /// <summary>
        /// Overlay clicks dismiss only when DismissOnClick is true, which is off by default.
        /// </summary>
        private void OnOverlayClick(object sender, MouseButtonEventArgs e)
        {
            if (DismissOnClick)
            {
                OnDismiss(new DismissEventArgs(e, DismissAction.LeftButtonClick));
            }
        }

        /// <summary>
        /// Overrides can inspect DismissAction and InnerEventArgs. This base version closes the
        /// window without looking at them.
        /// </summary>
        protected virtual void OnDismiss(DismissEventArgs e)
        {
            // we have to do this to set IsOpen=false, because we've overriden OnClosed
            Close();
        }


        protected override void OnOpened()
        {
            var focusedElement = FocusManager.GetFocusedElement() as FrameworkElement;
            if (focusedElement != null)
            {
                if (!this.IsVisualParent(focusedElement) || (focusedElement.ActualWidth == 0 && focusedElement.ActualHeight == 0))
                {
                    base.OnOpened();
                }
                else
                {
                    // if the focused element is a descendant of the ChildWindow and has a size, then don't call OnOpened. 
                    // OnOpened will generally steal focus from the focused element if the focused element is a 
                    // descendant of the ChildWindow and is visible.
                }
            }
            else
            {
                base.OnOpened();
            }
            // Set after either branch, so a Show call made directly rather than through IsOpen
            // still leaves IsOpen true. If it was already true, no change callback follows.
            IsOpen = true;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // After base processing, a cancelled close leaves IsOpen true and a completed close
            // sets it to false.
            IsOpen = e.Cancel;
        }


        /// <summary>
        /// The order of registration decides which window receives focus when another one unloads.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            ExtendedChildWindowManager.Instance.AddDialog(this);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            ExtendedChildWindowManager.Instance.RemoveDialog(this);
        }
    }
}
