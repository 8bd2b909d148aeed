/*
 * Lists the documents a refresh flagged as conflicting, ordered by RefreshResultsComparer, and
 * holds the popup back until the refresh reports that it has ended. Show only creates the single
 * instance and sets ShouldShow. The instance's subscription to RefreshProgressEndedEvent then
 * calls OnRefreshEnded, which shows the window once and clears the flag. The Save button, dismiss
 * and CloseCurrent all go through MessageClose with Save, so the callback receives Save from each
 * of them.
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
	public partial class RefreshConflictsDialog : ExtendedChildWindow
	{
		/// <summary>
		/// Non-null from Show until close, including while waiting for the refresh to end;
		/// IsShowing reports exactly this.
		/// </summary>
		private static RefreshConflictsDialog		_CurrentMessage;
		private readonly SortedObservableCollection<RefreshedDoc> _items;
		private 		 RefreshConflictsResult		_result;

		public RefreshConflictsDialog(List<RefreshedDoc> items, IEventAggregator eventAggregator)
		{

			this.InitializeComponent();
			this._result			= RefreshConflictsResult.Save;

			var refreshResultsComparer = new RefreshResultsComparer();
			// Keeps the documents ordered by the comparer rather than in list order.
			this._items = new SortedObservableCollection<RefreshedDoc>(refreshResultsComparer, items);

			eventAggregator.GetEvent<RefreshProgressEndedEvent>().Subscribe( this.OnRefreshEnded );

			this.SaveButton.Click	+= ( sender, args ) => this.MessageClose( RefreshConflictsResult.Save );

			// With an empty list, the file list container is collapsed instead of being bound.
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
			// Requires a current dialog and closes it with Save.
			_CurrentMessage.MessageClose(RefreshConflictsResult.Save);
		}

		public static void Show(Action<RefreshConflictsResult> callback, List<RefreshedDoc> items, IEventAggregator eventAggregator)
		{
			if (_CurrentMessage != null)
				return;

			_CurrentMessage = new RefreshConflictsDialog(items, eventAggregator);

			if (callback != null)
				_CurrentMessage.MessageClosed += (sender, args) => callback(args);

			// The window is not shown here; OnRefreshEnded shows it when the refresh-ended event
			// arrives.
			_CurrentMessage.ShouldShow = true;
		}

		public Boolean ShouldShow { get; set; }

		protected override void OnDismiss(DismissEventArgs e)
		{
			base.OnDismiss(e);
			MessageClose(RefreshConflictsResult.Save);
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);
			// Clears the slot even when the window closes without MessageClose, so the next Show
			// can proceed.
			_CurrentMessage = null;
		}

		private void MessageClose( RefreshConflictsResult result )
		{
			this._result = result;
			// Clearing the flag keeps a later refresh-ended event from reopening the closed
			// dialog.
			this.ShouldShow = false;
			this.Close();

			_CurrentMessage = null;
			var handler = this.MessageClosed;
			if ( handler != null )
				handler( this, this._result );

		}

		private void OnRefreshEnded(EventArgs obj)
		{
			// One-shot: only the first refresh-ended event after Show opens the window.
			if (this.ShouldShow)
			{
				this.ShouldShow = false;
				this.Show();
			}
		}

		public event EventHandler<RefreshConflictsResult> MessageClosed;
	}
}
