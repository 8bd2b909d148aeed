/*
 * Event data carrying one millisecond position, fixed at construction and exposed read-only.
 */
using System;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
    public class MarkerSelectedEventArgs : EventArgs
    {
        private readonly int _milliseconds;

        public MarkerSelectedEventArgs(int milliseconds)
        {
            _milliseconds = milliseconds;
        }

        public int Milliseconds
        {
            get { return _milliseconds; }
        }
    }
}
