using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Browser;

namespace Infragistics.Prototypes.Extensions
{
	/// <summary>
	/// Helper utility for HorizontalMouseWheelHelper. Wraps probably buggy .NET event since it isn't raised
	/// in windowed mode.
	/// </summary>
	public class HorizontalMouseWheelHelper
	{
		private readonly Control		_elementAsControl;
		private readonly FrameworkElement _element;
		private readonly Worker _instanceWorker;

		private readonly bool			_whenMouseOver;
		private EventHandler<MouseWheelEventArgs>			_moved;

		private bool					_isMouseOver;
		private Point					_currentPosition;

		/// <summary>
		/// Every public helper shares one static Worker, so all helpers use a single browser event
		/// subscription and one listener list.
		/// </summary>
		public HorizontalMouseWheelHelper(FrameworkElement element):this(element, _SingletonWorker){}

		private HorizontalMouseWheelHelper(FrameworkElement element, Worker worker)
		{
			// The worker is stored even in design mode, where _element stays null and no mouse
			// handlers are attached.
			_instanceWorker = worker;

			// only do this in Silverlight... not in a designer
			if ( !DesignerProperties.GetIsInDesignMode( element ) )
			{
				// ok... remember our stuff
				_element = element;
				// This is null for elements that are not a Control, and CanHandleWheel then skips
				// the IsEnabled test.
				_elementAsControl = element as Control;

				// only raise when we are returning true
				_whenMouseOver = true;

				// wire up events
				_element.MouseEnter += HandleMouseEnter;
				_element.MouseLeave += HandleMouseLeave;
				_element.MouseMove += HandleMouseMove;
			}
		}

		public FrameworkElement Element
		{
			get
			{
				return _element;
			}
		}

		/// <summary>
		/// Holds one HorizontalMouseWheelHelperData per element, shared by every handler registered
		/// on that element.
		/// </summary>
		private static readonly DependencyProperty _HorizontalMouseWheelHelperDataProperty = DependencyProperty.RegisterAttached(
			"HorizontalMouseWheelHelperData",
			typeof( HorizontalMouseWheelHelperData ),
			typeof( HorizontalMouseWheelHelper ),
			null );


		/// <summary>
		/// Created once for the type. Outside a browser its window and listener list stay null and
		/// every method returns at once.
		/// </summary>
		private static Worker _SingletonWorker = new Worker();

		public static void RegisterHorizontalMouseWheel(FrameworkElement element, EventHandler<MouseWheelEventArgs> handler, bool handledEventToo = false)
		{
			HorizontalMouseWheelHelperData helperData = (HorizontalMouseWheelHelperData)element.GetValue( _HorizontalMouseWheelHelperDataProperty );

			// 1. If not there, create it in Helper
			if ( helperData == null )
			{
				helperData = new HorizontalMouseWheelHelperData();
				element.SetValue( _HorizontalMouseWheelHelperDataProperty, helperData );
			}

			// always create a helper because eventually we might get events from the browser

			// hook up to all kinds of events that the browser supports and that might cause mouse wheeel events
			if ( EnvironmentHelper.IsInBrowser )
			{
				// Each registration gets its own helper. Subscribing to WheelMoved on the next
				// line enrolls that helper with the worker.
				HorizontalMouseWheelHelper wheelHelper = new HorizontalMouseWheelHelper(element);
				wheelHelper.WheelMoved += OnHorizontalMouseWheelMoved;

				helperData.AddHelper(handler, wheelHelper);
			}

			// set the handler, so we can unregister from the proper event
			element.RemoveHandler( UIElement.MouseWheelEvent, new MouseWheelEventHandler( OnMouseWheel ) );
			element.AddHandler( UIElement.MouseWheelEvent, new MouseWheelEventHandler( OnMouseWheel ), handledEventToo );

			// 3. Add this to the HelperData event invocation list
			helperData.MouseWheel += handler;
		}

