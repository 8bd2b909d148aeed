/*
 * Runs in the CEF render process and bridges page script to the browser process. When WebKit
 * starts, it registers an "indigo/V8" extension that declares app.send_message. The nested Handler
 * services that extension. It turns each script call into a process message whose name is prefixed
 * "javascript:", with the call's arguments carried as strings. The browser-created,
 * context-created and browser-destroyed callbacks keep one shared CefBrowser in Handler. While
 * that browser is null, script calls and uncaught script errors are dropped instead of being sent.
 */
using System.IO;
using Xilium.CefGlue;

namespace Infragistics.Prototypes.CEF {
    public class RenderProcessHandler : CefRenderProcessHandler {

        #region Fields

        /// <summary>
        /// Owns the current browser reference; it is created in the constructor and read by both
        /// the V8 callbacks and OnUncaughtException.
        /// </summary>
        readonly Handler _handler;

        #endregion // Fields

        #region Properties

        protected CefBrowser Browser {
            get {
                return _handler?.Browser;
            }
        }

        #endregion // Properties

        #region Constructor

        public RenderProcessHandler() {
            _handler = new Handler();
        }

        #endregion // Constructor

        #region Browser Callbacks

        protected override void OnWebKitInitialized() {
            base.OnWebKitInitialized();
            RegisterExtensions();
        }

        protected override void OnContextCreated(CefBrowser browser, CefFrame frame, CefV8Context context) {
            _handler.Browser = browser;
            base.OnContextCreated(browser, frame, context);
        }

        protected override void OnBrowserCreated(CefBrowser browser) {
            // Either this callback or OnContextCreated may set the browser first; both store the
            // same shared reference.
            _handler.Browser = browser;
            base.OnBrowserCreated(browser);
        }
        protected override void OnBrowserDestroyed(CefBrowser browser) {
            // Clearing the reference stops Execute and OnUncaughtException from sending to a
            // browser that is gone.
            _handler.Browser = null;
        }

        #endregion // Browser Callbacks

        protected override void OnUncaughtException(CefBrowser browser, CefFrame frame, CefV8Context context, CefV8Exception exception, CefV8StackTrace stackTrace) {
            // report the error to the browser process, if there is a browser:
            if (Browser != null) {
                string message = string.Format(
                    "{0} ({1},{2}): error: on '{3}' : {4}",
                    exception.ScriptResourceName,
                    exception.LineNumber, exception.StartColumn,
                    exception.SourceLine.Trim(),
                    exception.Message);

                // The message name matches what Execute builds for a function named send_message,
                // with "error" as the first argument. The error text is in slot 3 and the two
                // slots before it are empty.
                var msg = CefProcessMessage.Create("javascript:send_message");
                msg.Arguments.SetString(0, "error");
                msg.Arguments.SetString(1, string.Empty);
                msg.Arguments.SetString(2, string.Empty);
                msg.Arguments.SetString(3, message);
                Browser.SendProcessMessage(CefProcessId.Browser, msg);
            }
        }

        #region JavaScript Extensions

        protected virtual void RegisterExtensions() {
            // app.send_message takes a name plus up to five values, a1 to a5.
            var extension = new JavascriptExtension("app").Declare("send_message", new[] { "name", "a1", "a2", "a3", "a4", "a5" });

            CefRuntime.RegisterExtension("indigo/V8", extension.ToString(), _handler);
        }

        #endregion // JavaScript Extensions

        #region Handler

        class Handler : CefV8Handler {
            #region Browser

            public CefBrowser Browser { get; set; }

            #endregion // Browser

            #region Execute

            /// <summary>
            /// Called when JavaScript functions corresponding to .NET callbacks are executed
            /// </summary>
            protected override bool Execute(string name, CefV8Value obj, CefV8Value[] arguments, out CefV8Value returnValue, out string exception) {
                if (Browser != null) {
                    // Argument i of the script call becomes message argument i.
                    var msg = CefProcessMessage.Create("javascript:" + name);

                    for (int i = 0; i < arguments.Length; i++) {
                        // Reading stops at the first undefined argument, so omitted trailing
                        // parameters are not sent. For example, send_message("save", "x") yields
                        // two arguments.
                        if (arguments[i].IsUndefined)
                            break;
                        msg.Arguments.SetString(i, arguments[i].GetStringValue());
                    }

                    Browser.SendProcessMessage(CefProcessId.Browser, msg);
                }

                // The script call always succeeds and returns undefined, even when no browser was
                // set and nothing was sent.
                returnValue = CefV8Value.CreateUndefined();
                exception = string.Empty;

                return true;
            }

            #endregion // Execute

        }

        #endregion // Handler
    }
}
