/*
 * Shows the docking target indicators during a drag as a set of popups: a root popup holds a
 * Canvas, which holds one popup for each of the four insert indicators and a main popup that hosts
 * this control. Assigning XamDock registers the root popup with that dock manager's PaneContainer,
 * and Loaded opens it. OnApplyTemplate takes the four DockTypeIndicator parts out of the
 * template's RootPanel and moves them into their popups. Any change to IsOpen or
 * SupportedDockTypes runs EnsureVisualStates, which opens or closes the popups, places the insert
 * indicators along the edges of the dock panel, and picks a visual state named after the
 * SupportedDockTypes value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Windows.Threading;
using System.Windows.Media;
using Infragistics.Controls.Layouts;
using System.Collections.Generic;
using Infragistics.Controls.Layouts.Primitives;
using Infragistics.Controls.Layouts.Core;

namespace Infragistics.Controls.Layouts.Primitives
{
	/// <summary>
	/// Defines the set of available indicators for dock operations.
	/// </summary>
	public class DockIndicator : Control
	{
        #region Member Variables

		#region New in 2010.3 CTPSept10

        /// <summary>
        /// Outer popup whose Canvas holds the other five popups; it is what gets registered with
        /// the dock manager's PaneContainer.
        /// </summary>
        private System.Windows.Controls.Primitives.Popup			_rootPopup		= null;
        private System.Windows.Controls.Primitives.Popup			_insertLeftPopup = null;
        private System.Windows.Controls.Primitives.Popup			_insertTopPopup	= null;
        private System.Windows.Controls.Primitives.Popup			_insertBottomPopup = null;
        private System.Windows.Controls.Primitives.Popup			_insertRightPopup = null;
        /// <summary>
        /// Hosts this control itself, so X and Y move the central indicator.
        /// </summary>
        private System.Windows.Controls.Primitives.Popup			_mainPopup		= null;
        /// <summary>
        /// Template parts found by name in OnApplyTemplate; each stays null until then, or for good
        /// if the template lacks that part, so every use checks for null.
        /// </summary>
        private DockTypeIndicator                       _insertLeft		= null;
        private DockTypeIndicator                       _insertTop		= null;
        private DockTypeIndicator                       _insertBottom		= null;
        private DockTypeIndicator                       _insertRight		= null;
		/// <summary>
		/// The template's RootPanel, kept so its children can be cleared if the template is applied
		/// again.
		/// </summary>
		private System.Windows.Controls.Panel								_rootPanel		= null;
		/// <summary>
		/// Canvas so that Canvas.SetZIndex decides which child popup draws on top.
		/// </summary>
		private System.Windows.Controls.Canvas								_rootPopupPanel = null;

		#endregion //New in 2010.3 CTPSept10
	
        private XamDockManager                          _dock       = null;

        #endregion //Member Variables
		
		#region Constructors

		#region DockIndicator

		/// <summary>
		/// Initializes a new instance of the <see cref="DockIndicator"/> class.
		/// </summary>
		internal DockIndicator()
		{
			// Makes the control look up its default style under the DockIndicator type key.
			this.DefaultStyleKey = typeof( DockIndicator );

			this._rootPopup = new Popup();
			this._rootPopupPanel = new Canvas();
			this._rootPopup.Child = this._rootPopupPanel;

			this._insertTopPopup = new Popup();
			this._insertLeftPopup = new Popup();
			this._insertRightPopup = new Popup();
			this._insertBottomPopup = new Popup();
			this._mainPopup = new Popup();

			this._rootPopupPanel.Children.Add( this._insertTopPopup );
			this._rootPopupPanel.Children.Add( this._insertLeftPopup );
			this._rootPopupPanel.Children.Add( this._insertRightPopup );
			this._rootPopupPanel.Children.Add( this._insertBottomPopup );
			this._rootPopupPanel.Children.Add( this._mainPopup );

			// In design mode the control is not put inside the popup, so a designer can show it
			// directly.
			if ( !DesignerProperties.GetIsInDesignMode( this ) )
				this._mainPopup.Child = this;

			Canvas.SetZIndex( this._insertTopPopup, 0 );
			Canvas.SetZIndex( this._insertLeftPopup, 0 );
			Canvas.SetZIndex( this._insertRightPopup, 0 );
			Canvas.SetZIndex( this._insertBottomPopup, 0 );
			// The main popup gets ZIndex 500 against 0 for the insert popups, so the central
			// indicator draws above the edge ones.
			Canvas.SetZIndex( this._mainPopup, 500 );

			// The root popup can only be opened once the control is loaded; see
			// DockIndicator_Loaded.
			this.Loaded += new RoutedEventHandler( DockIndicator_Loaded );
		}


		#endregion //DockIndicator

		#endregion //Constructors	
    
		#region Properties

		#region Public Properties

		#region XamDock

		/// <summary>
		/// Gets the <see cref="XamDockManager"/> with which this instance is currently associated.
		/// </summary>
		public XamDockManager XamDock
		{
			get
			{
				return this._dock;
			}
            protected internal set
			{
                // Setting the same dock again does nothing, which avoids registering the root
                // popup twice.
                if (value != this._dock)
				{
                    if (this._dock != null)
					{
						// Moves the root popup from the old dock's container to the new one;
						// assigning null only unregisters it.
						this._dock.PaneContainer.UnregisterPopup(this._rootPopup);
					}
                    
					this._dock = value;

					if (this._dock != null)
					{
                        this._dock.PaneContainer.RegisterPopup(this._rootPopup);
					}
				}
			}
		}

		#endregion //XamDock

		#region IsOpen

		/// <summary>
		/// Identifies the <see cref="IsOpen"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
			"IsOpen",
			typeof( bool ),
			typeof( DockIndicator ),
			new PropertyMetadata( new PropertyChangedCallback( IsOpenChanged ) ) );


		/// <summary>
		/// Gets or sets whether the DockIndicator is shown or hidden
		/// </summary>
		public bool IsOpen
		{
			get
			{
				return (bool)this.GetValue( DockIndicator.IsOpenProperty );
			}
			set
			{
				this.SetValue( DockIndicator.IsOpenProperty, value );
			}
		}


		/// <summary>
		/// Both property callbacks go to EnsureVisualStates, so popups and visual state are
		/// refreshed whichever one changes.
		/// </summary>
		private static void IsOpenChanged( DependencyObject obj, DependencyPropertyChangedEventArgs e )
		{
			DockIndicator instance = (DockIndicator)obj;

			instance.EnsureVisualStates();
		}


		#endregion //IsOpen

		#region SupportedDockTypes

		/// <summary>
		/// Identifies the <see cref="SupportedDockTypes"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SupportedDockTypesProperty = DependencyProperty.Register(
			"SupportedDockTypes",
			typeof( SupportedDockTypes ),
			typeof( DockIndicator ),
			new PropertyMetadata( new PropertyChangedCallback( SupportedDockTypesChanged ) ) );


		/// <summary>
		/// Gets or sets the types of dock type indicators that are shown
		/// </summary>
		public SupportedDockTypes SupportedDockTypes
		{
			get
			{
				return (SupportedDockTypes)this.GetValue( DockIndicator.SupportedDockTypesProperty );
			}
			set
			{
				this.SetValue( DockIndicator.SupportedDockTypesProperty, value );
			}
		}


		private static void SupportedDockTypesChanged( DependencyObject obj, DependencyPropertyChangedEventArgs e )
		{
			DockIndicator instance = (DockIndicator)obj;

			instance.EnsureVisualStates();
		}


		#endregion //SupportedDockTypes
    
		#endregion //Public Properties

		#region Internal Properties

		/// <summary>
		/// Exposes the Canvas that holds the indicator popups.
		/// </summary>
		internal UIElement RootPopupPanel
		{
			get
			{
				return this._rootPopupPanel;
			}
		}

		#region X

		/// <summary>
		/// Reads and writes the main popup's HorizontalOffset, so only the central indicator moves,
		/// not the edge indicators.
		/// </summary>
		internal double X
		{
			get
			{
				return this._mainPopup.HorizontalOffset;
			}
			set
			{
				this._mainPopup.HorizontalOffset = value;
			}
		}

		#endregion //X

		#region Y

		internal double Y
		{
			get
			{
				return this._mainPopup.VerticalOffset;
			}
			set
			{
				this._mainPopup.VerticalOffset = value;
			}
		}

		#endregion //Y

		internal System.Windows.Controls.Primitives.Popup MainPopup
		{
			get
			{
				return this._mainPopup;
			}
		}

		#endregion //Internal Properties
		
		#endregion //Properties

		#region Methods

		#region Protected

		#region OpenInsertIndicators

		/// <summary>
		/// Controls the display of the insert indicators.
		/// </summary>
		protected virtual void OpenInsertIndicators()
		{
			// In these tab-only modes and in TabsSplitLocal the edge insert indicators are hidden,
			// so the else branch closes them.
			bool closePopups = this.SupportedDockTypes == SupportedDockTypes.TabsOnly ||
				this.SupportedDockTypes == SupportedDockTypes.TabsVerticalOnly ||
				this.SupportedDockTypes == SupportedDockTypes.TabsHorizontalOnly ||
				this.SupportedDockTypes == SupportedDockTypes.SingleTabOnly ||
				this.SupportedDockTypes == SupportedDockTypes.TabsSplitLocal;

			if ( !closePopups )
			{
				// Positioning is queued on the dispatcher, so the popups are placed on a later
				// turn rather than in the middle of the property change.
				this.Dispatcher.BeginInvoke( new Action(
					delegate
					{
						// IsOpen is checked again because it may have turned false before this
						// queued action runs; a missing XamDock also skips the work.
						if ( this.XamDock != null && this.IsOpen )
						{
							// Panel sizes are scaled by the zoom factor and every offset is
							// divided by it again. With zoom 1, a panel of 800x600 and a left
							// indicator 40 high, VerticalOffset is p.Y + 300 - 20, which centres
							// the indicator on the left edge.
							double floatingWindowZoomFactor = PlatformProxy.GetZoomFactor();
							double width = this.XamDock.Panel.ActualWidth * floatingWindowZoomFactor;
							double height = this.XamDock.Panel.ActualHeight * floatingWindowZoomFactor;
							// p is the top-left corner of the dock panel in the coordinates of the
							// PaneContainer's RootElement, which is where the popups are placed.
							Point p = this.XamDock.Panel.TransformToVisual( this.XamDock.PaneContainer.RootElement ).Transform( new Point( 0, 0 ) );

							if ( null != this._insertLeft )
							{
								this._insertLeft.FlowDirection = this.FlowDirection;
								// The popup is opened and the indicator measured with unbounded
								// space, so that DesiredSize holds a real value for the centring
								// maths below.
								IGPopupHelper.OpenPopup( this._insertLeftPopup, this.XamDock );
								this._insertLeft.Measure( new Size( Double.PositiveInfinity, Double.PositiveInfinity ) );

								this._insertLeftPopup.HorizontalOffset = p.X / floatingWindowZoomFactor;
								this._insertLeftPopup.VerticalOffset = ( p.Y + ( height / 2 ) - ( this._insertLeft.DesiredSize.Height * floatingWindowZoomFactor / 2 ) ) / floatingWindowZoomFactor;
							}

							if ( null != this._insertRight )
							{
								this._insertRight.FlowDirection = this.FlowDirection;
								IGPopupHelper.OpenPopup( this._insertRightPopup, this.XamDock );
								this._insertRight.Measure( new Size( Double.PositiveInfinity, Double.PositiveInfinity ) );

								// Right edge: with zoom 1, p.X 10, width 800 and an indicator 30
								// wide, HorizontalOffset is 10 + 800 - 30 = 780, so the indicator
								// sits flush with the panel's right side.
								this._insertRightPopup.HorizontalOffset = ( p.X + ( width - ( this._insertRight.DesiredSize.Width * floatingWindowZoomFactor ) ) ) / floatingWindowZoomFactor;
								this._insertRightPopup.VerticalOffset = ( p.Y + ( height / 2 ) - ( this._insertRight.DesiredSize.Height * floatingWindowZoomFactor / 2 ) ) / floatingWindowZoomFactor;
							}

							if ( null != this._insertTop )
							{
								this._insertTop.FlowDirection = this.FlowDirection;
								IGPopupHelper.OpenPopup( this._insertTopPopup, this.XamDock );
								this._insertTop.Measure( new Size( Double.PositiveInfinity, Double.PositiveInfinity ) );

								// The top indicator sits on the panel's top edge and is centred
								// horizontally, using width/2 minus half its own width.
								this._insertTopPopup.VerticalOffset = p.Y / floatingWindowZoomFactor;
								this._insertTopPopup.HorizontalOffset = ( p.X + ( width / 2 ) - ( this._insertTop.DesiredSize.Width * floatingWindowZoomFactor / 2 ) ) / floatingWindowZoomFactor;
							}

							if ( null != this._insertBottom )
							{
								this._insertBottom.FlowDirection = this.FlowDirection;
								IGPopupHelper.OpenPopup( this._insertBottomPopup, this.XamDock );
								this._insertBottom.Measure( new Size( Double.PositiveInfinity, Double.PositiveInfinity ) );

								// The bottom indicator is placed so its lower edge meets the
								// panel's bottom edge: p.Y + height minus its own scaled height.
								this._insertBottomPopup.VerticalOffset = ( p.Y + ( height - ( this._insertBottom.DesiredSize.Height * floatingWindowZoomFactor ) ) ) / floatingWindowZoomFactor;
								this._insertBottomPopup.HorizontalOffset = ( p.X + ( width / 2 ) - ( this._insertBottom.DesiredSize.Width * floatingWindowZoomFactor / 2 ) ) / floatingWindowZoomFactor;
							}
						}
					} ) );
			}
			else
			{
				this.CloseInsertIndicators();
			}

		}

		#endregion //OpenInsertIndicators

		#region CloseInsertIndicators

		/// <summary>
		/// Controls hiding the insert indicators
		/// </summary>
		protected virtual void CloseInsertIndicators()
		{
			// All four popups are closed whether or not a child was ever assigned to them.
			IGPopupHelper.ClosePopup( this._insertBottomPopup );
			IGPopupHelper.ClosePopup( this._insertRightPopup );
			IGPopupHelper.ClosePopup( this._insertTopPopup );
			IGPopupHelper.ClosePopup( this._insertLeftPopup );
		}

		#endregion //CloseInsertIndicators

		#region EnsureVisualStates

		/// <summary>
		/// Opens or closes the indicator popups and updates the visual state to reflect
		/// the current <see cref="IsOpen"/> and <see cref="SupportedDockTypes"/> values.
		/// </summary>
		protected virtual void EnsureVisualStates()
		{
			// In design mode no popups are opened or closed, but the visual state below is still
			// set.
			if ( !DesignerProperties.GetIsInDesignMode( this ) )
			{
				if ( this.IsOpen )
				{
					// Insert indicators are handled first (their placement is itself queued), then
					// the main popup's open is queued; the queued action checks IsOpen again and
					// closes instead if it has since turned false.
					this.OpenInsertIndicators();
					this.Dispatcher.BeginInvoke(
					new Action( delegate
					{
						if ( this.IsOpen )
							IGPopupHelper.OpenPopup( this._mainPopup, this.XamDock );
						else
							IGPopupHelper.ClosePopup( this._mainPopup );
					}
					) );
				}
				else
				{
					// Call CloseInsertIndicators immediately and queue closing of the floating popup.
					this.CloseInsertIndicators();
					// Closing the main popup is queued while the edge indicators close at once.
					this.Dispatcher.BeginInvoke(
						new Action( delegate
						{
							IGPopupHelper.ClosePopup( this._mainPopup );
						}
						) );
				}
			}

			// Each state name matches the enum member name, so a template needs states with these
			// names; any value not listed leaves the current state unchanged.
			switch ( this.SupportedDockTypes )
			{
				case SupportedDockTypes.All:
					VisualStateManager.GoToState( this, "All", false );
					break;
				case SupportedDockTypes.TabsHorizontalOnly:
					VisualStateManager.GoToState( this, "TabsHorizontalOnly", false );
					break;
				case SupportedDockTypes.TabsOnly:
					VisualStateManager.GoToState( this, "TabsOnly", false );
					break;
				case SupportedDockTypes.TabsSplitGlobal:
					VisualStateManager.GoToState( this, "TabsSplitGlobal", false );
					break;
				case SupportedDockTypes.TabsSplitLocal:
					VisualStateManager.GoToState( this, "TabsSplitLocal", false );
					break;
				case SupportedDockTypes.TabsVerticalOnly:
					VisualStateManager.GoToState( this, "TabsVerticalOnly", false );
					break;
				case SupportedDockTypes.SingleTabOnly:
					VisualStateManager.GoToState( this, "SingleTabOnly", false );
					break;
				case SupportedDockTypes.HorizontalSplitLeft:
					VisualStateManager.GoToState( this, "HorizontalSplitLeft", false );
					break;
				case SupportedDockTypes.HorizontalSplitCenter:
					VisualStateManager.GoToState( this, "HorizontalSplitCenter", false );
					break;
				case SupportedDockTypes.HorizontalSplitRight:
					VisualStateManager.GoToState( this, "HorizontalSplitRight", false );
					break;
				case SupportedDockTypes.VerticalSplitTop:
					VisualStateManager.GoToState( this, "VerticalSplitTop", false );
					break;
				case SupportedDockTypes.VerticalSplitCenter:
					VisualStateManager.GoToState( this, "VerticalSplitCenter", false );
					break;
				case SupportedDockTypes.VerticalSplitBottom:
					VisualStateManager.GoToState( this, "VerticalSplitBottom", false );
					break;
				case SupportedDockTypes.SplitGlobal:
					VisualStateManager.GoToState( this, "SplitGlobal", false );
					break;
			}
		}

		#endregion //EnsureVisualStates

		#endregion //Protected    
    
		#region Public

		#region OnApplyTemplate

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"></see>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The `as` casts give null when a part is missing or is not a DockTypeIndicator.
			this._insertTop = this.GetTemplateChild( "InsertTop" ) as DockTypeIndicator;
			this._insertLeft = this.GetTemplateChild( "InsertLeft" ) as DockTypeIndicator;
			this._insertRight = this.GetTemplateChild( "InsertRight" ) as DockTypeIndicator;
			this._insertBottom = this.GetTemplateChild( "InsertBottom" ) as DockTypeIndicator;

			// When the template is applied again, the previous RootPanel is emptied before the new
			// one is looked up.
			if ( null != this._rootPanel && !DesignerProperties.GetIsInDesignMode( this ) )
			{
				this._rootPanel.Children.Clear();
			}

			this._rootPanel = this.GetTemplateChild( "RootPanel" ) as Panel;

			if ( null != this._rootPanel && !DesignerProperties.GetIsInDesignMode( this ) )
			{
				// The parts are removed from the template panel because an element can have only
				// one parent, and they are about to become popup children.
				this._rootPanel.Children.Remove( this._insertTop );
				this._rootPanel.Children.Remove( this._insertLeft );
				this._rootPanel.Children.Remove( this._insertRight );
				this._rootPanel.Children.Remove( this._insertBottom );

				// The popup children are set on a later dispatcher turn, after the removal from
				// the template panel.
				this.Dispatcher.BeginInvoke(
					new Action( delegate
						{
							this._insertTopPopup.Child = this._insertTop;
							this._insertLeftPopup.Child = this._insertLeft;
							this._insertRightPopup.Child = this._insertRight;
							this._insertBottomPopup.Child = this._insertBottom;
						}
						) );

			}

			// Runs after the parts are found, so that positioning in OpenInsertIndicators can use
			// them.
			this.EnsureVisualStates();
		}

		#endregion //OnApplyTemplate

		#region DockIndicator_Loaded

		private void DockIndicator_Loaded( object sender, RoutedEventArgs e )
		{
			if ( !DesignerProperties.GetIsInDesignMode( this ) )
			{
				// Opens the root popup with the current XamDock, which may still be null if no
				// dock has been assigned yet.
				IGPopupHelper.OpenPopup( this._rootPopup, this.XamDock );
			}
		}

		#endregion //DockIndicator_Loaded

		#endregion //Public

		#endregion //Methods
	}
}
