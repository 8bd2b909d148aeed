using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Infragistics.Controls.Layouts.Primitives
{
	/// <summary>
	/// An object used to represent a <see cref="DockType"/> in the <see cref="XamDockManager"/>.
	/// </summary>
	public class DockTypeIndicator : ContentControl, IProvideDockType
	{
		#region Constructor


		#region DockTypeIndicator

		/// <summary>
		/// Initializes a new instance of the <see cref="DockTypeIndicator"/> class.
		/// </summary>
		public DockTypeIndicator()
		{
			this.DefaultStyleKey = typeof( DockTypeIndicator );
		}


		#endregion //DockTypeIndicator

		#endregion //Constructor	

		#region Properties

		#region DockType

		/// <summary>
		/// Identifies the <see cref="DockType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DockTypeProperty = DependencyProperty.Register(
			"DockType",
			typeof( DockType? ),
			typeof( DockTypeIndicator ),
			new PropertyMetadata( new PropertyChangedCallback( DockTypeChanged ) ) );


		/// <summary>
		/// Gets or sets the DockType indicated by this object
		/// </summary>
		public DockType? DockType
		{
			// Null means the indicator stands for no dock type.
			get
			{
				return (DockType?)this.GetValue( DockTypeIndicator.DockTypeProperty );
			}
			set
			{
				this.SetValue( DockTypeIndicator.DockTypeProperty, value );
			}
		}


		/// <summary>
		/// A change in the value triggers no action here.
		/// </summary>
		private static void DockTypeChanged( DependencyObject obj, DependencyPropertyChangedEventArgs e )
		{
		}


		#endregion //DockType
    
		#endregion //Properties

		#region IProvideDockType Members

		#region OwnerPane

		/// <summary>
		/// Indicators belong to no pane, so this is always null.
		/// </summary>
		PaneBase IProvideDockType.OwnerPane
		{
			get
			{
				return null;
			}
		}

		#endregion //OwnerPane 

		#region OnMouseEnterDockType

		/// <summary>
		/// Called when the mouse enters the provider
		/// </summary>
		void IProvideDockType.OnMouseEnterDockType()
		{
			// The template needs "MouseOver" and "Normal" states. If a state is missing, GoToState
			// returns false and the look stays the same.
			VisualStateManager.GoToState( this, "MouseOver", false );
		}

		#endregion //OnMouseEnterDockType

		#region OnMouseLeaveDockType

		/// <summary>
		/// Called when the mouse leaves the provider
		/// </summary>
		void IProvideDockType.OnMouseLeaveDockType()
		{
			VisualStateManager.GoToState( this, "Normal", false );
		}

		#endregion //OnMouseLeaveDockType 

		#region InsertIndex

		int IProvideDockType.InsertIndex
		{
			get
			{
				// Always 0 for indicators.
				return 0;
			}
		}

		#endregion //InsertIndex

		#endregion
	}
}
