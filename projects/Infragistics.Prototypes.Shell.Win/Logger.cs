using System;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.Win
{
    /// <summary>
    /// Writes the host's helper messages to the application log.
    /// </summary>
    internal static class Logger
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(UpdateHelper));

        public static void Error(string message, Exception exception)
        {
            _Log.Error(exception, "{0}", message);
        }
    }
}
