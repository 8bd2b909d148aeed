/*
 * Runs a developer tools panel that feeds the application's log into an on-screen console, mirrors
 * the user profile's thumbnail options into check boxes and writes changes back, and forwards
 * button clicks to DevServices actions such as snapshots, state navigation and help. The
 * constructor subscribes to profile events, builds a ToolsViewModel as the DataContext and
 * registers a log writer that appends to that view model's log lines. Each appended line asks for
 * a scroll of the console to the bottom, and bursts of lines are merged into one queued scroll. A
 * flag keeps check box events raised while a profile is being applied from being written back to
 * that profile.
 */
#region Using

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Services;
using System.Text;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Documents;

#endregion // Using

namespace Infragistics.Prototypes.DevTools
{
	public partial class Tools : UserControl
	{
		#region Members

		private readonly DevServices _services;
		private readonly LogViewModelWriter _writer;
		private readonly ToolsViewModel _toolsViewModel;
		/// <summary>
		/// True while a scroll to the bottom is queued, so a burst of log lines queues only one
		/// scroll.
		/// </summary>
		private bool _scrollPending;
		/// <summary>
		/// False until a profile has been copied onto the check boxes, and false again while one is
		/// being copied; UpdateThumbOptions writes nothing while it is false.
		/// </summary>
		private bool _profileLoaded;

		#endregion // Members

		#region Constructor

		public Tools( DevServices services )
		{
			_services = services;
			// Initialization and later changes both refresh the check boxes through the same
			// handler.
			services.EventAggregator.GetEvent<Services.Events.ProfileInitializedEvent>().Subscribe( this.OnProfileChanged );
			services.EventAggregator.GetEvent<Services.Events.ProfileChangedEvent>().Subscribe( this.OnProfileChanged );

			// Must run before the named controls such as SelectedLogLevel and StateName are used
			// below.
			InitializeComponent();

			_toolsViewModel = new ToolsViewModel( services );
			// Every change to the log lines requests a scroll, whether or not the console is
			// shown; ScrollToBottom merges these requests.
			_toolsViewModel.Log.Lines.CollectionChanged += ( s, e ) => { ScrollToBottom(); };

			_writer = new LogViewModelWriter( _toolsViewModel.Log );
			// Starts at All so every entry passes until another level is picked from the
			// drop-down.
			_writer.Level = Infragistics.UX.Logging.LogLevel.All;
			_services.AddLogWriter( _writer );
			// Fills the drop-down with each LogLevel value in enum order, then selects the
			// writer's current level.
			foreach ( var l in Enum.GetValues( typeof( Infragistics.UX.Logging.LogLevel ) ) )
				SelectedLogLevel.Items.Add( l );
			SelectedLogLevel.SelectedItem = _writer.Level;

			this.DataContext = _toolsViewModel;

			// Each edit of StateName tries to open a state with that name; see OnTextChanged.
			StateName.TextChanged += new TextChangedEventHandler( OnTextChanged );

			ShareErrorsControl.Channel = services.ShareOperationChannel;
		}

		#endregion // Constructor

		#region Methods

		#region OnProfileChanged

		/// <summary>
		/// The event argument is ignored; the current profile is read again from DevServices.
		/// </summary>
		private void OnProfileChanged( EventArgs obj )
		{
			RefreshThumbOptions();
		}

		#endregion // OnProfileChanged

		#region ScrollToBottom

		private void ScrollToBottom()
		{
			if ( _scrollPending )
				return;

			// Set before queuing and cleared inside the callback before scrolling, so lines added
			// after the scroll runs queue a new one. When no ScrollViewer is found in LogConsole,
			// nothing scrolls but the flag is still cleared.
			_scrollPending = true;
			UIElementExtensions.RunOnUi( () =>
			{
				_scrollPending = false;
				var scroller = LogConsole.FindVisualChildByType<ScrollViewer>();
				if ( scroller != null )
					scroller.ScrollToVerticalOffset( scroller.ScrollableHeight );
			}, true );
		}

