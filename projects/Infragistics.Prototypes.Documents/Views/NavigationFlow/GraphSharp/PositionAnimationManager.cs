/*
 * Moves screens from their current positions to target positions over a fixed number of WPF render
 * frames, then runs a callback. Animate computes a per-frame step for each vertex from its
 * screen's position at that moment and subscribes to CompositionTarget.Rendering. The handler then
 * nudges screens each frame, snaps them to the exact targets on the last frame, and unsubscribes
 * and calls back one frame later. The target dictionaries given to the constructor are read again
 * on the final frame.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using GraphSharp.Algorithms.EdgeRouting;

namespace Infragistics.Prototypes.Documents.Views.NavigationFlow.GraphSharp
{
    public class PositionAnimationManager
    {
        private readonly List<IDictionary<PocVertex, Point>> _values;
        private int _ticksDuration;
        private int _ticksCount;
        private Action _callback;
        private Dictionary<PocVertex, Point> _deltas;

        public PositionAnimationManager(List<IDictionary<PocVertex, Point>> values)
        {
            _values = values;
        }

        /// <summary>
        /// ticksDuration is the number of render frames. With 0, the first frame already exceeds
        /// it, so the callback runs at once without moving anything.
        /// </summary>
        public void Animate(int ticksDuration, Action callback)
        {
            _ticksDuration = ticksDuration;
            _ticksCount = 0;
            _callback = callback;
            _deltas = new Dictionary<PocVertex, Point>();
            foreach (var dictionaryPositions in _values)
            {
                foreach (KeyValuePair<PocVertex, Point> pair in dictionaryPositions)
                {
                    // Example: a target X of 100 from a current X of 0 over 10 ticks gives a step
                    // of 10 per frame.
                    double deltaX = (pair.Value.X - pair.Key.Screen.X) / _ticksDuration;
                    double deltaY = (pair.Value.Y - pair.Key.Screen.Y) / _ticksDuration;
                    // Add throws if the same vertex appears in more than one of the dictionaries.
                    _deltas.Add(pair.Key, new Point(deltaX, deltaY));
                }
            }
            CompositionTarget.Rendering += OnCompositionTargetRendering;
        }

        private void OnCompositionTargetRendering(object sender, EventArgs e)
        {
            _ticksCount++;
            // Steps are truncated to int each frame, so the drift is corrected here by jumping to
            // the exact target. With a step of 2.5 over 10 ticks, frames 1 to 9 move 2 each (18),
            // and frame 10 snaps to the target.
            if (_ticksCount == _ticksDuration)
            {
                foreach (var dictionaryPositions in _values)
                {
                    foreach (KeyValuePair<PocVertex, Point> pair in dictionaryPositions)
                    {
                        pair.Key.Screen.TranslateTo((int) pair.Value.X, (int) pair.Value.Y);
                    }
                }
            }
            else if(_ticksCount > _ticksDuration)
            {
                CompositionTarget.Rendering -= OnCompositionTargetRendering;
                _callback();
            }
            else
            {
                foreach (KeyValuePair<PocVertex, Point> pair in _deltas)
                {
                    pair.Key.Screen.Translate((int)pair.Value.X, (int)pair.Value.Y);
                }
            }
        }
    }
}
