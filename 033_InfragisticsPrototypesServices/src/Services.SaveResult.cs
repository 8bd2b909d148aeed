using System;

namespace Infragistics.Prototypes.Services
{
	/// <summary>
	/// Represents possible results of persisting an action.
	/// </summary>
	public sealed class SaveResult
	{
		/// <summary>
		/// The class carries no state, so these three instances differ only by identity, and the
		/// private constructor keeps them the only ones.
		/// </summary>
		private static readonly SaveResult _Saved    = new SaveResult();
		private static readonly SaveResult _NotSaved = new SaveResult();
		private static readonly SaveResult _Canceled = new SaveResult();

		private SaveResult()
        {
            // invalid, public interface is the singleton 
            // _Canceled, _NotSaved, _Saved properties
        }

        /// <summary>
        /// Gets a <see cref="SaveResult"/> that represents an operation
        /// whose result was successful and the item saved.
        /// </summary>
        public static SaveResult Saved
        {
            get { return _Saved; }
        }

        /// <summary>
        /// Gets a <see cref="SaveResult"/> that represents an operation
        /// the user canceled and the item was not saved.
        /// </summary>
        public static SaveResult Canceled
        {
            get { return _Canceled; }
        }

        /// <summary>
        /// Gets a <see cref="SaveResult"/> that represents an operation
        /// that had errors and the item was not saved.
        /// </summary>
        public static SaveResult NotSaved
        {
            get { return _NotSaved; }
        }

        public Boolean IsSaved
        {
            // A reference comparison is enough because no other SaveResult instance can exist.
            get { return Object.ReferenceEquals(this, _Saved); }
        }

        public Boolean IsNotSaved
        {
            get { return Object.ReferenceEquals(this, _NotSaved); }
        }

        public Boolean IsCanceled
        {
            get { return Object.ReferenceEquals(this, _Canceled); }
        }

	}
}
