/*
 * Shows a text message: setting the Message dependency property, by code or by binding, copies the
 * new value into the Text element through the change callback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Player
{
	public partial class PlayerMessagePanel : UserControl
	{
		public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
			"Message", typeof( string ), typeof( PlayerMessagePanel ), new PropertyMetadata( new PropertyChangedCallback(MessageChanged) ) );

		public PlayerMessagePanel()
		{
			InitializeComponent();
		}

		public string Message
		{
			get { return (string) GetValue( MessageProperty ); }
			set { SetValue( MessageProperty, value ); }
		}

		/// <summary>
		/// Static, as dependency-property callbacks are; the panel instance comes from the sender.
		/// </summary>
		private static void MessageChanged( DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e )
		{
			var userCtrl = (PlayerMessagePanel) dependencyObject;
			userCtrl.Text.Text = (string) e.NewValue;
		}
	}
}
