using System;

namespace Infragistics.Models.Data.Adapters {
    /// <summary>
    /// Represents errors that occur with an <see cref="IAdapterFactory{TSource,TTarget}"/>.
    /// </summary>
    public class FactoryException : Exception {
        /// <summary>
        /// Initializes a new instance of the <see cref="FactoryException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public FactoryException(String message) : base(message) {
        }
    }
}