		/// <summary>
		/// Removes an event handler from the HorizontalMouseWheelHelper.MouseWheel attached event
		/// </summary>
		/// <param name="element">The framework element that that the eventhandler is attached to</param>
		/// <param name="handler">The event handler to remove</param>
		public static void UnregisterHorizontalMouseWheel(FrameworkElement element, EventHandler<MouseWheelEventArgs> handler)
		{
			HorizontalMouseWheelHelperData helperData = (HorizontalMouseWheelHelperData)element.GetValue( _HorizontalMouseWheelHelperDataProperty );

			if ( helperData != null )
			{
				helperData.MouseWheel -= handler;
				helperData.TryRemoveHelper(element, handler);

				// Delegates to the same static method compare equal, so a new wrapper matches the
				// one added at registration.
				// The attached data is cleared only when no delegate remains, so a later
				// registration starts from fresh data.
				if ( !helperData.HasHandlers )
				{
					element.RemoveHandler( UIElement.MouseWheelEvent, new MouseWheelEventHandler( OnMouseWheel ) );
					element.SetValue( _HorizontalMouseWheelHelperDataProperty, null );
				}
			}
		}

		/// <summary>
		/// The worker detaches the browser event only when its listener list is empty. The helper
		/// leaves that list when its last WheelMoved handler is removed.
		/// </summary>
		public void Dispose()
		{
			_element.MouseEnter -= HandleMouseEnter;
			_element.MouseLeave -= HandleMouseLeave;
			_element.MouseMove -= HandleMouseMove;

			_instanceWorker.StopWorking();
		}

		

		class HorizontalMouseWheelHelperData
		{
			private List<HelperEntry>	_helpers;

			public bool HasHandlers
			{
				get
				{
					return MouseWheel != null;
				}
			}

			public void Raise( FrameworkElement sender, MouseWheelEventArgs e )
			{
				// dispatch to the event delegate list
				MouseWheel( sender, e );
			}

			public void AddHelper( EventHandler<MouseWheelEventArgs> handler, HorizontalMouseWheelHelper helper )
			{
				if ( _helpers == null )
				{
					_helpers = new List<HelperEntry>();
				}

				_helpers.Add( new HelperEntry( handler, helper ) );
			}

			/// <summary>
			/// Entries are matched on both element and handler. Matching entries stay in _helpers;
			/// only their helper is unhooked and disposed.
			/// </summary>
			public void TryRemoveHelper(FrameworkElement element, EventHandler<MouseWheelEventArgs> handler)
			{
				if (_helpers == null)
				{
					return;
				}

				for (int i = 0; i < _helpers.Count; i++)
				{
					var helperEntry = _helpers[i];
					if (helperEntry.Element == element )
					{
						if (_helpers[i].Handler == handler)
						{
							// WheelMoved is unhooked before Dispose, so the worker's listener list
							// can already be empty when StopWorking checks it.
							_helpers[i].Helper.WheelMoved -= OnHorizontalMouseWheelMoved;
							_helpers[i].Helper.Dispose();
						}
					}
				}

			}


			public event EventHandler<MouseWheelEventArgs> MouseWheel;


			/// <summary>
			/// Pairs a handler with the helper created for it, so unregistering that handler can
			/// find and dispose the right helper.
			/// </summary>
			private struct HelperEntry
			{
				readonly EventHandler<MouseWheelEventArgs>	_handler;
				readonly HorizontalMouseWheelHelper			_helper;

				public HelperEntry(EventHandler<MouseWheelEventArgs> handler, HorizontalMouseWheelHelper helper)
				{
					_handler = handler;
					_helper = helper;
				}

				public FrameworkElement Element
				{
					get
					{
						return _helper.Element;
					}
				}

				public EventHandler<MouseWheelEventArgs> Handler
				{
					get
					{
						return _handler;
					}
				}

