using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Recovery;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.UX;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    /// <summary>
    /// Provides services that manipulate the elements of a Scene Graph.
    /// </summary>
    public partial class SceneEditorServices : IDisposable
    {
        /// <summary>
        /// Default <see cref="Scene"/> and <see cref="Keyframe"/> animation duration in milliseconds.
        /// </summary>
        public const int DefaultAnimationGroupDuration = 250;

        private static readonly ILog _Log = LogFactory.GetLogger(typeof(SceneEditorServices));
      
        private readonly ViewDesignerServices _services;
        private readonly DataDocument _viewDocument;
        private readonly FixReport _fixReport;
        private SceneEditor _editor;
        private CopyPasteEditor _copyPasteEditor;
        /// <summary>
        /// Starts as None, meaning nothing needs restoring when the surface loads.
        /// </summary>
        private EditState _editedStateBeforeUnloaded = EditState.None;
        private CompositeControlEditor _compositeControlEditor;
        private GroupEditor _groupEditor;
        private ScreenPartEditor _screenPartEditor;
        private ViewEditor _viewEditor;
        private SelectionStore _store;
        
        #region Initialization and Termination

        /// <summary>
        /// Initializes a new instance of the <see cref="SceneEditorServices"/> class.
        /// </summary>
        /// <param name="services">The services.</param>
        public SceneEditorServices(ViewDesignerServices services)
        {
            // Initialize and the editing methods later use Surface, UndoRedoServices, LayerManager
            // and ModelServices, so they are required when the object is built.
            DataContract.NotNull(services, "services");
            DataContract.Requires(services.View != null, "services.View != null");
            DataContract.Requires(services.Surface != null, "Services must have been already initialized before creating SceneEditorServices");
            DataContract.Requires(services.UndoRedoServices != null, "services.UndoRedoServices != null");
            DataContract.Requires(services.LayerManager != null, "services.LayerManager != null");
            DataContract.Requires(services.ModelServices != null, "services.ModelServices != null");

            _services = services;
            _fixReport = new FixReport();
            // The selection store saves and restores the selection around every editor switch and
            // transaction in this class.
            _store = new SelectionStore(_services);

            // Uses the document the repository already owns for the view. A document is created
            // only when the view has none.
            var document = _services.RepositoryServices.GetOwnerDocument(View) ?? DataDocument.GetOrCreate(View);
            _viewDocument = document;
        }

        #endregion

        #region StateGraph

        /// <summary>
        /// Gets the loaded view document.
        /// </summary>
        public View View
        {
            get { return _services.View; }
        }

        /// <summary>
        /// Gets the loaded state document.
        /// </summary>
        public DataDocument ViewDocument
        {
            get { return _viewDocument; }
        }

        /// <summary>
        /// Gets the view that is currently edited.
        /// </summary>
        public View CurrentView
        {
            get { return Editor.SceneView; }
        }

        /// <summary>
        /// Gets the currently displayed scene.
        /// </summary>
        public Scene CurrentScene
        {
            get { return Editor.CurrentScene; }
        }

        /// <summary>
        /// Gets the currently displayed keyframe.
        /// </summary>
        public KeyFrame CurrentKeyFrame
        {
            get { return Editor.CurrentKeyFrame; }
        }

        /// <summary>
        /// Gets the root scene of the currently displayed scene.
        /// </summary>
        public Scene CurrentRootScene
        {
            get { return Editor.CurrentRootScene; }
        }

        /// <summary>
        /// Gets whether the scene editor (along with the dependent properties) 
        /// is loading a keyframe or transition to edit. If this is <c>true</c> editor information is unreliable.
        /// </summary>
        public bool IsChangingState
        {
            get { return Editor.IsChangingState; }
        }

        /// <summary>
        /// Gets whether a transition is being edited.
        /// </summary>
        public bool IsEditingTransition
        {
            get { return Editor.IsEditingTransition; }
        }

        /// <summary>
        /// Gets the currently edited source scene. Available as <c>SourceScene</c> binding source.
        /// </summary>
        public Scene SourceScene
        {
            // While a transition is edited, CurrentScene is its target, so the source scene comes
            // from the transition.
            get { return IsEditingTransition ? Editor.CurrentTransition.SourceScene : (CurrentScene); }
        }

        /// <summary>
        /// Gets the currently edited target scene. Available as <c>TargetScene</c> binding source. Returns <c>null</c> if no transition is being edited.
        /// </summary>
        public Scene TargetScene
        {
            get { return IsEditingTransition ? (CurrentScene) : null; }
        }

        /// <summary>
        /// Gets the currently edited transition. Returns <c>null</c> which means a normal <see cref="Scene"/> is being edited.
        /// </summary>
        public SceneTransition EditedTransition
        {
            get { return Editor.CurrentTransition; }
        }

        /// <summary>
        /// Gets the root scene instance. Currently editing sceneâ€™s root level.
        /// </summary>
        /// <remarks>
        /// If  <see cref="SharedScene"/> is being edited <c>RootScene</c> is the <c>Scene</c> that is using it on its root level.
        /// </remarks>
        public SceneInstance RootScene
        {
            get { return SceneGraph.RootScene; }
        }

        /// <summary>
        /// Gets the first keyframe of the <see cref="RootScene"/> (<see cref="Scene"/> or <see cref="SharedScene"/>).
        /// </summary>
        public KeyFrame RootKeyFrame
        {
            get
            {
                var root = SceneGraph.RootScene;
                // Null when there is no root scene, when the root has no scene, or when that scene
                // has no keyframes.
                if (root != null && root.Scene != null && root.Scene.KeyFrames.Count > 0)
                {
                    return root.Scene.KeyFrames[0];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets document that contains the scene <see cref="View" />.
        /// </summary>
        public DataDocument SceneViewDocument
        {
            get { return Editor.SceneViewDocument; }
        }

        /// <summary>
        /// Gets the view that contains all <see cref="KeyFrame"/>'s <see cref="Operation"/>s.
        /// </summary>
        public View SceneView
        {
            get { return Editor.SceneView; }
        }

        /// <summary>
        /// Gets the report of invalid content or content with warnings.
        /// </summary>
        public FixReport FixReport
        {
            get { return _fixReport; }
        }

        /// <summary>
        /// Gets the graph of <see cref="Scene"/>'s, <seealso cref="SceneTransition"/>'s 
        /// and <see cref="KeyFrame"/>'s quickly accessible.
        /// </summary>
        public SceneGraph SceneGraph
        {
            get { return Editor.ScenesGraph; }
        }

        /// <summary>
        /// Gets the editor service that can copy/paste <see cref="Scene"/>s.
        /// </summary>
        public CopyPasteEditor CopyPasteEditor
        {
            get { return _copyPasteEditor; }
        }

        /// <summary>
        /// Gets the editor used to edit <see cref="ScreenPart"/>s.
        /// </summary>
        public ScreenPartEditor ScreenPartEditor
        {
            // Resolved from the surface container on first use and then cached. The other editor
            // properties below do the same.
            get { return _screenPartEditor ?? (_screenPartEditor = _services.Surface.Container.GetExportedValue<ScreenPartEditor>()); }
        }

        /// <summary>
        /// Gets the editor used to edit <see cref="CompositeControl"/>s.
        /// </summary>
        public Model.Views.Controls.CompositeControlEditor CompositeControlEditor
        {
            get { return _compositeControlEditor ?? (_compositeControlEditor = this._services.Surface.Container.GetExportedValue<CompositeControlEditor>()); }
        }

        /// <summary>
        /// Gets the editor used to edit <see cref="Group"/>s.
        /// </summary>
        public GroupEditor GroupEditor
        {
            get { return _groupEditor ?? (_groupEditor = this._services.Surface.Container.GetExportedValue<GroupEditor>()); }
        }

        /// <summary>
        /// Gets the editor used to edit <see cref="View"/>s.
        /// </summary>
        public ViewEditor ViewEditor
        {
            get
            {
                return _viewEditor ?? (_viewEditor = this._services.Surface.Container.GetExportedValue<ViewEditor>());
            }
        }

        private SceneEditor Editor
        {
            get { return _editor; }
        }

        #endregion
        #region State Graph Operations

        #region Edit

        /// <summary>
        /// Determines whether the <see cref="transition"/> can be edited (<see cref="EditTransition"/>). 
        /// <see cref="transition"/>s that <c>IsBack</c> or <c>IsClose</c> cannot be edited.
        /// </summary>
        /// <param name="transition">The transition in question.</param>
        public bool CanEdit(SceneTransition transition)
        {
            // Back and close transitions have no target to edit.
            return !transition.IsBack && !transition.IsClose;
        }

        /// <summary>
        /// Switches current edited scene to <see cref="keyFrame"/>.
        /// </summary>
        /// <param name="scene">The scene to switch to.</param>
        /// <param name="keyFrame">The keyframe in the <see cref="scene"/> to edit. If <c>null</c> first keyframe is edited.</param>
        public void EditScene(Scene scene, KeyFrame keyFrame = null)
        {
            DataContract.NotNull(scene, "scene");
            DataContract.Requires(keyFrame == null || keyFrame.Scene == scene, "keyFrame == null || (keyFrame.Scene == scene)");

            _Log.Debug("Edit state {0}", scene);

            // Root scenes are edited directly. A non-root scene is reached through a transition
            // that leads into it.
            if (scene.IsRootScene)
            {
                // Reloads when leaving a transition or moving to another root scene. For the scene
                // already shown, only a different keyframe causes a switch.
                if (IsEditingTransition || scene != CurrentScene)
                {
                    using (Infragistics.Prototypes.Extensions.Profiling.Start("edit scene"))
                    {
                        // The selection is saved before the switch and restored in finally, so it
                        // survives the reload even if the editor throws. The transition and
                        // keyframe switches below use the same pattern.
                        _store.SaveSelection(true);
                        try
                        {
                            // A null keyframe means the scene's first keyframe, so a root scene
                            // must have at least one.
                            Editor.EditKeyFrame(keyFrame ?? scene.KeyFrames[0]);
                        }
                        finally
                        {
                            _store.RestoreSelection();
                        }
                    }

                    // Forgets the state remembered at unload, so the next Loaded event does not
                    // jump back to it. Only a real switch clears it; the keyframe-only branch
                    // leaves it set.
                    _editedStateBeforeUnloaded = EditState.None;
                }
                else if (keyFrame != null && keyFrame != CurrentKeyFrame)
                {
                    this.EditKeyFrame(keyFrame);
                }
            }
            else
            {
                // Uses the first transition into the scene. A scene with no incoming transition
                // yields null, which the contract in EditTransition rejects.
                var transition = GetTransitionsTo(scene).FirstOrDefault();
                EditTransition(transition, keyFrame);
            }
        }

        /// <summary>
        /// Switches currently edited scene to source of <see cref="transition"/> or
        /// currently edited transition to <see cref="transition"/> and optionally switches the keyframe to <see cref="keyFrame"/>.
        /// </summary>
        /// <param name="transition">The transition to switch to.</param>
        /// <param name="keyFrame">The keyframe to edit. If <c>null</c> first keyframe is edited.</param>
        public void EditTransition(SceneTransition transition, KeyFrame keyFrame = null)
        {
            DataContract.NotNull(transition, "transition");
            DataContract.Requires(keyFrame == null || keyFrame.Scene == transition.TargetScene, "keyFrame == null || (keyFrame.Scene == transition.TargetScene)");

            _Log.Debug("Edit transition from state {0} to {1}", transition.SourceScene, transition.TargetScene);

            // A navigation target opens another screen instead of editing in this one, so the
            // method returns here.
            if (transition.IsNavigation)
            {
                var targetNavigate = (NavigateTarget)transition.Target;
                EditNavigationTarget(targetNavigate);
                return;
            }

            if (transition.IsOpenUrl)
            {
                var url = (UrlTarget)transition.Target;
                Uri uri;
                // Only absolute URLs are opened. A relative or unparsable URL leaves the method
                // without any effect, because none of the other branches apply to it.
                if (Uri.TryCreate(url.Url, UriKind.Absolute, out uri))
                {
                    Infragistics.Prototypes.Extensions.HyperlinkLoader.Open(uri);
                    return;
                }
            }
            else if (transition.IsToScene || transition.IsDisconnected)
            {
                // Transitions to a scene, and disconnected ones, need the view that owns the
                // target scene to decide where the scene is edited.
                var viewOwner = transition.TargetScene.OwnerView;
                if (viewOwner == null)
                {
                    _Log.Warn("Transition scene does not belong to any view, cannot edit transition.");
                    return;
                }

                // A target that belongs to another view is opened as that view's document, at the
                // target scene. If the view has no document id, nothing is opened.
                if (viewOwner != View)
                {
                    var docRef = DocRef.GetDocumentId(viewOwner);
                    if (docRef != null)
                    {
                        this.OpenScreenState(docRef, transition.TargetScene.Id);
                        return;
                    }

                    _Log.Warn("Transition scene owner view does not have a document ID.");
                    return;
                }

                // Root targets go through EditScene, which edits them without a transition.
                if (transition.TargetScene.IsRootScene)
                {
                    EditScene(transition.TargetScene, keyFrame);
                    return;
                }

                // Reloads only for a different transition. For the transition already edited, only
                // a different keyframe causes a switch.
                if (!IsEditingTransition || transition != EditedTransition)
                {
                    using (Infragistics.Prototypes.Extensions.Profiling.Start("edit transition"))
                    {
                        _store.SaveSelection(true);
                        try
                        {
                            // A null keyframe uses the overload without one; the summary documents
                            // that this edits the first keyframe.
                            if (keyFrame != null)
                            {
                                Editor.EditTransition(transition, keyFrame);
                            }
                            else
                            {
                                Editor.EditTransition(transition);
                            }
                        }
                        finally
                        {
                            _store.RestoreSelection();
                        }
                    }

                    _editedStateBeforeUnloaded = EditState.None;
                }
                else if (keyFrame != null && keyFrame != CurrentKeyFrame)
                {
                    this.EditKeyFrame(keyFrame);
                }
            }
        }

        /// <summary>
        /// Switches to another <see cref="keyFrame"/> of currently edited scene or currently edited transition.
        /// </summary>
        /// <param name="keyFrame">The key frame to edit.</param>
        /// <param name="reloadIfAlreadyEditing">If <c>true</c> editor is reloaded even if the requested keyframe is already being edited.</param>
        public void EditKeyFrame(KeyFrame keyFrame, bool reloadIfAlreadyEditing = false)
        {
            DataContract.NotNull(keyFrame, "keyFrame");
            // While a transition is edited, CurrentScene is the transition's target scene, so only
            // keyframes of that scene are accepted.
            DataContract.Requires(keyFrame.Scene == CurrentScene, "keyFrame.Scene == CurrentScene");

            // Does nothing when the keyframe is already current, unless a reload is forced.
            if (keyFrame != CurrentKeyFrame || reloadIfAlreadyEditing)
            {
                using (Infragistics.Prototypes.Extensions.Profiling.Start("edit keyframe"))
                {
                    _Log.Debug("Edit keyframe {0} of state {1}.", keyFrame, keyFrame.Scene);
                    _store.SaveSelection(true);
                    try
                    {
                        if (IsEditingTransition)
                        {
                            // A forced reload always reloads. Otherwise the editor reloads only
                            // when the trigger differs.
                            Editor.EditTransition(EditedTransition, keyFrame, reloadIfAlreadyEditing ? ReloadOption.All : ReloadOption.None);
                        }
                        else
                        {
                            Editor.EditKeyFrame(keyFrame, reloadIfAlreadyEditing ? ReloadOption.All : ReloadOption.None);
                        }
                    }
                    finally
                    {
                        _store.RestoreSelection();
                    }
                }
            }
        }

        /// <summary>
        /// Edits the <see cref="NavigateTarget"/>.
        /// </summary>
        /// <param name="navigate">The navigate target.</param>
        public void EditNavigationTarget(NavigateTarget navigate)
        {
            _Log.Debug("Opening navigation target '{0}'", navigate);
            this.OpenScreenState(navigate.Screen, navigate.ScreenScene);
        }

        /// <summary>
        /// Opens the file with the specified path as a normal screen or screen part and selects the <see cref="scene"/>.
        /// </summary>
        /// <param name="screenRef">The document id</param>
        /// <param name="sceneId">The scene's id.</param>
        public void OpenScreenState(Model.DocRef screenRef, string sceneId)
        {
            // The reference is resolved in the active project. If it cannot be resolved, only a
            // warning popup is shown.
            var referencedFile = _services.EnvironmentServices.ActiveProject.GetFile(screenRef);
            if (referencedFile != null)
            {
                // A null or empty scene id uses the overload that takes no scene. Both calls show
                // the same warning if opening fails.
                if (string.IsNullOrEmpty(sceneId))
                    _services.EnvironmentServices.OpenAndActivate(
                        referencedFile,
                        (result) =>
                        {
                            if (!result.Succeeded)
                            {
                                _services.NotificationServices.WarningPopup(SR.StateFlowUnableToOpenSelectedScreen);
                            }
                        });
                else
                    _services.EnvironmentServices.OpenAndActivate(
                        referencedFile,
                        (result) =>
                        {
                            if (!result.Succeeded)
                            {
                                _services.NotificationServices.WarningPopup(SR.StateFlowUnableToOpenSelectedScreen);
                            }
                        },
                        sceneId);
            }
            else
            {
                _services.NotificationServices.WarningPopup(SR.StateFlowUnableToOpenSelectedScreen);
            }
        }

        #endregion
        #region Element

        /// <summary>
        /// Updates the <see cref="ViewElement.Name"/> of <see cref="element"/> to <see cref="elementName"/>.
        /// </summary>
        /// <param name="element">The element to update.</param>
        /// <param name="elementName">Value of new <see cref="ViewElement.Name"/>.</param>
        public void UpdateElementName(ViewElement element, string elementName)
        {
            _Log.Debug("Updated element '{0}' name to '{1}'", element, elementName);
            // An unchanged name opens no transaction and leaves no undo entry. The log entry is
            // written either way.
            if (element.Name != elementName)
            {
                _services.ExecuteInsideTransaction(SR.TransactionEditControlName, () => this.UpdateElementNamePrivate(element, elementName));
            }
        }

        #endregion
        #region Span

        /// <summary>
        /// Inserts a <see cref="KeyFrame"/> at the beginning of the current scene..
        /// </summary>
        /// <param name="durationInMilliseconds">Duration of the <see cref="KeyFrame"/>.</param>
        /// <param name="editNewKeyFrame">If <c>true</c> new editor will be loaded and new animation keyframe will be edited.</param>
        /// <returns>New <see cref="KeyFrame"/> that is used for animation.</returns>
        public KeyFrame AddOpeningAnimation(int durationInMilliseconds = DefaultAnimationGroupDuration, 
                                            bool editNewKeyFrame = true)
        {
            AnalyticsTracker.Track(AnalyticsTracker.CTimeline, AnalyticsTracker.ACreateOpenAnimation);

            // An opening animation can be added only to a root scene that still has exactly one
            // keyframe and no opening animation yet.
            DataContract.Requires(CurrentScene.IsRootScene, "CurrentScene.IsRootScene");
            DataContract.Requires(CurrentScene.KeyFrames.Count == 1, "CurrentScene.KeyFrames.Count == 1");
            DataContract.Requires(!Design.GetShowOpeningAnimation(View), "!Design.GetShowOpeningAnimation(View)");

            _Log.Debug("Added opening animation");
            _store.SaveSelection(false);
            try
            {
                return _services.ExecuteInsideTransaction(SR.TransactionAddOpeningAnimation, () =>
                {
                    // The flag is set before the checks below, so it is part of the undoable
                    // transaction even when no keyframe is added.
                    Design.SetShowOpeningAnimation(View, true);

                    // When the first keyframe has no operations, that keyframe itself is returned
                    // as the animation keyframe. No keyframe is added, and editNewKeyFrame has no
                    // effect.
                    if (CurrentScene.KeyFrames[0].Operations.Count == 0)
                        return CurrentScene.KeyFrames[0];

                    // A zero-length first keyframe is given DefaultAnimationGroupDuration, while
                    // the new keyframe gets durationInMilliseconds. With the defaults, both last
                    // 250 ms, 500 ms in all.
                    if (CurrentScene.KeyFrames[0].Duration == 0)
                    {
                        CurrentScene.KeyFrames[0].Duration = DefaultAnimationGroupDuration;
                    }

                    KeyFrame animationKeyFrame = this.Editor.NewKeyFrame(durationInMilliseconds);

                    if (editNewKeyFrame)
                    {
                        if (Model.Views.Module.EditorMode.HasFlag(EditorMode.Standalone))
                        {
                            EditKeyFrame(animationKeyFrame);
                        }
                        else
                        {
                            Editor.SetNextEditedScene(this.EditedTransition, animationKeyFrame);
                        }
                    }

                    return animationKeyFrame;
                });
            }
            finally
            {
                _store.RestoreSelection();
            }
        }

        /// <summary>
        /// Inserts a <see cref="KeyFrame"/> into current <see cref="Scene"/>.
        /// </summary>
        /// <param name="durationInMilliseconds">Duration of new <see cref="KeyFrame"/>.</param>
        /// <param name="editNewKeyFrame">If <c>true</c> new editor will be loaded and new animation keyframe will be edited.</param>
        /// <returns>New keyframe.</returns>
        public KeyFrame NewKeyFrame(int durationInMilliseconds = DefaultAnimationGroupDuration,
                                    bool editNewKeyFrame = true)
        {
            _Log.Debug("Added new keyframe");

            _store.SaveSelection(false);

            try
            {
                return _services.ExecuteInsideTransaction(SR.TransactionNewKeyFrame,
                    () =>
                    {
                        // Same duration rule as the opening animation, but only when the scene has
                        // exactly one keyframe. With two or more keyframes, existing durations are
                        // left alone.
                        if (CurrentScene.KeyFrames.Count == 1 && CurrentScene.KeyFrames[0].Duration == 0)
                        {
                            CurrentScene.KeyFrames[0].Duration = DefaultAnimationGroupDuration;
                        }

                        KeyFrame newKeyFrame = Editor.NewKeyFrame(durationInMilliseconds);

                        if (editNewKeyFrame)
                        {
                            if (Model.Views.Module.EditorMode.HasFlag(EditorMode.Standalone))
                            {
                                EditKeyFrame(newKeyFrame);
                            }
                            else
                            {
                                Editor.SetNextEditedScene(this.EditedTransition, newKeyFrame);
                            }
                        }

                        return newKeyFrame;
                    });
            }
            finally
            {
                _store.RestoreSelection();
            }

        }

        /// <summary>
        /// Removes the <paramref name="keyFrame"/> from its owner <see cref="Scene"/>.
        /// </summary>
        /// <param name="keyFrame">The keyframe to remove</param>
        public void RemoveKeyFrame(KeyFrame keyFrame)
        {
            // The count is taken from CurrentScene, and the scene always keeps at least one
            // keyframe. Removing the last one shows a popup instead.
            if (CurrentScene.KeyFrames.Count == 1)
            {
                _services.NotificationServices.InformPopup(SR.SceneEditorServicesCannotDeleteTheLastKeyFrame);
                return;
            }
            _Log.Debug("Remove keyframe '{0}'", keyFrame);
            // The editor must move off a keyframe before that keyframe is removed.
            if (keyFrame == CurrentKeyFrame)
            {
                int currentIndex = CurrentScene.KeyFrames.IndexOf(keyFrame);
                if (currentIndex == -1)
                {
                    throw DataContract.RaiseArgumentException("keyFrame", "keyFrame does not belong to edited scene");
                }
                // Moves to the previous keyframe, or to the next one when the first is removed.
                // For [A, B, C], removing B edits A and removing A edits B. Index 1 exists because
                // the scene has at least two keyframes at this point.
                var kf = CurrentScene.KeyFrames[currentIndex == 0 ? 1 : currentIndex - 1];
                // The switch happens before the removal transaction starts, so it is not part of
                // that undo step.
                EditKeyFrame(kf);

            }

            _services.ExecuteInsideTransaction(SR.TransactionRemoveKeyFrame, () => Editor.RemoveKeyFrame(keyFrame));
        }

        #endregion
        #region Remove

        /// <summary>
        /// Removes the owner scenes of the transitions and all <paramref name="transitions"/>.
        /// </summary>
        /// <param name="transitions">Transitions to remove.</param>
        /// <param name="deleteChildScenes">If <c>true</c> all transitions' <see cref="SceneTransition.TargetScene"/>'s are removed.</param>
        public void RemoveScenesAndTransitions(IEnumerable<SceneTransition> transitions, bool deleteChildScenes)
        {
            // Materialized once, so the check and the removal see the same transitions even when
            // the source is lazy or enumerable only once.
            var transitionList = transitions.ToList();

            foreach (var transition in transitionList)
            {
                // Any owner transition, forward or disconnected, that leads to the view's default
                // scene cancels the whole batch. Nothing is removed.
                if (transition.IsOwnerTransition &&
                    (transition.IsForward || transition.IsDisconnected) &&
                        transition.TargetScene == this.View.DefaultScene)
                {
                    _services.NotificationServices.InformPopup(SR.SceneEditorServicesCannotRemoveTheLastScene);
                    return;
                }
            }

            _services.ExecuteInsideTransaction(SR.TransactionRemoveStates, () => Editor.RemoveSceneAndTransitions(transitionList, deleteChildScenes));
        }

        #endregion
        #region Transaction

        /// <summary>
        /// Performs an <see cref="action"/> on <see cref="SceneEditor"/> and reads the changes after undo or redo operations.
        /// </summary>
        /// <param name="transactionName">Name of the transaction that contains all actions that are performed in <see cref="action"/></param>
        /// <param name="action">Actions that work on <see cref="SceneEditor"/>.</param>
        public void EditScreenAndReload(string transactionName, Action<SceneEditor> action)
        {
            _services.ExecuteInsideTransaction(transactionName, () => this.Editor.ReloadOnUndoOperation(action));
        }

        /// <summary>
        /// Performs an <see cref="action"/> on <see cref="View"/> and reads the changes after undo or redo operations.
        /// </summary>
        /// <param name="transactionName">Name of the transaction that contains all actions that are performed in <see cref="action"/></param>
        /// <param name="action">Actions that work on <see cref="View"/><paramref name="action"/>.</param>
        public void EditScreenAndReload(string transactionName, Action<View> action)
        {
            _services.ExecuteInsideTransaction(transactionName, () => this.Editor.ReloadOnUndoOperation(editor =>
                                                                                                        {
                                                                                                            // Unbinding comes before the action, which changes
                                                                                                            // editor.View directly.
                                                                                                            editor.Unbind();
                                                                                                            action(editor.View);
                                                                                                        }));
        }

        #endregion
        #region Resolving

        /// <summary>
        /// Resolves the root trigger of the transition to an actual <see cref="ViewElement"/>.
        /// </summary>
        /// <param name="transition">The transition.</param>
        /// <param name="instance">Optional instance to resolve the trigger.
        /// Can be specified to disambiguate triggers that belong to <see cref="SceneInstance"/> of a <see cref="SharedScene"/>.</param>
        /// <param name="throwIfNotFound">if set to <c>true</c> [throw if not found].</param>
        /// <returns></returns>
        public ViewElement ResolveTrigger(SceneTransition transition, ScreenPartInstance instance = null, bool throwIfNotFound = true)
        {
            return this.Editor.ResolveTrigger(transition, instance, throwIfNotFound);
        }

        /// <summary>
        /// Resolves the root trigger of the transition to an actual <see cref="ViewElement"/>.
        /// </summary>
        /// <param name="transition">The transition.</param>
        /// <param name="throwIfNotFound">if set to <c>true</c> [throw if not found].</param>
        public ViewElement ResolveTrigger(SceneTransition transition, bool throwIfNotFound)
        {
            return this.Editor.ResolveTrigger(transition, throwIfNotFound: throwIfNotFound);
        }

        /// <summary>
        /// Gets the scene instance that represents the state in the overall view.
        /// </summary>
        /// <param name="scene"></param>
        /// <returns></returns>
        public SceneInstance GetSceneInstance(Scene scene)
        {
            return this.SceneGraph.GetSceneInstance(scene);
        }

        /// <summary>
        /// Determines whether a scene is inheriting from <see cref="sceneBase"/>
        /// </summary>
        /// <param name="sceneBase"></param>
        /// <param name="scene"></param>
        /// <returns>
        /// <c>true</c> if the specified <paramref name="sceneBase"/> is a base of <paramref name="scene"/>; otherwise, <c>false</c>.
        /// </returns>
        public bool IsBaseOf(Scene sceneBase, Scene scene)
        {
            return this.SceneGraph.IsBaseOf(sceneBase, scene);
        }

        /// <summary>
        /// Determines whether a scene is ancestor of the <paramref name="scene"/>.
        /// </summary>
        /// <param name="ancestor"></param>
        /// <param name="scene"></param>
        /// <returns><c>true</c> if <paramref name="scene"/> is ancestor of <c>scene</c>; otherwise, <c>false</c>.</returns>
        public bool IsAncestorOf(Scene ancestor, Scene scene)
        {
            return this.SceneGraph.IsAncestorOf(ancestor, scene);
        }

        /// <summary>
        /// Determines whether the target scene of a <paramref name="transition"/> is shared.
        /// </summary>
        /// <param name="transition">The transition to check.</param>
        /// <returns>
        /// <c>true</c> if the <paramref name="transition"/>'s target scene is shared; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSharedTransition(SceneTransition transition)
        {
            return this.SceneGraph.IsSharedTransition(transition);
        }

        /// <summary>
        /// Determines if the <paramref name="scene"/> has no <see cref="ForwardTransition"/>s pointing to it.
        /// </summary>
        /// <param name="scene"></param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="scene"/> is an orphan; otherwise, <c>false</c>.
        /// </returns>
        public bool IsOrphan(Scene scene)
        {
            // Root scenes are never orphans.
            if (!scene.IsRootScene)
            {
                // All on an empty sequence is true. A non-root scene with no incoming transitions
                // is therefore an orphan, as is one whose incoming transitions are all
                // disconnected.
                return GetTransitionsTo(scene).All(t => t.IsDisconnected);
            }
            return false;
        }

        /// <summary>
        /// Makes the <paramref name="transition"/>'s target scene exclusive to it.
        /// </summary>
        /// <param name="transition">The transition.</param>
        /// <remarks> 
        /// If <paramref name="transition"/>'s target is already <see cref="SceneEditorServices.IsSharedTransition"/> copied the scene.
        /// Otherwise it is unchanged. Scene's id is never changed.
        /// </remarks>
        public void MakeExclusive(SceneTransition transition)
        {
            _Log.Debug("Make transition '{0}' exclusive", transition);
            _services.ExecuteInsideTransaction(SR.TransactionMakeExclusive, () => Editor.MakeExclusive(transition.TargetScene));
        }

        /// <summary>
        /// Makes the <paramref name="transition"/>'s target scene shared.
        /// </summary>
        /// <param name="transition">The transition.</param>
        /// <remarks>If <paramref name="transition"/> already has another target the old one is removed.</remarks>
        public void MakeShared(SceneTransition transition)
        {
            _Log.Debug("Make transition '{0}' shared", transition);
            _services.ExecuteInsideTransaction(SR.TransactionMakeShared, () => Editor.MakeShared(transition.TargetScene));
        }

        /// <summary>
        /// Gets a collection of events that do not have a <see cref="CommandMapping"/>.
        /// </summary>
        /// <param name="element">The element to inspect</param>
        /// <returns>Collection of events that do not have a <see cref="CommandMapping"/>.</returns>
        public IEnumerable<DataEvent> GetUnhandledEvents(ViewElement element)
        {
            // Property-change and collection-creation events are never offered.
            var events = element.GetDataType()
                .GetMembers<DataEvent>(true)
                .Where(m => m != DataObject.PropertyChangedEvent && m != DataObject.CollectionCreatedEvent);

            // Events without DesignEventMetadata get the default of false and are left out, as are
            // events marked Ignore. SceneApplied counts as handled only under a condition for the
            // current scene, so on-load handlers of other scenes do not hide it.
            return events.Where(dataEvent => dataEvent.GetMetadata<DesignEventMetadata, bool>(metadata => !metadata.Ignore, false) &&
                                        !HasHandler(element, dataEvent, dataEvent == Content.SceneAppliedEvent ? new SceneCondition(CurrentScene.Id) : null));
        }
        /// <summary>
        /// Adds a new <see cref="Scene"/> that inherits from <see cref="CurrentScene"/> and 
        /// a <see cref="BackwardTransition"/>.
        /// </summary>
        /// <param name="source">The element that triggers the transition.</param>
        /// <param name="newTriggerName">The new name of the element</param>
        /// <param name="dataEvent">The event to listen and react on.</param>
        /// <param name="condition">Condition for the reaction.</param>
        /// <param name="oldDataEvent">Event on the <paramref name="source"/> for the command that should be replaced.</param>
        /// <param name="oldCondition">Command condition of the command that should be replaced.</param>
        /// <param name="resetEventOnBack">If <c>true</c> added scene is a part of the <see cref="View.DefaultSceneGroup"/>.</param>
        /// <param name="autoReverseEvent">Auto-revert <paramref name="dataEvent"/>. If set to <c>null</c> auto-revert is disabled.</param>
        /// <param name="size">Duration of the auto-revert.</param>
        /// <param name="newSceneTitle">New scene's base name.</param>
        /// <returns></returns>
        public SceneTransition NewScene(ViewElement source, 
            DataEvent dataEvent, CommandCondition condition, DataEvent oldDataEvent, CommandCondition oldCondition,
            bool resetEventOnBack, DataEvent autoReverseEvent, int size, 
            string newSceneTitle = null, string newTriggerName = null)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(dataEvent, "dataEvent");

            // A new scene always asks for its target scene to be edited.
            return UpdateInteraction(source, dataEvent, condition, oldDataEvent, oldCondition, newTriggerName, true,
                        () => AddNew(source, dataEvent, condition, autoReverseEvent, size, resetEventOnBack, newSceneTitle));
        }

        /// <summary>
        /// Changes the <paramref name="source"/> to have a forward transition to <paramref name="targetScene"/>.
        /// If  <paramref name="targetScene"/> is <c>null</c> removes the interaction.
        /// <see cref="InteractionOperation.AutoRevertEvent"/> of the new interaction is <c>null</c>.
        /// </summary>
        /// <param name="source">The element that triggers the transition.</param>
        /// <param name="dataEvent">The new event to listen and react on.</param>
        /// <param name="condition">Condition of the new command.</param>
        /// <param name="targetScene">Target scene of the transition.</param>
        /// <param name="newTriggerName">The new name of the element</param>
        /// <param name="oldDataEvent">Event on the <paramref name="source"/> for the command that should be replaced.</param>
        /// <param name="oldCondition">Command condition of the command that should be replaced.</param>
        /// <param name="autoReverseEvent">Auto-revert <paramref name="dataEvent"/>. If set to <c>null</c> auto-revert is disabled.</param>
        /// <param name="size">Duration of the auto-revert.</param>
        /// <param name="tweakTargetState">If <c>true</c> and a <see cref="ForwardTransition"/> is added the target scene's first <see cref="KeyFrame"/> is edited.</param>
        /// <returns>The modified transition.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <list type="number">
        ///  <item><paramref name="source"/> must not be <c>null</c>.</item>
        ///  <item><paramref name="dataEvent"/> must not be <c>null</c>.</item>
        /// </list>
        /// </exception>
        /// <exception cref="System.ArgumentException"><paramref name="targetScene"/> must belong to the current view.</exception>
        public SceneTransition SwitchToScene(ViewElement source, 
            DataEvent dataEvent, CommandCondition condition, Scene targetScene, 
            DataEvent oldDataEvent, CommandCondition oldCondition, DataEvent autoReverseEvent, int size, 
            string newTriggerName = null, bool tweakTargetState = true)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(dataEvent, "dataEvent");
            DataContract.NotNull(targetScene, "targetScene");
            DataContract.Requires(View.Scenes.Contains(targetScene), "View.Scenes.Contains(targetScene)");

            return UpdateInteraction(source, dataEvent, condition, oldDataEvent, oldCondition, newTriggerName, tweakTargetState,
                () => AddSwitchTo(source, dataEvent, condition, targetScene, autoReverseEvent, size));
        }

        /// <summary>
        /// If <paramref name="targetScene"/> is <see cref="SceneTransition.IsShared" />: adds a forward transition
        /// to the new <see cref="Scene" /> that inherits from them <paramref name="targetScene"/>.
        /// Otherwise changes <paramref name="trigger"/>s target to new <see cref="Scene"/> that inherits from <paramref name="targetScene"/>.
        /// </summary>
        /// <param name="trigger">The element that triggers the transition.</param>
        /// <param name="newTriggerName">The new name of the element</param>
        /// <param name="dataEvent">The event to listen and react on.</param>
        /// <param name="condition">Condition for the reaction.</param>
        /// <param name="targetScene">Target scene of the transition.</param>
        /// <param name="oldDataEvent">Event on the <paramref name="trigger"/> for the command that should be replaced.</param>
        /// <param name="oldCondition">Command condition of the command that should be replaced.</param>
        /// <param name="autoRevertEvent">Auto-revert <paramref name="dataEvent"/>. If set to <c>null</c> auto-revert is disabled.</param>
        /// <param name="autoRevertDuration">Duration of the auto-revert.</param>
        /// <param name="baseName">New scene's base name.</param>
        /// <param name="editTargetScene">If <c>true</c> and a <see cref="ForwardTransition"/> is added the target scene's first <see cref="KeyFrame"/> is edited.</param>
        /// <returns>New <see cref="SceneTransition"/>.</returns>
        public SceneTransition SwitchToAndTweakScene(ViewElement trigger, 
            DataEvent dataEvent, CommandCondition condition, Scene targetScene,
            DataEvent oldDataEvent, CommandCondition oldCondition, DataEvent autoRevertEvent, int autoRevertDuration,
            string baseName = null, string newTriggerName = null, bool editTargetScene = true)
        {
            DataContract.NotNull(trigger, "trigger");
            DataContract.NotNull(dataEvent, "dataEvent");
            DataContract.NotNull(targetScene, "targetScene");
            DataContract.Requires(View.Scenes.Contains(targetScene), "View.Scenes.Contains(targetScene)");
            // The true passed here is addToDefaultStateGroup.
            return UpdateInteraction(trigger, dataEvent, condition, oldDataEvent, oldCondition, newTriggerName, editTargetScene,
                        () => AddSwitchToAndTweak(trigger, dataEvent, condition, targetScene, autoRevertEvent, autoRevertDuration, true, baseName));
        }

        /// <summary>
        /// Adds a new <see cref="Scene"/> that inherits from <paramref name="sceneToCopy"/> and 
        /// a <see cref="ForwardTransition"/>  that does not inherit from them.
        /// </summary>
        /// <param name="source">The element that triggers the transition.</param>
        /// <param name="newTriggerName">The new name of the element</param>
        /// <param name="dataEvent">The event to listen and react on.</param>
        /// <param name="condition">Condition for the reaction.</param>
        /// <param name="sceneToCopy">Target scene of the transition.</param>
        /// <param name="oldDataEvent">Event on the <paramref name="source"/> for the command that should be replaced.</param>
        /// <param name="oldCondition">Command condition of the command that should be replaced.</param>
        /// <param name="autoReverseEvent">Auto-revert <paramref name="dataEvent"/>. If set to <c>null</c> auto-revert is disabled.</param>
        /// <param name="size">Duration of the auto-revert.</param>
        /// <param name="newSceneTitle">New scene's base name.</param>
        /// <param name="useOldVizProperties">If <c>true</c> and a <see cref="ForwardTransition"/> is added the target scene's first <see cref="KeyFrame"/> is edited.</param>
        /// <returns>New <see cref="SceneTransition"/>.</returns>
        public SceneTransition CopyScene(ViewElement source, DataEvent dataEvent, CommandCondition condition, Scene sceneToCopy,
            DataEvent oldDataEvent, CommandCondition oldCondition, DataEvent autoReverseEvent, int size, 
            string newSceneTitle = null, string newTriggerName = null, bool useOldVizProperties = true)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(dataEvent, "dataEvent");
            DataContract.NotNull(sceneToCopy, "sceneToCopy");
            DataContract.Requires(View.Scenes.Contains(sceneToCopy), "View.Scenes.Contains(sceneToCopy)");
            return UpdateInteraction(source, dataEvent, condition, oldDataEvent, oldCondition, newTriggerName, useOldVizProperties,
                        () => AddNewSceneCopiedFrom(source, dataEvent, condition, sceneToCopy, autoReverseEvent, size, newSceneTitle));
        }

        /// <summary>
        /// Adds <see cref="BackwardTransition"/> to <paramref name="source"/> or changes the target
        /// of the <paramref name="source"/>s transition to <see cref="PreviousScene"/>.
        /// </summary>
        /// <param name="source">The element that triggers the transition.</param>
        /// <param name="newTriggerName">The new name of the element</param>
        /// <param name="dataEvent">The event to listen and react on.</param>
        /// <param name="condition">Condition for the reaction.</param>
        /// <param name="oldDataEvent">Event on the <paramref name="source"/> for the command that should be replaced.</param>
        /// <param name="oldCondition">Command condition of the command that should be replaced.</param>
        /// <returns>Modified transition.</returns>
        public SceneTransition Back(ViewElement source, DataEvent dataEvent, CommandCondition condition, 
            DataEvent oldDataEvent, CommandCondition oldCondition, string newTriggerName = null)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(dataEvent, "dataEvent");
            // Back never asks for a target scene to be edited. Close, NavigateToScreen and OpenUrl
            // do the same.
            return UpdateInteraction(source, dataEvent, condition, oldDataEvent, oldCondition, newTriggerName, false,
                                        () => AddBack(source, dataEvent, condition));
        }

        /// <summary>
        /// Adds <see cref="CloseTransition"/> to <paramref name="trigger"/> or changes the target
        /// of the <paramref name="trigger"/>s transition to <see cref="PreviousScene"/>.
        /// </summary>
        /// <param name="trigger">The element that triggers the transition.</param>
        /// <param name="newTriggerName">The new name of the element</param>
        /// <param name="dataEvent">The event to listen and react on.</param>
        /// <param name="condition">Condition for the reaction.</param>
        /// <param name="oldDataEvent">Event on the <paramref name="trigger"/> for the command that should be replaced.</param>
        /// <param name="oldCondition">Command condition of the command that should be replaced.</param>
        /// <returns>Modified transition.</returns>
        public SceneTransition Close(ViewElement trigger, DataEvent dataEvent, CommandCondition condition, 
            DataEvent oldDataEvent, CommandCondition oldCondition, string newTriggerName = null)
        {
            DataContract.NotNull(trigger, "trigger");
            DataContract.NotNull(dataEvent, "dataEvent");
            return UpdateInteraction(trigger, dataEvent, condition, oldDataEvent, oldCondition, newTriggerName, false,
                        () => AddClose(trigger, dataEvent, condition));
        }

        /// <summary>
        /// Adds <see cref="NavigateTarget"/>  to <paramref name="source"/> or changes the target
        /// of the <paramref name="source"/>s transition to <see cref="PreviousScene"/> or a new scene.
        /// </summary>
        /// <param name="source">The element that triggers the transition.</param>
        /// <param name="newTriggerName">The new name of the element</param>
        /// <param name="dataEvent">The event to listen and react on.</param>
        /// <param name="targetContent">Screen to navigate to.</param>
        /// <param name="screenUri">Optional scene within <paramref name="targetContent"/> to navigate to.</param>
        /// <param name="condition">Condition for the reaction.</param>
        /// <param name="oldDataEvent">Event on the <paramref name="source"/> for the command that should be replaced.</param>
        /// <param name="oldCondition">Command condition of the command that should be replaced.</param>
        /// <param name="animation">Type of the transition.</param>
        /// <param name="animationDuration">Defines how long by the animation will be.</param>
        /// <param name="slideDirection">Direction of the view transition.</param>
        /// <returns>Modified transition.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <list type="number">
        ///  <item><paramref name="source"/> must not be <c>null</c>.</item>
        ///  <item><paramref name="dataEvent"/> must not be <c>null</c>.</item>
        ///  <item><paramref name="targetContent"/> must not be <c>null</c>.</item>
        /// </list>
        /// </exception>
        public SceneTransition NavigateToScreen(ViewElement source, DataEvent dataEvent, Model.DocRef targetContent, string screenUri, 
            CommandCondition condition, DataEvent oldDataEvent, CommandCondition oldCondition, 
            NavigateTransitionType animation, double animationDuration, Model.Views.Data.Commands.Direction slideDirection, string newTriggerName = null)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(dataEvent, "dataEvent");
            DataContract.NotNull(targetContent, "targetContent");

            return UpdateInteraction(source, dataEvent, condition, oldDataEvent, oldCondition, newTriggerName, false,
                        () => AddNavigate(source, dataEvent, condition, targetContent, screenUri, animation, animationDuration, slideDirection));
        }

        /// <summary>
        /// Adds <see cref="UrlTarget"/>  to <paramref name="source"/> or changes the target
        /// of the <paramref name="source"/>s transition to <see cref="PreviousScene"/> or a new scene.
        /// </summary>
        /// <param name="source">The element that triggers the transition.</param>
        /// <param name="newTriggerName">The new name of the element</param>
        /// <param name="dataEvent">The event to listen and react on.</param>
        /// <param name="url">Relative or absolute url.</param>
        /// <param name="condition">Condition for the reaction.</param>
        /// <param name="oldDataEvent">Event on the <paramref name="source"/> for the command that should be replaced.</param>
        /// <param name="oldCondition">Command condition of the command that should be replaced.</param>
        /// <returns>Modified transition.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <list type="number">
        ///  <item><paramref name="source"/> must not be <c>null</c>.</item>
        ///  <item><paramref name="dataEvent"/> must not be <c>null</c>.</item>
        /// </list>
        /// </exception>
        /// <exception cref="System.ArgumentException"><paramref name="url"/> must not <c>null</c> or empty.</exception>
        public SceneTransition OpenUrl(ViewElement source, DataEvent dataEvent, string url, 
            CommandCondition condition, DataEvent oldDataEvent, CommandCondition oldCondition, string newTriggerName = null)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(dataEvent, "dataEvent");
            DataContract.NotNullOrEmpty(url, "url");

            return UpdateInteraction(source, dataEvent, condition, oldDataEvent, oldCondition, newTriggerName, false,
                                        () => AddOpenUrl(source, dataEvent, condition, url));
        }

        /// <summary>
        /// Changes the target scene's base to <see cref="CurrentScene"/> and
        /// modifies the <see cref="SceneTransition"/> from <paramref name="source"/> to lead to <paramref name="scene"/>.
        /// </summary>
        /// <param name="source">The trigger.</param>
        /// <param name="newTriggerName">The new name of the element</param>
        /// <param name="dataEvent">The event to listen and react on.</param>
        /// <param name="condition">The new condition of the command.</param>
        /// <param name="scene">The target scene.</param>
        /// <param name="oldDataEvent">Event on the <paramref name="source"/> for the command that should be replaced.</param>
        /// <param name="oldCondition">Command condition of the command that should be replaced.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">
        /// <list type="number">
        ///  <item><paramref name="source"/> must not be <c>null</c>.</item>
        ///  <item><paramref name="dataEvent"/> must not be <c>null</c>.</item>
        ///  <item><paramref name="scene"/> must not be <c>null</c>.</item>
        /// </list>
        /// </exception>
        public SceneTransition ReparentScene(ViewElement source, DataEvent dataEvent, CommandCondition condition,
            Scene scene, DataEvent oldDataEvent, CommandCondition oldCondition, 
            DataEvent autoReverseEvent, int size, 
            string newTriggerName = null, bool updateElementNames = true)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(dataEvent, "dataEvent");
            DataContract.NotNull(scene, "scene");

            return UpdateInteraction(source, dataEvent, condition, oldDataEvent, oldCondition, newTriggerName, updateElementNames,
                () => ReparentSceneAndAddNext(source, dataEvent, condition, scene, autoReverseEvent, size));
        }

        /// <summary>
        /// Sets <c>IsEnabled</c> of the command and only if that fails sets the <see cref="ViewElement.IsEnabled" /> of the <paramref name="trigger"/>.
        /// </summary>
        /// <param name="trigger">The trigger.</param>
        /// <param name="dataEvent">The event to listen and react on.</param>
        /// <param name="command">The command.</param>
        /// <param name="condition">Condition of the command to reenable.</param>
        /// <returns><c>true</c> if the reenable was possible.</returns>
        public bool ReenableInteraction(ViewElement trigger, DataEvent dataEvent, Command command, CommandCondition condition)
        {
            DataContract.NotNull(trigger, "trigger");
            DataContract.NotNull(dataEvent, "dataEvent");
            DataContract.NotNull(command, "command");

            _Log.Debug("Reenable {0} interaction on {1}.{2}", command, trigger, dataEvent);
            // Returns the editor's result from inside the transaction.
            return _services.ExecuteInsideTransaction(SR.TransactionReenableInteraction, () =>
                                            Editor.ReenableHandler(trigger, dataEvent, command, condition));
        }

        /// <summary>
        /// Removes the command defined by the <paramref name="dataEvent"/> and the optional <paramref name="condition"/>.
        /// </summary>
        /// <param name="trigger">The trigger.</param>
        /// <param name="dataEvent">The event that triggers the reaction.</param>
        /// <param name="condition">The condition under which the reaction will be triggered.</param>
        public void RemoveInteraction(ViewElement trigger, DataEvent dataEvent, CommandCondition condition = null)
        {
            DataContract.NotNull(trigger, "trigger");
            DataContract.NotNull(dataEvent, "dataEvent");
            _Log.Debug("Remove interaction on {0}.{1}", trigger, dataEvent);

            _services.ExecuteInsideTransaction(SR.TransactionRemoveInteraction, () => Editor.RemoveCommand(trigger, dataEvent, condition));
        }

        /// <summary>
        /// Removes interaction based on <paramref name="trigger"/>, <paramref name="dataEvent"/> and <paramref name="condition"/> in different scenes.
        /// If the <paramref name="condition"/> is null removes whole interaction.
        /// Unlike <seealso cref="RemoveInteraction"/> this method removes all the transitions from all different scenes and sets the other commands as default.
        /// </summary>
        /// <param name="trigger">The trigger element.</param>
        /// <param name="dataEvent">The event.</param>
        /// <param name="condition">The condition.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <list type="number">
        ///  <item><paramref name="trigger"/> must not be <c>null</c>.</item>
        ///  <item><paramref name="dataEvent"/> must not be <c>null</c>.</item>
        /// </list>
        /// </exception>
        public void RemoveInteractionsEverywhere(ViewElement trigger, DataEvent dataEvent, CommandCondition condition = null)
        {
            DataContract.NotNull(trigger, "trigger");
            DataContract.NotNull(dataEvent, "dataEvent");

            _Log.Debug("Remove interaction on {0}.{1} everywhere", trigger, dataEvent);

            _services.ExecuteInsideTransaction(SR.TransactionRemoveInteraction, () => Editor.RemoveTransitions(trigger, dataEvent, condition));
        }

        #endregion
        #region Operations

        /// <summary>
        /// Removes several <paramref name="operations"/> from the <see cref="KeyFrame"/>.
        /// </summary>
        /// <param name="operations">The operations to remove. All operations must belong to current keyframe.</param>
        /// <param name="onRemoveAction">If specified, this action will be performed inside the undoing transaction and before the view elements are released to the factory.</param>
        public void RemoveSceneOperations(IEnumerable<Operation> operations, Action onRemoveAction)
        {
            DataContract.NotNull(operations, "operations");
            var operationsToRemove = operations.ToList();
            // Every operation must belong to the current keyframe. A single one from elsewhere
            // cancels the whole removal with a warning. An empty list passes the check and runs an
            // empty transaction.
            if (operationsToRemove.All(CurrentKeyFrame.Operations.Contains))
            {
                // Sorted into the keyframe's own order, whatever order they were passed in.
                operationsToRemove = operationsToRemove.OrderBy(op => CurrentKeyFrame.Operations.IndexOf(op)).ToList();
                this._services.ExecuteInsideTransaction(SR.TransactionRemoveAction, () =>
                    {
                        _Log.Debug("Removing multiple operations '{0}'.", string.Join("', '", operationsToRemove));
                        Editor.RemoveOperations(operationsToRemove);
                        // onRemoveAction runs after the removal, inside the same transaction, so
                        // one undo reverts both.
                        if (onRemoveAction != null)
                            onRemoveAction();
                    });
            }
            else
            {
                _Log.Warn("Removing operations that do not exist on the current keyframe.");
                this._services.NotificationServices.Show(NotificationType.Warning, SR.SceneEditorServicesCanOnlyRemoveOperationsFromActiveKeyFrame, result => { });
            }
        }

        #endregion

        #region ScreenParts

        /// <summary>
        /// Resets the changes made to a <see cref="ScreenPartInstance"/>;
        /// </summary>
        /// <param name="sharedControl">The shared control</param>
        public void ResetToSource(SharedControl sharedControl)
        {
            this._services.ExecuteInsideTransaction(SR.TransactionResetItemTemplate, () =>
                {
                    this.Editor.ResetTemplate(sharedControl);
                    // Keeps the control's left and top after the template reset, but makes it
                    // auto-sized so that its size follows its content again.
                    var bounds = BoundsHelper.GetBounds(sharedControl);
                    BoundsHelper.SetBounds(sharedControl, Bounds.CreateAutoSize(bounds.Left, bounds.Top, 0, 0));
                });
        }

        /// <summary>
        /// Changes the new parent for the state.
        /// </summary>
        /// <param name="scene">The state to modify.</param>
        /// <param name="newParent">The new parent.</param>
        public void SetStateRoot(Scene scene, Scene newParent)
        {
            // Opens no transaction, and leaves no undo entry, when the scene is already based on
            // newParent.
            if (scene.BasedOnScene != newParent.Id)
            {
                _services.ExecuteInsideTransaction(SR.TransactionChangeStateRoot,
                                                   () => this.Editor.ChangeBasedOnScene(scene, newParent, true));
            }
        }

        /// <summary>
        /// Exports the <paramref name="scenes"/>' content as a basic screen and a new file is created.
        /// </summary>
        /// <param name="scenes">The scenes to export</param>
        public void ExtractBranchesAsScreen(IEnumerable<Scene> scenes)
        {
            // Set inside the callback that the editor invokes with the exported view. The new
            // file's content is handed back to the editor.
            File screenFile = null;
            _services.ExecuteInsideTransaction(SR.TransactionExtractBranchAsNewScreen, () =>
                {
                    this.Editor.ExtractBranch(scenes, exportedView =>
                        {
                            screenFile = this.CreateNewScreen(exportedView, null);
                            return screenFile.Content;
                        });
                });

            // Opened only after the transaction completes, so opening the file is not part of the
            // undo step. Several scenes get no base name, while ExtractBranchAsScreen uses the
            // scene's title.
            this._services.EnvironmentServices.OpenAndActivateAsync(screenFile, null, false, true);
        }

        /// <summary>
        /// Exports a <see cref="Scene"/> as screen and a new file is created for the screen.
        /// </summary>
        /// <param name="scene">The scene to export.</param>
        public void ExtractBranchAsScreen(Scene scene)
        {
            File screenFile = null;
            _services.ExecuteInsideTransaction(SR.TransactionExtractBranchAsNewScreen, () =>
                {
                    this.Editor.ExtractBranch(new List<Scene> { scene }, exportedView =>
                        {
                            screenFile = this.CreateNewScreen(exportedView, scene.Title);
                            return screenFile.Content;
                        });
                });

            this._services.EnvironmentServices.OpenAndActivateAsync(screenFile, null, false, true);
        }

        /// <summary>
        /// Exports the <paramref name="scene"/> as a screenpart and the next scenes
        /// are exported as separate screenparts that belong to the first.
        /// </summary>
        /// <param name="scene">The screen to export.</param>
        public void ExportBranchAsScreenPart(Scene scene)
        {
            // The flag passed is the negation of SupportNestedScreenParts.
            var screenPart = this.Editor.ExportBranchAsScreenPart(scene, !Features.SupportNestedScreenParts());
            this.CreateNewScreenPart(screenPart, scene.Title);
        }

        /// <summary>
        /// Exports the <paramref name="scenes"/> as a screenpart, the next scene part scenes
        /// are exported as other screenparts that belong to the first.
        /// </summary>
        /// <param name="scenes">The screens to export</param>
        public void ExportBranchesAsScreenPart(IEnumerable<Scene> scenes)
        {
            var screenPart = this.Editor.ExportBranchesAsScreenPart(scenes, !Features.SupportNestedScreenParts());
            this.CreateNewScreenPart(screenPart, null);
        }

        /// <summary>
        /// References of <paramref name="sceneElement"/> is a serialized reference to the owner <see cref="ScreenPartInstance"/>
        /// and <paramref name="sceneElement"/> that can be used to get a view element from
        /// an identifier that was returned by this method.
        /// </summary>
        /// <param name="sceneElement">The sceneElement.</param>
        /// <returns>An identifier that can be used to resolve the scene element using the <c>Get</c> method.</returns>
        public string GetReference(ViewElement sceneElement)
        {
            return this.Editor.GetReference(sceneElement);
        }

        /// <summary>
        /// Determines whether <see cref="KeyFrame"/> of <paramref name="obj"/> is <see cref="CurrentKeyFrame"/>.
        /// </summary>
        /// <param name="obj">The object to check.</param>
        /// <returns>
        /// <c>true</c> if [was added in current key frame] [the specified obj]; otherwise, <c>false</c>.
        /// </returns>
        public bool WasAddedInCurrentKeyFrame(DataObject obj)
        {
            return this.Editor.GetOwner(obj, false) == this.CurrentKeyFrame;
        }

        /// <summary>
        /// Checks whether <paramref name="obj"/> has a <see cref="DataEvent"/> <see cref="CommandMapping"/> set to <see cref="condition"/>.
        /// If <paramref name="condition"/> is <c>null</c> any <see cref="DataEvent"/> <see cref="CommandMapping"/> will do.
        /// </summary>
        /// <param name="obj">The owner object of the <paramref name="dataEvent"/>.</param>
        /// <param name="dataEvent">The data event to check.</param>
        /// <param name="condition">The condition that checks if an <see cref="Command"/> must be triggered.</param>
        /// <returns><c>true</c> if <paramref name="obj"/> has handler for the <paramref name="dataEvent"/><see cref="CommandMapping"/> and optionally its <paramref name="condition"/></returns>
        public bool HasHandler(DataObject obj, DataEvent dataEvent, CommandCondition condition)
        {
            return Commands.HasHandler(obj, dataEvent, condition);
        }

        /// <summary>
        /// Gets file objects that can be forward transition targets.
        /// </summary>
        public IEnumerable<File> GetCurrentSceneValidNavigateToScreens()
        {
            var editedViewFile = this._services.EnvironmentServices.GetContentFile(this.View);
            var documentServices = this._services.DocumentTypeServices.GetDocumentServices(DocumentType.View);

            // Only saved files of the view document type are returned, and never the file being
            // edited.
            return this._services.EnvironmentServices.ActiveProject
                .EnumerateFiles(file => !file.IsNew && file != editedViewFile && file.Extension == documentServices.FileExtension.Extension);
        }

        /// <summary>
        /// Gets <see cref="Scene"/>s of the current document that inherit from the current scene.
        /// </summary>
        public IEnumerable<Scene> GetCurrentSceneValidNextStates()
        {
            return SceneGraph.GetScenesBasedOn(CurrentScene, false);
        }

        /// <summary>
        /// Removes all operations in all <see cref="Scene"/>s that do not exist in the loaded file.
        /// </summary>
        public void RemoveAllInvalidOperations()
        {
            this._services.ExecuteInsideTransaction(SR.TransactionRemoveAllInvalidOperations, () =>
                {
                    foreach (var scene in View.Scenes.ToList())
                        this.Editor.RemoveInvalidOperations(scene);
                });
        }

        /// <summary>
        /// Removes the invalid operations in the <see cref="CurrentScene"/>.
        /// </summary>
        public void RemoveInvalidOperationsAtCurrentScene()
        {
            this._services.ExecuteInsideTransaction(SR.TransactionRemoveInvalidOperations, () =>
            {
                this.Editor.RemoveInvalidOperations(this.CurrentScene);
            });
        }

        /// <summary>
        /// Determines if there are invalid actions in the current scene.
        /// </summary>
        /// <returns></returns>
        public bool HasCurrentSceneInvalidActions()
        {
            return this.CurrentScene.Operations.Any(op => op.IsInvalid);
        }
        #endregion

        #region Query

        #region States and transitions

        /// <summary>
        /// Tries to find the results in all <see cref="View"/>'s <see cref="Scene"/>s and <see cref="SharedScene"/>s.
        /// </summary>
        /// <param name="sceneId">The id of the scene to find.</param>
        /// <param name="throwIfNotFound">
        /// if set to <c>true</c> view the method	will throw a <see	cref= "InvalidOperationException"/> if no scene is	found.
        /// </param>
        /// <returns>The scene identified by the <see cref="sceneId"/> parameter or <c>null</c> if not found and <paramref name="throwIfNotFound"/> is <c>false</c>.</returns>
        public Scene GetScene(string sceneId, bool throwIfNotFound = true)
        {
            return SceneGraph.GetScene(sceneId, throwIfNotFound);
        }

        /// <summary>
        /// Gets all active transitions on all currently enabled scenes.
        /// </summary>
        /// <returns>All currently enabled transitions.</returns>
        public IEnumerable<SceneTransition> GetActiveTransitions(bool includeScreenPartInstances = false)
        {
            return this.Editor.GetActiveTransitions(includeScreenPartInstances);
        }

        /// <summary>
        /// Gets all transitions in any active <see cref="KeyFrame"/> where either the <see cref="SceneTransition.SourceScene"/>
        /// or the <see cref="SceneTransition.TargetScene"/> contains the <paramref name="element"/>.
        /// </summary>
        /// <param name="element">Element to check.</param>
        /// <returns><c>IEnumerable</c> of transitions that are active.</returns>
        public IEnumerable<SceneTransition> GetActiveTransitions(ViewElement element, bool includeDerivedTransitions = false)
        {
            return Editor.GetActiveTransitions(element, includeDerivedTransitions);
        }

        public IEnumerable<SceneTransition> GetDisabledTransitions(ViewElement trigger, bool includeDerivedTransitions = false)
        {
            return Editor.GetDisabledTransitions(trigger);
        }

        /// <summary>
        /// Gets the transition that can triggered from the <paramref name="trigger"/> by the specified <paramref name="eventName"/>.
        /// </summary>
        /// <param name="source">The source scene</param>
        /// <param name="trigger">The element that has the transition</param>
        /// <param name="eventName">The event</param>
        /// <param name="condition">The command condition.</param>
        /// <returns>A transition from <paramref name="trigger"/>.</returns>
        public SceneTransition GetTransition(Scene source, string trigger, string eventName, 
            CommandCondition condition)
        {
            return this.SceneGraph.GetTransition(source, trigger, eventName, condition);
        }

        /// <summary>
        /// Gets all transitions that can be triggered from the <paramref name="sourceScene"/>.
        /// </summary>
        /// <param name="sourceScene">The source scene.</param>
        /// <returns>
        /// Collection that includes all transitions from the <paramref name="sourceScene"/>.
        /// </returns>
        public IEnumerable<SceneTransition> GetTransitionsFrom(Scene sourceScene)
        {
            return this.SceneGraph.GetTransitionsFrom(sourceScene);
        }

        /// <summary>
        /// Gets the transition that is triggered by <see cref="InteractionOperation.OnLoadEvent"/>
        /// or <c>null</c> if it does not exist.
        /// </summary>
        public SceneTransition GetCurrentOnLoadTransition()
        {
            // The on-load transition is the one triggered by SceneApplied under a condition for
            // the current scene.
            var condition = new SceneCondition(CurrentScene.Id);

            return _services.SceneEditorServices.GetTransitionsFrom(CurrentScene)
                .FirstOrDefault(t => t.DataEvent == Content.SceneAppliedEvent && t.MatchesCondition(condition));
        }

        /// <summary>
        /// Determines if <paramref name="transition"/> is a transition on <see cref="CurrentScene"/> that is triggered by <see cref="InteractionOperation.OnLoadEvent"/>.
        /// </summary>
        /// <param name="transition"></param>
        /// <returns></returns>
        public bool IsCurrentOnLoadTransition(SceneTransition transition)
        {
            return transition.DataEvent == Content.SceneAppliedEvent && transition.MatchesCondition(new SceneCondition(CurrentScene.Id));
        }

        /// <summary>
        /// Gets all <see cref="ForwardTransition"/>s that have the passed <paramref name="targetScene"/>.
        /// </summary>
        /// <param name="targetScene">Destination scene of all returned transitions.</param>
        /// <returns>All transitions that have a forward transition ending in the <paramref name="targetScene"/>.</returns>
        public IEnumerable<SceneTransition> GetTransitionsTo(Scene targetScene)
        {
            return this.SceneGraph.GetTransitionsTo(targetScene);
        }

        /// <summary>
        /// Gets all transitions in the graph.
        /// </summary>
        /// <returns>Collection containing all transitions in the graph.</returns>
        public IEnumerable<SceneTransition> GetTransitions()
        {
            return Editor.GetTransitions();
        }

        /// <summary>
        /// Gets the <see cref="SceneTransition"/> for specified trigger, event and condition.
        /// </summary>
        /// <param name="sceneTrigger">The trigger.</param>
        /// <param name="dataEvent">The event.</param>
        /// <param name="condition">The command condition.</param>
        /// <returns>The transition or <c>null</c> if the command, specified by a <paramref name="dataEvent"/> and <paramref name="condition"/>, does not exist.</returns>
        public IEnumerable<SceneTransition> GetTransitions(ViewElement sceneTrigger, DataEvent dataEvent, CommandCondition condition)
        {
            return Editor.GetTransitions(sceneTrigger, dataEvent, condition);
        }

        #endregion

        #region Operations/Events 

        /// <summary>
        /// Determines whether the <see cref="dataEvent"/> is a ridiculous thing to attach a <see cref="Command"/> to.
        /// </summary>
        /// <param name="dataEvent">The data event.</param>
        /// <returns>
        /// <c>true</c> if data the specified <see cref="dataEvent"/> is a conditional event; otherwise, <c>false</c>.
        /// </returns>
        public bool IsConditionalEvent(DataEvent dataEvent)
        {
            // KeyDown and ZoomChanged are matched by name, so any event with those names counts.
            // SceneApplied is matched by identity.
            return dataEvent.Name == "KeyDown" ||
                   dataEvent.Name == "ZoomChanged" ||
                   dataEvent == Content.SceneAppliedEvent;
        }

        /// <summary>
        /// Determines whether [is set handler operation] [the specified operation].
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <returns>
        /// <c>true</c> if [is set handler operation] [the specified operation]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSetHandlerOperation(Operation operation)
        {
            return Editor.IsSetHandlerOperation(operation);
        }

        /// <summary>
        /// Determines whether [is operation over event] [the specified operation].
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <returns>
        /// <c>true</c> if [is operation over event] [the specified operation]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsOperationOverEvent(Operation operation)
        {
            return Editor.IsOperationOverEvent(operation);
        }

        /// <summary>
        /// Determines whether the specified operation is invalid.
        /// </summary>
        /// <param name="operation">The operation to check.</param>
        /// <returns><c>true</c> if the specified operation is invalid; otherwise, <c>false</c>.</returns>
        public bool IsInvalid(Operation operation)
        {
            return this.Editor.ScenesGraph.IsInvalid(operation);
        }

        /// <summary>
        /// Gets the invalid <see cref="Operation"/>s.
        /// </summary>
        /// <returns>Enumeration of invalid <see cref="Operation"/>s or warning ones.</returns>
        public IEnumerable<Operation> GetInvalidOperations()
        {
            return this.Editor.ScenesGraph.GetInvalidOperations();
        }
        #endregion

        #endregion

        #region View objects interaction

        #region ID based

        /// <summary>
        /// Gets the view object that identifies the corresponding scene object.
        /// </summary>
        /// <typeparam name="T">The type of the scene object.</typeparam>
        /// <param name="sceneObject">The scene object.</param>
        /// <param name="throwIfNotFound">If <c>true</c> <c>ToViewObject</c> throws; otherwise, <c>false</c>.</param>
        /// <returns>The view object or null.</returns>
        public T ToViewObject<T>(T sceneObject, bool throwIfNotFound = true) where T : DataObject
        {
            return this.Editor.ToViewObject(sceneObject, throwIfNotFound);
        }


        /// <summary>
        /// Gets the view object based on it's state Id.
        /// </summary>
        /// <param name="id">The id</param>
        /// <param name="throwIfNotFound">If <c>true</c> method throws; otherwise, <c>false</c>.</param>
        /// <returns>The <see cref="ViewElement"/> that has the <see cref="id"/> or null.</returns>
        public ViewElement ToViewObject(string id, bool throwIfNotFound = true)
        {
            return this.Editor.ToViewObject(id, throwIfNotFound);
        }

        /// <summary>
        /// Gets the <see cref="ViewElement"/> that is identified by a <see cref="DataId"/>,
        /// even if the<see cref="ViewElement"/> is a <see cref="Scene"/>.
        /// </summary>
        /// <param name="id">The identifier of the <see cref="ViewElement"/>.</param>
        /// <param name="throwIfNotFound">If <c>true</c> exception is thrown if the element is not found.</param>
        /// <returns><see cref="ViewElement"/> with the <paramref name="id"/>.</returns>
        /// <exception cref="KeyNotFoundException"></exception>
        public ViewElement Get(string id, bool throwIfNotFound = true)
        {
            return this.Editor.ToSceneObject(id, throwIfNotFound);
        }
        #endregion

        /// <summary>
        /// Sets the <see cref="InteractionOperation.AutoRevertEvent"/> of the <see cref="InteractionOperation"/>
        /// that creates the command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="autoRevertEvent">Event to listen to.</param>
        public void SetAutoRevertEvent(Command command, DataEvent autoRevertEvent)
        {
            _services.ExecuteInsideTransaction(SR.TransactionChangeToggleOption, () => Editor.SetAutoRevertEvent(command, autoRevertEvent));
        }

        /// <summary>
        /// Updates both the <paramref name="sceneObject"/> and all corresponding view objects by using the provided <paramref name="updateAction"/>s.
        /// </summary>
        /// <typeparam name="T">The type of the scene object.</typeparam>
        /// <param name="sceneObject">The scene object.</param>
        /// <param name="updateAction">The action to perform.</param>
        /// <param name="updateSceneObject">The method that determines if the scene object is updated</param>
        /// <param name="throwIfSceneObjectNotFound">If <c>true</c> method throws; otherwise, <c>false</c>.</param>
        /// <param name="setDirty">If <c>true</c> the view's file is marked as modified right after the update.</param>
        public void UpdateViewObject<T>(T sceneObject, Action<T> updateAction, Func<T, T, bool> updateSceneObject = null, bool throwIfSceneObjectNotFound = true, bool setDirty = false)
            where T : DataObject
        {
            // The update runs between a selection save and a restore in finally.
            this._store.SaveSelection(false);

            try
            {
                this.Editor.UpdateViewObject(sceneObject, updateAction, updateSceneObject, throwIfSceneObjectNotFound);
            }
            finally
            {
                this._store.RestoreSelection();
            }

            if (setDirty)
            {
                _services.EnvironmentServices.MarkAsModified(_services.File);
            }

            // Restores the selection again the next time the undo/redo services raise Ended, and
            // the handler detaches after one call. The last argument tells OneShot whether no
            // transaction is in progress.
            EventExtensions.OneShot<UndoableTransactionEndedEventArgs>(
                () => this._store.RestoreSelection(),
                handler => _services.UndoRedoServices.Ended += handler,
                handler => _services.UndoRedoServices.Ended -= handler,
                !_services.UndoRedoServices.IsTransactionInProgress);

        }

        private T ExtractCommandAs<T>(object command) where T : Command
        {
            return command as T;
        }

        public T ToSceneObject<T>(T viewObject, bool throwIfNotFound = true) where T : DataObject
        {
            return this.Editor.ToSceneObject(viewObject, throwIfNotFound);
        }

        public ViewElement ToSceneObject(string id, bool throwIfNotFound = true)
        {
            return this.Editor.ToSceneObject(id, throwIfNotFound);
        }

        public string GetDefaultDisconnectedSceneName()
        {
            return this.Editor.GetDefaultDisconnectedSceneName();
        }

        /// <summary>
        /// Updates the command of the <paramref name="trigger"/> that corresponds to the command of the <paramref name="transition"/>.
        /// </summary>
        /// <typeparam name="T">The type of the command.</typeparam>
        /// <param name="trigger">The trigger element.</param>
        /// <param name="transition">The transition whose command is updated.</param>
        /// <param name="updateAction">The action to perform.</param>
        public void UpdateCommand<T>(ViewElement trigger, SceneTransition transition, Action<T> updateAction) where T : Command
        {
            // set it on the existing transition.
            foreach (var existingCommand in transition.DataEvent.GetCommands(trigger))
            {
                // Only commands whose view object is the transition's command are updated. Other
                // commands on the same trigger and event are skipped.
                var castCommand = this.ExtractCommandAs<T>(existingCommand);
                // found our command
                if (castCommand != null && this.ToViewObject(castCommand, true) == transition.Command)
                {
                    this.Editor.UpdateViewObject(castCommand, updateAction, null);
                }
            }

        }

        #endregion
   
        #endregion

        /// <summary>
        /// Gets the owner scene of the given scene graph element.
        /// </summary>
        /// <param name="sceneObject">The scene object.</param>
        /// <returns>The scene.</returns>
        public Scene GetOwnerScene(DataObject sceneObject)
        {
            // Uses the throwing owner lookup, so an object without an owner keyframe raises an
            // exception instead of yielding null.
            return GetOwnerKeyFrame(sceneObject).Scene;
        }

        /// <summary>
        /// Gets the owning keyframe of the given scene graph element.
        /// </summary>
        /// <param name="sceneObject">The scene object.</param>
        /// <returns>The keyframe.</returns>
        public KeyFrame GetOwnerKeyFrame(DataObject sceneObject, bool throwIfNotFound = true)
        {
            return this.Editor.GetOwner(sceneObject, throwIfNotFound);
        }

        /// <summary>
        /// Gets repeaters with operations that point only to specific item.
        /// </summary>
        public IEnumerable<Tuple<Scene, ViewElement, List<Operation>>> GetRepeatersWithWrongOperations()
        {
            return this.Editor.ScenesGraph.InvalidTemplateOperations;
        }

        /// <summary>
        /// Sets <see cref="instance" />'s state to <see cref="scene" /> which is it's id.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="scene">The target state.</param>
        public void SetScreenPartState(ScreenPartInstance instance, Scene scene)
        {
            _services.ExecuteInsideTransaction(SR.TransactionChangeScreenPartState, () => Editor.SetSharedControlState(instance, scene.Id));
        }

        /// <summary>
        /// Releases underlying resources.
        /// </summary>
        public void Dispose()
        {
            // The editor exists only after Initialize has run.
            if (Editor != null)
            {
                Editor.Unbind();
            }
        }

        /// <summary>
        /// Gets the suggested name for a Scene based on the <seealso cref="currentScene"/>,the <seealso cref="trigger"/>, <seealso cref="dataEvent"/> parameters.
        /// </summary>
        /// <param name="currentScene">The current scene.</param>
        /// <param name="dataEvent">The data event.</param>
        /// <param name="trigger">The trigger.</param>
        /// <param name="controlName">The name of the control.</param>
        /// <returns>The suggested scene name.</returns>
        public string GetDefaultSceneName(Scene currentScene, DataEvent dataEvent, ViewElement trigger, string controlName)
        {
            return Editor.GetDefaultSceneName(currentScene, dataEvent, trigger, controlName);
        }

        /// <summary>
        /// Invalidates the screen parts without requiring a full reload.
        /// </summary>
        /// <param name="screenParts">The screen parts.</param>
        public void InvalidateScreenParts(params DocRef[] screenParts)
        {
            var result = this.Editor.InvalidateScreenParts(screenParts);

            // ScreenPartInvalidated is raised only when the editor reports that something was
            // invalidated.
            if (result)
            {
                if (this.ScreenPartInvalidated != null)
                    this.ScreenPartInvalidated(this, new ScreenPartInvalidatedEventArgs(screenParts));
            }
        }

        /// <summary>
        /// Must run before any member that goes through Editor, SceneGraph or the forwarding
        /// events. Until then _editor is null and those members throw a NullReferenceException. The
        /// constructor does not call it.
        /// </summary>
        internal void Initialize()
        {
            // On a broken document this throws InvalidViewDocumentException, and nothing after
            // this line runs.
            _editor = OpenAndValidateDocument(_services, this._viewDocument);
            // Registers the editor in the surface container so that parts composed from it later
            // can import it.
            _services.Surface.Container.ComposeExportedValue(_editor);
            // The scene view takes the loaded view's document id, so code that resolves documents
            // by id treats the scene view as the loaded document.
            DocRef.SetDocumentId(Editor.SceneView, DocRef.GetDocumentId(Editor.View));
            // Clears the selection before the model root is swapped, so nothing from the earlier
            // content stays selected.
            this._services.SelectionServices.UnselectAll();

            // The previously active layer content stops being a model root before the scene view
            // content becomes one.
            if (_services.LayerManager.ActiveContent != null)
            {
                _services.ModelServices.RemoveModelRoot(_services.LayerManager.ActiveContent);
            }

            _services.ModelServices.AddAsModelRoot(Editor.SceneView.Content);
            ((FrameworkElement)_services.Surface).Unloaded += OnSurfaceUnloaded;
            ((FrameworkElement)_services.Surface).Loaded += OnSurfaceLoaded;

            // Loose-file projects give the copy-paste editor an empty path. Any other project
            // gives the full name of its project folder.
            _copyPasteEditor = new CopyPasteEditor(this.Editor, _services.Project.IsForLooseFiles ? string.Empty : ((File)_services.Project.ProjectFolder).FullName, null);
            _services.Surface.Container.ComposeExportedValue(_copyPasteEditor);
            // Subscribed last, because this event accessor forwards to the editor created above.
            this.BeforeEditedStateChange += this.OnBeforeEditedStateChange;
        }

        /// <summary>
        /// Clears the selection each time the edited keyframe is about to change, so no element of
        /// the outgoing keyframe stays selected.
        /// </summary>
        private void OnBeforeEditedStateChange(object sender, SceneEditorEventArgs e)
        {
            this._services.SelectionServices.UnselectAll();
        }

        private File CreateNewScreen(View view, string baseName)
        {
            // A new screen shows an opening animation only if its default scene has more than one
            // keyframe or the first keyframe has a duration. One keyframe of 0 ms turns it off;
            // one of 250 ms turns it on. The default scene needs at least one keyframe.
            Design.SetShowOpeningAnimation(view, view.DefaultScene.KeyFrames.Count > 1 || view.DefaultScene.KeyFrames[0].Duration > 0);
            IFolder folder;
            var currentFile = this._services.File;
            var project = currentFile.GetProject();
            // With no project, or with loose files, a new project is created. Otherwise the screen
            // goes into the current file's folder.
            if (project == null || project.IsForLooseFiles)
            {
                folder = this._services.EnvironmentServices.CreateNewProject();
            }
            else
            {
                folder = currentFile.ParentFolder;
            }

            var file = _services.EnvironmentServices.CreateNewDocument(folder, DocumentType.View, RepositoryOptions.Tracked, baseName, new CreatePageDocumentOptions { Content = view });

            return file;
        }

        private void CreateNewScreenPart(ScreenPart screenPart, string baseName)
        {
            Design.SetShowGuides(screenPart, false);
            // Same opening-animation rule as for screens. Guides are hidden first.
            Design.SetShowOpeningAnimation(screenPart, screenPart.DefaultScene.KeyFrames.Count > 1 || screenPart.DefaultScene.KeyFrames[0].Duration > 0);

            // Uses the services' project rather than the project of the current file.
            var project = this._services.Project;
            if (project == null || project.IsForLooseFiles)
            {
                project = _services.EnvironmentServices.CreateNewProject();
            }

            // The screen parts folder is created when the project has none.
            var folder = project.ScreenPartsFolder ?? project.CreateScreenPartsFolder();

            var file = _services.EnvironmentServices.CreateNewDocument(folder, DocumentType.ScreenPart, RepositoryOptions.Tracked, baseName, new CreateScreenPartDocumentOptions { Content = screenPart });
            this._services.EnvironmentServices.OpenAndActivateAsync(file, null, true, true);
        }

        private void UpdateElementNamePrivate(ViewElement element, string newElementName)
        {
            Editor.UpdateElementName(element, newElementName);
        }

        /// <summary>
        /// Builds the scene graph for the document. If the document is invalid, it repairs the view
        /// once and retries. When repair or rebuild fails, the error surfaces as an
        /// InvalidViewDocumentException that wraps the cause.
        /// </summary>
        private SceneEditor OpenAndValidateDocument(ViewDesignerServices services, DataDocument view)
        {
			SceneGraph sceneGraph;
			// One undo manager is shared by both graph attempts and by the returned editor, so all
			// of them record into the same UndoRedoServices.
			UndoRedoServicesDataUndoManager undoManager = new UndoRedoServicesDataUndoManager(this._services.UndoRedoServices);
            try
            {
                sceneGraph = new SceneGraph(view, undoManager, this._services.ViewContext);
            }
            catch (InvalidViewDocumentException ex)
            {
                _Log.Debug(ex, "Fixing document");
                DocumentFixer fixer = new DocumentFixer();
                // The fixer records what it finds in FixReport, which this class exposes as the
                // report of invalid content or content with warnings.
                var result = fixer.Fix((View)view.RootObject, this.FixReport);
                if (result.FixResult == FixResult.CannotFix)
                {
                    throw new InvalidViewDocumentException(ex);
                }
                else
                {
                    try
                    {
                        // There is only one retry. Any exception here is wrapped, not just an
                        // InvalidViewDocumentException.
                        sceneGraph = new SceneGraph(view, undoManager, this._services.ViewContext);
                    }
                    catch (Exception ex2)
                    {
                        throw new InvalidViewDocumentException(ex2);
                    }
                    // Reached only after the retry succeeds. The repaired content's file is marked
                    // as modified, so the repair counts as an unsaved change.
                    services.EnvironmentServices.MarkAsModified(services.EnvironmentServices.GetContentFile(view.RootObject));
                }

            }
            return SceneEditor.WithUndoSupport(view, view.RootObject.GetTransactionManager(true), undoManager, sceneGraph, this._services.ViewContext);
        }

        /// <summary>
        /// Runs every interaction change as one undoable transaction, in a fixed order: rename the
        /// trigger, find the old transition, remove its command, create the new interaction, let
        /// the editor update the replaced command, flush, then read back the new transition. The
        /// selection is saved before the transaction and restored in the finally block, even when a
        /// step throws.
        /// </summary>
        private SceneTransition UpdateInteraction(ViewElement trigger, DataEvent dataEvent, CommandCondition newCondition, DataEvent oldDataEvent, CommandCondition oldCondition, string newTriggerName, bool editTargetScene, Action createInteraction)
        {
            this._store.SaveSelection(false);
            SceneTransition newTransition;
            try
            {
                newTransition = this._services.ExecuteInsideTransaction(SR.TransactionAddInteraction, () =>
                                                                   {
                                                                       // Renames only for a non-blank name that differs
                                                                       // from the current one. Null, empty or
                                                                       // whitespace-only names keep the existing name.
                                                                       if (!String.IsNullOrWhiteSpace(newTriggerName) && newTriggerName != trigger.Name)
                                                                       {
                                                                           this.UpdateElementNamePrivate(trigger, newTriggerName);
                                                                       }
                                                                       // The old transition must be looked up before its
                                                                       // command is removed, because the lookup goes
                                                                       // through the trigger's command on the current
                                                                       // scene. A null old event means there is nothing to
                                                                       // replace, so no lookup or removal happens.
                                                                       var oldTransition = oldDataEvent == null ? null : this.GetTransition(trigger, oldDataEvent, oldCondition);
                                                                       if (oldTransition != null)
                                                                       {
                                                                          this.Editor.RemoveCommand(trigger, oldDataEvent, oldCondition);
                                                                       }
                                                                      
                                                                       createInteraction();
                                                                       // Gets the old transition even when it is null, that
                                                                       // is, when nothing was replaced.
                                                                       this.Editor.UpdateReplacedCommand(trigger, dataEvent, newCondition, oldTransition);
                                                                       // Flush runs before the lookup below so that the
                                                                       // command created just above is visible to it.
                                                                       this.Editor.Flush();
                                                                       var transition = this.GetTransition(trigger, dataEvent, newCondition);
                                                                       // A null result skips both the creation-time copy
                                                                       // and the target-scene edit, and is returned as is.
                                                                       if (transition == null) return transition;
                                                                       if (oldTransition != null)
                                                                           transition.Command.Created = oldTransition.Command.Created;
                                                                       // Only transitions to a scene are opened here,
                                                                       // inside the transaction. Any other kind is opened
                                                                       // further below, after the transaction and after the
                                                                       // selection restore.
                                                                       if (editTargetScene && transition.IsToScene)
                                                                       {
                                                                           // In standalone mode the target's first keyframe is
                                                                           // edited at once. Otherwise the editor is only told
                                                                           // which scene and keyframe to edit next.
                                                                           // AddOpeningAnimation and NewKeyFrame make the same
                                                                           // split.
                                                                           if (Model.Views.Module.EditorMode.HasFlag(EditorMode.Standalone))
                                                                           {
                                                                               this.EditTransition(transition, transition.TargetScene.KeyFrames[0]);
                                                                           }
                                                                           else
                                                                           {
                                                                               this.Editor.SetNextEditedScene(transition, transition.TargetScene.KeyFrames[0]);
                                                                           }
                                                                       }
                                                                       return transition;
                                                                   });
            }
            finally
            {
                this._store.RestoreSelection();
            }
            // Runs after the finally block, so the selection is already restored and the switch is
            // not part of the undo step. Back, Close, NavigateToScreen and OpenUrl always pass
            // false and never get here.
            if (editTargetScene && newTransition != null && !newTransition.IsToScene)
            {
                this.EditTransition(newTransition);
            }

            return newTransition;
        }

        #region Interactions

        private void AddNew(ViewElement trigger, DataEvent dataEvent, CommandCondition condition, 
            DataEvent autoRevertEvent, int autoRevertDuration, bool addToDefaultStateGroup, 
            string baseName)
        {
            AnalyticsTracker.Track(AnalyticsTracker.CScreenInteractions, AnalyticsTracker.ACreateNewState);
            _Log.Debug("Add transition NEW on {0}.{1} (condition {2})", trigger, dataEvent, condition);

            Editor.AddNewScene(trigger, dataEvent, condition, autoRevertEvent, autoRevertDuration, baseName,
                                addToDefaultStateGroup);
        }

        private void AddSwitchToAndTweak(ViewElement trigger, DataEvent dataEvent, CommandCondition condition,
                                      Scene targetScene,
            DataEvent autoRevertEvent, int autoRevertDuration, bool addToDefaultStateGroup, string baseName)
        {
            _Log.Debug("Add transition SWITCH TO AND TWEAK {0} on {1}.{2} (condition: {3})", targetScene, trigger, dataEvent, condition);
            Editor.AddSwitchToAndTweakScene(trigger, dataEvent, condition, targetScene, autoRevertEvent, autoRevertDuration, baseName, addToDefaultStateGroup);
        }

        private void AddSwitchTo(ViewElement trigger, DataEvent dataEvent, CommandCondition condition,
                                      Scene targetScene,
            DataEvent autoRevertEvent, int autoRevertDuration)
        {
            AnalyticsTracker.Track(AnalyticsTracker.CScreenInteractions, AnalyticsTracker.ACreateSwitchTo);
            _Log.Debug("Add transition SWITCH TO {0} on {1}.{2} (condition: {3})", targetScene, trigger, dataEvent, condition);
            Editor.AddSwitchToScene(trigger, dataEvent, condition, targetScene, autoRevertEvent, autoRevertDuration);
        }

        private void AddNewSceneCopiedFrom(ViewElement target, DataEvent dataEvent, CommandCondition condition,
                                      Scene targetScene, DataEvent autoRevert, int autoRevertDuration,
                                      string baseName)
        {
            _Log.Debug("Add transition NEXT FROM COPY based on {0} on {1}.{2} (condition: {3})",targetScene, target, dataEvent, condition);
            Editor.AddNewSceneCopiedFrom(target, dataEvent, condition, targetScene, autoRevert, autoRevertDuration, baseName, true);
        }

        private void AddClose(ViewElement trigger, DataEvent dataEvent, CommandCondition condition)
        {
            _Log.Debug("Add transition CLOSE on {0}.{1} (condition {2})", trigger, dataEvent, condition);
            Editor.AddClose(trigger, dataEvent, condition);
        }

        private void AddNavigate(ViewElement trigger, DataEvent dataEvent, CommandCondition condition,
            Model.DocRef targetScreen, string scene, 
            NavigateTransitionType transitionType, double duration, Model.Views.Data.Commands.Direction direction)
        {
            AnalyticsTracker.Track(AnalyticsTracker.CScreenInteractions, AnalyticsTracker.ACreateNav);
            _Log.Debug("Add transition NAVIGATE on {0}.{1} (condition {2}) to {3}#{4}", trigger, dataEvent, condition, targetScreen, scene, transitionType, duration, direction);
            Editor.AddNavigateToScreen(trigger, dataEvent, condition, targetScreen, scene, transitionType, duration, direction);
        }

        private void AddOpenUrl(ViewElement trigger, DataEvent dataEvent, CommandCondition condition, string url)
        {
            AnalyticsTracker.Track(AnalyticsTracker.CScreenInteractions, AnalyticsTracker.ACreateURL);
            _Log.Debug("Add transition OPEN_URL on {0}.{1} (condition {2}) to {3}", trigger, dataEvent, condition, url);
            Editor.AddOpenUrl(trigger, dataEvent, condition, url);
        }

        private void AddBack(ViewElement trigger, DataEvent dataEvent, CommandCondition condition)
        {
            AnalyticsTracker.Track(AnalyticsTracker.CScreenInteractions, AnalyticsTracker.ACreateBack);
            _Log.Debug("Add transition BACK on {0}.{1} (condition {2})", trigger, dataEvent, condition);
            Editor.AddBack(trigger, dataEvent, condition);
        }

        private void ReparentSceneAndAddNext(ViewElement trigger, DataEvent dataEvent, CommandCondition condition, Scene targetScene,
            DataEvent autoRevertevent, int autoRevertDuration)
        {
            // GetScene is called without throwing, so a missing base scene is logged as null.
            _Log.Debug("Reparent scene {0} from {1} and set SWITCH TO on {2}.{3} (condition {4})", targetScene, this.GetScene(targetScene.BasedOnScene, false), trigger, dataEvent, condition);
            // The target is rebased onto CurrentScene before the switch to it is added.
            Editor.ChangeBasedOnScene(targetScene, CurrentScene, false);
            Editor.AddSwitchToScene(trigger, dataEvent, condition, targetScene, autoRevertevent, autoRevertDuration);
        }

        private SceneTransition GetTransition(ViewElement trigger, DataEvent dataEvent, CommandCondition condition)
        {
            // Always scoped to CurrentScene, so interactions are looked up on the scene being
            // edited.
            return Editor.GetTransition(CurrentScene, trigger, dataEvent, condition);
        }

