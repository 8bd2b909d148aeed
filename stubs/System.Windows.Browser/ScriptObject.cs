// Stands in for Silverlight's System.Windows.Browser ScriptObject, HtmlObject, HtmlWindow, HtmlDocument and HtmlEventArgs (page script objects).
using System.Collections.Generic;

namespace System.Windows.Browser
{
    public class ScriptObject
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();
        private readonly Func<string, object[], object> _invoke;

        /// <param name="invoke">Calls the script function of that name (null name: the object itself); null when no script engine stands behind the object.</param>
        public ScriptObject(Func<string, object[], object> invoke = null)
        {
            _invoke = invoke;
        }

        public object ManagedObject { get; protected set; }

        public virtual object GetProperty(string name)
        {
            object value;
            // Properties live in a local dictionary and never reach the invoke function, unlike
            // Silverlight, where they are read from and written to the browser's script object.
            return _properties.TryGetValue(name, out value) ? value : null;
        }

        public virtual void SetProperty(string name, object value)
        {
            _properties[name] = value;
        }

        public virtual object Invoke(string name, params object[] args)
        {
            return _invoke == null ? null : _invoke(name, args ?? new object[0]);
        }

        public virtual object InvokeSelf(params object[] args)
        {
            return Invoke(null, args);
        }
    }

    public class HtmlObject : ScriptObject
    {
        private readonly Dictionary<string, EventHandler<HtmlEventArgs>> _events = new Dictionary<string, EventHandler<HtmlEventArgs>>();

        public HtmlObject(Func<string, object[], object> invoke = null) : base(invoke)
        {
        }

        public bool AttachEvent(string eventName, EventHandler<HtmlEventArgs> handler)
        {
            EventHandler<HtmlEventArgs> existing;
            _events.TryGetValue(eventName, out existing);
            _events[eventName] = existing + handler;
            return true;
        }

        public void DetachEvent(string eventName, EventHandler<HtmlEventArgs> handler)
        {
            EventHandler<HtmlEventArgs> existing;
            if (_events.TryGetValue(eventName, out existing)) _events[eventName] = existing - handler;
        }

        /// <summary>Called by the host when the page raises the event; returns whether a handler prevented the default action.</summary>
        public bool RaiseEvent(string eventName, HtmlEventArgs e)
        {
            EventHandler<HtmlEventArgs> handler;
            if (_events.TryGetValue(eventName, out handler) && handler != null) handler(this, e);
            return e.DefaultPrevented;
        }
    }

    public sealed class HtmlWindow : HtmlObject
    {
        public HtmlWindow(Func<string, object[], object> invoke) : base(invoke)
        {
        }

        public object Eval(string code)
        {
            return Invoke("eval", code);
        }
    }

    public sealed class HtmlDocument : HtmlObject
    {
        public HtmlDocument(Uri documentUri, Func<string, object[], object> invoke = null) : base(invoke)
        {
            DocumentUri = documentUri;
            var query = new Dictionary<string, string>();
            foreach (var pair in documentUri.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var at = pair.IndexOf('=');
                query[HttpUtility.UrlDecode(at < 0 ? pair : pair.Substring(0, at))] = at < 0 ? string.Empty : HttpUtility.UrlDecode(pair.Substring(at + 1));
            }
            QueryString = query;
        }

        public Uri DocumentUri { get; private set; }

        public IDictionary<string, string> QueryString { get; private set; }
    }

    public class HtmlEventArgs : EventArgs
    {
        public HtmlEventArgs(ScriptObject eventObject)
        {
            EventObject = eventObject;
        }

        public ScriptObject EventObject { get; private set; }

        public bool DefaultPrevented { get; private set; }

        public bool PropagationStopped { get; private set; }

        public void PreventDefault()
        {
            DefaultPrevented = true;
        }

        public void StopPropagation()
        {
            PropagationStopped = true;
        }
    }
}