				public HorizontalMouseWheelHelper Helper
				{
					get
					{
						return _helper;
					}
				}

			}


		
		}
		/// <summary>
		/// The sender is always a helper, because this method is only subscribed to WheelMoved. The
		/// data can be null after the last handler was unregistered.
		/// </summary>
		private static void OnHorizontalMouseWheelMoved(object sender, MouseWheelEventArgs e)
		{
			HorizontalMouseWheelHelper eventSource = (HorizontalMouseWheelHelper)sender;
			FrameworkElement element = eventSource.Element;

			// get the local data so we can raise the events
			HorizontalMouseWheelHelperData	helperData = (HorizontalMouseWheelHelperData)element.GetValue( _HorizontalMouseWheelHelperDataProperty );

			if ( helperData != null )
			{
				// send local notice
				helperData.Raise( element, e );
			}
		}

		private static void OnMouseWheel( object sender, System.Windows.Input.MouseWheelEventArgs e )
		{
			// Only Shift+wheel counts as horizontal here. A plain wheel event is ignored and left
			// for normal vertical handling.
			if ( ( Keyboard.Modifiers & ModifierKeys.Shift ) == ModifierKeys.Shift )
			{
				FrameworkElement element = (FrameworkElement)sender;

				// first, when the event is from a native source we only get what's raised from the browser host
				HorizontalMouseWheelHelperData helperData = (HorizontalMouseWheelHelperData)element.GetValue( _HorizontalMouseWheelHelperDataProperty );

				if ( helperData != null )
				{
					// send local notice
					MouseWheelEventArgs wheelArgs = new MouseWheelEventArgs( e.Delta, e.GetPosition(element) );
					helperData.Raise( element, wheelArgs );
					if ( wheelArgs.Handled )
					{
						e.Handled = true;
					}
				}
			}

		}
		/// <summary>
		/// Browser events carry no element coordinates, so the position comes from the last
		/// MouseMove over the element.
		/// </summary>
		private void HandleMouseWheel( MouseWheelEventArgs args )
		{
			// we must have a listener
			if ( _moved != null )
			{
				MouseWheelEventArgs mouseWheelEventArgs = new MouseWheelEventArgs( args.Delta, _currentPosition );

				// dispatch this to our listeners
				_moved( this, mouseWheelEventArgs );

				// make sure the event isn't marked as handled if someone returns false
				args.Handled = mouseWheelEventArgs.Handled;
			}
		}

		/// <summary>
		/// Returns true when the event should be sent, false if it shouldn't.
		/// </summary>
		/// <remarks>
		/// Event should be sent if:
		/// -	Has a listener AND
		/// -	Element is enabled and visible AND
		/// -	Returns true from the WhenMouseOver condition AND
		/// -	The element's visibility is from the Application root visual to the element level.
		/// </remarks>
		/// <returns>True if should receive event, false otherwise.</returns>
		private bool CanHandleWheel()
		{
			// listeners are required
			if ( _moved == null )
			{
				return false;
			}

			// element must be on
			if ( ( _isMouseOver || !_whenMouseOver ) && ( _elementAsControl == null || _elementAsControl.IsEnabled ) )
			{
				// item must be visible all the way down
				var rootVisual = Application.Current.RootVisual;
				// Returns true only if the walk up the tree reaches the root visual or an open
				// Popup. An element outside the tree never qualifies.
				IEnumerable<FrameworkElement> visualAncestors = _element.GetVisualAncestors();
				foreach ( FrameworkElement visualParent in visualAncestors )
				{
					if ( visualParent == rootVisual )
					{
						//we want to return true
						return true;
					}

					// detect popups and allow them
					Popup popup = visualParent as Popup;
					if ( popup != null && popup.IsOpen )
					{
						//we want to return true
						return true;
					}
				}
			}

			// the condition doesn't exist
			return false;
		}

		private void HandleMouseEnter( object sender, EventArgs e )
		{
			_isMouseOver = true;
		}

		private void HandleMouseLeave( object sender, EventArgs e )
		{
			_isMouseOver = false;
		}

