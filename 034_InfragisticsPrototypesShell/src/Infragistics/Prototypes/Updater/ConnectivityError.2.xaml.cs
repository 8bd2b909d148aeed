/*
 * Shows at most one connectivity error window at a time: a static flag stops a second window from
 * opening, and closing the window runs the caller's callback, clears the flag and raises
 * DialogClosed.
 */
using Infragistics.Controls.Layouts;
using Infragistics.Prototypes.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services.Update;

namespace Infragistics.Prototypes.Updater
{
	public partial class ConnectivityError : ExtendedChildWindow
	{
		public ConnectivityError()
		{
			InitializeComponent();
			
		}

		private static bool _IsInstanceOpen = false;

		public static void ShowDialog(Action callback)
		{
			// If a window is already open, no new one is made and the callback runs at once, so
			// every caller still gets its callback.
			if (!_IsInstanceOpen)
			{
				_IsInstanceOpen = true; 
				var dialog=new ConnectivityError();
				if (callback != null)
				{
					dialog.Closing += (sender, args) => callback();
				}
				dialog.UpdateLayout();
				dialog.Show();
			}
			else if (callback != null) callback();
		}

		public void OnOkayClick(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			_IsInstanceOpen = false;
            
			if (DialogClosed != null)
			{
				DialogClosed(this,new EventArgs());
			}
		}

		public event EventHandler DialogClosed;
	}
}
