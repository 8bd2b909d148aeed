/*
 * Keeps a stack of nested containers being edited. The outermost is first and the innermost (the
 * current root container) is last. The private EditContainer works out the chain of IRootContainer
 * adapters from an element up through its logical parents, switching to the element's owner key
 * frame when a container edits at origin. EditContainerPath compares that chain with the stack,
 * pops the entries that differ and pushes the new ones. Push suspends the previous top, pop
 * disposes the top and resumes the one below, and the _changingEditedContainer flag keeps the
 * layer and edited-state handlers from reacting to those changes. Nested undo managers save the
 * root container's owner as a reference string and restore it later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Controls.Design.Services;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices
{
	public class ContainerEditServices : IContainerEditServices
	{
		private readonly ViewDesignerServices _services;
		/// <summary>
		/// Entries run from outermost (index 0) to innermost (last), and only the last entry is
		/// active; every other entry is suspended.
		/// </summary>
		private readonly List<ContainerEntry> _rootContainers;
		private readonly EditingContainerPolicy _editingContainerPolicy;
		/// <summary>
		/// Set for the whole of each push and pop so that OnActiveLayerChanged and
		/// EditedStateChanged do not start another edit while the stack is changing.
		/// </summary>
		private bool _changingEditedContainer;
		/// <summary>
		/// Assumes the stack is not empty, because Enumerable.Last throws on an empty list; the
		/// public getters that use it assume the same.
		/// </summary>
		private IRootContainer RootContainer
		{
			get { return _rootContainers.Last().Container; }
		}
		public ContainerEditServices(ViewDesignerServices services, EditingContainerPolicy editingContainerPolicy)
		{
			_services = services;
			_rootContainers = new List<ContainerEntry>();
			_services.LayerManager.ActiveLayerChanged += OnActiveLayerChanged;

			_editingContainerPolicy = editingContainerPolicy;

			_services.SceneEditorServices.EditedStateChanged += EditedStateChanged;
			_services.ModelRemoved += ModelRemoved;
			
			// notify that the initial container was set
			if (_services.LayerManager.ActiveLayer != null)
			{
				// includeTarget is true so the layer itself is pushed if it adapts to
				// IRootContainer, not just its ancestors.
				EditContainer(_services.LayerManager.ActiveLayer, true, ContainerEditSource.Other);
			}
		}
		public List<ContainerEntry> RootContainers
		{
			get { return _rootContainers; }
		}
		public IEnumerable<ContainerEntry> BreadcrumbRootContainers
		{
			get { return _rootContainers.Where(rc => rc.Container.DisplaysInBreadcrumb); }
		}
		public IContainer CurrentContainer
		{
			get { return RootContainer.Container; }
		}
		public string RootContainerDescription
		{
			get { return RootContainer.ContainerDescription; }
		}
		public ViewElement EditingObject
		{
			get { return RootContainer.EditingObject; }
		}
		public IRootContainer BaseContainer
		{
			get { return _rootContainers.First().Container; }
		}
		public bool CanAddToContainer(ViewElement obj)
		{
			ViewElement container = GetContainer(obj);
			// Finds the innermost stack entry whose editing object is the element's container or
			// an ancestor of it. When none matches, the result is default(ContainerEntry), whose
			// Container is null.
			var innerContainer = container != null ? RootContainers.LastOrDefault(c => _services.TreeHelper.IsAncestorOrSelf(c.Container.EditingObject, container)) : default(ContainerEntry);
			
			if (innerContainer.Container == null){
				return RootContainers.All(rootContainer => rootContainer.Container.CanAddElement(obj));
			}
			// IndexOf uses ContainerEntry equality, which compares only the container. Example:
			// with stack [Layer, Group, Panel] and obj inside Group, index is 1, so only Panel
			// must accept obj.
			int index = RootContainers.IndexOf(innerContainer);

			for (int i = index + 1; i < RootContainers.Count; ++i)
			{
				var rc = RootContainers[i];
				if (!rc.Container.CanAddElement(obj))
				{
					return false;
				}
			}

			return true;
		}
		/// <summary>
		/// Only the innermost container is asked.
		/// </summary>
		public bool CanRemoveFromContainer(ViewElement obj)
		{
			return RootContainer.CanRemoveElement(obj);
		}

		public ViewElement GetContainer(ViewElement element)
		{
			IRootContainer container = GetRootContainer(element);
			return container == null ? null : container.Container.Control;
		}
		
		public IRootContainer GetRootContainer(ViewElement element)
		{
			// Returns the nearest ancestor that adapts to IRootContainer, or null when there is
			// none.
			return element
				.Ancestors<ViewElement>(false, false)
				.Select(_services.AdapterService.Get<IRootContainer>)
				.FirstOrDefault(c => c != null);
		}
		public ViewElement EditFirstContainer(ContainerEditSource containerEditSource = ContainerEditSource.Other)
		{
			// With several entries, this edits the base container's control, which pops every
			// inner entry; with exactly one entry it changes nothing and returns that entry's
			// control.
			return _rootContainers.Count != 1 ? EditContainer(_rootContainers.First().Container.Container.Control, containerEditSource) : _rootContainers.Single().Container.Container.Control;
		}
		public ViewElement EditContainer(ViewElement element)
		{
			return EditContainer(element, ContainerEditSource.Other);
		}
		public ViewElement EditContainer(ViewElement element, ContainerEditSource editSource)
		{
			// Only user-driven sources ask for confirmation before entering a template. If the
			// user refuses, the stack is left as it is and the current control is returned.
			if (editSource == ContainerEditSource.UserInteractive 
				|| editSource == ContainerEditSource.ElementsAndLayers)
			{
				var template = element.ParentElement as Template;
				if (template != null)
				{
					if (!this._services.TemplateEditorServices.ConfirmTemplateEdit(template))
					{
						return this.RootContainer.Container.Control;	
					}
				}
			}
			return EditContainer(element, true, editSource);
		}
		public ViewElement EditParentContainer(ViewElement element, ContainerEditSource editSource = ContainerEditSource.Other)
		{
			// The template check here is on the element itself; the EditContainer call below
			// checks the parent's parent.
			if (editSource == ContainerEditSource.UserInteractive
				|| editSource == ContainerEditSource.ElementsAndLayers)
			{
				var template = element.ParentElement as Template;
				if (template != null)
				{
					if (!this._services.TemplateEditorServices.ConfirmTemplateEdit(template))
					{
						return this.RootContainer.Container.Control;	
					}
				}
			}
			return EditContainer(element.ParentElement, editSource);
		}
		
		public IRootContainer EndEditCurrentContainer(ContainerEditSource source = ContainerEditSource.Other)
		{
			// Pops the top entry with notification and returns its container.
			return PopRootContainer(_rootContainers[_rootContainers.Count - 1], source, true);
		}

		public void PopCurrentBreadcrumbContainer(ContainerEditSource source = ContainerEditSource.Other)
		{
			// Pops entries from the top until one that shows in the breadcrumb has been popped.
			EndEditContainer(container => container.DisplaysInBreadcrumb, source);
		}

		public bool AddChildToCurrentContainer(Control child)
		{
			return _services.AddChildTo(CurrentContainer, child, true) != null;
		}

		public bool RemoveChildFromCurrentContainer(Control child)
		{
			// Moves the child into the container one level out from the current one. It returns
			// false when only the base entry is on the stack.
			if (RootContainers.Count > 1)
			{
				int index = RootContainers.Count - 2;
				
				return _services.AddChildTo(RootContainers[index].Container.Container, child, true) != null;
			}

			return false;
		}


		private void ModelRemoved(object sender, EventArgsFor<DataObject> e)
		{
			// If the removed object is not being edited, the default entry comes back with a null
			// Container and nothing is popped.
			var editingContainer = EditingContainer(e.Value);
			if (editingContainer.Container == null)
			{
				return;
			}
			EndEditContainer(c => c == editingContainer.Container);
		}

		private ContainerEntry EditingContainer(DataObject element)
		{
			return _rootContainers.FirstOrDefault(rootContainer => rootContainer.Container.EditingObject == element);
		}

		/// <summary>
		/// Does nothing unless some entry matches. Otherwise it tests the top entry before popping
		/// it, and stops after a matching entry is popped or when one entry remains. Example: with
		/// [A, B, C] and a match on B, it pops C, then pops B, and leaves [A].
		/// </summary>
		private void EndEditContainer(Func<IRootContainer, bool> condition, ContainerEditSource source = ContainerEditSource.Other)
		{
			if (!_rootContainers.Any(c => condition(c.Container)))
			{
				return;
			}
			bool isCondition;
            
			do
			{
				isCondition = condition(_rootContainers[_rootContainers.Count - 1].Container);
            
				PopRootContainer(_rootContainers[_rootContainers.Count - 1], source, true);
			} while (_rootContainers.Count > 1 
				&& !isCondition);
		}

		private void EditedStateChanged(object sender, SceneEditorEventArgs e)
		{
			// Skipped while this class is pushing or popping, since that change comes from here.
			if (!this._changingEditedContainer)
			{
				// iterate over a copy of the root containers collection,
				// since the underlying collection may change as they are removed
				foreach (var containerEntry in _rootContainers.ToList())
				{
					if (containerEntry.Container.EndEditAfterStateChange())
					{
						EndEditContainer(c => c.Container == containerEntry.Container.Container);
					}
				}
            
				var container = _rootContainers.Last();
				// The top entry is looked up again by its stored reference Id and edited afresh,
				// so the stack points at the element the scene holds after the change.
				var element = _services.SceneEditorServices.Get(container.Id, true);
				EditContainer(element);
			}
            
			// Runs on every state change, including those raised during this class's own push or
			// pop.
			foreach (var container in RootContainers)
			{
				container.Container.AfterStateChanged();
			}
		}

		private ViewElement EditContainer(ViewElement element, bool includeTarget, ContainerEditSource editSource = ContainerEditSource.Other)
		{
			// The path runs innermost first: from the target, or from its logical parent when
			// includeTarget is false, out to the outermost adapted ancestor.
			IRootContainer[] containers = GetContainerPath(element, includeTarget).ToArray();

			if (containers.Length > 0)
			{
				// If any container on the path refuses CanEdit, the stack is left unchanged and
				// the current top control is returned.
				if (containers.All(c => c.CanEdit()))
				{
					KeyFrame changedFromKeyFrame = null;
					KeyFrame originalKeyFrame = null;

					if (containers.Any(c => c.EditAtOrigin))
					{
						originalKeyFrame = _services.SceneEditorServices.GetOwnerKeyFrame(element, true);

						// When the element belongs to another key frame, the scene switches to
						// that frame. The element is then found again by its reference string, and
						// the path is rebuilt from the element that lookup returns.
						if (originalKeyFrame != _services.SceneEditorServices.CurrentKeyFrame)
						{
							changedFromKeyFrame = _services.SceneEditorServices.CurrentKeyFrame;

							string elementId = ObjectReference.Build(element);
							_services.SceneEditorServices.EditScene(originalKeyFrame.Scene, originalKeyFrame);
							element = _services.SceneEditorServices.Get(elementId, true);

							containers = GetContainerPath(element, includeTarget).ToArray();
						}
					}

					if (containers.Length > 0)
					{
						// Reversed to outermost first so the indexes line up with _rootContainers.
						Array.Reverse(containers);

						// Argument order is deliberate: the frame the user left goes in as the
						// entry's original key frame, and the owner frame goes in as its edit-at
						// frame. A pop switches back only while the edit-at frame is still
						// current. With no switch, the entry takes over the original key frame
						// of a popped entry edited at the same frame, and that pop stays put.
						EditContainerPath(containers, changedFromKeyFrame, originalKeyFrame, editSource);
					}
				}
			}

			// Returns the top control whether or not the stack changed.
			return RootContainer.Container.Control;
		}

		private IEnumerable<IRootContainer> GetContainerPath(ViewElement target, bool includeTarget)
		{
			var element = includeTarget ? target : target.GetLogicalParent();

			while (element != null)
			{
				var container = this._services.AdapterService.Get<IRootContainer>(element);
				if (container != null)
				{
					yield return container;
				}

				element = element.GetLogicalParent();
			}
		}

		private void EditContainerPath(IRootContainer[] containers, KeyFrame originalKeyFrame, KeyFrame editAtKeyFrame, ContainerEditSource actionSource)
		{
			// Snapshot taken because the pops below change _rootContainers while the loop indexes
			// the old entries.
			var currentContainers = _rootContainers.ToArray();

			var sharedChildrenIndex = 0;
			// Counts the leading containers the stack and the new path share. Example: with stack
			// [A, B, C] and path [A, B, D, E], the count is 2, so C is popped and D and E are
			// pushed. With path [A] and stack [A, B], the count is 1 and B is popped.
			for (; sharedChildrenIndex < currentContainers.Length; ++sharedChildrenIndex)
			{
				if (sharedChildrenIndex == containers.Length
					|| currentContainers[sharedChildrenIndex].Container != containers[sharedChildrenIndex])
				{
					break;
				}
			}

			// some difference, pop unused containers
			if (sharedChildrenIndex != containers.Length 
				|| containers.Length != currentContainers.Length)
			{
				for (var i = currentContainers.Length - 1; i >= sharedChildrenIndex; --i)
				{
					// The entry is replaced with one that has no key frames before it is popped.
					// Because ContainerEntry equality compares only the container, the pop still
					// finds it as the top entry.
					if (originalKeyFrame == null && editAtKeyFrame != null && sharedChildrenIndex < containers.Length
						&& currentContainers[i].OriginalKeyFrame != null && currentContainers[i].EditAtKeyFrame == editAtKeyFrame)
					{
						originalKeyFrame = currentContainers[i].OriginalKeyFrame;
						_rootContainers[i] = new ContainerEntry(currentContainers[i].Container, null, null);
					}
					// Pops and pushes skip notification here; a single notification is sent at the
					// end, even when the path is unchanged.
					PopRootContainer(currentContainers[i], actionSource, false);
				}

				for (var i = sharedChildrenIndex; i < containers.Length; ++i)
				{
					// Only containers that edit at origin record key frames; the others get null
					// and never switch frames when popped.
					var entry = new ContainerEntry(containers[i],
						containers[i].EditAtOrigin ? originalKeyFrame : null,
						containers[i].EditAtOrigin ? editAtKeyFrame : null);

					PushRootContainer(entry, actionSource, false);
				}
			}

			NotifyRootContainerChanged(actionSource);
		}

		/// <summary>
		/// Holds the reference string of the root container owner used for undo and redo.
		/// </summary>
		public struct RootContainerState
		{
			private readonly string _rootContainerControl;

			internal RootContainerState(string rootContainerControl)
			{
				_rootContainerControl = rootContainerControl;
			}
			public string RootContainerControl
			{
				get { return this._rootContainerControl; }
			}
		}

		/// <summary>
		/// One stack entry. Id is the owner's reference string, built when the entry is created, so
		/// the element can be found again after the scene changes.
		/// </summary>
		public struct ContainerEntry
		{
			private readonly string _id;
			private readonly IRootContainer _container;
			private readonly KeyFrame _originalKeyFrame;
			private readonly KeyFrame _editAtKeyFrame;

			public ContainerEntry(IRootContainer container, KeyFrame originalKeyFrame, KeyFrame editAtKeyFrame)
			{
				this._id = ObjectReference.Build(container.Container.Owner);
				this._container = container;
				_originalKeyFrame = originalKeyFrame;
				_editAtKeyFrame = editAtKeyFrame;
			}

			public string Id
			{
				get { return this._id; }
			}
			
			public IRootContainer Container
			{
				get { return this._container; }
			}

			public KeyFrame OriginalKeyFrame
			{
				get { return _originalKeyFrame; }
			}
			public KeyFrame EditAtKeyFrame
			{
				get { return _editAtKeyFrame; }
			}

			public void Initialize(ContainerEditSource actionSource)
			{
				// The container receives the key frame the user left, or null when no frame switch
				// happened.
				_container.Initialize(_originalKeyFrame, actionSource);
			}
			public void Suspend(ContainerEditSource actionSource)
			{
				_container.Suspend(actionSource);
			}
			public void Resume(ContainerEditSource actionSource)
			{
				_container.Resume(actionSource);
			}
			public void Dispose(ContainerEditSource actionSource)
			{
				_container.Dispose(actionSource);
			}

			/// <summary>
			/// Equality and hashing use only the container, so two entries with different key
			/// frames count as equal.
			/// </summary>
			public static bool operator ==(ContainerEntry op1, ContainerEntry op2)
			{
				return op1._container == op2._container;
			}
			public static bool operator !=(ContainerEntry op1, ContainerEntry op2)
			{
				return !(op1 == op2);
			}

			public override bool Equals(object obj)
			{
				if (obj is ContainerEntry)
				{
					ContainerEntry other = (ContainerEntry)obj;
					return this == other;
				}
				return false;
			}
			public override int GetHashCode()
			{
				return _container.GetHashCode();
			}
		}

		#region UndoRedo
	
		/// <summary>
		/// The constructor is protected, so instances are created through Register.
		/// </summary>
		public class RootContainerUndoManager : UndoRedoStateManager<RootContainerState>
		{
			private readonly ViewDesignerServices _services;
			protected RootContainerUndoManager(ViewDesignerServices services)
				: base(services)
			{
				_services = services;
			}

			public ContainerEditServices ContainerEditServices
			{
				get { return ((ViewDesignerServices)base.Services).ContainerEditServices; }
			}

			protected ViewDesignerServices ViewDesignerServices
			{
				get { return _services; }
			}

			public static void Register(ViewDesignerServices services)
			{
				new RootContainerUndoManager(services).Register();
			}

			protected override RootContainerState GetState()
			{
				// Saves the current root container's owner as a reference string, which survives
				// scene changes, rather than the element itself.
				return new RootContainerState(ObjectReference.Build(this.ContainerEditServices.RootContainer.Container.Owner));
			}
			protected override void SetState(RootContainerState state)
			{
				var services = this.ViewDesignerServices;
				var element = services.SceneEditorServices.Get(state.RootContainerControl, false);
				// When the saved element no longer resolves, editing falls back to the active
				// layer.
				if (element == null)
				{
					this.ContainerEditServices.EditContainer(services.LayerManager.ActiveLayer);
				}
				else
				{
					// An element in the active layer is entered only when the tree services have
					// non-empty model bounds for it.
					if (services.LayerManager.ActiveLayer.IsAncestorOrSelf(element))
					{
						// check if the element is present in the cache
						// allows us to deal with switching back to a layer that has not yet been edited
						if (!services.TreeServices.GetModelBounds(element).IsEmpty)
						{
							this.ContainerEditServices.EditContainer(element, ContainerEditSource.UndoRedo);
							return;
						}
					}
					else
					{
						// For the situation where we undo in another layer,
						// we need to ensure that the active layer stays the same
						// and hence we must exit template edit
						if (services.TemplateEditorServices.EditedTemplate != null
							&& !services.TemplateEditorServices.EditedTemplate.IsAncestorOf(element))
						{
							// When the element is outside the active layer, an open template edit
							// that does not contain it is exited; otherwise, if the element is
							// inside a template, that template's owner is put into template edit.
							services.TemplateEditorServices.ExitTemplateEdit();
						}
						else
						{
							var template = element.GetFirstAncestor<Template>(false);
							if (template != null)
							{
								var templatedItemsControl = template.TemplateOwner as ITemplatedItemsControl;
								services.TemplateEditorServices.EditTemplate(templatedItemsControl);
							}
						}
						
						// Checked again after the template enter or exit, and the element is
						// entered only if it now sits in the active layer.
						if (services.LayerManager.ActiveLayer.IsAncestorOrSelf(element))
						{
							this.ContainerEditServices.EditContainer(element, ContainerEditSource.UndoRedo);
						}
					}
				}
			}
		}
		public class SafeUndoNoCacheRootContainerUndoManager : RootContainerUndoManager
		{
			protected SafeUndoNoCacheRootContainerUndoManager(ViewDesignerServices services)
				: base(services) { }

			protected override void SetState(RootContainerState state)
			{
				var services = this.ViewDesignerServices;
				// While IsStarting is set, entries are popped until the root container's owner is
				// the active layer, without looking at the saved state.
				if (this.IsStarting)
				{
					while (this.ContainerEditServices.RootContainer.Container.Owner != services.LayerManager.ActiveLayer)
					{
						this.ContainerEditServices.EndEditCurrentContainer(ContainerEditSource.UndoRedo);
					}
				}
				else
				{
					var element = services.SceneEditorServices.Get(state.RootContainerControl, false);
					if (element == null)
					{
						this.ContainerEditServices.EditContainer(services.LayerManager.ActiveLayer);
						return;
					}

				    // For an element inside a template, the template owner's bounds are checked
				    // instead of the element's. If the owner is null or its bounds are empty, the
				    // undo leaves the stack as it is.
				    var parentTemplate = element.VisualAncestors<Template>(false).LastOrDefault();
					if (parentTemplate!=null)
					{
                        var parentElement = parentTemplate.TemplateOwner;
                        if (parentElement == null) return;

					    var parentElementBounds = services.TreeServices.GetModelBounds(parentElement);
					    if (parentElementBounds.IsEmpty)
					        return;
					}
					else
					{
					    var modelBounds = services.TreeServices.GetModelBounds(element);
					    if (modelBounds.IsEmpty)
					        return;
					}
				    
					this.ContainerEditServices.EditContainer(element, ContainerEditSource.UndoRedo);
				}
			}
		}
		#endregion
		private void OnActiveLayerChanged(object sender, EventArgs e)
		{
			if (!this._changingEditedContainer)
			{
				// Editing the new layer replaces the stack with that layer's container path.
				EditContainer(this._services.LayerManager.ActiveLayer);
			}
		}
		
		private void PushRootContainer(ContainerEntry entry, ContainerEditSource actionSource, bool notifyChange)
		{
			// The flag is reset in finally so an exception from Suspend or Initialize does not
			// leave the handlers turned off.
			this._changingEditedContainer = true;
			try
			{
				// if not empty, disable the current last entry
				if (this._rootContainers.Count > 0)
				{
					var currentLastEntry = _rootContainers.Last();
					// The previous top is suspended before the new entry is added, so only one
					// entry is active at a time.
					currentLastEntry.Suspend(actionSource);
				}
				_rootContainers.Add(entry);
				entry.Initialize(actionSource);

				if (notifyChange)
				{
					NotifyRootContainerChanged(actionSource);
				}
			}
			finally
			{
				this._changingEditedContainer = false;
			}
		}

		private IRootContainer PopRootContainer(ContainerEntry entry, ContainerEditSource actionSource, bool notifyChange)
		{
			this._changingEditedContainer = true;
			try
			{
				// Only the top entry can be popped; any other entry raises an
				// InvalidOperationException.
				if (this._rootContainers.Count == 0 || entry != this._rootContainers.Last())
				{
					throw DataContract.RaiseInvalidOperationException("Container is not the current root container");
				}
				var removedEntry = _rootContainers.Last();
				removedEntry.Dispose(actionSource);
				
				_rootContainers.RemoveAt(_rootContainers.Count - 1);
				// enable the previous entry 
				if (this._rootContainers.Count > 0)
				{
					var currentLastEntry = _rootContainers.Last();
					currentLastEntry.Resume(actionSource);
				}

				var originalKeyFrame = removedEntry.OriginalKeyFrame;
				// Switches back to the key frame the user left only when the current frame is
				// still the one this entry was edited at and that frame still belongs to a scene
				// in the view.
				if (originalKeyFrame != null
					&& removedEntry.EditAtKeyFrame == _services.SceneEditorServices.CurrentKeyFrame
					&& originalKeyFrame.Scene != null
					&& _services.SceneEditorServices.View.Scenes.Contains(originalKeyFrame.Scene)
					&& originalKeyFrame.Scene.KeyFrames.Contains(originalKeyFrame))
				{
					_services.SceneEditorServices.EditScene(originalKeyFrame.Scene, originalKeyFrame);
				}

				if (notifyChange)
				{
					NotifyRootContainerChanged(actionSource);
				}
				return removedEntry.Container;
			}
			finally
			{
				this._changingEditedContainer = false;
			}
		}
	
		private void NotifyRootContainerChanged(ContainerEditSource actionSource)
		{
			// The previous highlight is always cleared first; if the top entry has no Container,
			// nothing is activated and no event is raised.
			this._editingContainerPolicy.DeactivateCurrentItem();

			if (RootContainers.Last().Container.Container == null)
				return;

			// The policy highlights only nested containers, never the base entry.
			if (RootContainers.Count > 1)
			{
				this._editingContainerPolicy.ActivateOnItem(RootContainers.Last().Container.Container as ViewElement);
			}
			
			RootContainer.Activate(actionSource);

			if (RootContainerChanged != null)
			{
				RootContainerChanged(this, null);
			}
		}
		public event EventHandler<EventArgs> RootContainerChanged;
	}
}