		private void HandleMouseMove( object sender, MouseEventArgs e )
		{
			// Moving over the element counts as being over it, even without a preceding
			// MouseEnter.
			_isMouseOver = true;
			_currentPosition = e.GetPosition( (FrameworkElement)sender );
		}

		#region Properties
		
		/// <summary>
		/// The first handler enrolls this helper with the worker, and removing the last handler
		/// takes it out. Adds and removes must balance, or the helper stays enrolled.
		/// </summary>
		public event EventHandler<MouseWheelEventArgs> WheelMoved
		{
			add
			{
				if ( _moved == null )
				{
					_instanceWorker.AddListener( this );
				}

				_moved += value;
			}
			remove
			{
				_moved -= value;

				if ( _moved == null )
				{
					_instanceWorker.RemoveListener( this );
				}
			}
		}

		#endregion


		/// <summary>
		/// Wraps a worker that makes life easy for us in finding out which MouseWheelHelper event we should raise.
		/// </summary>
		private class Worker
		{
			private readonly List<HorizontalMouseWheelHelper>		_listeners;
			private readonly HtmlWindow	_window;
			private DateTime _lastEventTimeStamp;
			private string _lastEventSource;

			/// <summary>
			/// Constructor
			/// </summary>
			public Worker()
			{
				// Listening only happens in a browser with the HTML bridge enabled and outside a
				// designer.
				if (HtmlPage.IsEnabled && HtmlPage.Window != null && !DesignerProperties.IsInDesignTool)
				{
					_window = HtmlPage.Window;
					_listeners = new List<HorizontalMouseWheelHelper>();
				}
				else
				{
					// not in a browser... this code falls away for good
					_window = null;
					_listeners = null;
				}
			}

			public void StopWorking()
			{
				// this code falls away for good
				if ( _window == null )
				{
					return;
				}

				if ( _listeners.Count == 0 )
				{
					// we're done.. detach events
					_window.DetachEvent( "HorizontalMouseScroll", HandleHorizontalMouseScroll );

				}
			}

			public void AddListener( HorizontalMouseWheelHelper helper )
			{
				// this code falls away for good 
				if ( _window == null )
				{
					return;
				}

				// The host page's HorizontalMouseScroll event is attached once, on the first
				// listener, and detached when the list empties.
				if ( _listeners.Count == 0 )
				{
					// first listener.. attach events
					_window.AttachEvent( "HorizontalMouseScroll", HandleHorizontalMouseScroll );

				}

				_listeners.Add( helper );
			}

			public void RemoveListener( HorizontalMouseWheelHelper helper )
			{
				// this code falls away for good 
				if ( _window == null )
				{
					return;
				}

				_listeners.Remove( helper );

				if ( _listeners.Count == 0 )
				{
					// we're done.. detach events
					_window.DetachEvent( "HorizontalMouseScroll", HandleHorizontalMouseScroll );
				}
			}

			/// <summary>
			/// FindElementsInHostCoordinates returns hits topmost first, so the first of the two
			/// elements met wins. If GetBounds throws, first is not in the tree and second wins.
			/// </summary>
			private static HorizontalMouseWheelHelper GetTopmost( HorizontalMouseWheelHelper first, HorizontalMouseWheelHelper second )
			{
				// we need to be in the visual tree
				Rect bounds = new Rect();
				try
				{
					bounds = first._element.GetBounds();
				}
				catch ( Exception )
				{
					// Not in the visual tree, so ignore in the topmost evaluation.
					return second;
				}

				// get items covered by bounds
				var appRootVisual = Application.Current.RootVisual;
				IEnumerable<UIElement> itemsOverTarget = VisualTreeHelper.FindElementsInHostCoordinates( bounds, appRootVisual );

				foreach ( UIElement ui in itemsOverTarget )
				{
					// but which is the topmost event...
					if ( ui == first._element )
					{
						return first;
					}
					else if ( ui == second._element )
					{
						return second;
					}
				}

				// a coding error to hit here
				return first;
			}