		#endregion // ScrollToBottom

		#region AddSnapshots

		private void AddSnapshots( object sender, RoutedEventArgs e )
		{
			_services.AddSnapshots();
		}

		#endregion // AddSnapshots

		#region ShowLog

		private void ShowLog( object sender, RoutedEventArgs e )
		{
			// Lines are bound only while the console is shown, and HideLog unbinds them; the
			// scroll brings the newest line into view on opening.
			LogLines.ItemsSource = _toolsViewModel.Log.Lines;
			LogConsole.Visibility = System.Windows.Visibility.Visible;
			ScrollToBottom();
		}

		#endregion // ShowLog

		#region HideLog

		private void HideLog( object sender, RoutedEventArgs e )
		{
			LogLines.ItemsSource = null;
			LogConsole.Visibility = System.Windows.Visibility.Collapsed;
		}

		#endregion // HideLog

		#region UpdateThumbOptions

		/// <summary>
		/// Writes the three check box states to the profile; a check box whose IsChecked is null
		/// counts as false.
		/// </summary>
		private void UpdateThumbOptions( object sender, RoutedEventArgs e )
		{
			// Checked and Unchecked also fire when RefreshThumbOptions sets IsChecked. While it
			// applies a profile, nothing is written back to it.
			if ( _profileLoaded )
				_services.UpdateProfile( profile =>
				{
					// Set all the profile properties
					profile.EnableServerThumbnails = this.UseHTMLThumbnails.IsChecked == true;
					profile.EnableThumbnailCache = this.UseThumbnailCache.IsChecked == true;
					profile.EnableThumbnails = this.EnableThumbnails.IsChecked == true;

					return true;
				} );
		}

		#endregion // UpdateThumbOptions

		#region RefreshThumbOptions

		/// <summary>
		/// Copies the profile's thumbnail options onto the check boxes; without a profile, the
		/// boxes and the flag are left unchanged.
		/// </summary>
		private void RefreshThumbOptions()
		{
			var profile = _services.UserProfile;
			if ( profile != null )
			{
				// Cleared first so Checked and Unchecked events raised by the three assignments
				// write nothing back; it is set again only after all three are applied.
				_profileLoaded = false;
				UseHTMLThumbnails.IsChecked = profile.EnableServerThumbnails;
				UseThumbnailCache.IsChecked = profile.EnableThumbnailCache;
                EnableThumbnails.IsChecked = profile.EnableThumbnails;

				_profileLoaded = true;
			}
		}

		#endregion // RefreshThumbOptions

		#region UpdateLogOptions

		private void UpdateLogOptions( object sender, SelectionChangedEventArgs e )
		{
			// SelectedItem holds a boxed LogLevel added by the constructor's loop, so the cast
			// unboxes it directly.
			_writer.Level = (Infragistics.UX.Logging.LogLevel)SelectedLogLevel.SelectedItem;
		}

		#endregion // UpdateLogOptions

		#region UpdateSafeUndo

		private void UpdateSafeUndo( object sender, RoutedEventArgs e )
		{
			// Checked selects TransactionalRoundTrip; unchecked or indeterminate selects
			// Interactive.
			Model.Views.Module.EditorMode = UseSafeUndo.IsChecked == true ? Model.Views.EditorMode.TransactionalRoundTrip : Model.Views.EditorMode.Interactive;
		}

		#endregion // UpdateSafeUndo

		#region OpenHelpWindow

		private void OpenHelpWindow( object sender, EventArgs e )
		{
			_services.OpenHelpWindow();
		}

		#endregion // OpenHelpWindow

		#region ThrowUnhandledException

