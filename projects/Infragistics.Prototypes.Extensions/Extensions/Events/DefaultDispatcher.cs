using System.Windows;

namespace Infragistics.Prototypes.Extensions.Events {

    /// <summary>
    /// Default dispatcher that sends delegates to the UI thread of the current deployment.
    /// </summary>
    public class DefaultDispatcher : IDispatcherFacade {

        /// <summary>
        /// Executes the specified delegate asynchronously with the specified arguments on the UI thread.
        /// </summary>
        /// <param name="method">A delegate to a method that takes parameters of the same number and type that are contained in args.</param>
        /// <param name="arg">An object to pass as the argument to the given method.</param>
        public void BeginInvoke(System.Delegate method, object arg) {
            // With no current deployment there is no UI dispatcher, so the call is dropped without
            // any error.
            if (Deployment.Current != null) {
                Deployment.Current.Dispatcher.BeginInvoke(method, arg);
            }
        }
    }
}
