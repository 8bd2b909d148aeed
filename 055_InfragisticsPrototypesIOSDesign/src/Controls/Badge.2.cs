/*
 * Declares a Content dependency property on the badge itself, null by default, and reads and
 * writes it through the base GetValue and SetValue.
 */
using System.Windows;
using Infragistics.Prototypes.Controls;
using System.Windows.Controls;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
	public class Badge : ReplaceableContentControl
	{
		public static readonly DependencyProperty ContentProperty =
		  DependencyProperty.Register("Content",
		  typeof(object), typeof(Badge), new PropertyMetadata(null));

		public object Content
		{
			get
			{
				return base.GetValue(ContentProperty);
			}
			set
			{
				base.SetValue(ContentProperty, value);
			}
		}

	}
}