			/// <summary>
			/// Handler that will process pure JavaScript events
			/// </summary>
			/// <param name="sender">Object that raised MouseScroll event.</param>
			/// <param name="args">MouseScroll event arguments</param>
			private void HandleHorizontalMouseScroll( object sender, HtmlEventArgs args )
			{
				OnHandleMouseWheel( "HorizontalMouseScroll", args );
			}
			private void OnHandleMouseWheel( string source, HtmlEventArgs args )
			{
				double mouseWheelDelta = 0;

				// get the raw windows event
				ScriptObject eventObject = args.EventObject;

				// look for the double event - handle one and not both
				DateTime timeStamp = DateTime.Now;
				// An event from a different source within 100 ms of the last accepted one is
				// dropped, for example one arriving 40 ms later. Events from the same source
				// always pass and restart the window.
				if ( ( timeStamp - _lastEventTimeStamp ).TotalMilliseconds <= 100
					&&
					_lastEventSource != source )
				{
					// drop the double event
					return;
				}
				else
				{
					_lastEventSource = source;
					_lastEventTimeStamp = timeStamp;
				}

				// should have one for a div
				if ( eventObject.GetProperty( "detail" ) != null )
				{
					// detail is negated and scaled by 6, so detail 3 gives a delta of -18. Without
					// detail the delta stays 0 and nothing is raised.
					mouseWheelDelta = -( Convert.ToDouble( eventObject.GetProperty( "detail" ) ) * 6 );
				}


				// No need to handle if the mouse hasn't moved or we have nobody to notify
				if ( Math.Abs( mouseWheelDelta - 0d ) > double.Epsilon && _listeners.Count > 0 )
				{
					// our wrapper of the event
					MouseWheelEventArgs mouseWheelEventArgs = new MouseWheelEventArgs( mouseWheelDelta );

					// get the work started
					HandleWheel( mouseWheelEventArgs );

					// if it was noticed... don't let the event go to other listeners
					if ( mouseWheelEventArgs.Handled )
					{
						// Keeps the hosting page from also scrolling once a helper has handled the
						// wheel.
						args.PreventDefault();
					}
				}
			}

			/// <summary>
			/// Gathers every listener that can take the wheel. A single candidate gets the event
			/// directly; several are narrowed pairwise with GetTopmost, so exactly one helper is
			/// notified.
			/// </summary>
			private void HandleWheel( MouseWheelEventArgs args )
			{
				List<HorizontalMouseWheelHelper> helpersOverTarget = null;
				HorizontalMouseWheelHelper topmost = null;

				// see which listener could be notified...
				for ( int i = 0; i < _listeners.Count; i++ )
				{
					if ( _listeners[i].CanHandleWheel() )
					{
						// ok... we can send the event
						if ( topmost == null )
						{
							// remember the first one for now
							topmost = _listeners[i];
						}
						else
						{
							// 2nd or more in the list...

							// allocate list if needed
							if ( helpersOverTarget == null )
							{
								// The list is seeded with the first candidate, so index 0 is the
								// starting topmost and the reduction loop begins at 1.
								helpersOverTarget = new List<HorizontalMouseWheelHelper>()
																			{
																				topmost
																			};
							}

							// always remember the topmost
							helpersOverTarget.Add( _listeners[i] );
						}
					}
				}

				// if no list by now
				if ( helpersOverTarget == null )
				{
					// one is enough
					if ( topmost != null )
					{
						topmost.HandleMouseWheel( args );
					}
				}
				else
				{
					for ( int i = 1; i < helpersOverTarget.Count; i++ )
					{
						// knock off potential winners
						topmost = GetTopmost( topmost, helpersOverTarget[i] );
					}

					// event delegate can be trusted to mark as handled
					topmost.HandleMouseWheel( args );

				}
			}
		}
	}
}