		/// <summary>
		/// Throws from eleven nested calls of the same lambda, for indexes 0 through 10. The
		/// message carries escape sequences, quotes and accented characters, so the
		/// unhandled-exception path receives both a deep stack and special characters.
		/// </summary>
		private void ThrowUnhandledException( object sender, RoutedEventArgs e )
		{
			// Build a very long text for the exception message
			var longText = new StringBuilder( "You thrown an unhandled exception!\r\n" );
			longText.AppendLine( "Escape chars: %20 % & / \\ &amp; \" ' ñ á." );
			// Declared as null first so the lambda can call itself through the variable.
			Action<int> stackBuilder = null;
			stackBuilder = index => {
				if ( index == 10 )
					throw new Exception( longText.ToString() );
				else
					stackBuilder( index + 1 );
			};
			stackBuilder( 0 );
		}

		#endregion // ThrowUnhandledException

		#region OnTextChanged

		private void OnTextChanged( object sender, TextChangedEventArgs e )
		{
			// Text is reset to black on each edit. Blank text never tries to open a state and
			// stays black; other text turns red when OpenState returns false.
			StateName.Foreground = new SolidColorBrush( Colors.Black );

            if ( !string.IsNullOrWhiteSpace( StateName.Text ) && !_services.OpenState( StateName.Text ) )
				StateName.Foreground = new SolidColorBrush( Colors.Red );
		}

		#endregion // OnTextChanged

		#region ShowWhySignInClick

		private void ShowWhySignInClick( object sender, RoutedEventArgs e )
		{
			// The assignment expression itself evaluates to true, the same value
			// UpdateThumbOptions returns explicitly.
			_services.UpdateProfile( profile => profile.ShowWhySignInInfo = true );
		}

		#endregion // ShowWhySignInClick

		#region OnTempButtonClick

		private void OnTempButtonClick( object sender, RoutedEventArgs e )
		{
			// The sender's Tag picks one of six state pairs for the main page's UpdateNotification
			// control; any other tag does nothing. Each case applies two states with
			// useTransitions false, so they change at once.
			string tag = (( FrameworkElement )sender).Tag.ToString();

			Control updateNote = this.FindInMainPage<Control>( "UpdateNotification" );

			switch ( tag )
			{
				case "1":
					VisualStateManager.GoToState( updateNote, "Normal", false );
					VisualStateManager.GoToState( updateNote, "DefaultDownload", false );
					break;
				case "2":
					VisualStateManager.GoToState( updateNote, "MajorUpdate", false );
					VisualStateManager.GoToState( updateNote, "FinishedDownloadMajor", false );
					break;
				case "3":
					VisualStateManager.GoToState( updateNote, "Maintenance", false );
					VisualStateManager.GoToState( updateNote, "FinishedDownloadMaintenance", false );
					break;
				case "4":
					VisualStateManager.GoToState( updateNote, "DefaultDownload", false );
					VisualStateManager.GoToState( updateNote, "NoNewUpdates", false );
					break;
				case "5":
					VisualStateManager.GoToState( updateNote, "DefaultDownload", false );
					VisualStateManager.GoToState( updateNote, "CheckingForUpdates", false );
					break;
				case "6":
					VisualStateManager.GoToState( updateNote, "DefaultDownload", false );
					VisualStateManager.GoToState( updateNote, "DownloadingUpdates", false );
					break;
			}
		}

		/// <summary>
		/// Looks the name up in the first child of the application's root visual, which is cast to
		/// Panel, and casts the result to T.
		/// </summary>
		private T FindInMainPage<T>( string name ) where T : UIElement
		{
			var root = ( Panel )Application.Current.RootVisual;
			return ( T )( ( FrameworkElement )root.Children[0] ).FindName( name );
		} 

		#endregion // OnTempButtonClick

		#region NextState

		private void NextState( object sender, RoutedEventArgs e )
		{
			_services.NextState();
		}

		#endregion // NextState

		#region PreviousState

		private void PreviousState( object sender, RoutedEventArgs e )
		{
			_services.PreviousState();
		}

		#endregion // PreviousState

		#endregion // Methods
	}
}
