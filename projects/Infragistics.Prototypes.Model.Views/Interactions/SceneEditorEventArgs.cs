namespace Infragistics.Prototypes.Model.Views.Interactions
{
    using System;
    using Infragistics.Models.Data;

    /// <summary>
    /// Event args for handling changing keyframes.
    /// </summary>
    public class SceneEditorEventArgs : EventArgs
    {
        private readonly SceneTransition _oldTransition;
        private readonly SceneTransition _newTransition;
        private readonly Scene _oldKeyFrameScene;
        private readonly KeyFrame _oldKeyFrame;
        private readonly KeyFrame _newKeyFrame;
        private readonly bool _forceReload;

        /// <summary>
        /// Both transitions may be null, while the old key frame, its scene and the new key frame
        /// are required. The old scene is passed separately because the old key frame may already
        /// be detached from any scene.
        /// </summary>
        internal SceneEditorEventArgs(SceneTransition oldTransition, Scene oldKeyFrameScene, KeyFrame oldKeyFrame, SceneTransition newTransition, KeyFrame newKeyFrame, bool forceReload)
        {
            DataContract.NotNull(oldKeyFrame, "oldKeyFrame");
            DataContract.NotNull(oldKeyFrameScene, "oldKeyFrameScene");
            DataContract.NotNull(newKeyFrame, "newKeyFrame");
            // The old key frame's scene may be null, but if it is set it must match
            // oldKeyFrameScene, so OldSourceScene and OldTargetScene agree with the old key frame.
            DataContract.Requires(oldKeyFrame.Scene == null || oldKeyFrame.Scene == oldKeyFrameScene, "oldKeyFrame.Scene == null || oldKeyFrame.Scene == oldKeyFrameScene");
            // The new key frame must belong to a scene because TargetScene and SourceScene fall
            // back to it when there is no new transition.
            DataContract.Requires(newKeyFrame.Scene != null, "newKeyFrame.Scene != null");

            this._oldTransition = oldTransition;
            this._newTransition = newTransition;
            this._oldKeyFrameScene = oldKeyFrameScene;
            this._oldKeyFrame = oldKeyFrame;
            this._newKeyFrame = newKeyFrame;
            this._forceReload = forceReload;
        }

        /// <summary>
        /// Gets the value indicating if the screen should forceably reload, even if no prerequisites have changed.  This is typically used if just a single scene is affected (as opposed to this scene and the scenes which it connects to), and this scene has changed.
        /// </summary>
        public bool ForceReload
        {
            get { return this._forceReload; }
        }
        /// <summary>
        /// Gets the scene that was selected.
        /// </summary>
        /// <remarks>
        /// The target scene is the key frame scene if the transition is null (e.g. there is not different scene, just a different key frame).
        /// </remarks>
        public Scene TargetScene
        {
            get
            {
                // With no transition, a different key frame was selected within the same scene, so
                // this returns the same scene as SourceScene.
                if (this._newTransition == null)
                {
                    return this._newKeyFrame.Scene;
                }
                else
                {
                    // Assumes a non-null transition always has a Target whose scene is set; this
                    // getter does no null check.
                    return this._newTransition.Target.Scene;
                }
            }
        }

        /// <summary>
        /// Gets the scene that was active before the transaction was committed.
        /// </summary>
        public Scene SourceScene
        {
            get
            {
                if (this._newTransition == null)
                {
                    return this._newKeyFrame.Scene;
                }
                else
                {
                    return this._newTransition.Source.Scene;
                }
            }
        }

        /// <summary>
        /// Gets the scene that was active before the transaction was committed.
        /// </summary>
        public Scene OldTargetScene
        {
            get
            {
                // With no old transition, the stored old scene is used rather than
                // _oldKeyFrame.Scene, which may be null.
                if (this._oldTransition == null)
                {
                    return this._oldKeyFrameScene;
                }
                else
                {
                    return this._oldTransition.Target.Scene;
                }
            }
        }

        /// <summary>
        /// Gets the scene that was loaded.
        /// </summary>
        public Scene OldSourceScene
        {
            get
            {
                // Same fallback as OldTargetScene, so with no old transition OldSourceScene and
                // OldTargetScene return the same scene.
                if (this._oldTransition == null)
                {
                    return this._oldKeyFrameScene;
                }
                else
                {
                    return this._oldTransition.Source.Scene;
                }
            }
        }

        /// <summary>
        /// The previous scene transition.
        /// </summary>
        public SceneTransition OldTransition
        {
            get { return this._oldTransition; }
        }

        /// <summary>
        /// The new scene transition.
        /// </summary>
        public SceneTransition NewTransition
        {
            get { return this._newTransition; }
        }

        /// <summary>
        /// The new key frame.  Not null when the key frame is selected (as opposed to the scene).  This is in the TargetScene.
        /// </summary>
        public KeyFrame NewKeyFrame
        {
            // Never null, because the constructor rejects a null new key frame.
            get { return this._newKeyFrame; }
        }

        /// <summary>
        /// Gets the previous selected key frame.
        /// </summary>
        public KeyFrame OldKeyFrame
        {
            get { return this._oldKeyFrame; }
        }
    }
}
