using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls
{
	/// <summary>
	/// Represents a control that enables a user to select from a range of values by moving a Thumb control along a Track.
	/// </summary>
	public class ExtendedSlider : Slider
	{
		/// <summary>
		/// Identifies the TrackBackground dependency property.
		/// </summary>
		public static readonly DependencyProperty TrackBackgroundProperty =
			DependencyProperty.Register("TrackBackground", typeof(Brush), typeof(ExtendedSlider), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the brush for the Track background.
		/// </summary>
		public Brush TrackBackground
		{
			// The slider itself never reads this brush. It only takes effect where the control
			// template binds to it. The default is null.
			get { return (Brush)this.GetValue(TrackBackgroundProperty); }
			set { this.SetValue(TrackBackgroundProperty, value); }
		}

		/// <summary>
		/// Identifies the ThumbBackground dependency property.
		/// </summary>
		public static readonly DependencyProperty ThumbBackgroundProperty =
			DependencyProperty.Register("ThumbBackground", typeof(Brush), typeof(ExtendedSlider), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the brush for the Thumb background.
		/// </summary>
		public Brush ThumbBackground
		{
			// Same as TrackBackground: it only takes effect through the template. The default is
			// null.
			get { return (Brush)this.GetValue(ThumbBackgroundProperty); }
			set { this.SetValue(ThumbBackgroundProperty, value); }
		}
	}
}
