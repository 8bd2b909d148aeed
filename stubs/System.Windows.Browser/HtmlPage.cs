// Stands in for Silverlight's System.Windows.Browser.HtmlPage: the hosting page, attached by the host that shows the application.
using System.Collections.Generic;

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        private static readonly Dictionary<string, object> Scriptable = new Dictionary<string, object>();

        static HtmlPage()
        {
            Detach();
        }

        /// <summary>True while a page is attached (the application runs inside a browser page).</summary>
        public static bool IsEnabled { get; private set; }

        /// <summary>The page's window; without a page, one whose Invoke and Eval return null.</summary>
        public static HtmlWindow Window { get; private set; }

        /// <summary>The page's document; without a page, an empty about:blank one.</summary>
        public static HtmlDocument Document { get; private set; }

        /// <summary>The objects the application exposed to page script, by name.</summary>
        public static IDictionary<string, object> ScriptableObjects
        {
            get { return Scriptable; }
        }

        /// <summary>Called by the host: the page's window (whose Invoke reaches page script) and its document.</summary>
        public static void Attach(HtmlWindow window, HtmlDocument document)
        {
            Window = window;
            Document = document;
            IsEnabled = true;
        }

        public static void Detach()
        {
            Window = new HtmlWindow(null);
            Document = new HtmlDocument(new Uri("about:blank"));
            IsEnabled = false;
        }

        public static void RegisterScriptableObject(string scriptKey, object instance)
        {
            if (scriptKey == null) throw new ArgumentNullException("scriptKey");
            if (instance == null) throw new ArgumentNullException("instance");
            Scriptable[scriptKey] = instance;
        }
    }
}
