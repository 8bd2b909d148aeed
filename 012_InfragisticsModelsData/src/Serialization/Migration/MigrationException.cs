using System;
namespace Infragistics.Models.Data.Serialization.Migration
{
	/// <summary>
	/// Represents errors that occur during model migration.
	/// </summary>
	public class MigrationException : Exception
	{
		private readonly MigrationError _error;

		/// <summary>
		/// Creates a new migration exception with a given error and diagnostic message.
		/// </summary>
		/// <param name="error">The type of error.</param>
		/// <param name="message">A diagnostic message.</param>
		public MigrationException(MigrationError error, string message)
			: base(message)
		{
			// Lets callers tell failure kinds apart; the manager raises NoAvailableMigrationPath
			// when a chain cannot reach its target.
			this._error = error;
		}

		/// <summary>
		/// Returns the error of the current <see cref="MigrationException"/>.
		/// </summary>
		public MigrationError Error { get { return this._error; } }
	}
}
