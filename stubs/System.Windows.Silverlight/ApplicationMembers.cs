// Stands in for the Silverlight Application members that WPF's Application lacks (RootVisual, Host, out-of-browser state, UnhandledException).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace System.Windows
{
    /// <summary>Subscription point for Application.UnhandledException (C# has no extension events).</summary>
    public sealed class UnhandledExceptionHook
    {
        private readonly Application _application;
        private readonly Dictionary<EventHandler<ApplicationUnhandledExceptionEventArgs>, DispatcherUnhandledExceptionEventHandler> _handlers =
            new Dictionary<EventHandler<ApplicationUnhandledExceptionEventArgs>, DispatcherUnhandledExceptionEventHandler>();

        internal UnhandledExceptionHook(Application application)
        {
            _application = application;
        }

        public static UnhandledExceptionHook operator +(UnhandledExceptionHook hook, EventHandler<ApplicationUnhandledExceptionEventArgs> handler)
        {
            DispatcherUnhandledExceptionEventHandler wpf = (sender, e) =>
            {
                var args = new ApplicationUnhandledExceptionEventArgs(e.Exception, false) { Handled = e.Handled };
                handler(sender, args);
                e.Handled = args.Handled;
            };
            hook._handlers[handler] = wpf;
            hook._application.DispatcherUnhandledException += wpf;
            return hook;
        }

        public static UnhandledExceptionHook operator -(UnhandledExceptionHook hook, EventHandler<ApplicationUnhandledExceptionEventArgs> handler)
        {
            DispatcherUnhandledExceptionEventHandler wpf;
            if (hook._handlers.TryGetValue(handler, out wpf))
            {
                hook._handlers.Remove(handler);
                hook._application.DispatcherUnhandledException -= wpf;
            }
            return hook;
        }
    }

    /// <summary>Subscription point for Application.CheckAndDownloadUpdateCompleted.</summary>
    public sealed class CheckAndDownloadUpdateHook
    {
        private CheckAndDownloadUpdateCompletedEventHandler _handler;

        public static CheckAndDownloadUpdateHook operator +(CheckAndDownloadUpdateHook hook, CheckAndDownloadUpdateCompletedEventHandler handler)
        {
            hook._handler += handler;
            return hook;
        }

        public static CheckAndDownloadUpdateHook operator -(CheckAndDownloadUpdateHook hook, CheckAndDownloadUpdateCompletedEventHandler handler)
        {
            hook._handler -= handler;
            return hook;
        }

        internal void Raise(object sender, CheckAndDownloadUpdateCompletedEventArgs e)
        {
            var handler = _handler;
            if (handler != null) handler(sender, e);
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }

        public bool Handled { get; set; }
    }

    public enum InstallState
    {
        NotInstalled,
        Installing,
        Installed,
        InstallFailed
    }

    public delegate void CheckAndDownloadUpdateCompletedEventHandler(object sender, CheckAndDownloadUpdateCompletedEventArgs e);

    public sealed class CheckAndDownloadUpdateCompletedEventArgs : EventArgs
    {
        public CheckAndDownloadUpdateCompletedEventArgs(bool updateAvailable, Exception error)
        {
            UpdateAvailable = updateAvailable;
            Error = error;
        }

        public bool UpdateAvailable { get; private set; }

        public Exception Error { get; private set; }
    }
}

// Extension members in the global namespace, as a type's own members are: no using is needed to reach them.
public static class ApplicationMembers
{
    private sealed class State
    {
        public UIElement RootVisual;
        public SilverlightHost Host = new SilverlightHost();
        public InstallState InstallState = InstallState.NotInstalled;
        public bool IsRunningOutOfBrowser;
        public bool HasElevatedPermissions;
        public UnhandledExceptionHook UnhandledException;
        public CheckAndDownloadUpdateHook CheckAndDownloadUpdateCompleted;
    }

    private static readonly ConditionalWeakTable<Application, State> States = new ConditionalWeakTable<Application, State>();

    /// <summary>How the plug-in starts the applications it creates, fixed before their constructors run (the host sets
    /// these first): out of the browser as an installed application, and with elevated permissions.</summary>
    public static bool StartOutOfBrowser;
    public static bool StartWithElevatedPermissions;

    private static State Of(Application application)
    {
        return States.GetValue(application, a => new State
        {
            IsRunningOutOfBrowser = StartOutOfBrowser,
            InstallState = StartOutOfBrowser ? InstallState.Installed : InstallState.NotInstalled,
            HasElevatedPermissions = StartWithElevatedPermissions,
            UnhandledException = new UnhandledExceptionHook(a),
            CheckAndDownloadUpdateCompleted = new CheckAndDownloadUpdateHook()
        });
    }

    extension(Application application)
    {
        // Silverlight lets code set RootVisual only once and shows the element it is given. This
        // stub only stores the value: it can be set any number of times, and nothing is displayed.
        public UIElement RootVisual
        {
            get { return Of(application).RootVisual; }
            set { Of(application).RootVisual = value; }
        }

        public SilverlightHost Host
        {
            get { return Of(application).Host; }
        }

        // In Silverlight this property and HasElevatedPermissions are read-only. The stub adds
        // setters, so code can change them after startup.
        public bool IsRunningOutOfBrowser
        {
            get { return Of(application).IsRunningOutOfBrowser; }
            set { Of(application).IsRunningOutOfBrowser = value; }
        }

        public bool HasElevatedPermissions
        {
            get { return Of(application).HasElevatedPermissions; }
            set { Of(application).HasElevatedPermissions = value; }
        }

        public InstallState InstallState
        {
            get { return Of(application).InstallState; }
        }

        /// <summary>Out-of-browser install: outside the plug-in there is nothing to install into, so it only records the request.</summary>
        public bool Install()
        {
            // Silverlight asks the user for consent, passes through Installing and raises
            // InstallStateChanged. This stub moves straight from NotInstalled to Installed with no
            // prompt and no event.
            var state = Of(application);
            if (state.InstallState != InstallState.NotInstalled) return false;
            state.InstallState = InstallState.Installed;
            return true;
        }

        /// <summary>Checks for a newer package; outside the plug-in no package is served, so it completes with no update.</summary>
        public void CheckAndDownloadUpdateAsync()
        {
            var hook = Of(application).CheckAndDownloadUpdateCompleted;
            application.Dispatcher.BeginInvoke(new Action(() => hook.Raise(application, new CheckAndDownloadUpdateCompletedEventArgs(false, null))));
        }

        /// <summary>The Silverlight UnhandledException event, raised from WPF's DispatcherUnhandledException: `+=` subscribes.</summary>
        public UnhandledExceptionHook UnhandledException
        {
            get { return Of(application).UnhandledException; }
            set { }
        }

        public CheckAndDownloadUpdateHook CheckAndDownloadUpdateCompleted
        {
            get { return Of(application).CheckAndDownloadUpdateCompleted; }
            set { }
        }
    }
}

public static class StartupEventArgsMembers
{
    extension(StartupEventArgs e)
    {
        /// <summary>The plug-in's initParams: those the host put on Application.Current.Host.</summary>
        public IDictionary<string, string> InitParams
        {
            get { return Application.Current != null ? Application.Current.Host.InitParams : new Dictionary<string, string>(); }
        }
    }
}
