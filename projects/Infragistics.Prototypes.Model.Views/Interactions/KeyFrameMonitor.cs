/*
 * Keeps operation timings and the timings of their parent key frames in step by reacting to
 * property changes on the view document. Between Bind and Unbind, a change to an operation's start
 * or duration can grow its key frame's duration. A change to a key frame's duration or start moves
 * or clips that frame's operations. The two flags mark writes the handler makes itself, so the
 * events those writes raise skip the opposite adjustment. Subclasses supply the document, the
 * current scene, the enable switch and the operations to leave out of the shrink calculation.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Operations;
using System.Collections.Generic;
using System.Linq;
using System;


namespace Infragistics.Prototypes.Model.Views.Interactions
{
    /// <summary>
    /// Provides methods for monitoring the propagation of operation property changes to parent key frames.
    /// </summary>
    internal abstract class KeyFrameMonitor
    {
        #region Fields

        /// <summary>
        /// Occurs when a key frame is updating its data.
        /// </summary>
        private bool _updatingAnimations;
        /// <summary>
        /// Occurs when a key frame is updating its duration.
        /// </summary>
        private bool _updatingDuration;
        #endregion

        #region Abstract Properties

        /// <summary>
        /// Gets the view document containing the key frames.
        /// </summary>
        protected abstract DataDocument ViewDocument { get; }

        /// <summary>
        /// Gets the current scene containing the key frames.
        /// </summary>
        protected abstract Scene CurrentScene { get; }

        /// <summary>
        /// Gets whether synchronization is enabled.
        /// </summary>
        protected abstract bool IsEnabled { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Creates a collection of <see cref="Operation"/> objects
        /// </summary>
        protected abstract ISet<Operation> GetIgnoredOperations();

        /// <summary>
        /// Binds to the document where key frames are contained.
        /// </summary>
        public void Bind()
        {
            // Calling Bind twice without Unbind adds the handler twice, so each change would then
            // be handled twice.
            ViewDocument.PropertyChanged += OnDocumentPropertyChanged;
        }

        /// <summary>
        /// Unbinds to the document where key frames are contained.
        /// </summary>
        public void Unbind()
        {
            // ViewDocument must return the same document as at Bind time, or the handler stays
            // attached.
            ViewDocument.PropertyChanged -= OnDocumentPropertyChanged;
        }

        /// <summary>
        /// Handles the <see cref="DataObject.PropertyChanged"/> event of the document.
        /// Synchronizes the operation properties with the parent key frames.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">An <see cref="DataPropertyChangedEventArgs"/> that contains the event data.</param>
        private void OnDocumentPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // When disabled, neither operation nor key frame adjustments run.
            if (!IsEnabled) return;
            // While this handler is moving operations itself, operation changes fall through to
            // the key frame checks below, which they do not match, so they cause no resizing.
            if (_updatingAnimations == false)
            {
                if (e.Property == Operation.StartTimeMillisecondsProperty || e.Property == Operation.DurationProperty)
                {
                    // Operations whose parent is not a KeyFrame are ignored.
                    var animation = (Operation)sender;
                    var keyFrame = animation.ParentElement as KeyFrame;

                    if (keyFrame == null) 
                        return;

                    int oldEndTime, newEndTime;

                    // Old and new end times describe the operation's extent before and after the
                    // change; for example, a start moving from 100 to 200 with duration 50 gives
                    // 150 and 250.
                    if (e.Property == Operation.StartTimeMillisecondsProperty)
                    {
                        var d = animation.Duration;
                        oldEndTime = (int)e.OldValue + d;
                        newEndTime = (int)e.NewValue + d;

                        // An operation moved before the frame's start is snapped back to it, and
                        // the return skips any duration adjustment for this change.
                        if (animation.StartTimeMilliseconds < keyFrame.Start)
                        {
                            _updatingAnimations = true;
                            try
                            {
                                animation.StartTimeMilliseconds = keyFrame.Start;
                            }
                            finally { _updatingAnimations = false; }
                            return;
                        }
                    }
                    else
                    {
                        oldEndTime = animation.StartTimeMilliseconds + (int)e.OldValue;
                        newEndTime = animation.StartTimeMilliseconds + (int)e.NewValue;
                    }

                    int lastEndTime = Int32.MinValue;

                    // On a shrink, lastEndTime becomes the latest end of the non-ignored
                    // operations relative to the frame start, which is the floor for the new
                    // duration. For example, with the frame starting at 1000 and operations ending
                    // at 1300 and 1500, it is 500. With no operations it stays Int32.MinValue.
                    if (newEndTime < oldEndTime)
                    {
                        // A null set means no operation is ignored.
                        var ignoredOperations = this.GetIgnoredOperations();
                        var filteredOperations = ignoredOperations == null ? keyFrame.Operations :
                            keyFrame.Operations.Where(op => !ignoredOperations.Contains(op));

                        foreach (var operation in filteredOperations)
                        {
                            lastEndTime = Math.Max(lastEndTime, operation.EndTimeMilliseconds - keyFrame.Start);
                        }
                    }
                    else
                    {
                        lastEndTime = keyFrame.Duration;
                    }

                    // This flag stops the resulting KeyFrame.Duration event from clamping
                    // operations in the branch below.
                    _updatingDuration = true;

                    try
                    {
                        // delta is how far the operation's end passes the frame end; for example,
                        // a frame at 1000–1500 with an operation ending at 1600 gives 100 and a
                        // new duration of 600. The duration only grows, except when the scene has
                        // one key frame, where it may shrink down to lastEndTime.
                        var delta = animation.EndTimeMilliseconds - keyFrame.End;
                        var adjustedDuration = Math.Max(keyFrame.Duration + delta, lastEndTime);

                        if (adjustedDuration > keyFrame.Duration || CurrentScene.KeyFrames.Count == 1)
                        {
                            keyFrame.Duration = adjustedDuration;
                        }

                    }
                    finally { _updatingDuration = false; }

                    return;
                }
            }

            // A duration change not made by this handler pulls every operation back inside the
            // frame.
            if (e.Property == KeyFrame.DurationProperty && !_updatingDuration)
            {
                var keyFrame = (KeyFrame)sender;
                _updatingAnimations = true;

                try
                {
                    foreach (var operation in keyFrame.Operations)
                    {
                        // An operation starting past the end is first moved to the end, so the
                        // check below then shifts it back to fit.
                        if (operation.StartTimeMilliseconds > keyFrame.End)
                        {
                            operation.StartTimeMilliseconds = keyFrame.End;
                        }

                        // An overrunning operation that fits is shifted to end exactly at the
                        // frame end. Otherwise it starts at the frame start and is cut to the
                        // frame duration; for example, a frame at 1000–1400 with a 600 ms
                        // operation gives start 1000 and duration 400.
                        if (operation.CanDefineDuration && operation.EndTimeMilliseconds > keyFrame.End)
                        {
                            if (operation.Duration <= keyFrame.Duration)
                            {
                                operation.StartTimeMilliseconds = keyFrame.End - operation.Duration;
                            }
                            else
                            {
                                operation.StartTimeMilliseconds = keyFrame.Start;
                                operation.Duration = keyFrame.Duration;
                            }
                        }
                    }
                }
                finally { _updatingAnimations = false; }
            }
            else if (e.Property == KeyFrame.StartProperty)
            {
                var keyFrame = (KeyFrame)sender;
                _updatingAnimations = true;

                try
                {
                    // Every operation moves by the same delta, so offsets within the frame are
                    // kept; for example, a start going from 1000 to 1200 adds 200 to each.
                    var oldStart = (int)e.OldValue;
                    var newStart = (int)e.NewValue;
                    var delta = newStart - oldStart;

                    foreach (var operation in keyFrame.Operations)
                    {
                        operation.StartTimeMilliseconds += delta;
                    }
                }
                finally { _updatingAnimations = false; }
            }
        }
        #endregion
    }
}
