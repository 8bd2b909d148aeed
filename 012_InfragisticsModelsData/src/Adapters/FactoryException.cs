using System;

namespace Infragistics.Models.Data.Adapters
{
    /// <summary>
    /// The exception that is thrown when an error occurs in a factory.
    /// </summary>
    public class FactoryException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FactoryException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public FactoryException(String message)
            : base(message)
        {
        }
    }
}
