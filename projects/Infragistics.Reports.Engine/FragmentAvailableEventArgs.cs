namespace Infragistics.Reports.Engine
{
    using System;

    /// <summary>
    /// Tells that a fragment of the report is complete, and whether it is the last one.
    /// </summary>
    internal class FragmentAvailableEventArgs : EventArgs
    {
        public FragmentAvailableEventArgs(int position, bool lastFragment)
        {
            this.Position = position;
            this.LastFragment = lastFragment;
        }

        public int Position { get; private set; }

        public bool LastFragment { get; private set; }
    }
}
