using System;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Exception thrown when a call to a native method fails
    /// </summary>
    public class NativeMethodException : Exception
    {
        /// <summary>
        /// Creates the exception
        /// </summary>
        /// <param name="methodName">The name of the method that failed</param>
        /// <param name="error">The error reported by the method</param>
        public NativeMethodException(string methodName, object error)
            : base("Native method '" + methodName + "' failed. Error: " + error)
        {
        }
    }
}
