/*
 * Runs an action with the control disabled. The action must later call Success or Fault, which
 * marshal onto the dispatcher. Fault swaps the content for a button showing the exception, and
 * clicking it retries the stored action.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace CALTADEX.GUI
{
	public class FaultableControl : UserControl
	{
		private Action FaultableAction;
		private UIElement OriginalContent;
		private Button FB = new Button();

		public FaultableControl()
		{
			FB.Click += (Sender, Args) =>
			{
				Do(FaultableAction);
			};
		}

		public void Do(Action FaultableAction)
		{
			this.FaultableAction = FaultableAction;

			IsEnabled = false;

			FaultableAction();
		}

		public void Success()
		{
			Dispatcher.BeginInvoke(() =>
			{
				IsEnabled = true;
				FaultableAction = null;
				if (OriginalContent != null)
				{
					Content = OriginalContent;
					OriginalContent = null;
				}
			});
		}

		public void Fault(Exception Exception)
		{
			Dispatcher.BeginInvoke(() =>
			{
				IsEnabled = true;
				// A repeated fault only updates the button's text, so the first saved content is
				// kept.
				if (OriginalContent == null)
				{
					OriginalContent = (UIElement)Content;
					Content = FB;
				}
				FB.Content = Exception.ToString();
			});
		}
	}
}
