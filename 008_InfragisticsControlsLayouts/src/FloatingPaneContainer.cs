using System;
using System.Collections.Generic;
using Infragistics.Controls.Layouts.Primitives;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows;
using Infragistics.Controls.Layouts.Core;
using System.Windows.Threading;


namespace Infragistics.Controls.Layouts
{
	/// <summary>
	/// Represents an abstraction for hosting <see cref="PaneBase"/> instances that are floating (i.e. not attached to any <see cref="DocumentContentHost"/> or <see cref="Pane"/>).
	/// </summary>
	public class FloatingPaneContainer
	{
		#region Member Variables

		/// <summary>
		/// One root popup holds a Grid. Each registered pane gets its own popup inside that Grid,
		/// mapped here by pane.
		/// </summary>
		private Popup									_popup				= null;
		private Grid									_popupPanel			= null;
		private Dictionary<PaneBase, Popup>				_panePopups			= new Dictionary<PaneBase, Popup>();
		/// <summary>
		/// A weak reference, so remembering the front popup does not keep a discarded popup alive.
		/// </summary>
		private System.WeakReference					_currentFrontPopup	= null;
		private XamDockManager							_dock;

		#endregion //Member Variables

		#region Constructor

		#region FloatingPaneContainer

		/// <summary>
		/// Initializes a new instance of the <see cref="FloatingPaneContainer"/> class.
		/// </summary>
		/// <param name="dock">The dock.</param>
		public FloatingPaneContainer( XamDockManager dock )
		{
			CoreUtilities.ValidateNotNull( dock, "dock" );

			this._popup = new Popup();
			this._popupPanel = new Grid();
			this._popup.Child = (UIElement)this._popupPanel;

			_dock = dock;
		}

		#endregion//FloatingPaneContainer

		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region RootElement

		/// <summary>
		/// Gets a panel which contains all the popups created by the container
		/// </summary>
		public UIElement RootElement
		{
			get
			{
				return this._popupPanel;
			}
		}

		#endregion //RootElement

		#endregion //Public Properties

		#endregion //Properties

		#region Methods


		#region Public Methods

		#region RegisterPane

		/// <summary>
		/// Registers the specified pane to the related container.
		/// </summary>
		/// <param name="pane">The pane to register.</param>
		public void RegisterPane( PaneBase pane )
		{
			// Registering twice does nothing. The new popup stays closed and empty until OpenPane.
			if ( !_panePopups.ContainsKey( pane ) )
			{
				Popup popup = new Popup();

				_panePopups.Add( pane, popup );
				this._popupPanel.Children.Add( popup );
			}
		}

		#endregion //RegisterPane

		#region UnregisterPane

		/// <summary>
		/// Removes the specified pane to the related container.
		/// </summary>
		/// <param name="pane">The pane to unregister.</param>
		public void UnregisterPane( PaneBase pane )
		{
			if ( _panePopups.ContainsKey( pane ) )
			{
				Popup popup = this._panePopups[pane];

				// The pane is detached before its popup is dropped, so it can be placed in another
				// parent.
				if ( popup.Child != null )
					popup.Child = null;

				_panePopups.Remove( pane );
				this._popupPanel.Children.Remove( popup );
			}
		}


		#endregion //UnregisterPane    
    
		#region GetPaneXPos

		/// <summary>
		/// Gets the X-Position of the specified pane.
		/// </summary>
		/// <param name="pane">The pane.</param>
		/// <returns></returns>
		public double GetPaneXPos( PaneBase pane )
		{
			// An unregistered pane reads as 0, the same as a pane at position 0.
			if ( _panePopups.ContainsKey( pane ) )
			{
				Popup popup = this._panePopups[pane];

				return popup.HorizontalOffset;
			}

			return 0;
		}

		#endregion //GetPaneXPos

		#region GetPaneYPos

		/// <summary>
		/// Gets the Y-Position of the specified pane.
		/// </summary>
		/// <param name="pane">The pane.</param>
		/// <returns></returns>
		public double GetPaneYPos( PaneBase pane )
		{
			if ( _panePopups.ContainsKey( pane ) )
			{
				Popup popup = this._panePopups[pane];

				return popup.VerticalOffset;
			}

			return 0;
		}

		#endregion //GetPaneYPos    
    
		#region SetPaneXPos

		/// <summary>
		/// Sets the X-Pos of the specified Pane.
		/// </summary>
		/// <param name="pane">The pane.</param>
		/// <param name="x">The horizontal coordinate to set for the pane.</param>
		public void SetPaneXPos( PaneBase pane, double x )
		{
			// This is ignored for a pane that is not registered.
			if ( _panePopups.ContainsKey( pane ) )
			{
				Popup popup = this._panePopups[pane];

				popup.HorizontalOffset = x;
			}
		}

		#endregion //SetPaneXPos

		#region SetPaneYPos

