// Stands in for Silverlight's System.Windows.Deployment (the running application package and its UI dispatcher).
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Threading;

namespace System.Windows
{
    public sealed class Deployment
    {
        private static Deployment _current;
        private Dispatcher _dispatcher;

        public static Deployment Current
        {
            get { return _current ?? (_current = new Deployment()); }
        }

        /// <summary>The UI thread's dispatcher: the application's, else the one of the thread that asked first.</summary>
        public Dispatcher Dispatcher
        {
            get
            {
                if (Application.Current != null) return Application.Current.Dispatcher;
                return _dispatcher ?? (_dispatcher = Dispatcher.CurrentDispatcher);
            }
        }

        public string EntryPointAssembly
        {
            get { var a = Assembly.GetEntryAssembly(); return a == null ? null : a.GetName().Name; }
        }

        public string RuntimeVersion
        {
            get { return Environment.Version.ToString(); }
        }

        public IList<Assembly> Parts
        {
            get { return AppDomain.CurrentDomain.GetAssemblies(); }
        }
    }
}
