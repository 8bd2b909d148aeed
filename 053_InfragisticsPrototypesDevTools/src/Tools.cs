/*
 * A developer panel control with a log console, a log-level picker, thumbnail option checkboxes
 * and commands that forward to the dev services. The constructor subscribes to profile events,
 * builds the view model, and registers a log writer with the services before filling the level
 * list. The thumbnail checkboxes and the profile sync both ways. RefreshThumbOptions copies
 * profile values into the boxes, and UpdateThumbOptions writes the boxes back only when the
 * _profileLoaded flag allows it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Prototypes.DevTools
{
	public partial class Tools : UserControl
	{
		private readonly DevServices _services;
		private readonly LogViewModelWriter _writer;
		private readonly ToolsViewModel _toolsViewModel;

		/// <summary>
		/// Set while a scroll to the bottom is queued on the UI thread, so a burst of new log lines
		/// queues one scroll instead of one per line.
		/// </summary>
		bool _scrollPending;
		/// <summary>
		/// Stays false until a profile has been copied into the checkboxes, and is false again
		/// during each copy, so UpdateThumbOptions writes nothing in those windows.
		/// </summary>
		bool _profileLoaded;

		public Tools(DevServices services)
		{
			_services = services;

          	this._services.EventAggregator.GetEvent<Services.Events.ProfileInitializedEvent>( ).Subscribe( ( Services.Events.ProfileInitializedEventArgs e ) =>
            {
                this.RefreshThumbOptions();
            }, true );

            this._services.EventAggregator.GetEvent<Services.Events.ProfileChangedEvent>().Subscribe((Services.Events.ProfileChangedEventArgs e) =>
            {
                this.RefreshThumbOptions();
            }, true);


			InitializeComponent();

		  	_toolsViewModel = new ToolsViewModel( services );
		  	// Every change to the line collection asks for a scroll, and ScrollToBottom merges
		  	// repeated requests.
		  	_toolsViewModel.Log.Lines.CollectionChanged += ( s, e ) => ScrollToBottom( );

			// The writer starts at Trace, and the picker is later set to show this same level.
			_writer = new LogViewModelWriter( _toolsViewModel.Log ) { Level = UX.Logging.LogLevel.Trace };
			_services.AddLogWriter(_writer);

            foreach(var logLevel in Enum.GetValues( typeof(UX.Logging.LogLevel) ))
                this.SelectedLogLevel.Items.Add( logLevel );

            this.SelectedLogLevel.SelectedItem = this._writer.Level;

			DataContext = _toolsViewModel;
		}

		void ScrollToBottom()
		{
			if (_scrollPending) return;
			_scrollPending = true;
			UIElementExtensions.RunOnUi(() =>
			{
				// The flag is cleared before scrolling, so lines that arrive after this point
				// queue a fresh scroll.
				_scrollPending = false;
				// When no ScrollViewer is found inside the console, nothing scrolls.
				var scrollViewer = LogConsole.FindVisualChildByType<ScrollViewer>();
				if (scrollViewer != null)
					scrollViewer.ScrollToVerticalOffset(scrollViewer.ScrollableHeight);
			}, true);
		}

		private void AddSnapshots( object sender, RoutedEventArgs e )
		{
			_services.AddSnapshots();
		}

		private void LayoutRootMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			Expanded.Visibility = Expanded.Visibility == Visibility.Collapsed
				? Visibility.Visible
				: Visibility.Collapsed;
		}

		private void ShowLog(object sender, RoutedEventArgs e)
		{
			// Lines are bound only while the console is visible, and HideLog unbinds them.
			LogLines.ItemsSource = _toolsViewModel.Log.Lines;
			LogConsole.Visibility = Visibility.Visible;
			ScrollToBottom();
		}

		private void HideLog(object sender, RoutedEventArgs e)
		{
			LogLines.ItemsSource = null;
			LogConsole.Visibility = Visibility.Collapsed;
		}

		private void UpdateThumbOptions( object sender, RoutedEventArgs e )
		{
            if (this._profileLoaded == true)
            {
                this._services.UpdateProfile((profile) =>
                {
                    profile.EnableServerThumbnails = (UseHTMLThumbnails.IsChecked == true);
                    profile.EnableThumbnailCache = (UseThumbnailCache.IsChecked == true);
                    profile.EnableThumbnails = (EnableThumbnails.IsChecked == true);
                    return true;
                });
            }
		}

        void RefreshThumbOptions()
        {
            var profile = this._services.UserProfile;
            if (profile != null)
            {
                // While the boxes are being set, the flag is false, so any check-change handlers
                // they fire do not write back to the profile.
                this._profileLoaded = false;
                this.UseHTMLThumbnails.IsChecked = profile.EnableServerThumbnails;
                this.UseThumbnailCache.IsChecked = profile.EnableThumbnailCache;
                this.EnableThumbnails.IsChecked = profile.EnableThumbnails;
                this._profileLoaded = true;
            }
        }

		private void UpdateLogOptions( object sender, SelectionChangedEventArgs e )
		{
            this._writer.Level = (UX.Logging.LogLevel)this.SelectedLogLevel.SelectedItem;
		}

		private void ThrowUnhandledException( object sender, RoutedEventArgs e )
		{
			// Each call throws, and nothing in this handler catches the exception.
			throw new Exception("You thrown an unhandled exception!");
		}
	}
}
