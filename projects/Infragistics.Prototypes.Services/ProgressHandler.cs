/*
 * Raises progress notifications to Progress subscribers with a stage and a fraction. The
 * stage-only overload sends NaN as the progress, and the non-generic subclass uses object stages
 * and passes null as the stage.
 */
using System;

namespace Infragistics.Prototypes.Services
{
    public class ProgressHandler<TStage>
    {
        public event EventHandler<ProgressEventArgs<TStage>> Progress;

        internal void Progressed(TStage stage)
        {
            if (Progress != null)
            {
                Progress(this, new ProgressEventArgs<TStage>(stage, double.NaN));
            }
        }

        internal void Progressed(TStage stage, double progress)
        {
            if (Progress != null)
            {
                Progress(this, new ProgressEventArgs<TStage>(stage, progress));
            }
        }
    }

    public class ProgressHandler : ProgressHandler<object>
    {
        internal void Progressed(double progress)
        {
            Progressed(null, progress);
        }
    }
}
