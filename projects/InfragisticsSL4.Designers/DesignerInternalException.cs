using System;

namespace Infragistics.Designers
{
    /// <summary>
    /// It is an internal exception that will determine when some internal designer validation fails.
    /// </summary>
    public class DesignerInternalException : Exception
    {
        #region Public - Ctors

        /// <summary>
        /// Initializes a new instance of <see cref="DesignerInternalException"/> class.
        /// </summary>
        public DesignerInternalException()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="DesignerInternalException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public DesignerInternalException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="DesignerInternalException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="exception">The inner exception.</param>
        public DesignerInternalException(string message, Exception exception)
            : base(message, exception)
        {
        }

        #endregion
    }
}
