/*
 * Text box that keeps Up and Down keys, and any key already handled, away from TextBox's own key
 * handling.
 */
namespace Infragistics.Prototypes.IOS.Design.Editors
{
	using System.Windows.Controls;
	using System.Windows.Input;
	using global::System.Windows;

	public class TimeUpDownTextBox : TextBox
	{


		protected override void OnKeyDown(KeyEventArgs e)
		{
			
			if (e.Key == Key.Up || e.Key == Key.Down)
				e.Handled = true;

			if (!e.Handled)
				base.OnKeyDown( e );
		}
	}
}