		/// <summary>
		/// Sets the Y-Position of the specified pane.
		/// </summary>
		/// <param name="pane">The pane.</param>
		/// <param name="y">The vertical coordinate to set.</param>
		public void SetPaneYPos( PaneBase pane, double y )
		{
			if ( _panePopups.ContainsKey( pane ) )
			{
				Popup popup = this._panePopups[pane];

				popup.VerticalOffset = y;
			}
		}

		#endregion //SetPaneYPos    
    
		#region OpenPane

		/// <summary>
		/// Opens the specified pane.
		/// </summary>
		/// <param name="pane">The pane.</param>
		public void OpenPane( PaneBase pane )
		{
			if ( _panePopups.ContainsKey( pane ) )
			{
				Popup popup = this._panePopups[pane];
				// The pane becomes the popup's child right away, and only the opening is deferred.
				popup.Child = pane;

				// Must wait for the framework element / container to complete its arrange/measure,
				// so dispatch a call to open the popup.
				popup.Dispatcher.BeginInvoke( new Action(
					delegate
					{
						// Read the size of the pane before opening the popup for the initial open.
						double h = pane.Height;
						double w = pane.Width;

						IGPopupHelper.OpenPopup( popup, _dock );
					} ) );

			}
		}

		#endregion //OpenPane

		#region ClosePane

		/// <summary>
		/// Closes the specified pane.
		/// </summary>
		/// <param name="pane">The pane.</param>
		public void ClosePane( PaneBase pane )
		{
			if ( _panePopups.ContainsKey( pane ) )
			{
				Popup popup = this._panePopups[pane];
				// The pane is detached now and the popup closed later. The popup stays registered,
				// so OpenPane can reuse it.
				popup.Child = null;

				popup.Dispatcher.BeginInvoke( new Action(
					delegate
					{
						IGPopupHelper.ClosePopup( popup );
					} ) );
			}
		}

		#endregion //ClosePane

		#region BringToFront

		/// <summary>
		/// Brings to front.
		/// </summary>
		/// <param name="pane">The pane.</param>
		public void BringToFront( PaneBase pane )
		{
			// Unlike the other methods, this needs the pane to be registered. Otherwise the
			// dictionary indexer throws KeyNotFoundException.
			Popup popup = this._panePopups[pane];

			this.BringToFront( popup );
		}

		#endregion //BringToFront    
    
		#region BringToFront

		/// <summary>
		/// Brings to front.
		/// </summary>
		/// <param name="popup">The popup.</param>
		public void BringToFront( Popup popup )
		{
			// The popup is reopened only when it is not already the tracked front popup. Repeated
			// calls for the same popup do nothing, and a collected target counts as a change.
			if ( this._currentFrontPopup == null || !this._currentFrontPopup.IsAlive || this._currentFrontPopup.Target != popup )
			{
				this._currentFrontPopup = new WeakReference( popup );

				// Hack - Without closing and re-opening the popup, it is as if it isn't getting in the forground.
				IGPopupHelper.ClosePopup( popup );
				IGPopupHelper.OpenPopup( popup, this._dock );
			}
		}

		#endregion //BringToFront

		#region UpdateRootPopup

		/// <summary>
		/// Replaces the popup that hosts the container's root panel.
		/// </summary>
		/// <param name="newRootPopup">The new root popup.</param>
		public void UpdateRootPopup( Popup newRootPopup )
		{
			// A null popup is ignored. The panel is detached from the old popup before it is given
			// to the new one, since it can have only one parent.
			if ( newRootPopup != null )
			{
				if ( this._popup != null )
				{
					this._popup.Child = null;

					IGPopupHelper.ClosePopup( this._popup );
				}

				this._popup = newRootPopup;
				this._popup.Child = this._popupPanel;

				this._popup.Dispatcher.BeginInvoke( new Action( delegate
				{
					IGPopupHelper.OpenPopup( this._popup, this._dock );
				} ) );
			}
		}

		#endregion //UpdateRootPopup

		#region RegisterPopup

		/// <summary>
		/// Registers the popup.
		/// </summary>
		/// <param name="popup">The popup.</param>
		public void RegisterPopup( Popup popup )
		{
			// A popup can be added only once while it has no other parent. DockIndicator adds its
			// root popup here.
			this._popupPanel.Children.Add( popup );
		}

		#endregion //RegisterPopup    
    
		#region UnregisterPopup

		/// <summary>
		/// Unregisters the popup.
		/// </summary>
		/// <param name="popup">The popup.</param>
		public void UnregisterPopup( Popup popup )
		{
			// Removing a popup that is not present does nothing.
			this._popupPanel.Children.Remove( popup );
		}

		#endregion //UnregisterPopup    
    
		#region EnsureRootPopupIsOpen

		/// <summary>
		/// Ensures the root popup is open.
		/// </summary>
		public void EnsureRootPopupIsOpen()
		{
			if ( this._popup != null )
			{
				IGPopupHelper.OpenPopup( this._popup, this._dock );
			}
		}

		#endregion //EnsureRootPopupIsOpen

		#endregion //Public Methods    

		#endregion //Methods
	}
}
