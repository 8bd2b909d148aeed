/*
 * Dispatches button presses and releases seen on registered root elements to subscribed
 * IHotspotHandler instances, telling each one whether the pointer hit it. AddRoot and RemoveRoot
 * reference-count the roots and attach or detach the routed listeners, while Subscribe and
 * Unsubscribe maintain the handler set. On each button event, NotifyIfMouseInsidePanel hit-tests
 * the roots and calls each subscribed handler under the pointer once with WasHit true. It then
 * calls the remaining handlers with WasHit false. Roots may be added or removed from inside a
 * callback, because the dictionary being enumerated is copied before it is modified.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Prototypes.Extensions;
using MouseWheelEventArgs = System.Windows.Input.MouseWheelEventArgs;

namespace Infragistics.Prototypes.Controls
{
    public class HotspotEventManager
    {
        public static readonly HotspotEventManager Instance = new HotspotEventManager();
        private readonly HashSet<IHotspotHandler> _handlers;
        /// <summary>
        /// These delegates are created once, so the same instances passed to AddHandler can later
        /// be passed to RemoveHandler.
        /// </summary>
        private readonly MouseButtonEventHandler _rootMouseLeftButtonDown;
        private readonly MouseButtonEventHandler _rootMouseLeftButtonUp;
        private readonly MouseButtonEventHandler _rootMouseRightButtonDown;
        private readonly MouseButtonEventHandler _rootMouseRightButtonUp;
        private readonly MouseWheelEventHandler _rootMouseWheel;
        /// <summary>
        /// Scratch set reused by each dispatch: it starts as a copy of _handlers and loses every
        /// handler that is notified or excluded as an owner.
        /// </summary>
        private readonly HashSet<IHotspotHandler> _notFound;
        /// <summary>
        /// Equals _roots only while a dispatch enumerates it; AddRoot and RemoveRoot compare
        /// against it to decide whether to copy first.
        /// </summary>
        private Dictionary<UIElement, RootEntry> _hitTestingRoots = null;
        private Dictionary<UIElement, RootEntry> _roots;

        public HotspotEventManager()
        {
            _roots = new Dictionary<UIElement, RootEntry>();
            _notFound = new HashSet<IHotspotHandler>();
            _handlers = new HashSet<IHotspotHandler>();
            _rootMouseLeftButtonDown = this.OnRootMouseLeftButtonDown;
            _rootMouseRightButtonDown = this.OnRootMouseRightButtonDown;
            _rootMouseLeftButtonUp = this.OnRootMouseLeftButtonUp;
            _rootMouseRightButtonUp = this.OnRootMouseRightButtonUp;
            _rootMouseWheel = this.OnRootMouseWheel;
        }

        public bool AddRoot(UIElement root)
        {
            // Modifying the dictionary under enumeration would throw, so a fresh copy becomes
            // _roots while the dispatch keeps the old one. RootEntry is a class, so count changes
            // are shared by both copies.
            if (_hitTestingRoots == _roots)
            {
                _roots = new Dictionary<UIElement, RootEntry>(_roots);
            }

            RootEntry rootEntry;

            if (!_roots.TryGetValue(root, out rootEntry))
            {
                rootEntry = new RootEntry()
                {
                    Count = 1
                };
                _roots.Add(root, rootEntry);
                // Passing handledEventsToo as true still notifies the manager when a child element
                // has already marked the button event handled.
                root.AddHandler(UIElement.MouseLeftButtonDownEvent, _rootMouseLeftButtonDown, true);
                root.AddHandler(UIElement.MouseLeftButtonUpEvent, _rootMouseLeftButtonUp, true);
                root.AddHandler(UIElement.MouseRightButtonDownEvent, _rootMouseRightButtonDown, true);
                root.AddHandler(UIElement.MouseRightButtonUpEvent, _rootMouseRightButtonUp, true);
                root.MouseWheel += _rootMouseWheel;

                // Returns true only for the first registration; later calls just increment Count.
                return true;
            }

            rootEntry.Count++;
            return false;
        }

        public bool RemoveRoot(UIElement root)
        {
            if (_hitTestingRoots == _roots)
            {
                _roots = new Dictionary<UIElement, RootEntry>(_roots);
            }

            RootEntry rootEntry;

            // An unknown root returns false and changes nothing. After AddRoot twice, the first
            // RemoveRoot returns false and the second detaches the listeners and returns true.
            if (_roots.TryGetValue(root, out rootEntry))
            {
                rootEntry.Count--;

                if (rootEntry.Count == 0)
                {
                    _roots.Remove(root);
                    root.RemoveHandler(UIElement.MouseLeftButtonDownEvent, _rootMouseLeftButtonDown);
                    root.RemoveHandler(UIElement.MouseLeftButtonUpEvent, _rootMouseLeftButtonUp);
                    root.RemoveHandler(UIElement.MouseRightButtonDownEvent, _rootMouseRightButtonDown);
                    root.RemoveHandler(UIElement.MouseRightButtonUpEvent, _rootMouseRightButtonUp);
                    root.MouseWheel -= _rootMouseWheel;
                    return true;
                }
            }

            return false;
        }

        public bool Subscribe<T>(T handler)
            where T : UIElement, IHotspotHandler
        {
            // Returns false when the handler is already subscribed; Unsubscribe likewise returns
            // false for an unknown handler.
            return _handlers.Add(handler);
        }

        public bool Unsubscribe<T>(T handler)
            where T : UIElement, IHotspotHandler
        {
            return _handlers.Remove(handler);
        }

        private void OnRootMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var root = (UIElement)sender;

            // reattach the event
            root.MouseWheel -= _rootMouseWheel;
            root.MouseWheel += _rootMouseWheel;

            // Every wheel event that reaches a registered root is marked handled.
            e.Handled = true;
        }

        private void OnRootMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            NotifyIfMouseInsidePanel(e, (h, args) => h.OnRootMouseLeftButtonDown(args));
        }

        private void OnRootMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            NotifyIfMouseInsidePanel(e, (h, args) => h.OnRootMouseLeftButtonUp(args));
        }

        private void OnRootMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            NotifyIfMouseInsidePanel(e, (h, args) => h.OnRootMouseRightButtonDown(args));
        }

        private void OnRootMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            NotifyIfMouseInsidePanel(e, (h, args) => h.OnRootMouseRightButtonUp(args));
        }

        private void NotifyIfMouseInsidePanel(MouseButtonEventArgs e, System.Action<IHotspotHandler, HotspotEventArgs> action)
        {
            if (_handlers.Count == 0)
            {
                return;
            }

            _notFound.Clear();

            foreach (var handler in _handlers)
            {
                _notFound.Add(handler);
            }

            // While this reference is set, AddRoot and RemoveRoot called from callbacks work on a
            // copy.
            _hitTestingRoots = _roots;

            try
            {
                // Created lazily and shared by every handler that is hit in this dispatch.
                HotspotEventArgs args = null;

                foreach (var item in _hitTestingRoots)
                {
                    // Takes the topmost element under the point, relative to RootVisual, and then
                    // walks its visual parents, so handlers anywhere on that ancestor chain are
                    // reached.
                    var el = VisualTreeHelper.FindElementsInHostCoordinates(e.GetPosition(Application.Current.RootVisual), item.Key).FirstOrDefault();

                    while (el != null)
                    {
                        var handler = el as IHotspotHandler;

                        if (handler == null)
                        {
                            var window = el as ChildWindow;

                            if (window != null)
                            {
                                handler = window.Content as IHotspotHandler;
                            }
                        }

                        if (handler != null)
                        {
                            // Remove serves both as a once-only guard and as a subscription check:
                            // handlers already notified or never subscribed are not called.
                            if (_notFound.Remove(handler))
                            {
                                action(handler, args ?? (args = new HotspotEventArgs(e, true)));
                            }

                            // also check owner
                            var owner = handler.Owner;
                            // An owner is dropped from the miss list without being called, so it
                            // gets neither a hit nor a miss for this event.
                            if (owner != null)
                            {
                                _notFound.Remove(owner);
                            }
                        }

                        el = VisualTreeHelper.GetParent(el) as UIElement;
                    }
                }

                // in case the app is shown outside of the browser
                if (EnvironmentHelper.IsOutOfBrowser)
                {
                    // Checks every element under the point in the main window, not only the
                    // topmost one and its parents.
                    foreach (IHotspotHandler handler in VisualTreeHelper.FindElementsInHostCoordinates(e.GetPosition(Application.Current.RootVisual), Application.Current.MainWindow).OfType<IHotspotHandler>())
                    {
                        if (_notFound.Remove(handler))
                        {
                            action(handler, args ?? (args = new HotspotEventArgs(e, true)));
                        }
                    }
                }

                // The remaining handlers were neither hit nor excluded; they share a separate args
                // instance with WasHit false.
                if (_notFound.Count > 0)
                {
                    var args2 = new HotspotEventArgs(e, false);

                    foreach (var handler in _notFound)
                    {
                        action(handler, args2);
                    }
                }
            }
            finally
            {
                // Resetting in finally stops later root changes from copying the dictionary
                // needlessly, even when a callback threw, and releases the handler references.
                _hitTestingRoots = null;
                _notFound.Clear();
            }
        }

        private class RootEntry
        {
            /// <summary>
            /// The number of outstanding AddRoot calls for a root; it is a class, so TryGetValue
            /// returns a reference that can be updated in place.
            /// </summary>
            public int Count { get; set; }
        }
    }
}
