#region using
using System;
using System.Runtime.CompilerServices;
#endregion using

namespace Infragistics.Reports.Engine.Data
{
    /// <summary>
    /// Derives from InternalEngineException, so processors that rethrow engine exceptions let it
    /// pass through unwrapped.
    /// </summary>
    public class UnknownDataSourceException : InternalEngineException
    {
        /// <summary>
        /// Intializes a new instance of the <see cref="UnknownDataSourceException"/>.
        /// </summary>
        public UnknownDataSourceException()
        {
        }
        
        /// <summary>
        /// Intializes a new instance of the <see cref="UnknownDataSourceException"/> with
        /// the specified message.
        /// </summary>
        /// <param name="message"></param>
        public UnknownDataSourceException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Intializes a new instance of the <see cref="UnknownDataSourceException"/> with
        /// the specified message and inner exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="exception"></param>
        public UnknownDataSourceException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
