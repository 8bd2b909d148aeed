/*
 * Represents the choice for refresh conflicts as one of two shared instances, discard and refresh
 * or save, which callers check by reference.
 */
using System;

namespace Infragistics.Prototypes.Services
{
    public sealed class RefreshConflictsResult : EventArgs
    {
        /// <summary>
        /// The private constructor keeps these the only two instances.
        /// </summary>
        private static readonly RefreshConflictsResult _DiscardAndRefresh = new RefreshConflictsResult();
        private static readonly RefreshConflictsResult _Save = new RefreshConflictsResult();

        private RefreshConflictsResult() {}

        public static RefreshConflictsResult DiscardAndRefresh
        {
            get { return _DiscardAndRefresh; }
        }

        public static RefreshConflictsResult Save
        {
            get { return _Save; }
        }

        public bool IsDiscardAndRefresh
        {
            get { return ReferenceEquals(this, _DiscardAndRefresh); }
        }

        public bool IsSave
        {
            get { return ReferenceEquals(this, _Save); }
        }
    }
}
