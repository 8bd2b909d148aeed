/*
 * Supplies two brush properties, Color1 and Color2, with no default value and no change handling,
 * for a template to bind to. The content control adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls
{
	public class MapMock : ContentControl
	{
		public static readonly DependencyProperty Color1Property =
			DependencyProperty.Register("Color1", typeof (Brush), typeof (MapMock), null);

		public static readonly DependencyProperty Color2Property =
			DependencyProperty.Register("Color2", typeof (Brush), typeof (MapMock), null);

		public Brush Color1
		{
			get { return (Brush) GetValue(Color1Property); }
			set { SetValue(Color1Property, value); }
		}

		public Brush Color2
		{
			get { return (Brush) GetValue(Color2Property); }
			set { SetValue(Color2Property, value); }
		}
	}
}
