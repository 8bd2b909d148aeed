/*
 * Shows at most one overwrite confirmation popup at a time, in either a share or an export
 * variant, and reports the user's choice to a caller's callback along with the state of the "don't
 * show again" checkbox. Show builds the instance, sets which message and checkbox are visible from
 * the type, and wires OK, Cancel, window close and dismiss to the shared static MessageClose.
 * MessageClose empties the static slot before closing, so later calls through the Closed handler
 * or dismiss find nothing and do nothing, and the callback runs at most once.
 */
using System;
using System.Windows.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Controls;
using System.Windows;

namespace Infragistics.Prototypes.Shell.ProjectHome.Popups
{
	public partial class OverwriteConfirmationDialog : ExtendedChildWindow
	{
		/// <summary>
		/// The one open dialog; while it is non-null, Show returns without opening another.
		/// </summary>
		private static OverwriteConfirmationDialog _CurrentMessage;

		public enum OvewriteConfirmationMessageType
		{
			Share,
			Export
		}

		public OverwriteConfirmationDialog(string folderName)
		{
			InitializeComponent();
			this._folderName = folderName;
			this._result = PopupMessageResultEventArgs.Cancel;
		}

		public static void Show( OvewriteConfirmationMessageType type, Action<PopupMessageResultEventArgs, bool> callback, string folderName )
		{
			if ( _CurrentMessage != null )
				return;

			_CurrentMessage = new OverwriteConfirmationDialog( folderName );
			_CurrentMessage.Width = type == OvewriteConfirmationMessageType.Export ? 440 : 440;
			_CurrentMessage.ShareMessage.Visibility = type == OvewriteConfirmationMessageType.Export ? Visibility.Collapsed : Visibility.Visible;
			_CurrentMessage.ExportMessage.Visibility = type == OvewriteConfirmationMessageType.Export ? Visibility.Visible : Visibility.Collapsed;
			// The checkbox is visible only for share; its IsChecked, with null read as false,
			// becomes the callback's second argument.
			_CurrentMessage.DontShowAgainCheckbox.Visibility = type == OvewriteConfirmationMessageType.Export ? Visibility.Collapsed : Visibility.Visible;

			if ( callback != null )
				_CurrentMessage.MessageClosed += ( sender, args ) => callback( args, ( ( OverwriteConfirmationDialog )sender ).DontShowAgainCheckbox.IsChecked ?? false );

			// Closing the window by any route other than the buttons reports Cancel.
			_CurrentMessage.Closed += ( sender, args ) => MessageClose( PopupMessageResultEventArgs.Cancel );
			_CurrentMessage.OkButton.Click += ( sender, args ) => MessageClose( PopupMessageResultEventArgs.Ok );
			_CurrentMessage.CancelButton.Click += ( sender, args ) => MessageClose( PopupMessageResultEventArgs.Cancel );

			_CurrentMessage.IsEnabled = true;
			_CurrentMessage.Show();
		}

		protected override void OnDismiss( DismissEventArgs e )
		{
			base.OnDismiss( e );
			MessageClose( PopupMessageResultEventArgs.Cancel );
		}

		private static void MessageClose( PopupMessageResultEventArgs result )
		{
			if ( _CurrentMessage != null )
			{
				// Clearing the static field before closing turns re-entrant calls into no-ops and
				// lets the callback open a new dialog.
				var instance = _CurrentMessage;
				_CurrentMessage = null;
				instance.ClosedDialog( result );
			}
		}


		private void ClosedDialog( PopupMessageResultEventArgs result )
		{
			_result = result;
			this.IsEnabled = false;
			this.Close();

			// The handler is raised after Close, with the result stored above.
			var handler = this.MessageClosed;
			if ( handler != null )
				handler( this, this._result );
		}

		private readonly string _folderName;
		private PopupMessageResultEventArgs _result;
		private void OnFolderClick( object sender, RoutedEventArgs e )
		{
		    _folderName.OpenFolder();
		}

        public event EventHandler<PopupMessageResultEventArgs> MessageClosed;
    }
}
