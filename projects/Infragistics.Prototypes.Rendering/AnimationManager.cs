/*
 * Runs animations per renderer, driven by WPF's per-frame CompositionTarget.Rendering event.
 * BeginAnimation advances an animation once and, if it has not finished, queues it under its
 * renderer and hooks the frame event. Each Tick advances the queued animations, drops finished
 * ones, redraws each renderer and removes renderers left with none, unhooking once none remain.
 * CompleteAll forces every queued animation to its end and unhooks at once. A shared Instance
 * exists, but the constructor is public, so separate managers keep separate queues.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Infragistics.Prototypes.Rendering
{
    public class AnimationManager
    {
        private static readonly AnimationManager _Instance = new AnimationManager();
        public static AnimationManager Instance { get{ return _Instance; } }
        public AnimationManager()
        {

        }
        /// <summary>
        /// Queued animations are keyed by renderer, and a renderer stays here only while it has
        /// unfinished animations.
        /// </summary>
        private readonly Dictionary<IRenderer, LinkedList<IAnimation>> _canvases = new Dictionary<IRenderer, LinkedList<IAnimation>>();
        private bool _isRunning;

        public event EventHandler AnimationLoopStarted;
        public event EventHandler AnimationLoopEnded;
        public bool IsRunning { get { return this._isRunning; } }


        public void CompleteAll()
        {
            foreach (var item in this._canvases)
            {
                foreach (var animation in item.Value)
                {
                    animation.Complete();
                }
                item.Key.Update();
            }
            this._canvases.Clear();
            this.Stop();
        }

        public IAnimation BeginAnimation(IRenderer canvas, IAnimation animation)
        {
            // The first update sets the animation's start time and may already finish it, as with
            // zero delay and zero duration. Such an animation is drawn once and never queued.
            animation.Update();
            canvas.Update();
            if (animation.IsDone) return animation;
            LinkedList<IAnimation> animations;
            if (!this._canvases.TryGetValue(canvas, out animations))
            {
                animations = new LinkedList<IAnimation>();
                this._canvases.Add(canvas, animations);
            }
            animations.AddLast(animation);
            this.Start();
            return animation;
        }
        private void Start()
        {
            // The flag keeps Tick from being subscribed twice, which would advance animations
            // twice per frame.
            if (!this._isRunning && this._canvases.Count > 0)
            {
                CompositionTarget.Rendering += this.Tick;
                this._isRunning = true;

                if (AnimationLoopStarted != null) AnimationLoopStarted(this, EventArgs.Empty);
            }
        }
        private void Stop()
        {
            if (this._isRunning)
            {
                this._isRunning = false;
                CompositionTarget.Rendering -= this.Tick;

                if (this.AnimationLoopEnded != null) AnimationLoopEnded(this, EventArgs.Empty);
            }
        }
        private void Tick(object sender, EventArgs e)
        {
            List<IRenderer> finished = null;
            foreach (var item in this._canvases)
            {
                var canvas = item.Key;
                var animations = item.Value;
                var node = animations.First;

                while (node != null)
                {
                    // Next is read before the current node may be removed, because a removed
                    // node's Next is null.
                    var nodeSnapshot = node;
                    node = nodeSnapshot.Next;
                    var animation = nodeSnapshot.Value;
                    
                    if (!animation.IsDone)
                        animation.Update();

                    if (animation.IsDone)
                        animations.Remove(nodeSnapshot);
                }

                canvas.Update();

                if (animations.Count == 0)
                {
                    if (finished == null) finished = new List<IRenderer>();
                    finished.Add(canvas);
                }

            }

            // Renderers are removed after the loop because the dictionary cannot change while it
            // is being enumerated.
            if (finished != null)
            {
                foreach (var item in finished)
                {
                    this._canvases.Remove(item);
                }
            }

            if (this._canvases.Count == 0)
                this.Stop();
        }
    }
}