#endregion

        #region Editor Load/Unload handling

        /// <summary>
        /// The state that was being edited when the surface unloaded. The default value is None.
        /// </summary>
        private struct EditState
        {
            public static readonly EditState None = new EditState();

            private readonly SceneTransition _transition;
            private readonly KeyFrame _keyFrame;

            public EditState(SceneTransition transition, KeyFrame keyFrame)
            {
                _transition = transition;
                _keyFrame = keyFrame;
            }

            public bool IsNone
            {
                // None means no keyframe and no transition.
                get { return KeyFrame == null && Transition == null; }
            }

            public bool IsEditingTransition
            {
                get { return _transition != null; }
            }

            public SceneTransition Transition
            {
                get { return _transition; }
            }

            public KeyFrame KeyFrame
            {
                get { return _keyFrame; }
            }

            public override string ToString()
            {
                return _keyFrame == null ? "None" : _keyFrame.Id;
            }
        }

        private void OnSurfaceUnloaded(object sender, EventArgs e)
        {
            // Captured on every unload, including while a transition is edited.
            _editedStateBeforeUnloaded = new EditState(EditedTransition, CurrentKeyFrame);
        }

        private void OnSurfaceLoaded(object sender, EventArgs e)
        {
            // Nothing is restored if nothing was remembered, or if an explicit edit has cleared
            // the state since.
            if (!_editedStateBeforeUnloaded.IsNone)
            {
                if (_editedStateBeforeUnloaded.IsEditingTransition)
                {
                    // The remembered keyframe is restored together with its transition.
                    EditTransition(_editedStateBeforeUnloaded.Transition, _editedStateBeforeUnloaded.KeyFrame);
                    return;
                }

                // KeyFrame is non-null here, because the state is not None and holds no
                // transition.
                EditScene(_editedStateBeforeUnloaded.KeyFrame.Scene, _editedStateBeforeUnloaded.KeyFrame);
            }
        }

        #endregion

        /// <summary>
        /// Raised when <see cref="InvalidateScreenParts"/> invalidated screen parts.
        /// </summary>
        public event EventHandler<ScreenPartInvalidatedEventArgs> ScreenPartInvalidated;

        /// <summary>
        /// Occurs when <see cref="EditedState"/> changes.
        /// </summary>
        public event EventHandler<SceneEditorEventArgs> EditedStateChanged
        {
            // Handlers attach directly to the editor, so subscribing before Initialize throws.
            // Unsubscribing needs the same delegate.
            add { Editor.KeyFrameChanged += value; }
            remove { Editor.KeyFrameChanged -= value; }
        }

        /// <summary>
        /// Occurs when <see cref="EditedState"/> is about to change.
        /// </summary>
        public event EventHandler<SceneEditorEventArgs> BeforeEditedStateChange
        {
            add { this.Editor.BeforeKeyFrameChange += value; }
            remove { this.Editor.BeforeKeyFrameChange -= value; }
        }

        /// <summary>
        /// Occurs when a transition has been added to
        /// a state.
        /// </summary>
        public event EventHandler<SceneTransitionEventArgs> TransitionAdded
        {
            // Forwards to the graph that the editor holds at the time of the call. The other graph
            // events below do the same.
            add { this.SceneGraph.TransitionAdded += value; }
            remove { this.SceneGraph.TransitionAdded -= value; }
        }

        /// <summary>
        /// Occurs when a transition will be removed from
        /// a state.
        /// </summary>
        public event EventHandler<SceneTransitionEventArgs> TransitionRemoved
        {
            add { this.SceneGraph.TransitionRemoved += value; }
            remove { this.SceneGraph.TransitionRemoved -= value; }
        }

        /// <summary>
        /// Occurs when state has been added.
        /// </summary>
        public event EventHandler<SceneGraphEventArgs> SceneAdded
        {
            add { this.SceneGraph.SceneAdded += value; }
            remove { this.SceneGraph.SceneAdded -= value; }
        }

        /// <summary>
        /// Occurs when state will be removed.
        /// </summary>
        public event EventHandler<SceneGraphEventArgs> SceneRemoved
        {
            add { this.SceneGraph.SceneRemoved += value; }
            remove { this.SceneGraph.SceneRemoved -= value; }
        }

        /// <summary>
        /// Occurs when a operation has been added to the <see cref="CurrentKeyFrame"/>.
        /// </summary>
        public event EventHandler<KeyFrameChangedEventArgs> OperationAdded
        {
            add { this.SceneGraph.OperationAdded += value; }
            remove { this.SceneGraph.OperationAdded -= value; }
        }

        /// <summary>
        /// Occurs when a operation will be removed to the <see cref="CurrentKeyFrame"/>.
        /// </summary>
        public event EventHandler<KeyFrameChangedEventArgs> OperationRemoved
        {
            add { this.SceneGraph.OperationRemoved += value; }
            remove { this.SceneGraph.OperationRemoved -= value; }
        }

        /// <summary>
        /// Occurs when a keyframe has been added to a scene.
        /// </summary>
        public event EventHandler<KeyFrameEventArgs> KeyFrameAdded
        {
            add { this.SceneGraph.KeyFrameAdded += value; }
            remove { this.SceneGraph.KeyFrameAdded -= value; }
        }

        /// <summary>
        /// Occurs when a keyframe will be removed from a scene.
        /// </summary>
        public event EventHandler<KeyFrameEventArgs> KeyFrameRemoved
        {
            add { this.SceneGraph.KeyFrameRemoved += value; }
            remove { this.SceneGraph.KeyFrameRemoved -= value; }
        }
    }
}
