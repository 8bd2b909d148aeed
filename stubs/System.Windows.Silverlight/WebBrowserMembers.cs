// Stands in for Silverlight's WebBrowser.ScriptNotify (the page's window.external.notify(value)) and its NotifyEventArgs.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Controls;

namespace System.Windows.Controls
{
    public class NotifyEventArgs : EventArgs
    {
        internal NotifyEventArgs(string value)
        {
            Value = value;
        }

        /// <summary>The string the page passed to window.external.notify.</summary>
        public string Value { get; private set; }
    }

    /// <summary>Subscription point for WebBrowser.ScriptNotify (C# has no extension events): it is the browser's
    /// ObjectForScripting, so the page's window.external.notify(value) reaches the handlers.</summary>
    [ComVisible(true)]
    public sealed class ScriptNotifyHook
    {
        private readonly WebBrowser _browser;
        private EventHandler<NotifyEventArgs> _handlers;

        internal ScriptNotifyHook(WebBrowser browser)
        {
            _browser = browser;
            browser.ObjectForScripting = this;
        }

        public static ScriptNotifyHook operator +(ScriptNotifyHook hook, EventHandler<NotifyEventArgs> handler)
        {
            hook._handlers += handler;
            return hook;
        }

        public static ScriptNotifyHook operator -(ScriptNotifyHook hook, EventHandler<NotifyEventArgs> handler)
        {
            hook._handlers -= handler;
            return hook;
        }

        /// <summary>Called by the page script as window.external.notify(value).</summary>
        public void notify(string value)
        {
            var handlers = _handlers;
            if (handlers != null) handlers(_browser, new NotifyEventArgs(value));
        }
    }
}

// Extension members in the global namespace, as a type's own members are: no using is needed to reach them.
public static class WebBrowserMembers
{
    private static readonly ConditionalWeakTable<WebBrowser, ScriptNotifyHook> Hooks = new ConditionalWeakTable<WebBrowser, ScriptNotifyHook>();

    extension(WebBrowser browser)
    {
        /// <summary>Silverlight's ScriptNotify: raised when the page calls window.external.notify. `+=` subscribes.</summary>
        public ScriptNotifyHook ScriptNotify
        {
            get { return Hooks.GetValue(browser, b => new ScriptNotifyHook(b)); }
            set { }
        }
    }
}
