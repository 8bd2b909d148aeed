namespace Infragistics.Prototypes.Controls
{
	#region Using directives

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Input;
	using System.Windows.Media;

	#endregion

	/// <summary>
	/// Provides a content control that raises a <see cref="Dismiss"/> event when a click occurs outside of it or the Escape key is pressed on one of its root components.
	/// </summary>
	public class DismissibleContent : ContentControl, IHotspotHandler
	{
		#region Fields

		// Event handler that is used to watch for the Escape key on the designated root component, which dismisses the content
		private readonly KeyEventHandler _rootKeyDown;

		// IHotspotHandler if this instance wants to subscribe to the HotspotEventManager
		private IHotspotHandler _owner;

		// Root components that host this instance visual tree
		private IList<UIElement> _roots;

		#endregion

		#region Dependency Properties

		/// <summary>
		/// Identifies the <see cref="DismissOnEsc"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DismissOnEscProperty = DependencyProperty.Register("DismissOnEsc", typeof(bool), typeof(DismissibleContent), new PropertyMetadata(true, OnDismissOnEscChanged));

		/// <summary>
		/// Identifies the <see cref="DismissOnRightClick"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DismissOnRightClickProperty = DependencyProperty.Register("DismissOnRightClick", typeof(bool), typeof(DismissibleContent), new PropertyMetadata(true, OnDismissOnRightClickChanged));

		/// <summary>
		/// Identifies the <see cref="DismissOnLeftClick"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DismissOnLeftClickProperty = DependencyProperty.Register("DismissOnLeftClick", typeof(bool), typeof(DismissibleContent), new PropertyMetadata(true, OnDismissOnClickChanged));
		/// <summary>
		/// Identifies the <see cref="DismissOnClickHandled"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DismissOnClickHandledProperty = DependencyProperty.Register("DismissOnClickHandled", typeof(bool), typeof(DismissibleContent), new PropertyMetadata(false, OnDismissOnClickHandledChanged));

		/// <summary>
		/// Identifies the <see cref="ExcludeControl"/> dependency property.		
		/// </summary>
		public static readonly DependencyProperty ExcludeControlProperty = DependencyProperty.Register("ExcludeControl", typeof(FrameworkElement), typeof(DismissibleContent), null);

		/// <summary>
		/// Identifies the ConsiderOpenedPopups dependency property.
		/// </summary>
		public static readonly DependencyProperty ConsiderOpenedPopupsProperty = DependencyProperty.Register("ConsiderOpenedPopups", typeof(bool), typeof(DismissibleContent), new PropertyMetadata(false));

		#endregion

		#region Events

		/// <summary>
		/// This event fires when a dismiss event has occurred.
		/// </summary>
		public event EventHandler<DismissEventArgs> Dismiss;

		/// <summary>
		/// The name pages use for <see cref="Dismiss"/>: the same handlers.
		/// </summary>
		public event EventHandler<DismissEventArgs> Dismissed
		{
			add { Dismiss += value; }
			remove { Dismiss -= value; }
		}

		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="DismissibleContent"/> class.
		/// </summary>
		public DismissibleContent()
		{
			// A transparent brush, unlike a null background, takes part in hit testing, so clicks
			// on empty areas of the control are not lost to whatever lies underneath.
			this.Background = new SolidColorBrush(Colors.Transparent);

			// In design mode no handlers are attached and _rootKeyDown stays null.
			if (!UIElementExtensions.IsInDesignMode)
			{
				_rootKeyDown = OnRootKeyDown;

				// only subscribe if I am not in the design mode
				this.Loaded += OnLoaded;
				this.Unloaded += OnUnloaded;
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets whether the exclude control will prevent a mouse click from dismissing the panel.
		/// </summary>
		public FrameworkElement ExcludeControl
		{
			get
			{
				return (FrameworkElement)GetValue(ExcludeControlProperty);
			}
			set
			{
				SetValue(ExcludeControlProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the dialog should be dismissed when right click occurs.
		/// </summary>
		public bool DismissOnRightClick
		{
			get
			{
				return (bool)GetValue(DismissOnRightClickProperty);
			}

			set
			{
				SetValue(DismissOnRightClickProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the dialog should be dismissed when left click occurs.
		/// </summary>
		public bool DismissOnLeftClick
		{
			get
			{
				return (bool)GetValue(DismissOnLeftClickProperty);
			}

			set
			{
				SetValue(DismissOnLeftClickProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a click will be considered even when its <see cref="MouseEventArgs.Handled">Handled</see> property is set to true.
		/// </summary>
		public bool DismissOnClickHandled
		{
			get
			{
				return (bool)GetValue(DismissOnClickHandledProperty);
			}

			set
			{
				SetValue(DismissOnClickHandledProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether any escape key pressed on one of the root components will dismiss this content.
		/// </summary>
		public bool DismissOnEsc
		{
			get
			{
				return (bool)GetValue(DismissOnEscProperty);
			}

			set
			{
				SetValue(DismissOnEscProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the the DismissibleContent will consider popups that were already open when the DismissibleContent was loaded.
		/// </summary>
		public bool ConsiderOpenedPopups
		{
			get
			{
				return (bool)GetValue(ConsiderOpenedPopupsProperty);
			}

			set
			{
				SetValue(ConsiderOpenedPopupsProperty, value);
			}
		}

		#endregion

		#region IHotspotHandler
		IHotspotHandler IHotspotHandler.Owner
		{
			get { return _owner; }
		}

		void IHotspotHandler.OnRootMouseLeftButtonUp(HotspotEventArgs e)
		{
			// This dismisses only a left-button up that something else already handled. Unlike the
			// right-button case, neither the hit result nor ExcludeControl is checked here.
			if (DismissOnClickHandled && e != null && e.MouseEventArgs.Handled)
			{
				NotifyDismiss(e.MouseEventArgs, DismissAction.LeftButtonClick);
			}
		}

		void IHotspotHandler.OnRootMouseLeftButtonDown(HotspotEventArgs e)
		{
			// Dismiss only when the press lands outside this content (WasHit is false) and outside
			// ExcludeControl.
			if (DismissOnLeftClick && e != null && !e.WasHit && !HitsExcludedControl(e.MouseEventArgs))
			{
				NotifyDismiss(e.MouseEventArgs, DismissAction.LeftButtonClick);
			}
		}

		void IHotspotHandler.OnRootMouseRightButtonUp(HotspotEventArgs e)
		{
			if (DismissOnClickHandled && e != null && e.MouseEventArgs.Handled && !this.HitsExcludedControl(e.MouseEventArgs))
			{
				NotifyDismiss(e.MouseEventArgs, DismissAction.RightButtonClick);
			}
		}

		void IHotspotHandler.OnRootMouseRightButtonDown(HotspotEventArgs e)
		{
			if (DismissOnRightClick && e != null && !e.WasHit && !HitsExcludedControl(e.MouseEventArgs))
			{
				NotifyDismiss(e.MouseEventArgs, DismissAction.RightButtonClick);
			}
		}
		#endregion

		/// <summary>
		/// Sets the hotspot owner.
		/// </summary>
		/// <param name="owner">Owner</param>
		public void SetHotspotOwner(IHotspotHandler owner)
		{
			this._owner = owner;
		}

		/// <summary>
		/// Hit tests to see if the excluded control was hit.
		/// </summary>
		/// <param name="args">Event args</param>
		/// <returns>true if hit, otherwise false</returns>
		private bool HitsExcludedControl(MouseEventArgs args)
		{
			// Without an ExcludeControl, or for a mouse event that is not a button event, nothing
			// counts as excluded.
			if (ExcludeControl == null || !(args is MouseButtonEventArgs))
			{
				return false;
			}

			var p = args.GetPosition(ExcludeControl);
			// The comparisons are strict, so points on the edges count as outside. For a 100x30
			// control, (0,10) is outside and (50,10) is inside.
			return p.X > 0 && p.Y > 0 && p.X < ExcludeControl.ActualWidth && p.Y < ExcludeControl.ActualHeight;
		}

		private static void OnDismissOnEscChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// make sure we subscribe or unsubscribe based on the current setting of the property 
			((DismissibleContent)d).UpdateSubscriptions();
		}

		private static void OnDismissOnRightClickChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// make sure we subscribe or unsubscribe based on the current setting of the property 
			((DismissibleContent)d).UpdateSubscriptions();
		}

		private static void OnDismissOnClickChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// make sure we subscribe or unsubscribe based on the current setting of the property 
			((DismissibleContent)d).UpdateSubscriptions();
		}

		private static void OnDismissOnClickHandledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// make sure we subscribe or unsubscribe based on the current setting of the property 
			((DismissibleContent)d).UpdateSubscriptions();
		}

		private void UpdateSubscriptions()
		{
			// _roots is null before Loaded and after Unloaded. A property change in that window is
			// picked up by the Subscribe call in OnLoaded.
			if (_roots != null)
			{
				// Removing first keeps repeated property changes from attaching a second key
				// handler or adding a root twice.
				Unsubscribe();
				Subscribe();
			}
		}

		private void Unsubscribe()
		{
			if (_roots != null)
			{
				foreach (var root in _roots)
				{
					root.RemoveHandler(KeyDownEvent, _rootKeyDown);
					HotspotEventManager.Instance.RemoveRoot(root);
				}
				
				HotspotEventManager.Instance.Unsubscribe<DismissibleContent>(this);
			}
		}

		private void Subscribe()
		{
			if (_roots != null)
			{
				foreach (var root in _roots)
				{
					// handledEventsToo is false, so an Escape already handled by a focused child
					// never dismisses this content.
					root.AddHandler(KeyDownEvent, _rootKeyDown, false);
					HotspotEventManager.Instance.AddRoot(root);
				}

				HotspotEventManager.Instance.Subscribe<DismissibleContent>(this);
			}
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// as soon as the element is Loaded - register it into the HotspotEventManager
			if (_roots == null)
			{
				var root = GetRoot();

				// When this content sits in a separate visual tree, such as inside a popup, its
				// topmost ancestor is not RootVisual. RootVisual is then added so clicks on the
				// main page are also observed.
				if (Application.Current.RootVisual != null && Application.Current.RootVisual != root)
				{
					_roots = new List<UIElement>() { root, Application.Current.RootVisual };
				}
				else
				{
					_roots = new List<UIElement>() { root };
				}

				if (this.ConsiderOpenedPopups)
				{
					// check if there are any opened popups with children in the _roots collection
					// if not we should add those children to the _roots collection so they are taken into account
					var popups = VisualTreeHelper.GetOpenPopups();

					foreach (var popup in popups)
					{
						// Popups already open at load time are added as extra roots, unless
						// IsVisualParent ties them to an existing root.
						if (!_roots.Any(root2 => popup.IsVisualParent(root2)))
						{
							_roots.Add(popup.Child);
						}
					}
				}
				
				Subscribe();
			}
		}

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			// as soon as the element is unloaded - unregister it from the HotspotEventManager
			if (_roots != null)
			{
				// Roots are dropped so OnLoaded rebuilds them when the element is added back,
				// possibly under a different tree.
				Unsubscribe();

				// clear the _roots collection since it may get repopulated when we add it back to the visual tree
				_roots = null;
			}
		}

		private UIElement GetRoot()
		{
			// walk up the visual tree to the highest ancestor which will be the root of the tree
			FrameworkElement root = this;

			// The walk also stops at the first ancestor that is not a FrameworkElement.
			for (FrameworkElement parent = VisualTreeHelper.GetParent(root) as FrameworkElement; parent != null; parent = VisualTreeHelper.GetParent(parent) as FrameworkElement)
			{
				root = parent;
			}

			return root;
		}

		private void OnRootKeyDown(object sender, KeyEventArgs e)
		{
			// Escape is marked handled only when a Dismiss handler marked its own args handled.
			// Otherwise the key keeps routing.
			if (DismissOnEsc && e.Key == Key.Escape && NotifyDismiss(e, DismissAction.EscPressed))
			{
				e.Handled = true;
			}
		}

		private bool NotifyDismiss(EventArgs originalEvent, DismissAction action)
		{
			if (Dismiss != null)
			{
				// raise the event
				var dea = new DismissEventArgs(originalEvent, action);
				Dismiss(this, dea);
				// This returns false when there are no subscribers.
				return dea.Handled;
			}

			return false;
		}

	}
}
