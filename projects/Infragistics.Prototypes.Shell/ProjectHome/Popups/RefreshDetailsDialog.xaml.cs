/*
 * Shows the documents touched by a refresh, ordered by RefreshResultsComparer, in a popup that
 * opens at once and whose only result is Save. Show keeps at most one instance in the static
 * _CurrentMessage and forwards the MessageClosed result to the caller's callback. Save, dismiss
 * and CloseCurrent all close through MessageClose, which closes the window, clears the static slot
 * and then raises MessageClosed. OnClosing also clears the slot, so closing by another route still
 * lets the next Show proceed.
 */
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Shell.ProjectHome.Comparers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Shell.ProjectHome.Popups
{
	public partial class RefreshDetailsDialog : ExtendedChildWindow
	{
		/// <summary>
		/// Non-null from Show until the window closes; read by IsShowing and checked by Show.
		/// </summary>
		private static RefreshDetailsDialog		_CurrentMessage;
		private readonly SortedObservableCollection<RefreshedDoc> _items;
		private 		 RefreshConflictsResult	_result;

		public RefreshDetailsDialog(List<RefreshedDoc> items)
		{

			this.InitializeComponent();
			this._result			= RefreshConflictsResult.Save;

			var refreshResultsComparer = new RefreshResultsComparer();
			this._items = new SortedObservableCollection<RefreshedDoc>(refreshResultsComparer, items);

			this.SaveButton.Click	+= ( sender, args ) => this.MessageClose( RefreshConflictsResult.Save );

			// An empty list collapses the file list container rather than binding it.
			if ( this._items != null && this._items.Any())
			{
				this.Items.ItemsSource		= this._items;
			}
			else
			{
				this.FilesListContainer.Visibility = Visibility.Collapsed;
			}
		}

		public static Boolean IsShowing
		{
			get
			{
				return _CurrentMessage != null;
			}
		}

		public static void CloseCurrent()
		{
			// Requires a current dialog; closes it with Save.
			_CurrentMessage.MessageClose(RefreshConflictsResult.Save);
		}

		public static void Show(Action<RefreshConflictsResult> callback, List<RefreshedDoc> items)
		{
			if (_CurrentMessage != null)
				return;

			_CurrentMessage = new RefreshDetailsDialog(items);

			if (callback != null)
				_CurrentMessage.MessageClosed += (sender, args) => callback(args);

			_CurrentMessage.Show();
		}

		protected override void OnDismiss(DismissEventArgs e)
		{
			base.OnDismiss(e);
			MessageClose(RefreshConflictsResult.Save);
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);
			// Frees the slot even when the window closes without MessageClose.
			_CurrentMessage = null;
		}

		private void MessageClose( RefreshConflictsResult result )
		{
			this._result = result;
			this.Close();

			// Cleared before the handler runs, so the callback can open a new dialog.
			_CurrentMessage = null;
			var handler = this.MessageClosed;
			if ( handler != null )
				handler( this, this._result );

		}

		public event EventHandler<RefreshConflictsResult> MessageClosed;
	}
}
