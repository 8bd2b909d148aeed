/*
 * Displays the key text for a named shortcut action. When the template is applied, and the running
 * Application implements IShortcutProvider, Text is replaced with the string the provider returns
 * for ShortcutAction; otherwise Text keeps whatever value was set on it.
 */
using System.Windows.Controls;
using System.Windows;

namespace Infragistics.Prototypes.Controls
{
	public class ShortcutVisualizer : Control
	{
		public static readonly DependencyProperty TextProperty = 
			DependencyProperty.Register ( "Text", typeof(string), typeof(ShortcutVisualizer), new PropertyMetadata ((string)null));

		public static readonly DependencyProperty ShortcutActionProperty = 
			DependencyProperty.Register ( "ShortcutAction", typeof(string), typeof(ShortcutVisualizer), new PropertyMetadata ((string)null));

		public string ShortcutAction
		{
			get { return (string)GetValue(ShortcutActionProperty); }
			set { SetValue(ShortcutActionProperty, value); }
		}

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		public override void OnApplyTemplate ()
		{
			var shortcutProvider = Application.Current as IShortcutProvider;
			if (shortcutProvider != null)
			{
				// Text is looked up only when the template is applied, so a later change to
				// ShortcutAction does not refresh it.
				this.Text = shortcutProvider.GetShortcutActionString (this.ShortcutAction);
			}

			base.OnApplyTemplate ();
		}
	}
}
