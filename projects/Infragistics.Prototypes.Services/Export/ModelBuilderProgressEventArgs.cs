/*
 * Event arguments holding a total and a current progress count, both set only by the constructor.
 */
using System;

namespace Infragistics.Prototypes.Services.Export
{
    public class ModelBuilderProgressEventArgs : EventArgs
    {
        public ModelBuilderProgressEventArgs(int total, int current)
        {
            Total = total;
            Current = current;
        }

        public int Total { get; private set; }

        public int Current { get; private set; }
    }
}
