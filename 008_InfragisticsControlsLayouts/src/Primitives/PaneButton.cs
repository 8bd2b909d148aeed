using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Automation.Peers;

namespace Infragistics.Controls.Layouts.Primitives
{
	/// <summary>
	/// A button used within panes that resets its visual state when its visibility changes.
	/// </summary>
	public class PaneButton : Button
	{
		#region Member Variables

		/// <summary>
		/// This starts as Visible, so a button that begins hidden reports one change on its first
		/// LayoutUpdated.
		/// </summary>
		private Visibility _currentVisibility;
		private System.Windows.Input.MouseEventArgs _lastMouseEventArgs;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="PaneButton"/> class.
		/// </summary>
		public PaneButton( )
		{
			// Visibility changes are detected by comparing on every LayoutUpdated.
			this.LayoutUpdated += new EventHandler( PaneButton_LayoutUpdated );
			this._currentVisibility = Visibility.Visible;
		}

		#endregion //Constructor	
	
		#region Methods

		#region Protected

		#region OnVisibilityChanged

		/// <summary>
		/// Called when [visibility changed].
		/// </summary>
		protected virtual void OnVisibilityChanged()
		{
			// The button goes back to Normal, so one hidden while hovered or pressed does not
			// reappear in that state.
			VisualStateManager.GoToState( this, "Normal", false );

			// The last mouse event is replayed as a leave, so the button drops its hover state.
			// Nothing happens if the mouse never moved over it.
			if ( null != this._lastMouseEventArgs )
			{
				this.OnMouseLeave( this._lastMouseEventArgs );
			}
		}

		#endregion //OnVisibilityChanged

		#region OnMouseMove

		/// <summary>
		/// Invoked when an unhandled System.Windows.UIElement.MouseMove routed event is raised on this element. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnMouseMove( System.Windows.Input.MouseEventArgs e )
		{
			base.OnMouseMove( e );

			this._lastMouseEventArgs = e;
		}


		#endregion //OnMouseMove    
    
		#endregion //Protected

		#region Private

		private void PaneButton_LayoutUpdated( object sender, EventArgs e )
		{
			if ( this._currentVisibility != this.Visibility )
			{
				this._currentVisibility = this.Visibility;

				this.OnVisibilityChanged();
			}

		}

		#endregion //Private
    
		#endregion //Methods
	}
}
