/*
 * Field item control that only sets its own type as the default style key.
 */
using System.Windows;
namespace Infragistics.Controls.Grids.Primitives
{
	public class MeasureFieldItemControl : FieldItemControl
	{
		public MeasureFieldItemControl()
		{
			base.DefaultStyleKey = typeof(MeasureFieldItemControl);
		}
	}
}
