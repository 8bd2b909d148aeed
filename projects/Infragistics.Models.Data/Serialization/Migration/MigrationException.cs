/*
 * Exception for failed migrations that carries a MigrationError code, so callers can branch on the
 * code instead of the message.
 */
using System;

namespace Infragistics.Models.Data.Serialization.Migration
{
    public class MigrationException : Exception
    {
        private readonly MigrationError _error;

        public MigrationException(MigrationError error, string message) : base(message)
        {
            _error = error;
        }

        public MigrationError Error
        {
            get { return _error; }
        }
    }
}
