// Stands in for Xilium.CefGlue: the runtime (no native libcef; tasks run on one managed thread per CEF thread id).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Xilium.CefGlue
{
    public enum CefThreadId { UI, DB, File, FileUserBlocking, ProcessLauncher, Cache, IO, Renderer }
    public enum CefProcessId { Browser, Renderer }
    public enum CefLogSeverity { Default, Verbose, Info, Warning, Error, ErrorReport, Disable = 99 }

    public sealed class CefMainArgs
    {
        public CefMainArgs(string[] args) { Args = args; }
        public string[] Args { get; private set; }
    }

    public sealed class CefSettings
    {
        public string BrowserSubprocessPath { get; set; }
        public bool SingleProcess { get; set; }
        public bool NoSandbox { get; set; }
        public bool MultiThreadedMessageLoop { get; set; }
        public bool WindowlessRenderingEnabled { get; set; }
        public string CachePath { get; set; }
        public string Locale { get; set; }
        public string LocalesDirPath { get; set; }
        public string LogFile { get; set; }
        public CefLogSeverity LogSeverity { get; set; }
        public bool PackLoadingDisabled { get; set; }
        public int RemoteDebuggingPort { get; set; }
        public int UncaughtExceptionStackSize { get; set; }
    }

    public abstract class CefTask
    {
        protected internal abstract void Execute();
    }

    public static class CefRuntime
    {
        private static readonly Dictionary<CefThreadId, BlockingCollection<CefTask>> _queues = new Dictionary<CefThreadId, BlockingCollection<CefTask>>();
        private static readonly Dictionary<string, CefV8Handler> _extensions = new Dictionary<string, CefV8Handler>();
        [ThreadStatic] private static CefThreadId? _currentThread;
        private static bool _loaded;

        private static CefSettings _settings;
        private static CefApp _app;

        /// <summary>There is no native library to load; this only marks the runtime as loaded.</summary>
        public static void Load() { _loaded = true; }

        /// <summary>Returns -1: this is always the browser process, which goes on to Initialize.</summary>
        public static int ExecuteProcess(CefMainArgs args, CefApp application, IntPtr windowsSandboxInfo) { return -1; }

        public static void Initialize(CefMainArgs args, CefSettings settings, CefApp application, IntPtr windowsSandboxInfo)
        {
            if (!_loaded) throw new InvalidOperationException("CefRuntime.Load must be called first.");
            _settings = settings;
            _app = application;
        }

        /// <summary>Stops the task threads; tasks still queued are dropped.</summary>
        public static void Shutdown()
        {
            lock (_queues)
            {
                foreach (var queue in _queues.Values) queue.CompleteAdding();
                _queues.Clear();
            }
            _settings = null;
            _app = null;
        }

        public static bool CurrentlyOn(CefThreadId threadId) { return _currentThread == threadId; }

        /// <summary>Queues the task on the managed thread standing for threadId (started on first use).</summary>
        public static bool PostTask(CefThreadId threadId, CefTask task)
        {
            BlockingCollection<CefTask> queue;
            lock (_queues)
            {
                if (!_queues.TryGetValue(threadId, out queue))
                {
                    var q = queue = _queues[threadId] = new BlockingCollection<CefTask>();
                    new Thread(() =>
                    {
                        _currentThread = threadId;
                        foreach (var t in q.GetConsumingEnumerable()) t.Execute();
                    }) { IsBackground = true, Name = "Cef" + threadId }.Start();
                }
                queue.Add(task);
            }
            return true;
        }

        /// <summary>Records the extension; with no V8 engine its code never runs. False if the name is taken.</summary>
        public static bool RegisterExtension(string extensionName, string javascriptCode, CefV8Handler handler)
        {
            lock (_extensions)
            {
                if (_extensions.ContainsKey(extensionName)) return false;
                _extensions.Add(extensionName, handler);
                return true;
            }
        }
    }
}
