using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes
{
	/// <summary>
	/// Static helpers for UI-thread dispatch, visual-tree membership, element positions and root
	/// lookups. Every member reads Application.Current or Deployment.Current, so these need a
	/// running application.
	/// </summary>
	public static class UIElementExtensions
	{
		private static bool? _IsInDesignMode;

		/// <summary>
		/// Gets the root visual.
		/// </summary>
		/// <value>The root visual.</value>
		public static UIElement RootVisual
		{
			get { return Application.Current.RootVisual; }
		}

		/// <summary>
		/// Returns whether a UI Thread is available
		/// </summary>
		public static bool IsUiThreadAvailable
		{
			get { return Dispatcher != null; }
		}

		/// <summary>
		/// Gets the dispatcher.
		/// </summary>
		/// <value>The dispacter associated with the current Deployment.</value>
		public static Dispatcher Dispatcher
		{
			get { return Deployment.Current.Dispatcher; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is in design mode.
		/// </summary>
		/// <value>
		///     <c>true</c> if this instance is in design mode; otherwise, <c>false</c>.
		/// </value>
		public static bool IsInDesignMode
		{
			get
			{
				// The designer flag is read once and cached for the lifetime of the process.
				if (_IsInDesignMode == null)
				{
					_IsInDesignMode = DesignerProperties.IsInDesignTool;
				}

				return _IsInDesignMode.Value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the current running thread is the UI thread.
		/// </summary>
		/// <value>
		///     <c>true</c> if this instance in UI thread; otherwise, <c>false</c>.
		/// </value>
		public static bool IsInUIThread
		{
			get
			{
				// With no dispatcher this reports false rather than throwing.
				return IsUiThreadAvailable && Dispatcher.CheckAccess();
			}
		}

		/// <summary>
		/// Runs an action on the UI Thread
		/// </summary>
		/// <param name="action"></param>
		/// <param name="queueOnNextCycle">Dispatching to the UI thread is fairly expensive both in terms of performance and memory leaks. This means if we are only synchronizing an async call back we should always run
		/// the dispatch events on the next cycle. This allows us to avoid memory leaks as the data wait blocks should not live through the UI thread</param>
		public static void RunOnUi(this Action action, bool queueOnNextCycle = false)
		{
            // With no dispatcher the action runs inline on the calling thread. On the UI thread it
            // also runs inline unless queueOnNextCycle asks for deferral, so the action completes
            // before this method returns.
            if (!IsUiThreadAvailable || (Dispatcher.CheckAccess() && queueOnNextCycle == false))
            {
                action();
            }
            else
            {
                // BeginInvoke queues the action and returns at once, so the caller must not rely
                // on it having run yet.
                Dispatcher.BeginInvoke(action);
            }
		}

		/// <summary>
		/// Same dispatch rules as the parameterless overload. The argument is passed to BeginInvoke
		/// rather than captured in a closure.
		/// </summary>
		public static void RunOnUi<TArg1>(Action<TArg1> action, TArg1 arg1, bool queueOnNextCycle = false)
		{
            if (!IsUiThreadAvailable || (Dispatcher.CheckAccess() && queueOnNextCycle == false))
            {
                action(arg1);
            }
            else
            {
                Dispatcher.BeginInvoke(action, arg1);
            }
		}

		public static void RunOnUi<TArg1, TArg2>(Action<TArg1, TArg2> action, TArg1 arg1, TArg2 arg2, bool queueOnNextCycle = false)
		{
            if (!IsUiThreadAvailable || (Dispatcher.CheckAccess() && queueOnNextCycle == false))
            {
                action(arg1, arg2);
            }
            else
            {
                Dispatcher.BeginInvoke(action, arg1, arg2);
            }
		}

		/// <summary>
		/// Gets the absolute position of an element
		/// </summary>
		/// <param name="element">The element.</param>
		/// <returns></returns>
		public static Point GetAbsolutePosition(this UIElement element)
		{
			return element.GetCoordinates(RootVisual);
		}

		/// <summary>
		/// Gets the element's coordinates relative to another element
		/// </summary>
		/// <param name="element">The element whose coordinates will be retrieved.</param>
		/// <param name="relativeTo">The element whose coordinates will be a reference point of 0, 0.</param>
		/// <returns></returns>
		public static Point GetCoordinates(this UIElement element, UIElement relativeTo)
		{
			// Maps the element's top-left corner, (0, 0), into relativeTo's space. An element 10
			// px right of relativeTo's origin yields X = 10.
			return element.TransformToVisual(relativeTo).Transform(new Point(0, 0));
		}

		/// <summary>
		/// Returns whether the specified element is in the visual tree.
		/// </summary>
		/// <param name="element"></param>
		/// <param name="includePopups">Includes any popups that may currently be open. A popup is a type of an <see cref="UIElement"/> used for dialog-like purposes.</param>
		/// <returns></returns>
		public static bool IsInVisualTree(this UIElement element, bool includePopups = true)
		{
			Window window = null;
			UIElement root = null;

			// Out of browser, the main window's content is treated as the root, and popups are
			// looked up against that window.
			if (EnvironmentHelper.IsOutOfBrowser)
			{
				window = Application.Current.MainWindow;
				root = (UIElement)window.Content;
			}
			else
			{
				root = RootVisual;
			}

			if (includePopups)
			{
				IEnumerable<Popup> popups;
				if (window == null)
					popups = VisualTreeHelper.GetOpenPopups();
				else
					popups = VisualTreeHelper.GetOpenPopups(window);

				// The root is put ahead of the popup children, so one Any covers the main tree and
				// every open popup. Popups with no child give null and are skipped.
				var allElements = popups
					.Select(popup => popup.Child)
					.Prefix(root);

				return allElements.Any(
					r => r != null &&
					(r == element ||
					IsVisualParent(r, element)));
			}

			// With includePopups false, an element that lives only inside a popup reports false.
			return element == root || IsVisualParent(root, element);
		}

		/// <summary>
		/// Determines whether the if the specfied child element resides anywhere in the internal visual tree of the specified parent.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="child">The child.</param>
		/// <returns></returns>
		public static bool IsVisualParent(this UIElement element, UIElement child)
		{
			// The walk starts at the child's parent, so an element is never its own visual parent.
			// Callers compare for equality separately.
			DependencyObject current = child;
			while (current != null)
			{
				current = VisualTreeHelper.GetParent(current);

				if (ReferenceEquals(element, current))
				{
					return true;
				}
			}

			return false;
		}

        /// <summary>
        /// Gets the topmost element of type <typeparamref name="T"/> in the visual tree, starting at the specified element.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="element">The element for which to get the root.</param>
        /// <returns></returns>
        public static T GetRoot<T>(this DependencyObject element)
            where T : DependencyObject
        {
            // Stays null if no ancestor, including the element itself, is a T.
            T root = null;

            for (var current = element; current != null; current = VisualTreeHelper.GetParent(current))
            {
                // Every T found on the way up overwrites the previous one, so the last one, the
                // highest in the tree, wins.
                root = current as T ?? root;
            }

            return root;
        }

		#region OnRootEvent<T>

		/// <summary>
		/// Provides a convenient way to subscribe event on the root.
		/// </summary>
		/// <typeparam name="TArgs"></typeparam>
		/// <param name="element"></param>
		/// <param name="handler"></param>
		/// <param name="subscribe"></param>
		/// <param name="unsubscribe"></param>
		/// <returns></returns>
		public static EventSubscription OnRootEvent<TArgs>(this DependencyObject element, EventHandler<TArgs> handler,
			Action<FrameworkElement, EventHandler<TArgs>> subscribe,
			Action<FrameworkElement, EventHandler<TArgs>> unsubscribe)
			where TArgs : EventArgs
		{
			// The element's topmost FrameworkElement is subscribed once, last. The loop skips it
			// and any null popup child so nothing is subscribed twice.
			var target = element.GetRoot<FrameworkElement>();
			var elements = new List<FrameworkElement>();
			// The root visual and the children of currently open popups are also subscribed.
			// Popups opened later are added through the PopupOpened notification.
			foreach (var popup in VisualTreeHelper.GetOpenPopups().Select(p => p.Child).OfType<FrameworkElement>().Prefix(RootVisual as FrameworkElement))
			{
				if (popup == target || popup == null)
				{
					continue;
				}

				elements.Add(popup);
			}
			elements.Add(target);

			foreach (var el in elements)
			{
				subscribe(el, handler);
			}

			// The returned subscription owns the element list. Dropping it without calling
			// Unsubscribe leaves handlers attached, and a static PopupOpened/PopupClosed reference
			// keeps it alive.
			return new EventSubscription<TArgs>(elements, subscribe, unsubscribe, handler);
		}

		#endregion
	}

	#region EventSubscription
	/// <summary>
	/// An class representing a subscription to event which can be unsubscribed by calling its <see cref="Unsubscribe"/> method
	/// </summary>
	public abstract class EventSubscription
	{
		#region Popup Notifications

		/// <summary>
		/// Static events shared by all subscriptions. Raised only through NotifyPopupOpened and
		/// NotifyPopupClosed, which must be called by whatever opens or closes a popup.
		/// </summary>
		private static EventHandler<EventArgs> _PopupOpened;
		/// <summary>
		/// Occurs when a popup opened in this application (in or out of browser)
		/// </summary>
		public static event EventHandler<EventArgs> PopupOpened
		{
			add
			{
				EventHandler<EventArgs> compare, with, original;
				original = _PopupOpened;
				// A lock-free compare-and-swap loop. It retries until no other thread has replaced
				// the delegate between the read and the swap, so concurrent adds are never lost.
				do
				{
					compare = original;
					with = (EventHandler<EventArgs>)Delegate.Combine(compare, value);
					original = System.Threading.Interlocked.CompareExchange(ref _PopupOpened, with, compare);
				}
				while (!ReferenceEquals(original, compare));
			}
			remove
			{
				EventHandler<EventArgs> compare, with, original;
				original = _PopupOpened;
				do
				{
					compare = original;
					with = (EventHandler<EventArgs>)Delegate.Remove(compare, value);
					original = System.Threading.Interlocked.CompareExchange(ref _PopupOpened, with, compare);
				}
				while (!ReferenceEquals(original, compare));
			}
		}

		private static EventHandler<EventArgs> _PopupClosed;
		/// <summary>
		/// Occurs when a popup closed in this application (in or out of browser)
		/// </summary>
		public static event EventHandler<EventArgs> PopupClosed
		{
			add
			{
				EventHandler<EventArgs> compare, with, original;
				original = _PopupClosed;
				do
				{
					compare = original;
					with = (EventHandler<EventArgs>)Delegate.Combine(compare, value);
					original = System.Threading.Interlocked.CompareExchange(ref _PopupClosed, with, compare);
				}
				while (!ReferenceEquals(original, compare));
			}
			remove
			{
				EventHandler<EventArgs> compare, with, original;
				original = _PopupClosed;
				do
				{
					compare = original;
					with = (EventHandler<EventArgs>)Delegate.Remove(compare, value);
					original = System.Threading.Interlocked.CompareExchange(ref _PopupClosed, with, compare);
				}
				while (!ReferenceEquals(original, compare));
			}
		}

		/// <summary>
		/// Invokes the PopupOpened event of an <see cref="EventSubscription"/>
		/// </summary>
		/// <param name="popup"></param>
		public static void NotifyPopupOpened(Popup popup)
		{
			// The field is read twice, so a concurrent remove of the last handler between the
			// check and the call could leave it null.
			if (_PopupOpened != null)
			{
				// The popup is passed as the sender. The OnPopupOpened and OnPopupClosed handlers
				// cast it back to Popup.
				_PopupOpened(popup, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Invokes the PopupClosed event of an <see cref="EventSubscription"/>
		/// </summary>
		/// <param name="popup"></param>
		public static void NotifyPopupClosed(Popup popup)
		{
			if (_PopupClosed != null)
			{
				_PopupClosed(popup, EventArgs.Empty);
			}
		}
		#endregion


		/// <summary>
		/// Unsubscribes the event
		/// </summary>
		public abstract void Unsubscribe();
	}

	internal class EventSubscription<TArgs> : EventSubscription
		where TArgs : EventArgs
	{
		readonly Action<FrameworkElement, EventHandler<TArgs>> _unsubscribe;
		readonly Action<FrameworkElement, EventHandler<TArgs>> _subscribe;
		readonly List<FrameworkElement> _elements;
		readonly EventHandler<TArgs> _handler;

		public EventSubscription(List<FrameworkElement> elements, Action<FrameworkElement, EventHandler<TArgs>> subscribe, Action<FrameworkElement, EventHandler<TArgs>> unsubscribe, EventHandler<TArgs> handler)
		{
			_elements = elements;
			_subscribe = subscribe;
			_unsubscribe = unsubscribe;
			_handler = handler;

			// Subscribing to the static events roots this instance until Unsubscribe is called.
			PopupOpened += OnPopupOpened;
			PopupClosed += OnPopupClosed;
		}
		
		/// <summary>
		/// Unsubscribes the event
		/// </summary>
		public override void Unsubscribe()
		{
			foreach (var el in _elements)
			{
				_unsubscribe(el, _handler);
			}

			PopupOpened -= OnPopupOpened;
			PopupClosed -= OnPopupClosed;
		}


		void OnPopupOpened(object sender, EventArgs e)
		{
			var popup = (Popup)sender;
			var element = popup.Child as FrameworkElement;
			// in case both are invoked at the same time
			if (element != null && !_elements.Contains(element))
			{
				_elements.Add(element);
				_subscribe(element, _handler);
			}
		}

		void OnPopupClosed(object sender, EventArgs e)
		{
			var popup = (Popup)sender;
			var element = popup.Child as FrameworkElement;
			// Unsubscribe is called even when the element was not in the list; the unsubscribe
			// delegate has to tolerate that.
			if (element != null)
			{
				_elements.Remove(element);
				_unsubscribe(element, _handler);
			}
		}


	}
	#endregion
}
