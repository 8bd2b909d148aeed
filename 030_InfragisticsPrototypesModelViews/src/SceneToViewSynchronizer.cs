/*
 * Keeps the view document in step with edits made in the scene document by recording them as
 * editor operations. Scene collection, property, attach and detach events are routed to an
 * operations tracker. That is either the scene-wide tracker or a per-shared-control tracker that
 * is built on demand and marked dirty. Before a transaction commits, outside undo/redo, pending
 * operations are flushed. After a rejected transaction, the scene tracker's transaction operations
 * are rolled back. Bind subscribes to all of these events and Unbind removes the subscriptions.
 * Handlers wrap tracker work in Disable/Enable, so change events raised during that work are not
 * recorded again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Model.Views.Interactions.Operations;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Templates;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Models.Data.Transactions;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	/// <summary>
	/// Maps objects and operations by delegating to the scene tracker, and keeps the
	/// per-shared-control trackers alongside it.
	/// </summary>
	internal class SceneToViewSynchronizer : IViewSceneMapper
	{
		#region Members

		private static readonly UX.Logging.ILog _Log = UX.Logging.LogFactory.GetLogger(typeof(SceneToViewSynchronizer));
		private readonly SceneEditor _editor;
		private readonly SceneOperationsTracker _sceneTracker;
		/// <summary>
		/// An element that is detached and then re-attached before a flush cancels out, because
		/// each handler first removes the element from the opposite set; only this set leads to
		/// further work.
		/// </summary>
		private readonly HashSet<ViewElement> _detachedControls;
		private readonly HashSet<ViewElement> _attachedControls;
		/// <summary>
		/// Keyed by the scene-side control. Entries are created lazily by GetSharedControlTracker,
		/// and Clear and Rollback unbind and drop them.
		/// </summary>
		private readonly Dictionary<SharedControl, OperationsTracker> _trackerBySharedControl;
		/// <summary>
		/// Trackers used since the last flush. FlushCurrentChanges flushes them and then empties
		/// the set.
		/// </summary>
		private readonly HashSet<OperationsTracker> _dirtyTrackers;
		/// <summary>
		/// Set while OnTransactionEnded rolls back, so a transaction that ends during that rollback
		/// does not start a second rollback.
		/// </summary>
		private bool _rollbackingTransactions;

		/// <summary>
		/// Set by DataUndoManager.Started for an undo or redo and reset when any transaction ends.
		/// While it is set, scene changes are not recorded and commits do not flush.
		/// </summary>
		private bool _isUndoRedo;

		#endregion // Members

		#region Constructor

		public SceneToViewSynchronizer (SceneEditor editor)
		{
			this._editor = editor;
			this._detachedControls = new HashSet<ViewElement>();
			this._attachedControls = new HashSet<ViewElement>();
			// The scene-wide tracker works over both documents and shares the editor's transaction
			// manager.
			this._sceneTracker = new SceneOperationsTracker(
				this._editor.ViewDocument,
				this._editor.SceneViewDocument,
				this.TransactionManager,
				this._editor);
			this._trackerBySharedControl = new Dictionary<SharedControl, OperationsTracker>();
			this._dirtyTrackers = new HashSet<OperationsTracker>();

			// Tracking starts enabled, but no events arrive until Bind is called.
			this.IsEnabled = true;
		}

		#endregion // Constructor

		#region Properties (public)

		public IEnumerable<IEditorOperation> Operations
		{
			get { return this._sceneTracker.Operations; }
		}

		public ViewElement NamescopeRoot
		{
			get
			{
				return this._sceneTracker.NamescopeRoot;
			}
		}

		private ITransactionManager TransactionManager
		{
			get { return this._editor.TransactionManager; }
		}

		private IDataUndoManager DataUndoManager
		{
			get { return this._editor.DataUndoManager; }
		}

		private bool IsUndoRedo
		{
			get { return this._isUndoRedo; }
			// Mirrors the flag onto the scene view, so the view also knows an undo or redo is
			// running.
			set
			{
				this._isUndoRedo = value;
				this._editor.SceneView.IsEditUndoRedo = value;
			}
		}

		/// <summary>
		/// False while a handler or flush is driving a tracker. Every scene change, attach and
		/// detach handler does nothing while it is false.
		/// </summary>
		private bool IsEnabled { get; set; }

		#endregion // Properties

		#region Methods (public)

		public IEditorOperation GetOperation(Operation operation, bool throwIfNotFound)
		{
			return this._sceneTracker.GetOperation(operation, throwIfNotFound);
		}

		public T ToSceneObject<T>(T viewObject, bool throwIfNotFound = true)
			where T : DataObject
		{
			return ((OperationsTracker)this._sceneTracker).ToSceneObject(viewObject, throwIfNotFound);
		}

		public T ToViewObject<T>(T sceneObject, bool throwIfNotFound = true)
			where T : DataObject
		{
			return this._sceneTracker.ToViewObject(sceneObject, throwIfNotFound);
		}

		public void AddCachedOperation(IEditorOperation editorOperation)
		{
			((ISceneEditor)this._editor).AddCachedOperation(editorOperation);
		}

		public IEditorOperation GetCachedOperation(Operation operation)
		{
			return ((ISceneEditor)this._editor).GetCachedOperation(operation);
		}

		/// <summary>
		/// Binds the scene tracker and each tracker that already exists, then subscribes to the
		/// document and transaction events. Undo/redo detection is wired only when a
		/// DataUndoManager exists.
		/// </summary>
		public void Bind()
		{
			this._sceneTracker.Bind();
			foreach (KeyValuePair<SharedControl, OperationsTracker> tracker in this._trackerBySharedControl)
			{
				tracker.Value.Bind();
			}

			this._editor.SceneViewDocument.CollectionChanged += this.OnSceneCollectionChanged;
			this._editor.SceneViewDocument.PropertyChanged += this.OnScenePropertyChanged;
			this._editor.SceneViewDocument.DataObjectDetached += this.OnSceneObjectDetached;
			this._editor.SceneViewDocument.DataObjectAttached += this.OnSceneObjectAttached;

			this.TransactionManager.Committing += this.OnTransactionBeforeCommit;
			this.TransactionManager.Ended += this.OnTransactionEnded;

			if (this.DataUndoManager != null)
			{
				this.DataUndoManager.Started += this.OnTransactionStarted;
			}
		}

		/// <summary>
		/// Mirrors Bind. Scene document handlers are detached only while that document is not
		/// disposed.
		/// </summary>
		public void Unbind()
		{
			this._sceneTracker.Unbind();
			foreach (KeyValuePair<SharedControl, OperationsTracker> tracker in this._trackerBySharedControl)
			{
				tracker.Value.Unbind();
			}

			if (!this._editor.SceneViewDocument.IsDisposed)
			{
				this._editor.SceneViewDocument.CollectionChanged -= this.OnSceneCollectionChanged;
				this._editor.SceneViewDocument.PropertyChanged -= this.OnScenePropertyChanged;
				this._editor.SceneViewDocument.DataObjectDetached -= this.OnSceneObjectDetached;
				this._editor.SceneViewDocument.DataObjectAttached -= this.OnSceneObjectAttached;
			}

			this.TransactionManager.Committing -= this.OnTransactionBeforeCommit;
			this.TransactionManager.Ended -= this.OnTransactionEnded;

			if (this.DataUndoManager != null)
			{
				this.DataUndoManager.Started -= this.OnTransactionStarted;
			}
		}

		/// <summary>
		/// Throws when tracking is already disabled, so Disable/Enable pairs must not nest; every
		/// caller disables once and re-enables in a finally block.
		/// </summary>
		public void Disable()
		{
			if (!this.IsEnabled)
			{
				throw new ArgumentException(EX.SceneToViewChangeTrackingAlreadyDisabled);
			}

			this.IsEnabled = false;
		}

		/// <summary>
		/// Throws when tracking is already enabled.
		/// </summary>
		public void Enable()
		{
			if (this.IsEnabled)
			{
				throw new ArgumentException(EX.SceneToViewChangeTrackingAlreadyDisabled);
			}

			this.IsEnabled = true;
		}

		/// <summary>
		/// Picks the tracker that owns the operation's bind scope. For an operation owned by a
		/// scene-side SharedControl, it substitutes the view control's operation at the same
		/// Customizations index; for example, scene index 2 maps to viewControl.Customizations[2].
		/// It then flushes so the change takes effect at once.
		/// </summary>
		public void Deapply(Operation operation)
		{
			OperationsTracker opsCollection = this.GetOperationsTracker(operation);
			SharedControl control = operation.ParentElement as SharedControl;
			if (control != null)
			{
				SharedControl viewControl = this.ToViewObject(control);
				operation = viewControl.Customizations[control.Customizations.IndexOf(operation)];
			}

			opsCollection.Deapply(operation);

			this.FlushCurrentChanges();
		}

		/// <summary>
		/// Called only for the side effect of the view-object lookup; its result is discarded.
		/// </summary>
		internal void BeforeRenderingControl(Control control)
		{
			this._sceneTracker.GetViewObject(control, true);
		}

		internal void InternalAdd(IEditorOperation operation)
		{
			this._sceneTracker.InternalAdd(operation);
		}

		/// <summary>
		/// Empties the scene tracker and unbinds and drops every shared-control tracker; the attach
		/// and detach sets are left as they are.
		/// </summary>
		internal void Clear()
		{
			this._sceneTracker.Clear();
			foreach (KeyValuePair<SharedControl, OperationsTracker> kvp in this._trackerBySharedControl)
			{
				kvp.Value.Unbind();
			}

			this._trackerBySharedControl.Clear();
			this._dirtyTrackers.Clear();
		}

		/// <summary>
		/// The scene tracker rolls back while IsApplyingOperation is set, so the scene events it
		/// raises are ignored by the change handlers. The finally block clears the flag even on
		/// failure. Shared-control trackers are then discarded without a rollback of their own.
		/// </summary>
		internal void Rollback()
		{
			this._editor.SceneView.IsApplyingOperation = true;
			try
			{
				this._sceneTracker.RollbackOperations();
			}
			finally
			{
				this._editor.SceneView.IsApplyingOperation = false;
			}

			foreach (KeyValuePair<SharedControl, OperationsTracker> kvp in this._trackerBySharedControl)
			{
				kvp.Value.Unbind();
			}

			this._trackerBySharedControl.Clear();
			this._dirtyTrackers.Clear();
		}

		/// <summary>
		/// Flushes in a fixed order: the scene tracker first, then the dirty trackers, then the
		/// attach and detach bookkeeping. If a tracker flush throws, Enable still runs, but the
		/// dirty set is kept for the next flush.
		/// </summary>
		internal void FlushCurrentChanges()
		{
			if (this._sceneTracker.HasTransactionOperations)
			{
				this._sceneTracker.FlushTransactionOperations();
			}

			if (this._dirtyTrackers.Count > 0)
			{
				// Disabled so that scene events raised by flushing are not recorded as new
				// operations.
				this.Disable();

				try
				{
					foreach (OperationsTracker tracker in this._dirtyTrackers)
					{
						tracker.FlushTransactionOperations();
					}
				}
				finally
				{
					this.Enable();
				}

				this._dirtyTrackers.Clear();
			}

			this.ProcessAttachDetachElements();
		}

		/// <summary>
		/// On first request for a control, builds a tracker and seeds it with editor operations for
		/// the control's AppliedCustomizations; operations the Factory turns into null are skipped.
		/// When a go-to scene is current, it also adds those go-to-scene applied operations whose
		/// Definition appears in the view control's customization for that scene. The tracker is
		/// then bound and cached.
		/// </summary>
		internal OperationsTracker GetSharedControlTracker(SharedControl control)
		{
			OperationsTracker tracker;
			if (!this._trackerBySharedControl.TryGetValue(control, out tracker))
			{
				tracker = this.CreateTracker(control);
				foreach (IAppliedOperation op in control.AppliedCustomizations)
				{
					IEditorOperation editorOp = Factory.CreateOperationFrom(op, tracker);
					if (editorOp != null)
					{
						tracker.InternalAdd(editorOp);
					}
				}

				Scene gotoScene = SceneManager.GetCurrentGoToScene(control.Instance);
				if (gotoScene != null)
				{
					// Check if it has customizations for the gotoscene
					SharedControl viewControl = this.ToViewObject(control);
					var sceneCustomization = viewControl.SceneCustomizations.FirstOrDefault(s => s.Customizes == gotoScene.Id);
					if (sceneCustomization != null)
					{
						// A hash set gives the local predicate constant-time membership tests.
						HashSet<Operation> operations = new HashSet<Operation>(sceneCustomization.Operations);
						bool contains(IAppliedOperation op)
						{ return operations.Contains(op.Definition); }

						foreach (var op in SceneManager.GetGoToSceneAppliedOperations(control.Instance).Where(contains))
						{
							IEditorOperation editorOp = Factory.CreateOperationFrom(op, tracker);
							if (editorOp != null)
							{
								tracker.InternalAdd(editorOp);
							}
						}
					}

				}

				tracker.Bind();

				this._trackerBySharedControl.Add(control, tracker);
			}

			// Every lookup, cached or new, marks the tracker dirty so the next FlushCurrentChanges
			// flushes it.
			this._dirtyTrackers.Add(tracker);

			return tracker;
		}

		#endregion // Methods

		#region Methods (private)

		/// <summary>
		/// Detached elements make the editor remove the operations that depend on them in the
		/// current key frame. Attached elements are only forgotten. Both sets end empty.
		/// </summary>
		private void ProcessAttachDetachElements()
		{
			if (this._detachedControls.Count > 0 || this._attachedControls.Count > 0)
			{
				if (this._detachedControls.Count > 0)
				{
					this._editor.RemoveDependentOperations(this._detachedControls, this._editor.CurrentKeyFrame);
					this._detachedControls.Clear();
				}

				this._attachedControls.Clear();
			}
		}

		/// <summary>
		/// Maps the bind scope root control to the scene. A SharedControl gets its own tracker
		/// unless it is a SharedPart owned by another key frame; every other case uses the scene
		/// tracker.
		/// </summary>
		private OperationsTracker GetOperationsTracker(Operation operation)
		{
			ViewElement sceneObject = this.ToSceneObject<ViewElement>(operation.BindScopeRoot.Control);
			SharedControl sceneSharedControl = sceneObject as SharedControl;

			if (sceneSharedControl != null && (!(sceneSharedControl is SharedPart) || this.WasCreatedInCurrentKeyFrame(sceneSharedControl)))
			{
				return this.GetSharedControlTracker(sceneSharedControl);
			}

			return this._sceneTracker;
		}

		/// <summary>
		/// Only a ViewElement that is a template instance looks for an enclosing SharedControl
		/// through its first visual parent. It then applies the same SharedPart key-frame rule as
		/// the overload above.
		/// </summary>
		private OperationsTracker GetOperationsTracker(DataObject obj)
		{
			SharedControl sharedControl = null;
			if (Templates.Templates.IsTemplateInstance(obj) && obj is ViewElement)
			{
				sharedControl = GetSharedControl((ViewElement)obj);
			}

			if (sharedControl != null && (!(sharedControl is SharedPart) || this.WasCreatedInCurrentKeyFrame(sharedControl)))
			{
				return this.GetSharedControlTracker(sharedControl);
			}

			return this._sceneTracker;
		}

		/// <summary>
		/// True when no owning key frame is found (the lookup does not throw) or when the owner is
		/// the current key frame.
		/// </summary>
		private bool WasCreatedInCurrentKeyFrame(DataObject obj)
		{
			KeyFrame owner = this._editor.GetOwner(obj, false);
			return owner == null || owner == this._editor.CurrentKeyFrame;
		}

		/// <summary>
		/// A null property and NameProperty are never ignored. Otherwise a property is ignored if
		/// it is calculated, not cloneable, not undoable, or the UUID extension. For example, a
		/// calculated property returns true, and both change handlers return early.
		/// </summary>
		private static bool IgnoreProperty(DataProperty property)
		{
			return property != null &&
				property != ViewElement.NameProperty &&
				(property.IsCalculated ||
				!property.IsCloneable ||
				!property.IsUndoable ||
				property == DataId.UuidExtensionProperty);
		}

		private static T GetSharedControl<T>(ViewElement child)
			where T : SharedControl
		{
			return child.GetFirstVisualParent<T>();
		}

		private static SharedControl GetSharedControl(ViewElement child)
		{
			return GetSharedControl<SharedControl>(child);
		}

		#endregion // Methods

		#region Event handlers

		private void OnTransactionStarted(object sender, UndoableTransactionEventArgs e)
		{
			// Runs when an undo-manager transaction starts, so undo/redo is known before any of
			// that transaction's changes arrive.
			this.IsUndoRedo = e.IsUndo || e.IsRedo;
		}

		/// <summary>
		/// Writes pending operations before the transaction commits. This is skipped during
		/// undo/redo, which replays already recorded changes.
		/// </summary>
		private void OnTransactionBeforeCommit(object sender, EventArgs e)
		{
			if (!this.IsUndoRedo)
			{
				this.FlushCurrentChanges();
			}
		}

		/// <summary>
		/// A rejected, non-undo transaction rolls back the scene tracker's transaction operations.
		/// A failure there is logged and not rethrown. IsUndoRedo is reset whenever a transaction
		/// ends.
		/// </summary>
		private void OnTransactionEnded(object sender, DataTransactionEventArgs e)
		{
			if (!this.IsUndoRedo && e.Transaction.Rejected && !this._rollbackingTransactions)
			{
				try
				{
					this._rollbackingTransactions = true;
					this._sceneTracker.RollbackTransactionOperations();
				}
				catch (Exception ex)
				{
					_Log.Error(ex, "Operation rollback failed");
				}
				finally
				{
					this._rollbackingTransactions = false;
				}
			}

			this.IsUndoRedo = false;
		}

		private void OnSceneCollectionChanged(object sender, DataCollectionChangedEventArgs e)
		{
			var dataCollection = (IDataCollection)sender;
			if (!this.IsEnabled || this.IsUndoRedo || IgnoreProperty(dataCollection.OwnerProperty))
			{
				return;
			}

			// Changes to a SharedControl's Customizations collection, and changes made while an
			// operation is being applied, come from operations themselves and are not recorded.
			if (dataCollection.OwnerProperty == SharedControl.CustomizationsProperty || this._editor.SceneView.IsApplyingOperation)
			{
				return;
			}

			this.Disable();
			try
			{
				// Routes by the object that owns the collection, so edits inside a shared control
				// go to that control's tracker.
				this.GetOperationsTracker(dataCollection.OwnerObject).OnCollectionChanged(sender, e);
			}
			finally
			{
				this.Enable();
			}
		}

		private void OnScenePropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			// Virtual elements are skipped, along with the cases the collection handler also
			// filters; the sender is cast only after these checks.
			if (!this.IsEnabled || this.IsUndoRedo || IgnoreProperty(e.Property) || sender is IVirtualElement)
			{
				return;
			}

			DataObject dataObject = (DataObject)sender;

			if (this._editor.SceneView.IsApplyingOperation)
			{
				return;
			}

			this.Disable();
			try
			{
				this.GetOperationsTracker(dataObject).OnPropertyChanged(sender, e);
			}
			finally
			{
				this.Enable();
			}
		}

		private void OnSceneObjectDetached(object sender, DataObjectDetachedEventArgs e)
		{
			if (this.IsEnabled && !this.IsUndoRedo)
			{
				ViewElement element = e.Object as ViewElement;
				// A detach that follows an attach since the last flush cancels it instead of being
				// recorded.
				if (element != null && !this._attachedControls.Remove(element))
				{
					this._detachedControls.Add(element);
				}
			}
		}

		private void OnSceneObjectAttached(object sender, DataObjectAttachedEventArgs e)
		{
			if (this.IsEnabled && !this.IsUndoRedo)
			{
				ViewElement element = e.Object as ViewElement;
				// An attach that follows a detach since the last flush cancels it, so an element
				// that is moved is not treated as removed.
				if (element != null && !this._detachedControls.Remove(element))
				{
					this._attachedControls.Add(element);
				}
			}
		}

		#endregion // Event handlers

		#region Private members

		/// <summary>
		/// SharedPart is tested before ScreenPartInstance. Each kind gets a tracker whose scene
		/// editor is anchored on both the view and scene controls; any other control type throws
		/// NotSupportedException.
		/// </summary>
		private OperationsTracker CreateTracker(SharedControl control)
		{
			SharedPart sharedPart = control as SharedPart;
			if (sharedPart != null)
			{
				SharedPart viewControl = this.ToViewObject(sharedPart);
				return new SharedControlTracker(
					this._editor.ViewDocument,
					this._editor.SceneViewDocument,
					this.TransactionManager,
					new SharedPartSceneEditor(this._editor, viewControl, sharedPart),
					sharedPart);
			}

			ScreenPartInstance screenPart = control as ScreenPartInstance;
			if (screenPart != null)
			{
				ScreenPartInstance viewControl = this.ToViewObject(screenPart);
				return new SharedControlTracker(
					this._editor.ViewDocument,
					this._editor.SceneViewDocument,
					this.TransactionManager,
					new CustomControlSceneEditor(this._editor, viewControl, screenPart),
					screenPart);
			}

			throw new NotSupportedException();
		}

		/// <summary>
		/// This ISceneEditor is an adaptor from the scene to a view with an additional <see cref="SharedPart"/> parameter as anchor
		/// </summary>
		private class SharedPartSceneEditor : ISceneEditor
		{
			private readonly ISceneEditor _sceneEditor;
			private readonly SharedPart _viewControl;
			private readonly SharedPart _sceneControl;

			public SharedPartSceneEditor(ISceneEditor sceneEditor, SharedPart viewControl, SharedPart sceneControl)
			{
				this._sceneEditor = sceneEditor;
				this._viewControl = viewControl;
				this._sceneControl = sceneControl;
			}

			public bool IsUndoSupported
			{
				get { return this._sceneEditor.IsUndoSupported; }
			}

			/// <summary>
			/// Operations resolve against the scene control's instance, not the whole scene.
			/// </summary>
			public ViewElement Root
			{
				get { return this._sceneControl.Instance; }
			}

			public KeyFrameInstance CurrentKeyFrame
			{
				get { return this._sceneEditor.CurrentKeyFrame; }
			}

			public KeyFrame GetKeyFrame(DataObject obj, bool throwIfNotFound)
			{
				return this._sceneEditor.GetKeyFrame(obj, throwIfNotFound);
			}

			public int AddOperation(IAppliedOperation operation)
			{
				return this.InsertOperation(operation, null, -1);
			}

			/// <summary>
			/// Finds the insertion index. With no before operation it appends. Otherwise hintIndex
			/// is used when it is in range and holds before's Definition; if not, an IndexOf search
			/// runs and throws when before is absent. For example, hint 3 with count 5 and a match
			/// gives 3. The same index is used for the view Customizations and the scene control's
			/// applied list, keeping them aligned.
			/// </summary>
			public int InsertOperation(IAppliedOperation operation, IAppliedOperation before, int hintIndex)
			{
				DataCollection<Operation> viewCollection = this._viewControl.Customizations;
				int index;
				if (before == null)
				{
					index = viewCollection.Count;
				}
				else
				{
					Operation viewBeforeOperation = before.Definition;

					if (hintIndex >= 0 && viewCollection.Count > hintIndex && viewCollection[hintIndex] == viewBeforeOperation)
					{
						index = hintIndex;
					}
					else
					{
						index = viewCollection.IndexOf(viewBeforeOperation);

						if (index == -1)
						{
							throw DataContract.RaiseArgumentException("before", "No such operation");
						}
					}
				}

				this._viewControl.Customizations.Insert(index, operation.Definition);
				this._sceneControl.InsertAppliedCustomization(index, operation);

				return index;
			}

			public void RemoveOperation(IAppliedOperation operation)
			{
				// The index found in the view list is used for both lists, which stay
				// position-aligned.
				int index = this._viewControl.Customizations.IndexOf(operation.Definition);
				this._viewControl.Customizations.RemoveAt(index);
				this._sceneControl.RemoveAppliedCustomization(index);
			}

			public void AddCachedOperation(IEditorOperation editorOperation)
			{
				this._sceneEditor.AddCachedOperation(editorOperation);
			}

			public IEditorOperation GetCachedOperation(Operation operation)
			{
				return this._sceneEditor.GetCachedOperation(operation);
			}

			public DataObject CreateViewObject(DataObject viewObject)
			{
				// Creates the template object in the scene of the outer editor's current key
				// frame.
				return this._sceneControl.CreateTemplateObjectFromInstance<DataObject>(this._sceneEditor.CurrentKeyFrame.Scene, viewObject);
			}
		}

		/// <summary>
		/// Adapts editing for a ScreenPartInstance. Operations are stored in the SceneCustomization
		/// for the current go-to scene rather than in Customizations, and key frames come from a
		/// SceneGraph over the template's document.
		/// </summary>
		private class CustomControlSceneEditor : ISceneEditor
		{
			private readonly ISceneEditor _sceneEditor;
			private readonly SceneGraph _sceneGraph;
			private readonly ScreenPartInstance _viewControl;
			private readonly ScreenPartInstance _sceneControl;

			public CustomControlSceneEditor(ISceneEditor sceneEditor, ScreenPartInstance viewControl, ScreenPartInstance sceneControl)
			{
				this._sceneEditor = sceneEditor;
				this._viewControl = viewControl;
				this._sceneControl = sceneControl;
				// The graph is built over the document holding the view control's template, so
				// GetKeyFrame and CurrentKeyFrame resolve inside that template.
				this._sceneGraph = new SceneGraph(DataDocument.GetDocument(this._viewControl.Template));
			}

			public bool IsUndoSupported
			{
				get { return this._sceneEditor.IsUndoSupported; }
			}

			public ViewElement Root
			{
				get { return this._sceneControl.Instance; }
			}

			public KeyFrameInstance CurrentKeyFrame
			{
				// Uses the first key frame of the control's current go-to scene.
				get { return this._sceneGraph.GetKeyFrameInstance(SceneManager.GetCurrentGoToScene(this._sceneControl.Instance).KeyFrames[0], true); }
			}

			private SceneCustomization ViewCustomizations
			{
				// Re-resolved on each access; a resolution may add a SceneCustomization to the
				// control.
				get { return this.GetSceneCustomizationScene(this._viewControl, SceneManager.GetCurrentGoToScene(this._sceneControl.Instance)); }
			}

			private SceneCustomization SceneCustomizations
			{
				get { return this.GetSceneCustomizationScene(this._sceneControl, SceneManager.GetCurrentGoToScene(this._sceneControl.Instance)); }
			}

			public KeyFrame GetKeyFrame(DataObject obj, bool throwIfNotFound)
			{
				return this._sceneGraph.GetOwner(obj, throwIfNotFound);
			}

			public int AddOperation(IAppliedOperation operation)
			{
				return this.InsertOperation(operation, null, -1);
			}

			public int InsertOperation(IAppliedOperation operation, IAppliedOperation before, int hintIndex)
			{
				DataCollection<Operation> viewCollection = this.ViewCustomizations.Operations;
				int index;
				if (before == null)
				{
					index = viewCollection.Count;
				}
				else
				{
					Operation viewBeforeOperation = before.Definition;

					if (hintIndex >= 0 && viewCollection.Count > hintIndex && viewCollection[hintIndex] == viewBeforeOperation)
					{
						index = hintIndex;
					}
					else
					{
						index = viewCollection.IndexOf(viewBeforeOperation);

						if (index == -1)
						{
							throw DataContract.RaiseArgumentException("before", "No such operation");
						}
					}
				}

				this.ViewCustomizations.Operations.Insert(index, operation.Definition);
				// The view side gets the original definition and the scene side gets a copy made
				// with Clone(true), at the same index.
				this.SceneCustomizations.Operations.Insert(index, operation.Definition.Clone(true));

				return index;
			}

			public void RemoveOperation(IAppliedOperation operation)
			{
				// Throws when the definition is not in the view list; otherwise the same index is
				// removed from the view and scene customizations.
				int index = this.ViewCustomizations.Operations.IndexOf(operation.Definition);
				if (index == -1)
				{
					throw new ArgumentException(EX.OperationDoesNotExist);
				}

				this.ViewCustomizations.Operations.RemoveAt(index);
				this.SceneCustomizations.Operations.RemoveAt(index);
			}

			public void AddCachedOperation(IEditorOperation editorOperation)
			{
				this._sceneEditor.AddCachedOperation(editorOperation);
			}

			public IEditorOperation GetCachedOperation(Operation operation)
			{
				return this._sceneEditor.GetCachedOperation(operation);
			}

			public DataObject CreateViewObject(DataObject viewObject)
			{
				return this._sceneControl.CreateTemplateObjectFromInstance<DataObject>(this._sceneEditor.CurrentKeyFrame.Scene, viewObject);
			}

			/// <summary>
			/// Returns null for a null scene, otherwise the first customization whose Customizes
			/// equals the scene Id. If none matches, it appends a new customization and returns it,
			/// so a lookup can change the control.
			/// </summary>
			private SceneCustomization GetSceneCustomizationScene(SharedControl control, Scene scene)
			{
				if (scene == null)
				{
					return null;
				}

				for (int i = 0; i < control.SceneCustomizations.Count; i++)
				{
					if (control.SceneCustomizations[i].Customizes == scene.Id)
					{
						return control.SceneCustomizations[i];
					}
				}

				control.SceneCustomizations.Add(new SceneCustomization { Customizes = scene.Id });
				return control.SceneCustomizations[control.SceneCustomizations.Count - 1];
			}
		}
		#endregion // Private members
	}
}
