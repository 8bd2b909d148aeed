using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls
{
	/// <summary>
	/// It represents a search box
	/// </summary>
	public class SearchBox : Control
	{
		/// <summary>
		/// Corner Radius
		/// </summary>
		public CornerRadius CornerRadius
		{
			get { return (CornerRadius)GetValue( CornerRadiusProperty ); }
			set { SetValue( CornerRadiusProperty, value ); }
		}

		/// <summary>
		/// Text
		/// </summary>
		public string Text
		{
			get { return (string)GetValue( TextProperty ); }
			set { SetValue( TextProperty, value ); }
		}

		/// <summary>
		/// Watermark Text
		/// </summary>
		public string WatermarkText
		{
			get { return (string)GetValue( WatermarkTextProperty ); }
			set { SetValue( WatermarkTextProperty, value ); }
		}

		public TextBlock WatermarkTextBlock
		{
			get
			{
				// Searched in the visual tree on every read, never cached.
				return this.FindVisualChildByType<TextBlock>( x => x.Name == "WatermarkTextBlock", false );
			}
		}

		/// <summary>
		/// Close button
		/// </summary>
		private Button _closeButton;
		/// <summary>
		/// Watermark textbox
		/// </summary>
		private WatermarkedTextBox _watermark;
		/// <summary>
		/// Corner Radius DP
		/// </summary>
		public static readonly DependencyProperty CornerRadiusProperty =
			DependencyProperty.Register( "CornerRadius", typeof( CornerRadius ), typeof( SearchBox ), new PropertyMetadata( default( CornerRadius ) ) );

		/// <summary>
		/// Text DP
		/// </summary>
		public static readonly DependencyProperty TextProperty =
			DependencyProperty.Register( "Text", typeof( string ), typeof( SearchBox ), new PropertyMetadata( null ) );

		/// <summary>
		/// Watermark Text DP
		/// </summary>
		public static readonly DependencyProperty WatermarkTextProperty =
			DependencyProperty.Register( "WatermarkText", typeof( string ), typeof( SearchBox ), new PropertyMetadata( null ) );

		public SearchBox()
		{
			DefaultStyleKey = typeof( SearchBox );
		}

		/// <summary>
		/// Overrides OnApply Template
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// Both template parts are optional. Without Close, clearing is never wired; without
			// Watermark, no focus is moved.
			this._watermark = GetTemplateChild( "Watermark" ) as WatermarkedTextBox;
			this._closeButton = GetTemplateChild( "Close" ) as Button;
			if ( this._closeButton != null )
			{
				this._closeButton.Click += CloseClick;
			}
		}

		/// <summary>
		/// Close Click
		/// </summary>
		/// <param name="sender">Object instance</param>
		/// <param name="e">Event args</param>
		private void CloseClick( object sender, RoutedEventArgs e )
		{
			// Assigns only when there is text, so a null Text stays null instead of becoming
			// empty.
			if ( !String.IsNullOrEmpty( this.Text ) )
			{
				this.Text = string.Empty;
			}
			// Focus goes back to the text box so a new search can be typed at once.
			if ( this._watermark != null )
			{
				this._watermark.Focus();
			}
		}
	}
}
