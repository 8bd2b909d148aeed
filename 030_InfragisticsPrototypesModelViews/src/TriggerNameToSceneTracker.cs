using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    /// <summary>
    /// Tracks changes to target names
    /// </summary>
    public class TriggerNameToSceneTracker
    {
        #region Constructors
        /// <summary>
        /// The constructor already binds and subscribes to Bound and Unbound, and Attach does the
        /// same again; Bind's _isBound flag stops a repeat binding, but both handler pairs stay
        /// registered.
        /// </summary>
        private TriggerNameToSceneTracker(SceneEditor editor)
        {
            this._editor = editor;

            if (this._editor.IsBound)
                this.Bind();

            this._editor.Bound += (s, e) => this.Bind();
            this._editor.Unbound += (s, e) => this.Unbind();
        }
        #endregion // Constructors

        #region Public Methods

        /// <summary>
        /// Attaches to the specified editor!
        /// </summary>
        /// <param name="editor">The editor</param>
        public static void Attach(SceneEditor editor)
        {
            var tracker = new TriggerNameToSceneTracker(editor);
            tracker.Attach();
        }
        #endregion

        #region Private Methods
        private void Attach()
        {
            if (this._editor.IsBound)
                this.Bind();

            this._editor.Bound += (s, e) => this.Bind();
            this._editor.Unbound += (s, e) => this.Unbind();
        }

        /// <summary>
        /// Runs once per bound period; existing elements get their control label bound, and later
        /// ones are handled by OnObjectAttached.
        /// </summary>
        private void Bind()
        {
            if (!this._isBound)
            {
                this._editor.ViewDocument.PropertyChanged += this.OnPropertyChanged;
                this._editor.ViewDocument.DataObjectAttached += this.OnObjectAttached;
                this._editor.ScenesGraph.TransitionAdded += this.OnTransitionAdded;
                this._editor.ScenesGraph.TransitionRemoved += this.OnTransitionRemoved;

                foreach (var obj in this._editor.ViewDocument.GetObjects().OfType<ViewElement>())
                    ViewElementModel.ControlLabel.Bind(obj);

                this._isBound = true;
            }
        }

        private void Unbind()
        {
            // Document handlers are detached only while the document is alive; the graph handlers
            // are always detached.
            if (!this._editor.ViewDocument.IsDisposed)
            {
                this._editor.ViewDocument.PropertyChanged -= this.OnPropertyChanged;
                this._editor.ViewDocument.DataObjectAttached -= this.OnObjectAttached;
            }

            this._editor.ScenesGraph.TransitionAdded -= this.OnTransitionAdded;
            this._editor.ScenesGraph.TransitionRemoved -= this.OnTransitionRemoved;

            this._isBound = false;
        }

        private void OnObjectAttached(object sender, DataObjectAttachedEventArgs e)
        {
            ViewElement element = e.Object as ViewElement;
            if (element != null)
                ViewElementModel.ControlLabel.Bind(element);
        }

        /// <summary>
        /// Renaming happens only inside a live transaction that is neither undo nor redo, so that
        /// undo restores the old titles rather than computing new ones.
        /// </summary>
        private bool InValidTransaction()
        {
            // Because this is used when we change default names, we don't want to do it on an undo.
            if (this._editor.DataUndoManager != null)
            {
                IDataTransaction transaction = this._editor.DataUndoManager.ActiveTransaction;
                return transaction != null && !transaction.IsUndo && !transaction.IsRedo;
            }
            else
                return this._editor.TransactionManager.ActiveTransaction != null;
        }

        private void OnTransitionRemoved(object sender, SceneTransitionEventArgs e)
        {
            if (!this.InValidTransaction())
                return;

            // Some validation -- we don't want to update the scene name if the scene name wasn't based on its source. e.g. a user can
            // specify its own name. We aren't tracking it prior to the change so we don't know what it was based on AFAIK so we're
            // just going to check whether the name matches what we'd calculate and try updating it. TFS 112235
            var transition = e.Transition;
            if (transition.IsNext)
            {
                // The default name that the removed transition would have produced; a title that
                // differs from it was set by the user and is left as it is.
                string prevName = this._editor.GetDefaultSceneName(transition.SourceScene, transition.DataEvent, transition.TriggerObject, ViewElementModel.ControlLabel.Get(transition.TriggerObject));
                // Looks for another Next transition still pointing at the target after the
                // removal.
                var otherTransition = this._editor.ScenesGraph.GetTransitionsTo(transition.TargetScene).FirstOrDefault(t => t.IsNext);

                if (otherTransition == null)
                {
                    // If there is only one next transition to the target scene then it is now disconnected
                    // so change it to the disconnected default name (assuming it matches what we calculated).
                    if (transition.TargetScene.Title == prevName)
                        transition.TargetScene.Title = this._editor.GetDefaultDisconnectedSceneName();
                }
                else
                {
                    // If there are another transition that either was disconnected or created the scene
                    // then update the scene title with the next transition's scene name (assuming it's default name matched what we had previously)
                    if (otherTransition.TargetScene.Title == prevName)
                        otherTransition.TargetScene.Title = this._editor.GetDefaultSceneName(otherTransition.SourceScene, otherTransition.DataEvent, otherTransition.TriggerObject, ViewElementModel.ControlLabel.Get(otherTransition.TriggerObject));
                }
            }
        }

        /// <summary>
        /// The title is replaced only when this is the sole Next transition into the target and
        /// that target still has the disconnected default title.
        /// </summary>
        private void OnTransitionAdded(object sender, SceneTransitionEventArgs e)
        {
            if (!this.InValidTransaction())
                return;

            var transition = e.Transition;

            if (transition.IsNext)
            {
                // GetNextScene creates a disconnected scene that's new that then gets updated in ApplyPasteAction
                // based on the source. This may have been spawned off the event handler after the scene was created so we
                // only want to update the name if there's only one scene transition - the one we were notifed of.
                if (this._editor.ScenesGraph.GetTransitionsTo(transition.TargetScene).Count(t => t.IsNext) == 1)
                {
                    if (transition.TargetScene.Title == SR.DisconnectedStateDefaultName)
                        transition.TargetScene.Title = this._editor.GetDefaultSceneName(transition.SourceScene, transition.DataEvent, transition.TriggerObject, ViewElementModel.ControlLabel.Get(transition.TriggerObject));
                }
            }
        }

        private void OnPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (!this.InValidTransaction())
                return;

            // Only control label changes matter: forward targets whose titles still equal the
            // default built from the old label are renamed with the new label.
            if (e.Property == ViewElementModel.ControlLabel.DataProperty)
            {
                var obj = (ViewElement)sender;
                var oldName = (string)e.OldValue;
                var newName = (string)e.NewValue;

                // We need to navigate from the element in our editor/document's hierarchy since we may be bound
                // auxilary to another editor/document first.
                var origObj = this._editor.ToSceneObject<ViewElement>(obj, false) ?? obj;
                // Transitions hold view-side trigger objects, so the element is mapped back into
                // this editor's view before comparing.
                var viewObject = this._editor.ToViewObject<ViewElement>(origObj, true);

                foreach (var transition in this._editor.ScenesGraph.GetTransitions().Where(t => t.TriggerObject == viewObject))
                {
                    if (transition.IsForward)
                    {
                        string prevName = this._editor.GetDefaultSceneName(transition.SourceScene, transition.DataEvent, obj, oldName);

                        if (transition.TargetScene.Title == prevName)
                        {
                            transition.TargetScene.Title = this._editor.GetDefaultSceneName(transition.SourceScene, transition.DataEvent, obj, newName);
                        }
                    }
                }
            }
        }

        #endregion // Private Methods

        #region Member Variables

        private readonly SceneEditor _editor;
        private bool _isBound;
        #endregion // Member Variables
    }
}
