/*
 * Watches a view document for the screen parts it uses and reports to the scene editor the ones
 * whose source files may have changed. The nested tracker counts uses of each template reference
 * in the view and records each used part's modification time. Project and environment events mark
 * matching references stale, then ask for one deferred check on the UI thread. That check runs
 * only when no home operation is in progress and the active document shows this monitor's view. It
 * passes the parts whose recorded and current modification times differ to the scene editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions.Collections;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;

namespace Infragistics.Prototypes.Documents.Views.Services
{
	sealed class ScreenPartInvalidationMonitor : IDisposable
	{
		private readonly IEnvironmentServices _environmentServices;
		private readonly SceneEditorServices _sceneEditorServices;
		private readonly UsedScreenPartTracker _tracker;
		private readonly DataDocument _projectDocument;

		/// <summary>
		/// Set between the home operation started and ended events; while true, queued checks do
		/// nothing and the ended event queues a fresh one.
		/// </summary>
		private bool _runningHomeOperation = false;
		/// <summary>
		/// Coalesces bursts of events into a single deferred check; it is cleared when the deferred
		/// callback starts, so events raised after that queue another.
		/// </summary>
		private bool _invalidateQueued = false;

		public ScreenPartInvalidationMonitor(ViewDesignerServices services)
		{
			_environmentServices = services.EnvironmentServices;
			_sceneEditorServices = services.SceneEditorServices;
			// The tracker watches the view document, while this class watches the project document
			// and global events; both sides share the tracker's stale marks.
			_tracker = new UsedScreenPartTracker(_sceneEditorServices.ViewDocument, _environmentServices.GetLocalModificationTime);
			_projectDocument = _environmentServices.GetOwnerDocument(services.Project);
			_projectDocument.DataObjectAttached += OnProjectObjectAttached;
			_projectDocument.DataObjectDetached += OnProjectObjectDetached;
			_projectDocument.PropertyChanged += OnProjectPropertyChanged;
			_environmentServices.EventAggregator.GetEvent<ActiveDocumentChangedEvent>().Subscribe(OnActiveDocumentChanged);
			_environmentServices.EventAggregator.GetEvent<DocumentRenamedEvent>().Subscribe(OnDocumentRenamed);
			_environmentServices.EventAggregator.GetEvent<DocumentClosedEvent>().Subscribe(OnDocumentClosed);
			_environmentServices.EventAggregator.GetEvent<HomeOperationStartedEvent>().Subscribe(OnHomeOperationStarted);
			_environmentServices.EventAggregator.GetEvent<HomeOperationEndedEvent>().Subscribe(OnHomeOperationEnded);
		}

		public void Dispose()
		{
			// Disposing the tracker clears its counts and stored times, so a check that is already
			// queued finds nothing to report.
			_tracker.Dispose();
			_projectDocument.DataObjectAttached -= OnProjectObjectAttached;
			_projectDocument.DataObjectDetached -= OnProjectObjectDetached;
			_projectDocument.PropertyChanged -= OnProjectPropertyChanged;
			_environmentServices.EventAggregator.GetEvent<ActiveDocumentChangedEvent>().Unsubscribe(OnActiveDocumentChanged);
			_environmentServices.EventAggregator.GetEvent<DocumentRenamedEvent>().Unsubscribe(OnDocumentRenamed);
			_environmentServices.EventAggregator.GetEvent<DocumentClosedEvent>().Unsubscribe(OnDocumentClosed);
			_environmentServices.EventAggregator.GetEvent<HomeOperationStartedEvent>().Unsubscribe(OnHomeOperationStarted);
			_environmentServices.EventAggregator.GetEvent<HomeOperationEndedEvent>().Unsubscribe(OnHomeOperationEnded);
		}

		private void OnDocumentClosed(DocumentClosedEventArgs e)
		{
			// The closed document's content reference only triggers a check when the tracker uses
			// it as a template.
			var closedDocRef = e.Document.File.Content;
			if (_tracker.Invalidate(closedDocRef))
				TryCheckForInvalidatedScreenParts();
		}

		private void OnProjectPropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			if (e.Property == File.ContentProperty)
			{
				var oldRef = (DocRef)e.OldValue;
				var newRef = (DocRef)e.NewValue;
				// The && binds tighter than ||, so the old reference is tried first and the new
				// one only when the old is null or untracked.
				if (oldRef != null && _tracker.Invalidate(oldRef) ||
						newRef != null && _tracker.Invalidate(newRef))
				{
					TryCheckForInvalidatedScreenParts();
				}
			}
		}

		private void OnProjectObjectDetached(object sender, DataObjectDetachedEventArgs e)
		{
			// Removal of a screen part file does not mark anything stale here; the check relies on
			// the tracker comparing the part's current modification time.
			var file = e.Object as File;
			if (file != null)
			{
				var screenPartRef = file.Content;
				if (screenPartRef != null && file.IsScreenPart)
				{
					TryCheckForInvalidatedScreenParts();
				}
			}
		}

		private void OnProjectObjectAttached(object sender, DataObjectAttachedEventArgs e)
		{
			var file = e.Object as File;
			if (file != null)
			{
				var screenPartRef = file.Content;
				if (screenPartRef != null && _tracker.Invalidate(screenPartRef))
				{
					TryCheckForInvalidatedScreenParts();
				}
			}
		}

		private void OnDocumentRenamed(DocumentRenamedEventArgs e)
		{
			// The old name is the reference the tracker stored, so that entry is the one marked
			// stale.
			if (_tracker.Invalidate(e.OldName))
			{
				TryCheckForInvalidatedScreenParts();
			}
		}

		private void OnActiveDocumentChanged(ActiveDocumentChangedEventArgs e)
		{
			// Parts marked stale while another document was active stay stale, so activating this
			// view reports them now.
			TryCheckForInvalidatedScreenParts();
		}

		private void OnHomeOperationStarted(EventArgs obj)
		{
			_runningHomeOperation = true;
		}

		private void OnHomeOperationEnded(EventArgs obj)
		{
			_runningHomeOperation = false;
			TryCheckForInvalidatedScreenParts();
		}

		private void TryCheckForInvalidatedScreenParts()
		{
			if (!_invalidateQueued)
			{
				_invalidateQueued = true;
				UIElementExtensions.RunOnUi(() =>
				{
					_invalidateQueued = false;
					if (!_runningHomeOperation)
					{
						// Checking only for the active view keeps stale marks in place until this
						// view is shown.
						OpenItem selected = _environmentServices.ActiveDocument;
						if (selected != null && selected.Content == _sceneEditorServices.View)
						{
							CheckForInvalidatedScreenParts();
						}
					}
				}, true);
			}
		}

		private void CheckForInvalidatedScreenParts()
		{
			var invalidScreenParts = _tracker.GetInvalidParts();
			_sceneEditorServices.InvalidateScreenParts(invalidScreenParts.ToArray());
		}

		/// <summary>
		/// Keeps a use count per template reference and, for each reference in use, the
		/// modification time last seen; Invalidate stores DateTime.MinValue so the next
		/// GetInvalidParts reports that reference.
		/// </summary>
		private class UsedScreenPartTracker : IDisposable
		{

			public UsedScreenPartTracker(DataDocument dataDocument, Func<DocRef, DateTime> getModificationTime)
			{
				_viewDocument = dataDocument;
				_getModificationTime = getModificationTime;
				_screenPartUseCount = new CountedSet<DocRef>();
				_trackedParts = new Dictionary<DocRef, DateTime>();
				// Existing screen part instances are counted before subscribing, so parts already
				// in the view are tracked from the start.
				foreach (var obj in _viewDocument.GetObjects())
				{
					InspectObject(obj, AddReference);
				}
				_viewDocument.DataObjectAttached += OnObjectAttached;
				_viewDocument.DataObjectDetached += OnObjectDetached;
				_viewDocument.PropertyChanged += OnPropertyChanged;
			}

			private readonly DataDocument _viewDocument;
			private readonly Func<DocRef, DateTime> _getModificationTime;
			private readonly CountedSet<DocRef> _screenPartUseCount;
			private readonly Dictionary<DocRef, DateTime> _trackedParts;

			public void Dispose()
			{
				_screenPartUseCount.Clear();
				_trackedParts.Clear();
				_viewDocument.DataObjectAttached -= OnObjectAttached;
				_viewDocument.DataObjectDetached -= OnObjectDetached;
				_viewDocument.PropertyChanged -= OnPropertyChanged;
			}

			public IList<DocRef> GetInvalidParts()
			{
				var invalidParts = new List<DocRef>();
				// Iterates over a copy because matching entries are overwritten inside the loop.
				foreach (var tracking in _trackedParts.ToList())
				{
					var docRef = tracking.Key;
					var actualModTime = _getModificationTime(docRef);
					var compareTime = tracking.Value;
					// Example: a part recorded at time T1 whose file now reports T2 is returned
					// and stored as T2, so a second call with no change skips it; an entry set to
					// MinValue by Invalidate differs from any real time and is returned once.
					if (actualModTime == DateTime.MinValue || actualModTime != compareTime)
					{
						// File disappeared or its modification time no longer matches what we saw last time
						invalidParts.Add(docRef);
						_trackedParts[docRef] = actualModTime;
					}
				}
				return invalidParts;
			}

			/// <summary>
			/// Returns true only for references in use by the view, which lets callers skip
			/// scheduling a check for parts this view never uses.
			/// </summary>
			public bool Invalidate(DocRef docRef)
			{
				if (_trackedParts.ContainsKey(docRef))
				{
					_trackedParts[docRef] = DateTime.MinValue;
					return true;
				}
				return false;
			}

			private void OnObjectAttached(object sender, DataObjectAttachedEventArgs e)
			{
				InspectObject(e.Object, AddReference);
			}

			private void OnObjectDetached(object sender, DataObjectDetachedEventArgs e)
			{
				InspectObject(e.Object, RemoveReference);
			}

			private void OnPropertyChanged(object sender, DataPropertyChangedEventArgs e)
			{
				if (e.Property == ScreenPartInstance.TemplateReferenceProperty)
				{
					DocRef oldRef = e.OldValue as DocRef;
					if (oldRef != null)
						RemoveReference(oldRef);
					DocRef newRef = e.NewValue as DocRef;
					if (newRef != null)
						AddReference(newRef);
					// When an instance switches from one template to another, the new reference
					// may already have been tracked with an unchanged time, so it is marked stale
					// to make the next check report it.
					if (oldRef != null && newRef != null)
						Invalidate(newRef);
				}
			}

			/// <summary>
			/// Only ScreenPartInstance objects with a non-null template reference affect the
			/// counts; every other object is ignored.
			/// </summary>
			private void InspectObject(DataObject obj, Action<DocRef> onDocRef)
			{
				var sp = obj as ScreenPartInstance;
				if (sp != null)
				{
					var docRef = sp.TemplateReference;
					if (docRef != null)
						onDocRef(docRef);
				}
			}

			private void AddReference(DocRef docRef)
			{
				if (_screenPartUseCount.Add(docRef) == 1)
				{
					// It needed to be added (i.e. it transitioned from "not used" to "used"), so stick it on the tracking list
					_trackedParts.Add(docRef, _getModificationTime(docRef));
				}
			}

			private void RemoveReference(DocRef docRef)
			{
				if (_screenPartUseCount.Remove(docRef))
				{
					// It was removed (i.e. it transitioned from "used" to "not used"), so remove it from the tracking list
					_trackedParts.Remove(docRef);
				}
			}
		}
	}
}
