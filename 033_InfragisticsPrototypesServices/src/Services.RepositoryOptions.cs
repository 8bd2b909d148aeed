/*
 * Value type that wraps a private flags enum, so callers can choose only from the predefined
 * combinations and query them through Is* properties. Equality compares the underlying flags.
 */
using System;

namespace Infragistics.Prototypes.Services
{
    public struct RepositoryOptions
    {
        /// <summary>
        /// KeepCurrent is zero, meaning no flag is set, so default(RepositoryOptions) equals
        /// KeepCurrent.
        /// </summary>
        [Flags]
        private enum SyncOption
		{
            KeepCurrent = 0,
			Tracked = 0x1, 
            Shared = 0x2,
			AutoSave = 0x4, 
            Detached = 0x8,
			NoCache  = 0x10, 
        }

        private readonly SyncOption _option;
        
        private RepositoryOptions(SyncOption option)
		{
			_option = option;
		}

        public static readonly RepositoryOptions KeepCurrent    = new RepositoryOptions(SyncOption.KeepCurrent);
		public static readonly RepositoryOptions Detached       = new RepositoryOptions(SyncOption.Detached);
        public static readonly RepositoryOptions Tracked        = new RepositoryOptions(SyncOption.Tracked);
        public static readonly RepositoryOptions Shared         = new RepositoryOptions(SyncOption.Shared);
        public static readonly RepositoryOptions AutoSave       = new RepositoryOptions(SyncOption.AutoSave);
        /// <summary>
        /// The one preset that combines flags: Shared and AutoSave together, value 0x6.
        /// </summary>
        public static readonly RepositoryOptions SharedAutoSave = new RepositoryOptions(SyncOption.Shared | SyncOption.AutoSave);
		public static readonly RepositoryOptions NoCache        = new RepositoryOptions(SyncOption.NoCache);

		public bool IsShared
        {
            get { return (_option & SyncOption.Shared) != 0; }
        }

        public bool IsAutoSave
        {
            get { return (_option & SyncOption.AutoSave) != 0; }
        }

		public bool IsDetached
        {
			get { return ( _option & SyncOption.Detached ) != 0; }
        }

        public bool IsTracked
        {
            // Shared or AutoSave implies tracking: SharedAutoSave (0x6) has no Tracked bit, yet
            // IsTracked is true.
            get { return (_option & SyncOption.Tracked) != 0 || this.IsShared || this.IsAutoSave; }
        }
        
        public bool IsKeepCurrent
        {
            // Exact equality, not a bit test: true only when no flag is set.
            get { return _option == SyncOption.KeepCurrent; }
        }

		public bool IsNoCache
		{
			// Exact equality as well: true only when NoCache is the sole flag, so a combination
			// containing it would report false.
			get { return _option == SyncOption.NoCache; }
		}


		public static bool operator ==(RepositoryOptions value1, RepositoryOptions value2)
		{
			return value1._option == value2._option;
		}

		public static bool operator !=(RepositoryOptions value1, RepositoryOptions value2)
		{
			return !( value1 == value2 );
		}

        public override bool Equals(object obj)
        {
            // Boxed comparisons go through the == operator; any object that is not a
            // RepositoryOptions, null included, is unequal.
            return obj is RepositoryOptions && (this == (RepositoryOptions)obj);
        }

		public override int GetHashCode()
		{
			return _option.GetHashCode();
		}
	}
}
