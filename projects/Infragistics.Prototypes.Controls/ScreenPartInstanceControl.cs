/*
 * A content control for screen parts that can clip its content to its own arranged bounds and, in
 * edit mode, show a template border that reaches far beyond its edges. The clip is rebuilt from
 * ArrangeOverride when the arranged size changes and from the ClipToContainer callback. The
 * overlay is looked up in OnApplyTemplate, then shown and sized by EditMode changes and resized on
 * SizeChanged. ScreenPartPath and NestedInsideItself are only stored here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls
{
	/// <summary>
	/// Screen Part Instance Control used on the UX Designer to render having options to set if could be nested inside itself or not
	/// This client control is to use the custom implemented control to draw ScreenParts
	/// </summary>
	public class ScreenPartInstanceControl : ContentControl
	{
		public static readonly DependencyProperty ScreenPartPathProperty =
			DependencyProperty.Register( "ScreenPartPath", typeof( string ), typeof( ScreenPartInstanceControl ), new PropertyMetadata( null ) );
		public static readonly DependencyProperty ClipToContainerProperty =
			DependencyProperty.Register("ClipToContainer", typeof( bool ), typeof( ScreenPartInstanceControl ), new PropertyMetadata( true, OnClipToContainerChanged ) );

		public static readonly DependencyProperty EditModeProperty =
			DependencyProperty.Register( "EditModeProperty", typeof( bool ), typeof( ScreenPartInstanceControl ), new PropertyMetadata( false, OnEditModePropertyChanged ) );

		public static readonly DependencyProperty NestedInsideItselfProperty =
			DependencyProperty.Register( "NestedInsideItself", typeof( bool ), typeof( ScreenPartInstanceControl ), new PropertyMetadata( false ) );

		/// <summary>
		/// Each overlay border side is this thick, and its width is the control size plus twice
		/// this. For a 200-wide control the overlay is 20198 wide, with a 200-wide hole in the
		/// middle.
		/// </summary>
		private const int OverlayThickness = 9999;
		/// <summary>
		/// Arranged size used for the last clip. It starts at 0 by 0, so a first arrange at that
		/// size does not build a clip.
		/// </summary>
		private Size _lastSize;

		private Border _backgroundOverlay;

		public ScreenPartInstanceControl()
		{
			DefaultStyleKey = typeof(ScreenPartInstanceControl);
			SizeChanged += OnSizeChanged;
		}

		public bool NestedInsideItself
		{
			get { return (bool)GetValue( NestedInsideItselfProperty ); }
			set { SetValue( NestedInsideItselfProperty, value ); }
		}

		public string ScreenPartPath
		{
			get { return (string)GetValue( ScreenPartPathProperty ); }
			set { SetValue( ScreenPartPathProperty, value ); }
		}

		public bool ClipToContainer
		{
			get { return (bool)GetValue( ClipToContainerProperty ); }
			set { SetValue( ClipToContainerProperty, value ); }
		}

		public bool EditMode
		{
			get { return (bool)GetValue( EditModeProperty ); }
			set { SetValue( EditModeProperty, value ); }
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// The next lines use the result without a null check, so the template needs a Border
			// named BackgroundOverlay.
			_backgroundOverlay = GetTemplateChild( "BackgroundOverlay" ) as Border;
			_backgroundOverlay.BorderThickness = new Thickness( OverlayThickness, OverlayThickness, OverlayThickness, OverlayThickness );
			// The negative left and top margin moves the overlay up and left by one border
			// thickness, so the hole sits over the control.
			_backgroundOverlay.Margin = new Thickness( -OverlayThickness, -OverlayThickness, 0, 0 );
		}

		protected override Size ArrangeOverride( Size finalSize )
		{
			Size arrangedSize = base.ArrangeOverride( finalSize );
			// A new geometry is built only when the size changes, not on every arrange pass.
			if ( _lastSize != arrangedSize )
			{
				UpdateClip( arrangedSize );
				_lastSize = arrangedSize;
			}
			return arrangedSize;
		}

		private static void OnClipToContainerChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			var control = (ScreenPartInstanceControl)d;
			control.UpdateClip();
		}

		private static void OnEditModePropertyChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			var control = (ScreenPartInstanceControl)d;
			control.UpdateEditMode();
		}

		private void OnSizeChanged( object sender, SizeChangedEventArgs e )
		{
			// While the overlay is collapsed it is not resized. UpdateEditMode resizes it when
			// edit mode turns it on.
			if ( _backgroundOverlay != null && _backgroundOverlay.Visibility == Visibility.Visible )
			{
				_backgroundOverlay.Width = ActualWidth + (2 * OverlayThickness);
				_backgroundOverlay.Height = ActualHeight + (2 * OverlayThickness);
			}
		}

		private void UpdateEditMode()
		{
			if ( _backgroundOverlay != null )
			{
				_backgroundOverlay.Visibility = EditMode ? Visibility.Visible : Visibility.Collapsed;
				_backgroundOverlay.Width = ActualWidth + (2 * OverlayThickness);
				_backgroundOverlay.Height = ActualHeight + (2 * OverlayThickness);
			}
		}

		private void UpdateClip()
		{
			// ActualWidth and ActualHeight are 0 before the first layout. The size check in
			// ArrangeOverride rebuilds the clip once the size changes.
			UpdateClip( new Size( ActualWidth, ActualHeight ) );
		}

		private void UpdateClip( Size size )
		{
			Clip = ClipToContainer ? new RectangleGeometry()
			{
				Rect = new Rect( 0, 0, size.Width, size.Height )
			} : null;
		}
	}
}
