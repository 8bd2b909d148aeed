using System;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// <see cref="EventArgs"/> implementation for progress notifications.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        private readonly double _progress;

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="progress"></param>
        public ProgressEventArgs(double progress)
        {
            // The value is stored unchecked. Nothing here clamps it to the 0.0 to 1.0 range.
            _progress = progress;
        }

        /// <summary>
        /// Gets the progress in the range from 0.0 to 1.0.
        /// </summary>
        public double Progress
        {
            // Can be double.NaN when a stage is reported without a fraction, as ProgressHandler
            // does, so test with double.IsNaN before using it.
            get { return _progress; }
        }
    }

    /// <summary>
    /// <see cref="EventArgs"/> implementation for progress notifications.
    /// </summary>
    public class ProgressEventArgs<TStage> : ProgressEventArgs
    {
        private readonly TStage _stage;

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="stage">The current operation stage.</param>
        /// <param name="progress"></param>
        public ProgressEventArgs(TStage stage, double progress)
            : base(progress)
        {
            // May be null: the non-generic ProgressHandler reports with TStage = object and a null
            // stage.
            _stage = stage;
        }

        /// <summary>
        /// Gets the current operation stage.
        /// </summary>
        public TStage Stage
        {
            get { return _stage; }
        }
    }
}
