/*
 * Shows at most one update error window at a time, using the same pattern: a static flag set on
 * show and cleared on close, a callback hooked to Closing, and a DialogClosed event.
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
	public partial class UpdateError : ExtendedChildWindow
	{
		public UpdateError()
		{
			InitializeComponent();
			
		}

		private static bool _IsInstanceOpen = false;

		public static void ShowDialog(Action callback)
		{
			if (!_IsInstanceOpen)
			{
				_IsInstanceOpen = true; 
				var dialog=new UpdateError();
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
			// Clearing the shared static flag lets the next ShowDialog call open a new window, and
			// DialogClosed is raised only after that.
			_IsInstanceOpen = false;
            
			if (DialogClosed != null)
			{
				DialogClosed(this,new EventArgs());
			}
		}

		public event EventHandler DialogClosed;
	}
}
