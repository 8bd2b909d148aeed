/*
 * Code-behind for a panel that shows design choices as buttons inside DesignItemsControl. Prepare
 * must run before the view model is used. It stores the shell services and sets the DataContext to
 * a NewDesignViewModel, which shares the ActiveProjectCollection created in the constructor. Item
 * clicks are passed on as DesignClick. A key handler moves focus around the enabled buttons and
 * wraps at either end.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services;
using Infragistics.UX.Logging;
using System.Windows.Threading;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public partial class NewDesignPanel : UserControl
    {
        private IShellServices _services;

		// Events
		public event EventHandler DesignClick;

		// Properties
		internal ActiveProjectCollection ActiveProjectListViewModel { get; private set; }
		internal NewDesignViewModel NewDesignViewModel
		{
			// Null until Prepare sets the DataContext, and also null if the DataContext is later
			// replaced by another type.
			get { return DataContext as NewDesignViewModel; }
		}

		// Methods
		public NewDesignPanel()
		{
			this.InitializeComponent();
			this.ActiveProjectListViewModel = new ActiveProjectCollection();
		}

		public void FocusOnFirstItem()
		{
			var buttons = DesignItemsControl.FindVisualChildrenByType<Button>(x => x.IsEnabled).Cast<Button>().ToList();

			// Only enabled buttons count. The focus call is queued on the dispatcher instead of
			// being made at once, and nothing happens when no button is enabled.
			if (buttons.Count > 0)
				Deployment.Current.Dispatcher.BeginInvoke(() => buttons.First().Focus());
		}

		[LocalizationRequired(false)]
		internal void Prepare(IShellServices services, bool homePageInstance = false)
		{
			_services = services;
			this.DataContext = new NewDesignViewModel(services, this.ActiveProjectListViewModel, homePageInstance);
		}

		protected virtual void OnDesignClick()
		{
			if (this.DesignClick != null)
				this.DesignClick(this, EventArgs.Empty);
		}

		private void DesignsKeyDown(object sender, KeyEventArgs e)
		{
			// Up or Shift+Tab steps backward. Down or Tab without Shift steps forward, because
			// isTab excludes the Shift+Tab case.
			bool isShiftTab = e.Key == Key.Up || (Keyboard.Modifiers == ModifierKeys.Shift && e.Key == Key.Tab);
			bool isTab = e.Key == Key.Down || (!isShiftTab && e.Key == Key.Tab);

			if (isShiftTab || isTab)
			{
				var focusedButton = FocusManager.GetFocusedElement() as Button;
				var buttons = DesignItemsControl.FindVisualChildrenByType<Button>(x => x.IsEnabled).Cast<Button>().ToList();

				// IndexOf returns -1 when focus is outside the enabled buttons. Focus is then left
				// alone, but the key is still marked handled.
				var currentIndex = buttons.IndexOf(focusedButton);

				if (currentIndex != -1)
				{
					if (isTab)
					{
						// Down -->
						currentIndex += 1;
						// Wraps around: with three buttons, Tab from index 2 gives 3, which resets
						// to 0, and Up from 0 gives -1, which becomes 2.
						if (currentIndex >= buttons.Count)
							currentIndex = 0;
					}
					else
					{
						// Up -->
						currentIndex -= 1;
						if (currentIndex < 0)
							currentIndex = buttons.Count - 1;
					}

					buttons[currentIndex].Focus();
				}

				e.Handled = true;
			}
		}

		private void OnItemClick(object sender, RoutedEventArgs e)
		{
			this.OnDesignClick();
		}
	}
}
