namespace Infragistics.Reports.Engine
{
    using System;

    /// <summary>
    /// Runs an exporter's work where its surface may be written; the surfaces here don't depend on a UI thread, so the
    /// work runs at once. A failure is handed to <c>onFailure</c>, and what it returns is thrown.
    /// </summary>
    internal static class UiThreadHelper
    {
        public static void DoInUiThread(Action action, Func<Exception, Exception> onFailure)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                throw onFailure(e);
            }
        }
    }
}
