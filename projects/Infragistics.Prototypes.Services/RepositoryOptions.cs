/*
 * Value type that wraps one of four repository sync modes, offered only as static instances and
 * tested through the Is properties. Equality and hashing compare just the wrapped mode, so any
 * copy of the same instance compares equal.
 */
using System;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Flags that define how a repository should behave when a query is executed.
    /// </summary>
    public struct RepositoryOptions
    {
        public static readonly RepositoryOptions KeepCurrent = new RepositoryOptions(SyncOption.KeepCurrent);
        public static readonly RepositoryOptions Detached = new RepositoryOptions(SyncOption.Detached);
        public static readonly RepositoryOptions Tracked = new RepositoryOptions(SyncOption.Tracked);
        public static readonly RepositoryOptions NoCache = new RepositoryOptions(SyncOption.NoCache);

        /// <summary>
        /// Private, so callers cannot build other values; a default or new RepositoryOptions()
        /// holds 0 and so equals KeepCurrent, with IsKeepCurrent true.
        /// </summary>
        private enum SyncOption
        {
            KeepCurrent = 0,
            Tracked = 1,
            Detached = 2,
            NoCache = 3
        }

        private readonly SyncOption _option;

        private RepositoryOptions(SyncOption option)
        {
            _option = option;
        }

        public bool IsDetached
        {
            get { return _option == SyncOption.Detached; }
        }

        public bool IsTracked
        {
            get { return _option == SyncOption.Tracked; }
        }

        public bool IsKeepCurrent
        {
            get { return _option == SyncOption.KeepCurrent; }
        }

        public bool IsNoCache
        {
            get { return _option == SyncOption.NoCache; }
        }

        /// <summary>
        /// Compares only the wrapped mode; != is defined as its negation so the two stay
        /// consistent.
        /// </summary>
        public static bool operator ==(RepositoryOptions value1, RepositoryOptions value2)
        {
            return value1._option == value2._option;
        }

        public static bool operator !=(RepositoryOptions value1, RepositoryOptions value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// Boxed values of other types, and null, return false before the cast is reached.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is RepositoryOptions) && (this == (RepositoryOptions)obj);
        }

        /// <summary>
        /// Hashes the wrapped mode, matching ==, so equal options always share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return _option.GetHashCode();
        }
    }
}
