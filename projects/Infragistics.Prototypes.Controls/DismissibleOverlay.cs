/*
 * An items control that raises Dismiss when Escape is pressed or the left mouse button goes down
 * outside it, each only while its flag is set. On load it finds a root element by walking logical
 * Parent links and listens there for key and mouse presses; unload detaches both handlers. Focus
 * and hit checks walk Parent links to decide whether an element lies inside this overlay.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls
{
    public class DismissibleOverlay : ItemsControl
    {
        public DismissibleOverlay()
        {
            this.DefaultStyleKey = typeof (DismissibleOverlay);
            this.Background = null;
            // Kept in a field so AddHandler and RemoveHandler get the same delegate.
            _rootMouseLeftButtonDown = OnRootMouseLeftButtonDown;
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Registered without metadata, so it defaults to false.
        /// </summary>
        public static readonly DependencyProperty DismissOnEscProperty = DependencyProperty.Register(
            "DismissOnEsc", typeof (bool), typeof (DismissibleOverlay), null);

        public bool DismissOnEsc
        {
            get { return (bool) GetValue(DismissOnEscProperty); }
            set { SetValue(DismissOnEscProperty, value); }
        }

        public static readonly DependencyProperty DismissOnClickProperty = DependencyProperty.Register(
            "DismissOnClick", typeof (bool), typeof (DismissibleOverlay), null);

        public bool DismissOnClick
        {
            get { return (bool) GetValue(DismissOnClickProperty); }
            set { SetValue(DismissOnClickProperty, value); }
        }

        private readonly MouseButtonEventHandler _rootMouseLeftButtonDown;
        private FrameworkElement _root;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _root = GetRoot();
            _root.KeyDown += OnRootKeyDown;
            // Passing true also delivers presses that inner elements have already marked handled.
            _root.AddHandler(MouseLeftButtonDownEvent, _rootMouseLeftButtonDown, true);
            
            // Keyboard focus is taken only when it is not already on this overlay or one of its
            // descendants.
            if (!IsFocusInsidePanel())
            {
                Focus();
            }
        }
        
        private FrameworkElement GetRoot()
        {
            var root = (FrameworkElement)this;
            var parent = Parent as FrameworkElement;
            while (parent != null)
            {
                root = parent;
                // The walk stops at the first ViewContent ancestor; without one, the topmost
                // FrameworkElement parent is used, or this overlay itself when it has no parent.
                if (root is ViewContent)
                {
                    break;
                }
                parent = parent.Parent as FrameworkElement;
            }
            return root;
        }

        /// <summary>
        /// Clearing _root lets a later OnLoaded attach to a fresh root.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (_root != null)
            {
                _root.KeyDown -= OnRootKeyDown;
                _root.RemoveHandler(MouseLeftButtonDownEvent, _rootMouseLeftButtonDown);
                _root = null;
            }
        }
        
        private void OnRootKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && DismissOnEsc)
            {
                if (Dismiss != null)
                {
                    Dismiss(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler Dismiss;

        private void OnRootMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press counts as outside when no hit element has this overlay as itself or a
            // logical ancestor.
            if (!IsMouseInsidePanel(e))
            {
                if (DismissOnClick)
                {
                    if (Dismiss != null)
                    {
                        Dismiss(this, EventArgs.Empty);
                    }
                }
            }
        }

        private bool IsFocusInsidePanel()
        {
            // The walk ends at the first parent that is not a FrameworkElement, which returns
            // false.
            var focusedElement = FocusManager.GetFocusedElement() as FrameworkElement;
            while (focusedElement != null)
            {
                if (focusedElement == this)
                {
                    return true;
                }
                focusedElement = focusedElement.Parent as FrameworkElement;
            }
            return false;
        }
        
        private bool IsMouseInsidePanel(MouseButtonEventArgs e)
        {
            // GetPosition(null) gives the point in host coordinates, and the hit test covers only
            // elements under that point within _root.
            var elements = VisualTreeHelper.FindElementsInHostCoordinates(e.GetPosition(null), _root);

            foreach (var element in elements)
            {
                var parent = element as FrameworkElement;
                while (parent != null)
                {
                    if (parent == this)
                    {
                        return true;
                    }
                    parent = parent.Parent as FrameworkElement;
                }
            }
            return false;
        }
    }
}
