/*
 * Holds the enums and event argument types for column layout changes: a layout being reset or
 * disposed, or a child layout being added, removed or changing visibility. Each args object gets
 * its values in its constructor and exposes them read-only.
 */
using System;

namespace Infragistics.Controls.Grids
{
    internal enum ExitEditModeBehavior
    {
        Default,
        SemiForceful,
        Forceful
    }

    internal enum ColumnLayoutState
    {
        Reset,
        Disposing
    }

    internal enum ChildColumnLayoutState
    {
        Added,
        Removed,
        VisibilityChanged
    }

    internal class ColumnLayoutStateChangedEventArgs : EventArgs
    {
        internal ColumnLayoutState State { get; private set; }

        public ColumnLayoutStateChangedEventArgs(ColumnLayoutState state)
        {
            this.State = state;
        }
    }

    internal class ChildColumnLayoutStateChangedEventArgs : EventArgs
    {
        internal ChildColumnLayoutState State { get; private set; }
        internal ColumnLayout ChildColumnLayout { get; private set; }

        /// <summary>
        /// Private setters keep the child layout and its state fixed after construction, so every
        /// handler of one event sees the same values.
        /// </summary>
        public ChildColumnLayoutStateChangedEventArgs(ColumnLayout childColumnLayout, ChildColumnLayoutState state)
        {
            this.ChildColumnLayout = childColumnLayout;
            this.State = state;
        }
    }
}
