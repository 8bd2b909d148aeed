/*
 * Exposes the current Silverlight deployment's dispatcher and queues actions on it asynchronously
 * to run on the UI thread.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace Infragistics.Designers
{
    public static class VisualDispatcher
    {

        public static Dispatcher CurrentDispatcher { get => Deployment.Current.Dispatcher; }

        // ----------------------------------------------------------
        public static void BeginInvoke(Action action)
        {
            Deployment.Current.Dispatcher.BeginInvoke(action);
        }

    }
}
