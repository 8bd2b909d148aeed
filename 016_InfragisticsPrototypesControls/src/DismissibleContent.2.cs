/*
 * Content control that raises Dismiss when Escape is pressed or the mouse is clicked, as allowed
 * by four boolean dependency properties. On Loaded it finds its topmost visual ancestor (plus the
 * application root visual when that differs), attaches a key handler to each root, registers them
 * with HotspotEventManager and subscribes itself as an IHotspotHandler so the manager can forward
 * root mouse events. Unloaded undoes all of this and clears the root list, and changing any of the
 * properties resubscribes only while loaded. Every dismissal path goes through NotifyDismiss,
 * which reports whether a handler set Handled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace Infragistics.Prototypes.Controls
{
    [TemplatePart(Name = "PART_ContentPresenter", Type = typeof(ContentPresenter))]
    public class DismissibleContent : ContentControl, IHotspotHandler
    {
        public DismissibleContent()
        {
            DefaultStyleKey = typeof(DismissibleContent);
            // A non-null transparent brush makes the control's empty area hit-testable, unlike a
            // null background.
            this.Background = new SolidColorBrush(Colors.Transparent);

            // Kept in a field so the exact same delegate instance reaches both AddHandler and
            // RemoveHandler; a new delegate would not detach the old one.
            _rootKeyDown = new KeyEventHandler(OnRootKeyDown);

            this.Loaded += new RoutedEventHandler(OnLoaded);
            this.Unloaded += new RoutedEventHandler(OnUnloaded);
        }

        #region IHotspotHandler Members

        /// <summary>
        /// Returns whatever SetHotspotOwner last stored; null until it is called.
        /// </summary>
        IHotspotHandler IHotspotHandler.Owner
        {
            get
            {
                return _owner;
            }
        }

        /// <summary>
        /// Fires only when DismissOnClickHandled is on (default false) and some element already
        /// marked the mouse event handled.
        /// </summary>
        void IHotspotHandler.OnRootMouseLeftButtonUp(HotspotEventArgs e)
        {
            if (this.DismissOnClickHandled && e != null && e.MouseEventArgs.Handled)
            {
                this.NotifyDismiss(e.MouseEventArgs, DismissAction.LeftButtonClick);
            }
        }

        /// <summary>
        /// Fires when DismissOnLeftClick is on (default true) and the forwarded event reports no
        /// hit.
        /// </summary>
        void IHotspotHandler.OnRootMouseLeftButtonDown(HotspotEventArgs e)
        {
            if (this.DismissOnLeftClick && e != null && !e.WasHit)
            {
                this.NotifyDismiss(e.MouseEventArgs, DismissAction.LeftButtonClick);
            }
        }

        void IHotspotHandler.OnRootMouseRightButtonUp(HotspotEventArgs e)
        {
            if (this.DismissOnClickHandled && e != null && e.MouseEventArgs.Handled)
            {
                this.NotifyDismiss(e.MouseEventArgs, DismissAction.RightButtonClick);
            }
        }

        void IHotspotHandler.OnRootMouseRightButtonDown(HotspotEventArgs e)
        {
            if (this.DismissOnRightClick && e != null && !e.WasHit)
            {
                this.NotifyDismiss(e.MouseEventArgs, DismissAction.RightButtonClick);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Handlers may set Handled on the arguments; only the Escape path acts on it.
        /// </summary>
        public event EventHandler<DismissEventArgs> Dismiss;

        #endregion

        #region Public Methods

        public void SetHotspotOwner(IHotspotHandler owner)
        {
            _owner = owner;
        }

        #endregion

        #region Public Properties

        #region DismissOnEsc

        public bool DismissOnEsc
        {
            get { return (bool)GetValue(DismissOnEscProperty); }
            set { SetValue(DismissOnEscProperty, value); }
        }

        public static readonly DependencyProperty DismissOnEscProperty =
            DependencyProperty.Register(
                "DismissOnEsc",
                typeof(bool),
                typeof(DismissibleContent),
                new PropertyMetadata(true, OnDismissOnEscChanged));

        private static void OnDismissOnEscChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DismissibleContent control = (DismissibleContent)d;
            control.UpdateSubscriptions();
        }

        #endregion

        #region DismissOnRightClick

        public bool DismissOnRightClick
        {
            get { return (bool)GetValue(DismissOnRightClickProperty); }
            set { SetValue(DismissOnRightClickProperty, value); }
        }

        public static readonly DependencyProperty DismissOnRightClickProperty =
            DependencyProperty.Register(
                "DismissOnRightClick",
                typeof(bool),
                typeof(DismissibleContent),
                new PropertyMetadata(true, OnDismissOnRightClickChanged));

        private static void OnDismissOnRightClickChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DismissibleContent control = (DismissibleContent)d;
            control.UpdateSubscriptions();
        }

        #endregion

        #region DismissOnLeftClick

        public bool DismissOnLeftClick
        {
            get { return (bool)GetValue(DismissOnLeftClickProperty); }
            set { SetValue(DismissOnLeftClickProperty, value); }
        }

        public static readonly DependencyProperty DismissOnLeftClickProperty =
            DependencyProperty.Register(
                "DismissOnLeftClick",
                typeof(bool),
                typeof(DismissibleContent),
                new PropertyMetadata(true, OnDismissOnClickChanged));

        private static void OnDismissOnClickChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DismissibleContent control = (DismissibleContent)d;
            control.UpdateSubscriptions();
        }

        #endregion

        #region DismissOnClickHandled

        public bool DismissOnClickHandled
        {
            get { return (bool)GetValue(DismissOnClickHandledProperty); }
            set { SetValue(DismissOnClickHandledProperty, value); }
        }

        public static readonly DependencyProperty DismissOnClickHandledProperty =
            DependencyProperty.Register(
                "DismissOnClickHandled",
                typeof(bool),
                typeof(DismissibleContent),
                new PropertyMetadata(false, OnDismissOnClickHandledChanged));

        private static void OnDismissOnClickHandledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DismissibleContent control = (DismissibleContent)d;
            control.UpdateSubscriptions();
        }

        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Acts only while loaded (_roots non-null); removing before re-adding keeps each root from
        /// getting the key handler twice.
        /// </summary>
        private void UpdateSubscriptions()
        {
            if (_roots != null)
            {
                this.Unsubscribe();
                this.Subscribe();
            }
        }

        private void Unsubscribe()
        {
            foreach (var root in _roots)
            {
                root.RemoveHandler(KeyDownEvent, _rootKeyDown);
                HotspotEventManager.Instance.RemoveRoot(root);
            }
            HotspotEventManager.Instance.Unsubscribe(this);
        }

        private void Subscribe()
        {
            foreach (var root in _roots)
            {
                // handledEventsToo is false, so an Escape already marked handled by another
                // element never reaches OnRootKeyDown.
                root.AddHandler(KeyDownEvent, _rootKeyDown, false);
                HotspotEventManager.Instance.AddRoot(root);
            }
            HotspotEventManager.Instance.Subscribe(this);
        }

        /// <summary>
        /// The null check stops a repeated Loaded from subscribing a second time.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_roots == null)
            {
                // Use the current UIElement.
                UIElement myRoot = this.GetRoot();

                // Use the overall visual root.
                if (Application.Current.RootVisual != null && Application.Current.RootVisual != myRoot)
                    _roots = new UIElement[] { myRoot, Application.Current.RootVisual };
                else
                    _roots = new UIElement[] { myRoot };

                this.Subscribe();
            }
        }

        /// <summary>
        /// Clearing _roots lets the next Loaded recompute the roots, which may differ if the
        /// control was reparented.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (_roots != null)
            {
                this.Unsubscribe();
                _roots = null;
            }
        }

        /// <summary>
        /// Climbs VisualTreeHelper parents and stops at the first null or non-FrameworkElement
        /// parent; with no parent it returns the control itself.
        /// </summary>
        private UIElement GetRoot()
        {
            FrameworkElement fe = this;
            for (FrameworkElement parent = VisualTreeHelper.GetParent(fe) as FrameworkElement;
                parent != null;
                parent = VisualTreeHelper.GetParent(parent) as FrameworkElement)
            {
                fe = parent;
            }

            return fe;
        }

        private void OnRootKeyDown(object sender, KeyEventArgs e)
        {
            if (this.DismissOnEsc && e.Key == Key.Escape)
            {
                // The key event is consumed only if a Dismiss handler set Handled; with no
                // subscribers Escape passes through.
                if (this.NotifyDismiss(e, DismissAction.EscPressed))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Copies the event to a local before the null check, returns false when nobody listens,
        /// and otherwise returns Handled after all handlers have run.
        /// </summary>
        private bool NotifyDismiss(EventArgs originalEvent, DismissAction action)
        {
            EventHandler<DismissEventArgs> handler = this.Dismiss;
            if (handler != null)
            {
                DismissEventArgs e = new DismissEventArgs(originalEvent, action);
                handler(this, e);
                return e.Handled;
            }

            return false;
        }
        #endregion

        #region Members

        private readonly KeyEventHandler _rootKeyDown;

        private IHotspotHandler _owner;

        /// <summary>
        /// Null means not subscribed; it doubles as the loaded flag for UpdateSubscriptions and
        /// OnUnloaded.
        /// </summary>
        private UIElement[] _roots;

        #endregion
    }
}
