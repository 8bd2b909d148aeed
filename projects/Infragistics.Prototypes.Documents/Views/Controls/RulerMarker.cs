/*
 * A templatable control whose numeric Value and owning Ruler are dependency properties, so both
 * can be bound or styled; neither property registers metadata, so no change callback runs when
 * they are set.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views.Controls
{
	public class RulerMarker : Control
	{
		public double Value
		{
			get
			{
				return (double) GetValue(ValueProperty);
			}

			set
			{
				SetValue(ValueProperty, value);
			}
		}

		public Ruler Ruler
		{
			get
			{
				return (Ruler) GetValue(RulerProperty);
			}

			set
			{
				SetValue(RulerProperty, value);
			}
		}

		public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register("Value", typeof (double), typeof (RulerMarker), null);

		public static readonly DependencyProperty RulerProperty =
			DependencyProperty.Register("Ruler", typeof (Ruler), typeof (RulerMarker), null);
	}
}
