using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls
{
	/// <summary>
	/// It represents an instance of an undefined control.
	/// </summary>
	public class UndefinedControl : Control
	{
		/// <summary>
		/// It represents the description text
		/// </summary>
		public static readonly DependencyProperty DescriptionTextProperty =
			DependencyProperty.Register( "DescriptionText", typeof( string ), typeof( UndefinedControl ), null );

		/// <summary>
		/// It represents the image source
		/// </summary>
		public static readonly DependencyProperty ImageSourceProperty =
			DependencyProperty.Register( "ImageSource", typeof( ImageSource ), typeof( UndefinedControl ), null );

		/// <summary>
		/// It represents the description text
		/// </summary>
		public string DescriptionText
		{
			// Registered without metadata, so this reads null until it is set.
			get { return (string)GetValue( DescriptionTextProperty ); }
			set { SetValue( DescriptionTextProperty, value ); }
		}

		/// <summary>
		/// It represents the image source
		/// </summary>
		public ImageSource ImageSource
		{
			// Also null by default; the control can be shown with no image.
			get { return (ImageSource)GetValue( ImageSourceProperty ); }
			set { SetValue( ImageSourceProperty, value ); }
		}
	}
}
