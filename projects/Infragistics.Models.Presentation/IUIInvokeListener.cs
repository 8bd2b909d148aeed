using System;

namespace Infragistics.Models.Presentation
{
    /// <summary>
    /// Interface for a UI with a single source of time/events to receive notification of all window and UI thread access.
    /// Except for where noted all transitions happen on the UI thread.
    /// </summary>
    public interface IUIInvokeListener
    {
        /// <summary>
        /// The window has been opened; no UI operations have been called yet.
        /// </summary>
        void OpenWindow();

        /// <summary>
        /// The window has been closed; no UI operations should be done after this.
        /// </summary>
        void CloseWindow();


        /// <summary>
        /// A window background thread is going to do some work before handing it to the UI thread.
        /// </summary>
        void BeginControllerThreadInvokes(int window, bool background);

        /// <summary>
        /// A window background thread has finished sending work to the UI thread. It might be re-entered.
        /// </summary>
        void EndControllerThreadInvokes(int window, bool background);


        /// <summary>
        /// Indicates that the UI thread is expected to be able to do some work (and handle any synchronization like a dispatcher frame)
        /// </summary>
        void BeingUIThreadInvokes();

        /// <summary>
        /// Indicates that the current UI thread work has ended and any queued processing should occur.
        /// </summary>
        void EndUIThreadInvokes();

        /// <summary>
        /// Passes on an exception raised while the UI work was running, so the listener can report
        /// it rather than have it lost on another thread or end the process.
        /// </summary>
        void ReportError(Exception exception);
    }
}
