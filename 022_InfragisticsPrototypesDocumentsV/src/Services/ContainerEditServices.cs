/*
 * Keeps a stack of root containers being edited in the view designer. The first entry is the
 * outermost container, the active layer. The last entry is the current container, and it decides
 * what can be selected. Editing an element builds its chain of containers through the adapter
 * service, keeps the part it shares with the stack, pops the rest from the top and pushes the new
 * tail, suspending and resuming containers along the way. A container that edits at its origin
 * moves the scene editor to the element's owner key frame, and popping that entry moves the editor
 * back. An active layer change rebuilds the stack, and a nested undo manager records the current
 * container control so undo/redo can restore it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class ContainerEditServices
    {
        /// <summary>
        /// Outermost entry first, current entry last. RootContainer uses Enumerable.Last, which
        /// throws on an empty list.
        /// </summary>
        List<ContainerEntry> _rootContainers;
        /// <summary>
        /// True only while a push or pop is running, so any ActiveLayerChanged raised in that
        /// window is ignored.
        /// </summary>
        bool _editingContainer;
        /// <summary>
        /// Set while the undo manager restores a state, so the stack changes are made as undo/redo.
        /// </summary>
        bool _isUndoRedo;
        readonly ViewDesignerServices _services;
        public ContainerEditServices(ViewDesignerServices services)
        {
            _services = services;
            _rootContainers = new List<ContainerEntry>();

            // The LayerRootContainer registered for layers reads the active layer on every access
            // instead of storing a layer.
            _services.AdapterService.Adapt<Layer>().To<IRootContainer>().With(new LayerRootContainer(_services));
            _services.LayerManager.ActiveLayerChanged += new EventHandler(OnActiveLayerChanged);
            // Calls the private overload directly because the public one reads RootContainer
            // first, which needs a non-empty stack.
            EditContainer(_services.LayerManager.ActiveLayer, true); 
        }

        /// <summary>
        /// Gets the current container.
        /// </summary>
        public IContainer CurrentContainer { get { return RootContainer.Container; } }
        IRootContainer RootContainer { get { return _rootContainers.Last().Container; } }

        /// <summary>
        /// Gets the current container that directly or indirectly contains the element.
        /// </summary>
        public ViewElement GetContainer(ViewElement element)
        {
            // Takes the first ancestor, as Ancestors(false) yields them, that the adapter service
            // maps to an IRootContainer. This uses the adapters and not the edit stack, so the
            // result need not be on the stack.
            IRootContainer container = element.Ancestors(false).Select((e) => { return _services.AdapterService.Get<IRootContainer>(e);}).FirstOrDefault((c) => { return c != null;  });
            if (container == null)
                return null;
            return container.Container.Control;
        }

        /// <summary>
        /// Edits container including element as a new root container.
        /// </summary>
        public ViewElement EditContainer(ViewElement element)
        {
            // If the element already is the current container's control, the stack and the scene
            // editor stay as they are.
            if (element == RootContainer.Container.Control)
                return RootContainer.Container.Control;

            return EditContainer(element, true);
        }
        /// <summary>
        /// Edits container excluding element as a new root container.
        /// </summary>
        public ViewElement EditParentContainer(ViewElement element)
        {
            // The path starts at the element's logical parent, so the element itself never becomes
            // the new root even if it is a container.
            return EditContainer(element, false);
        }
        /// <summary>
        /// Remove last root container.
        /// </summary>
        public IRootContainer EndEditCurrentContainer()
        {
            // Pops without the undo/redo flag, so the container remembers the selection while it
            // is disposed. If this entry had switched key frames, the editor goes back to the
            // original key frame.
            return PopRootContainer(_rootContainers[_rootContainers.Count - 1], false);
        }

        public bool IsSelectable(ViewElement model)
        {
            // Selection rules come from whichever container is on top of the stack.
            return RootContainer.IsSelectable(model);
        }

        public bool IsRightClickSelectable(ViewElement model)
        {
            return RootContainer.IsRightClickSelectable(model);
        }

        ViewElement EditContainer(ViewElement element, bool includeTarget)
        {
            // Innermost container first, because GetContainerPath walks up through logical
            // parents.
            IRootContainer[] containers = GetContainerPath(element, includeTarget).ToArray();
            if (containers.Length > 0)
            {
                KeyFrame originalKeyFrame = null;
                KeyFrame editAtKeyFrame = null;
                // One container on the path that edits at its origin is enough to move the whole
                // edit to the key frame that owns the element.
                if (containers.Any((c) => { return c.EditAtOrigin; }))
                {
                    editAtKeyFrame = _services.SceneEditorServices.GetOwnerKeyFrame(element, true);
                    // The current key frame is remembered as originalKeyFrame only when a switch
                    // is needed. editAtKeyFrame is passed on in either case.
                    if (editAtKeyFrame != _services.SceneEditorServices.CurrentKeyFrame)
                    {
                        originalKeyFrame = _services.SceneEditorServices.CurrentKeyFrame;
                        _services.SceneEditorServices.EditScene(editAtKeyFrame.Scene, editAtKeyFrame);

                        // After the scene editor has moved, the path is computed again, and the
                        // length check below handles an empty result.
                        containers = GetContainerPath(element, includeTarget).ToArray(); // recalculate contianer path
                    }
                }
                if (containers.Length > 0)
                {
                    // Reversed to outermost first to match _rootContainers. Example: an element
                    // inside group G on layer L gives [G, L], which becomes [L, G].
                    Array.Reverse(containers);
                    // _isUndoRedo is true only while RootContainerUndoManager.SetState runs.
                    EditContainerPath(containers, originalKeyFrame, editAtKeyFrame, _isUndoRedo); 
                }
            }
            // Also returned when the path was empty and the stack was not changed.
            return RootContainer.Container.Control;
        }

        /// <summary>
        /// Lazily yields the containers the adapter service maps from the target (when
        /// includeTarget is true) and then from each logical ancestor, nearest first. Elements with
        /// no adapter are skipped.
        /// </summary>
        IEnumerable<IRootContainer> GetContainerPath(ViewElement target, bool includeTarget)
        {
            ViewElement element = includeTarget ? target : target.GetLogicalParent();
            while (element != null)
            {
                IRootContainer container = _services.AdapterService.Get<IRootContainer>(element);
                if (container != null)
                    yield return container;

                element = element.GetLogicalParent();
            }
        }

        
        /// <summary>
        /// Turns the stack into the given outermost-first path. Example: stack [L, A, B] and path
        /// [L, A, C] share two entries, so B is popped and C is pushed. Stack [L, A] and path [L,
        /// A] pop and push nothing.
        /// </summary>
        void EditContainerPath(IRootContainer[] containers, KeyFrame originalKeyFrame, KeyFrame editAtKeyFrame, bool isUndoRedo)
        {
            // find place to cut off re-editing stack...
            var entries = _rootContainers.ToArray();
            int index = 0;
            while (index < entries.Length)
            {
                // Containers are compared by reference. The loop stops at the first mismatch or
                // when the path runs out, so index ends as the length of the shared prefix.
                if (index == containers.Length || entries[index].Container != containers[index])
                    break;
                index++;
            }

            // disable any above index
            for (int i = entries.Length - 1; i >= index; i--)
            {
                // If this edit made no key frame switch itself but targets the key frame a popped
                // entry switched to, that entry's original key frame passes to the new innermost
                // entry. The list slot is replaced with an entry that has no key frames, because
                // PopRootContainer reads the list's last entry, so this pop does not switch back.
                if (originalKeyFrame == null && editAtKeyFrame != null && index < containers.Length
                    && entries[i].OriginalKeyFrame != null && entries[i].EditAtKeyFrame == editAtKeyFrame)
                {
                    originalKeyFrame = entries[i].OriginalKeyFrame;
                    _rootContainers[i] = new ContainerEntry(entries[i].Container, null, null);
                }
                // Pops go from the top down, since PopRootContainer throws unless the entry is
                // last. Entry equality compares containers only.
                PopRootContainer(entries[i], isUndoRedo);
            }

            // add entries after index
            if (index < containers.Length)
            {
                // Intermediate entries carry no key frames; only the innermost entry records the
                // key frame switch.
                for (int i = index; i < containers.Length - 1; i++)
                {
                    PushRootContainer(new ContainerEntry(containers[i], null, null), isUndoRedo);
                }
                PushRootContainer(new ContainerEntry(containers[containers.Length - 1], originalKeyFrame, editAtKeyFrame), isUndoRedo);
            }

        }

        void OnActiveLayerChanged(object sender, EventArgs e)
        {
            if (_editingContainer)
                return;

            // Goes through the public overload, so nothing happens when the active layer already
            // is the current container's control.
            EditContainer((ViewElement)_services.LayerManager.ActiveLayer);
        }

        void PushRootContainer(ContainerEntry entry, bool isUndoRedo)
        {
            _editingContainer = true;
            try
            {
                if (_rootContainers.Count > 0)
                {
                    ContainerEntry current = _rootContainers.Last();
                    // The outgoing top is suspended before the new entry is added, so only the top
                    // entry stays active.
                    current.Suspend(_services, isUndoRedo);
                }
                _rootContainers.Add(entry);
                _rootContainers.Last().Initialize(_services, isUndoRedo);

                // Raised once per push. A single path change therefore raises RootContainerChanged
                // once for every pop and every push.
                if (RootContainerChanged != null)
                    RootContainerChanged(this, null);
            }
            finally
            {
                // Reset in finally so that an exception thrown by a container does not leave layer
                // changes ignored afterwards.
                _editingContainer = false;
            }
        }

        IRootContainer PopRootContainer(ContainerEntry entry, bool isUndoRedo)
        {
            _editingContainer = true;
            try
            {
                // Only the top entry can be popped. Equality compares containers only, so a copy
                // with different key frames still matches.
                if (_rootContainers.Count == 0 || entry != _rootContainers.Last())
                    throw DataContract.RaiseInvalidOperationException("Container is not the current root container", new object[0]);

                ContainerEntry removed = _rootContainers.Last();
                // Disposed before removal and before the new top resumes.
                removed.Dispose(_services, isUndoRedo);
                _rootContainers.RemoveAt(_rootContainers.Count - 1);

                if (_rootContainers.Count > 0)
                    _rootContainers.Last().Resume(_services, isUndoRedo);

                KeyFrame originalKeyFrame = removed.OriginalKeyFrame;
                // Returns to the earlier key frame only if the editor is still at the key frame
                // this entry moved to, and the original scene and key frame both still exist in
                // the view.
                if (originalKeyFrame != null
                    && removed.EditAtKeyFrame == _services.SceneEditorServices.CurrentKeyFrame
                    && originalKeyFrame.Scene != null
                    && _services.SceneEditorServices.View.Scenes.Contains(originalKeyFrame.Scene)
                    && originalKeyFrame.Scene.KeyFrames.Contains(originalKeyFrame))
                {
                    _services.SceneEditorServices.EditScene(originalKeyFrame.Scene, originalKeyFrame);
                }

                if (RootContainerChanged != null)
                    RootContainerChanged(this, null);

                return removed.Container;
            }
            finally
            {
                _editingContainer = false;
            }
        }

        /// <summary>
        /// Sender is this service; the event args are null.
        /// </summary>
        public event EventHandler<EventArgs> RootContainerChanged;

        /// <summary>
        /// Undo snapshot holding only the current container's control, not the whole stack.
        /// </summary>
        public struct RootContainerState
        {
            readonly ViewElement _rootContainerControl;

            internal RootContainerState(ViewElement rootContainerControl)
            {
                _rootContainerControl = rootContainerControl;
            }

            public ViewElement RootContainerControl { get { return _rootContainerControl; } }
        }

        [UndoableAction(ParameterizationType = typeof(RootContainerState))]
        public class RootContainerUndoManager : UndoRedoStateManager<RootContainerState>
        {
            /// <summary>
            /// Private constructor; instances are created and registered only through Register.
            /// </summary>
            RootContainerUndoManager(ViewDesignerServices services)
                : base(services)
            { }

            public ContainerEditServices ContainerEditServices { get { return ((ViewDesignerServices)Services).ContainerEditServices; } }

            public static void Register(ViewDesignerServices services)
            {
                new RootContainerUndoManager(services).Register();
            }

            protected override RootContainerState GetState()
            {
                return new RootContainerState(ContainerEditServices.RootContainer.Container.Control);
            }

            /// <summary>
            /// Replays a state by editing that control again, which rebuilds the stack along its
            /// container path. While _isUndoRedo is set, containers do not overwrite their
            /// remembered selection.
            /// </summary>
            protected override void SetState(RootContainerState state)
            {
                ContainerEditServices._isUndoRedo = true;
                try
                {
                    ContainerEditServices.EditContainer(state.RootContainerControl);
                }
                finally
                {
                    ContainerEditServices._isUndoRedo = false;
                }
            }
        }

        /// <summary>
        /// Its Container is the active layer, read on every access. An element inside any Group is
        /// neither selectable nor right-click selectable at this level.
        /// </summary>
        class LayerRootContainer : RootContainer
        {
            readonly ViewDesignerServices _services;

            /// <summary>
            /// The protected base constructor stores a null container and an empty task list;
            /// Container is overridden instead.
            /// </summary>
            public LayerRootContainer(ViewDesignerServices services) : base()
            {
                _services = services;
            }

            public override IContainer Container { get { return _services.LayerManager.ActiveLayer; } }

            public override bool IsSelectable(ViewElement element)
            {
                return element.GetFirstAncestor<Group>(false) == null;
            }

            public override bool IsRightClickSelectable(ViewElement element)
            {
                return element.GetFirstAncestor<Group>(false) == null;
            }
        }

        /// <summary>
        /// OriginalKeyFrame is the key frame to return to, and EditAtKeyFrame is the one the edit
        /// moved to. Both are null when no switch was made.
        /// </summary>
        public struct ContainerEntry
        {
            private readonly IRootContainer _container;
            readonly KeyFrame _originalKeyFrame;
            readonly KeyFrame _editAtKeyFrame;

            public ContainerEntry(IRootContainer container, KeyFrame originalKeyFrame, KeyFrame editAtKeyFrame): this()
            {
                _container = container;
                _originalKeyFrame = originalKeyFrame;
                _editAtKeyFrame = editAtKeyFrame;
            }

            public IRootContainer Container { get { return _container; } }

            public KeyFrame OriginalKeyFrame { get { return _originalKeyFrame; } }
            public KeyFrame EditAtKeyFrame { get { return _editAtKeyFrame; } }

            public void Initialize(ViewDesignerServices services, bool isUndoRedo)
            {
                // Initialize is the only step that passes the original key frame on to the
                // container.
                _container.Initialize(services, _originalKeyFrame, isUndoRedo);
            }

            public void Suspend(ViewDesignerServices services, bool isUndoRedo)
            {
                _container.Suspend(services, isUndoRedo);
            }

            public void Resume(ViewDesignerServices services, bool isUndoRedo)
            {
                _container.Resume(services, isUndoRedo);
            }

            public void Dispose(ViewDesignerServices services, bool isUndoRedo)
            {
                _container.Dispose(services, isUndoRedo);
            }

            /// <summary>
            /// Equality and the hash code use only the container, so entries that differ only in
            /// key frames are equal.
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
                    ContainerEntry entry = (ContainerEntry)obj;
                    return this == entry;
                }
                return false;
            }
            public override int GetHashCode()
            {
                return _container.GetHashCode();
            }
        }
    }

    public partial class RootContainer : IRootContainer
    {
        /// <summary>
        /// _activeTasks is removed from the main tool whenever this container is suspended.
        /// </summary>
        Type[] _tasks;
        List<Infragistics.Designers.Tools.Task> _activeTasks;
        /// <summary>
        /// Holds the selection remembered at suspend time: the sub-selection when there was one,
        /// otherwise a copy of the selection.
        /// </summary>
        IList<DataObject> _selection;
        DataObject _subSelection;
        IContainer _container;
        public RootContainer(IContainer container, params Type[] tasks)
        {
            _container = container;
            _tasks = tasks;
            _activeTasks = new List<Infragistics.Designers.Tools.Task>();
            // By default the selection is remembered and the container is edited at the current
            // key frame, not at the element's owner.
            RememberSelection = true;
            EditAtOrigin = false;
        }

        protected RootContainer(params Type[] tasks) : this(null, tasks)
        {
        }

        public bool RememberSelection { get; set; } 
        public bool EditAtOrigin { get; set; } 
        public virtual IContainer Container { get { return _container; } }
        public virtual void Initialize(ViewDesignerServices services, Prototypes.Model.Views.Interactions.KeyFrame originalKeyFrame, bool isUndoRedo)
        {
            // Initializing is the same as resuming; originalKeyFrame is not used here.
            Resume(services, isUndoRedo);
        }
        public virtual void Suspend(ViewDesignerServices services, bool isUndoRedo)
        {
            // Skipped during undo/redo so that restoring a state keeps the selection remembered
            // earlier.
            if(RememberSelection && !isUndoRedo)
            {
                if (services.SelectionServices.SubSelection != null)
                {
                    _subSelection = services.SelectionServices.SubSelection;
                }
                else
                {
                    // Copied to an array so that later selection changes do not alter the
                    // remembered one.
                    _selection = services.SelectionServices.Selection.ToArray();
                }
            }
            // _activeTasks itself is not cleared here.
            foreach (var task in _activeTasks)
                services.MainTool.Tasks.Remove(task);
        }
        public virtual void Dispose(ViewDesignerServices services, bool isUndoRedo)
        {
            // Disposing only suspends, so the selection is remembered and the tasks are removed
            // just as for a suspend.
            Suspend(services, isUndoRedo);
        }

        public virtual bool IsSelectable(ViewElement element)
        {
            return true;
        }

        public virtual bool IsRightClickSelectable(ViewElement element)
        {
            return true;
        }
    }
}
