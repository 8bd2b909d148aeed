// The browser plug-in's part for the XAML applications: creates an application's App with its init parameters, out of
// the browser and with elevated permissions, runs it, and shows the RootVisual its Startup sets in a window.
using System;
using System.Windows;

namespace PluginHost
{
    public static class Program
    {
        /// <summary>PluginHost "&lt;App type&gt;, &lt;assembly&gt;" [--source=&lt;package address&gt;] [key=value ...]</summary>
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: PluginHost \"<App type>, <assembly>\" [--source=<package address>] [key=value ...]");
                return 2;
            }

            // As the plug-in started an installed application: out of the browser (there is no page here), with the
            // elevated permissions it was installed with. Set before the App exists: its constructor reads them.
            ApplicationMembers.StartOutOfBrowser = true;
            ApplicationMembers.StartWithElevatedPermissions = true;
            var app = (Application)Activator.CreateInstance(Type.GetType(args[0], true));
            for (int i = 1; i < args.Length; i++)
            {
                int split = args[i].IndexOf('=');
                // The address the plug-in loaded the package from: the applications reach their server beside it.
                if (args[i].StartsWith("--source=")) app.Host.Source = new Uri(args[i].Substring(split + 1));
                else if (split > 0) app.Host.InitParams[args[i].Substring(0, split)] = args[i].Substring(split + 1);
            }

            // The App subscribed to Startup in its constructor, so this runs after it has set its RootVisual.
            var window = new Window { Title = args[0] };
            app.Startup += (sender, e) =>
            {
                window.Content = app.RootVisual;
                window.Show();
            };
            // As the plug-in: the App's lifetime objects start before its Startup and stop after its Exit.
            app.StartServices();
            app.Exit += (sender, e) => app.StopServices();
            return app.Run();
        }
    }
}
