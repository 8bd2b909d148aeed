/*
 * Implements a screen color picker. Clicking the templated toggle button snapshots the
 * application's root visual into a bitmap and sizes an overlay popup to cover the root. Each mouse
 * move over the overlay then positions a cursor and a magnifier and samples the snapshot pixel
 * under the pointer into CurrentBrush. A left click on the overlay ends the operation and raises
 * BrushSelected, Escape ends it and raises CurrentOperationCanceled, and losing button focus while
 * active just ends it. While IsActive is true, root size changes re-fit the overlay and mark the
 * snapshot for recapture on the next overlay mouse move.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Infragistics.Models.PropertyEditor.EditControls.ColorPicker
{
	/// <summary>
	/// The control that allows you to pick color from the different parts of the screen.
	/// </summary>
	public class EyeDropper : ContentControl
	{
		#region Members

		/// <summary>
		/// Identifies the <see cref="CurrentBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CurrentBrushProperty =
			DependencyProperty.Register( "CurrentBrush", typeof( SolidColorBrush ), typeof( EyeDropper ), new PropertyMetadata( null ) );

		/// <summary>
		/// Identifies the <see cref="IsActive"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsActiveProperty =
			DependencyProperty.Register( "IsActive", typeof( bool ), typeof( EyeDropper ), new PropertyMetadata( false, OnIsActiveChanged ) );

		/// <summary>
		/// Identifies the <see cref="IsMouseOver"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsMouseOverProperty =
			DependencyProperty.Register( "IsMouseOver", typeof( bool ), typeof( EyeDropper ), new PropertyMetadata( false ) );

		private ToggleButton _button;
		private FrameworkElement _overlay;
		private Popup _container;
		private FrameworkElement _cursor;
		private FrameworkElement _magnifier;
		private Image _magnifierImage;
		/// <summary>
		/// Pointer position relative to the root, recorded over the button, so ButtonClick can
		/// place the cursor before any overlay mouse move has happened.
		/// </summary>
		private Point _lastAbsoluteMousePositionWhileIsNotActive;
		private Border _magnifierShape;
		/// <summary>
		/// Set after a root resize so the next overlay mouse move retakes the snapshot at the new
		/// size instead of sampling a stale one.
		/// </summary>
		private bool _captureImageOnNextMouseMove;
		private WriteableBitmap _rootImageCapture;
		private WriteableBitmap _magnifiedImage;
		/// <summary>
		/// Reused buffer of source pixel indexes, one per magnifier pixel, or -1 when the column
		/// falls outside the snapshot.
		/// </summary>
		private List<int> _pixelIndexes;

		#endregion // Members

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="EyeDropper"/> class.
		/// </summary>
		public EyeDropper( )
		{
			DefaultStyleKey = typeof( EyeDropper );
			_pixelIndexes = new List<int>( );
		}

		#endregion // Constructor

		#region Properties

		/// <summary>
		/// Gets or sets the <see cref="SolidColorBrush"/> the user has picked.
		/// </summary>
		public SolidColorBrush CurrentBrush
		{
			get
			{
				return (SolidColorBrush)GetValue( CurrentBrushProperty );
			}
			set
			{
				SetValue( CurrentBrushProperty, value );
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the user is dropping the eyes on something.
		/// </summary>
		public bool IsActive
		{
			get
			{
				return (bool)GetValue( IsActiveProperty );
			}
			set
			{
				SetValue( IsActiveProperty, value );
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the mouse pointer is over the <see cref="EyeDropper"/> control.
		/// </summary>
		public bool IsMouseOver
		{
			get
			{
				return (bool)GetValue( IsMouseOverProperty );
			}
			set
			{
				SetValue( IsMouseOverProperty, value );
			}
		}

		/// <summary>
		/// Gets the visual tree root from the application.
		/// </summary>
		/// <remarks>
		/// The <see cref="UIElement"/> instance hosting the UI of the application.
		/// </remarks>
		public UIElement RootVisual
		{
			get
			{
				return Application.Current.RootVisual;
			}
		}

		#endregion // Properties

		#region Methods

		/// <summary>
		/// Builds the visual tree for the <see cref="EyeDropper"/> control when a new template is applied.
		/// </summary>
		public override void OnApplyTemplate( )
		{
			base.OnApplyTemplate( );

			// Detaches handlers from the previous template parts before they are replaced, so a
			// re-applied template does not leave handlers on old elements.
			if ( _button != null && _overlay != null )
			{
				this.KeyDown -= new KeyEventHandler( this.OnKeyDown );
				_button.Click -= new RoutedEventHandler( this.ButtonClick );
				_button.LostFocus -= new RoutedEventHandler( this.ButtonLostFocus );
				_button.MouseMove -= new MouseEventHandler( this.ButtonMouseMove );

				_overlay.MouseMove -= this.OverlayMouseMove;
				_overlay.MouseLeave -= new MouseEventHandler( this.OverlayMouseLeave );
				_overlay.MouseLeftButtonDown -= new MouseButtonEventHandler( this.OverlayMouseLeftButtonDown );
			}

			_button = this.GetTemplateChild( "Button" ) as ToggleButton;
			_cursor = this.GetTemplateChild( "Cursor" ) as FrameworkElement;
			_magnifier = this.GetTemplateChild( "Magnifier" ) as FrameworkElement;
			_magnifierShape = this.GetTemplateChild( "MagnifierShape" ) as Border;
			_magnifierImage = this.GetTemplateChild( "MagnifierImage" ) as Image;
			_overlay = this.GetTemplateChild( "Overlay" ) as FrameworkElement;
			_container = this.GetTemplateChild( "Container" ) as Popup;

			// Handlers are attached only when all seven parts exist, so a template missing any
			// part leaves the control inert.
			if ( _button != null && _cursor != null && _magnifier != null && _magnifierImage != null && _overlay != null && _container != null && _magnifierShape != null )
			{
				this.KeyDown += new KeyEventHandler( this.OnKeyDown );
				_button.Click += new RoutedEventHandler( this.ButtonClick );
				_button.LostFocus += new RoutedEventHandler( this.ButtonLostFocus );
				_button.MouseMove += new MouseEventHandler( this.ButtonMouseMove );

				_overlay.MouseMove += this.OverlayMouseMove;
				_overlay.MouseLeave += new MouseEventHandler( this.OverlayMouseLeave );
				_overlay.MouseLeftButtonDown += new MouseButtonEventHandler( this.OverlayMouseLeftButtonDown );
			}
		}

		/// <summary>
		/// Finishes the current eyes dropping operation.
		/// </summary>
		public void FinishCurrentOperation( )
		{
			// Dereferences _button, so this requires a template that supplied the Button part.
			// CurrentBrush is left as is, so callers can still read the last sampled brush
			// afterward.
			_button.IsChecked = false;
			_rootImageCapture = null;
			_magnifiedImage = null;
			IsActive = false;
			IsMouseOver = false;

			this.IsEnabled = false;
			this.IsEnabled = true;
		}

		private void ButtonMouseMove( object sender, MouseEventArgs e )
		{
			_lastAbsoluteMousePositionWhileIsNotActive = e.GetPosition( this.RootVisual );
		}

		/// <summary>
		/// Subscribes to the root's SizeChanged only while the picker is active and removes the
		/// subscription when it becomes inactive. This assumes RootVisual is a FrameworkElement.
		/// </summary>
		private static void OnIsActiveChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			var target = (EyeDropper)d;
			var root = (FrameworkElement)target.RootVisual;

			if ( target.IsActive )
			{
				root.SizeChanged += target.RootVisualSizeChanged;
			}
			else
			{
				root.SizeChanged -= target.RootVisualSizeChanged;
			}
		}

		private void RootVisualSizeChanged( object sender, SizeChangedEventArgs e )
		{
			// Deferred through the dispatcher so the work runs after the current size-change
			// notification.
			Deployment.Current.Dispatcher.BeginInvoke(
				( ) =>
				{
					this.UpdateContainerBounds( );
					_captureImageOnNextMouseMove = true;
				} );
		}

		private void ButtonLostFocus( object sender, RoutedEventArgs e )
		{
			if ( this.IsActive )
			{
				this.FinishCurrentOperation( );
			}
		}

		/// <summary>
		/// Any key other than Escape is ignored here.
		/// </summary>
		private void OnKeyDown( object sender, KeyEventArgs e )
		{
			// Cancel the operation when Escape is pressed.
			if ( e.Key == Key.Escape )
			{
				this.FinishCurrentOperation( );
				this.NotifyCurrentOperationCanceled( EventArgs.Empty );
			}
		}

		private void OverlayMouseLeftButtonDown( object sender, MouseButtonEventArgs e )
		{
			this.FinishCurrentOperation( );

			// Raised after FinishCurrentOperation, so handlers see the picker already inactive,
			// with the brush sampled by the last mouse move.
			this.NotifyBrushSelected( new BrushSelectedEventArgs
			{
				SelectedBrush = this.CurrentBrush
			} );
		}

		private void OverlayMouseLeave( object sender, MouseEventArgs e )
		{
			this.IsMouseOver = false;
		}

		private void OverlayMouseMove( object sender, MouseEventArgs e )
		{
			if ( !this.IsMouseOver )
			{
				this.IsMouseOver = true;
			}

			if ( _captureImageOnNextMouseMove )
			{
				this.CaptureImage( );
			}

			if ( this.IsActive )
			{
				var overlayPosition = e.GetPosition( this.RootVisual );
				this.UpdateCursorPositionAndSelectedBrush( overlayPosition );
			}
		}

		/// <summary>
		/// The order matters here. The overlay is fitted first, and the snapshot is taken before
		/// the first sample, because SetCurrentBrush reads _rootImageCapture.
		/// </summary>
		private void ButtonClick( object sender, RoutedEventArgs e )
		{
			this.UpdateContainerBounds( );
			this.CaptureImage( );
			this.IsActive = true;
			this.IsMouseOver = true;
			this.UpdateCursorPositionAndSelectedBrush( _lastAbsoluteMousePositionWhileIsNotActive );
		}

		private void UpdateCursorPositionAndSelectedBrush( Point mousePosition )
		{
			var root = (FrameworkElement)this.RootVisual;

			// Cursor
			Canvas.SetLeft( _cursor, mousePosition.X - 8 );
			Canvas.SetTop( _cursor, mousePosition.Y - 8 );

			// Magnifier
			var x = mousePosition.X - 45 + 5;
			var y = mousePosition.Y - 45 + 5;
			var cornerRadius = new CornerRadius( 0, 50, 50, 50 );

			// Near the right edge the magnifier flips to the left of the pointer. For example,
			// with root width 1000 and X = 950 (> 895), x becomes 950 - 149 = 801 instead of 910.
			if ( mousePosition.X > root.ActualWidth - 105 )
			{
				x = mousePosition.X - 45 - 100 - 4;
				// The zero-radius corner marks the corner nearest the pointer, so it moves along
				// with each flip.
				cornerRadius.TopLeft = 50;
				cornerRadius.TopRight = 0;
			}

			// When the pointer is near the bottom edge, the magnifier is placed above it. The zero
			// corner then moves to the bottom, on whichever side the horizontal check left it.
			if ( mousePosition.Y > root.ActualHeight - 106 )
			{
				y = mousePosition.Y - 45 - 100 - 4;

				if ( cornerRadius.TopLeft == 0 )
				{
					cornerRadius.TopLeft = 50;
					cornerRadius.BottomLeft = 0;
					cornerRadius.BottomRight = 50;
				}
				else if ( cornerRadius.TopRight == 0 )
				{
					cornerRadius.TopRight = 50;
					cornerRadius.BottomLeft = 50;
					cornerRadius.BottomRight = 0;
				}
			}

			_magnifierShape.CornerRadius = cornerRadius;

			Canvas.SetLeft( _magnifier, x );
			Canvas.SetTop( _magnifier, y );

			this.SetCurrentBrush( mousePosition );
		}

		/// <summary>
		/// Sampling reads this static snapshot, not the live screen. The width and height are
		/// truncated to integers.
		/// </summary>
		private void CaptureImage( )
		{
			var root = (FrameworkElement)this.RootVisual;
			_rootImageCapture = WriteableBitmap.Create( (int)root.ActualWidth, (int)root.ActualHeight );

			_rootImageCapture.Render( root, null );
			_rootImageCapture.Invalidate( );

			_captureImageOnNextMouseMove = false;
		}

		/// <summary>
		/// Shifts the popup by the negative of this control's position within the root, so the
		/// overlay's origin coincides with the root's. For example, a control at (120, 40) gives
		/// offsets (-120, -40).
		/// </summary>
		private void UpdateContainerBounds( )
		{
			var root = (FrameworkElement)this.RootVisual;
			_overlay.Width = root.ActualWidth;
			_overlay.Height = root.ActualHeight;

			var transform = this.TransformToVisual( this.RootVisual );
			var position = transform.Transform( new Point( 0, 0 ) );
			_container.HorizontalOffset = -position.X;
			_container.VerticalOffset = -position.Y;
		}

		private void SetCurrentBrush( Point mousePosition )
		{
			var root = (FrameworkElement)this.RootVisual;
			// The row-major index into the snapshot. With PixelWidth 800 and the pointer at (10.6,
			// 3.2), the index is 800 * 3 + 10 = 2410.
			var index = Convert.ToInt32( _rootImageCapture.PixelWidth * Math.Floor( mousePosition.Y ) + Math.Floor( mousePosition.X ) );

			// Positions outside the root produce a black brush instead of reading the snapshot.
			if ( mousePosition.X < 0 || mousePosition.Y < 0 || mousePosition.X >= root.ActualWidth || mousePosition.Y >= root.ActualHeight )
			{
				this.CurrentBrush = new SolidColorBrush( Colors.Black );
			}
			else
			{
				// On a little-endian platform, the bytes of the packed pixel run blue, green, red,
				// alpha from index 0, hence the reversed order passed to FromArgb.
				var color = BitConverter.GetBytes( _rootImageCapture.Pixels[index] );
				var currentColor = Color.FromArgb( color[3], color[2], color[1], color[0] );
				this.CurrentBrush = new SolidColorBrush( currentColor );
			}

			// Raised on every sample, including the black brush used outside the root.
			this.NotifyCurrentBrushChanged( new BrushSelectedEventArgs
			{
				SelectedBrush = this.CurrentBrush
			} );

			_magnifiedImage = WriteableBitmap.Create( 90, 90 );
			_pixelIndexes.Clear( );

			// Builds a 15 by 15 pixel neighbourhood around the pointer. Each source row is
			// repeated 6 times (z) and each column 6 times (x), giving 90 by 90 = 8100 indexes,
			// one per magnifier pixel, so every source pixel becomes a 6 by 6 block.
			for ( var rowOffset = -7 ; rowOffset <= 7 ; rowOffset++ )
			{
				var indexRow = index + _rootImageCapture.PixelWidth * rowOffset;

				for ( var z = 0 ; z < 6 ; z++ )
				{
					for ( var columnOffset = -7 ; columnOffset <= 7 ; columnOffset++ )
					{
						for ( var x = 0 ; x < 6 ; x++ )
						{
							// Only the column is range-checked here. Rows above or below the
							// snapshot yield indexes outside the pixel array, which the copy loop
							// below handles.
							if ( mousePosition.X + columnOffset >= 0 && mousePosition.X + columnOffset < _rootImageCapture.PixelWidth )
							{
								_pixelIndexes.Add( indexRow + columnOffset );
							}
							else
							{
								_pixelIndexes.Add( -1 );
							}
						}
					}
				}
			}

			for ( var i = 0 ; i < _magnifiedImage.Pixels.Length ; i++ )
			{
				if ( i < _pixelIndexes.Count )
				{
					// Indexes that are -1 or beyond the snapshot are filled with the fixed hex
					// fill color rather than read.
					if ( _pixelIndexes[i] >= 0 && _pixelIndexes[i] < _rootImageCapture.Pixels.Length )
					{
						_magnifiedImage.Pixels[i] = _rootImageCapture.Pixels[_pixelIndexes[i]];
					}
					else
					{
						_magnifiedImage.Pixels[i] = int.Parse( "FF000000", NumberStyles.HexNumber );
					}
				}
			}

			_magnifierImage.Source = _magnifiedImage;
		}

		#endregion // Methods

		#region Events

		/// <summary>
		/// Occurs when a brush is selected.
		/// </summary>
		public event EventHandler<BrushSelectedEventArgs> BrushSelected;

		private void NotifyBrushSelected( BrushSelectedEventArgs e )
		{
			var handler = this.BrushSelected;
			if ( handler != null )
			{
				handler( this, e );
			}
		}

		/// <summary>
		/// Occurs when the current brush has changed.
		/// </summary>
		public event EventHandler<BrushSelectedEventArgs> CurrentBrushChanged;

		private void NotifyCurrentBrushChanged( BrushSelectedEventArgs e )
		{
			var handler = this.CurrentBrushChanged;
			if ( handler != null )
			{
				handler( this, e );
			}
		}

		/// <summary>
		/// Occurs when the current operation has been canceled.
		/// </summary>
		public event EventHandler<EventArgs> CurrentOperationCanceled;

		private void NotifyCurrentOperationCanceled( EventArgs e )
		{
			var handler = this.CurrentOperationCanceled;
			if ( handler != null )
			{
				handler( this, e );
			}
		}

		#endregion // Events
	}
}
