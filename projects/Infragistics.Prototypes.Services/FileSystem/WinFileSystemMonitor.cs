/*
 * Watches a set of folders for files being created or deleted by asking WMI, through a COM
 * automation locator on a background thread, and raises FileChanged for each such file, which
 * GetChangedFilesObservable exposes as an Rx stream. Adding or removing a folder aborts any
 * running monitor thread and starts a new one, which builds a single notification query from all
 * current folders. Each folder is turned into its short path and split into a drive and an escaped
 * unrooted path to match the Drive and Path properties of CIM_DataFile. Failures other than the
 * abort are raised through ErrorWhileMonitoring.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Automation;
using System.Text;
using System.Threading;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Services.FileSystem
{
    public class WinFileSystemMonitor : IFileSystemMonitor
    {
        private const int CheckDeleteOrAddSeconds = 1;
        /// <summary>
        /// Capacity of the StringBuilder whose size is passed to GetShortPathName as the buffer
        /// length.
        /// </summary>
        private const int ShortPathBufferSize = 1024;
        private static readonly ILog _Log = LogFactory.GetLogger(typeof (WinFileSystemMonitor));
        /// <summary>
        /// Read by the monitor thread only while it builds its query, so changes take effect
        /// through RestartMonitor.
        /// </summary>
        private readonly List<string> _pathsToMonitor;
        private Thread _monitorFoldersThread;

        public WinFileSystemMonitor()
        {
            _pathsToMonitor = new List<string>();
        }

        public int MonitorEveryMilliseconds { get; set; }

        /// <summary>
        /// Each subscription attaches a handler to FileChanged and detaches it on dispose; items
        /// arrive on the monitor thread.
        /// </summary>
        public IObservable<ChangeFile> GetChangedFilesObservable()
        {
            return Observable
                .FromEventPattern<EventHandler<ChangeFileEventArgs>, ChangeFileEventArgs>(
                    h => FileChanged += h,
                    h => FileChanged -= h)
                .Select(ep => ep.EventArgs.ChangeFile);
        }

        public void AddFolderToMonitor(string folder)
        {
            if (!folder.Exists(true))
                return;

            // Matching uses exact string equality, so the same folder spelled with different case
            // is added twice.
            if (_pathsToMonitor.Contains(folder))
                return;

            _pathsToMonitor.Add(folder);

            RestartMonitor();
        }

        public void RemoveFolderToMonitor(string folder)
        {
            // An unknown folder leaves the running monitor untouched.
            var removed = _pathsToMonitor.Remove(folder);
            if (!removed)
                return;

            RestartMonitor();
        }

        [DllImport("kernel32.dll", EntryPoint = "GetShortPathName")]
        private static extern int GetShortPathName(string longPath, StringBuilder buffer, int bufferSize);

        /// <summary>
        /// Example: short path "C:\Data\Logs" gives drive "C:" (root "C:\" without its backslash),
        /// becomes "C:\Data\Logs\", then "\Data\Logs\" after the drive, and finally
        /// "\\Data\\Logs\\" with backslashes doubled and quotes escaped for the WQL string literal.
        /// </summary>
        private static void GetDriveAndUnrootedEscapedPath(string pathToMonitor,
            out string targetInstanceDrive, out string unrootedEscapedPath)
        {
            var shortPath = new StringBuilder(ShortPathBufferSize);
            GetShortPathName(pathToMonitor, shortPath, shortPath.Capacity);

            var shortPathString = shortPath.ToString();
            targetInstanceDrive = Path.GetPathRoot(shortPathString).Replace("\\", string.Empty);
            // CIM_DataFile Path values end with a backslash, so the folder needs one to compare
            // equal.
            if (!shortPathString.EndsWith(@"\"))
                shortPathString += @"\";
            unrootedEscapedPath = shortPathString
                .Substring(targetInstanceDrive.Length)
                .Replace(@"\", @"\\")
                .Replace("'", @"\'");
        }

        private void RestartMonitor()
        {
            // The old thread is blocked in NextEvent; aborting it lands in its catch block, which
            // does not report the abort as an error.
            if (_monitorFoldersThread != null)
                _monitorFoldersThread.Abort();

            // Background, so a waiting monitor does not keep the process alive.
            _monitorFoldersThread = new Thread(MonitorFolders) { IsBackground = true };
            _monitorFoldersThread.Start();
        }

        private void MonitorFolders()
        {
            // With no folders the new thread ends at once and nothing is monitored.
            if (_pathsToMonitor == null || _pathsToMonitor.Count == 0)
                return;

            const int timeoutSeconds = 3; //time to "accumulate" the events (when builds results in many file changes)

            var filters = new List<string>();
            foreach (var pathToMonitor in _pathsToMonitor)
            {
                string targetInstanceDrive, unrootedEscapedPath;
                GetDriveAndUnrootedEscapedPath(pathToMonitor,
                    out targetInstanceDrive, out unrootedEscapedPath);
                filters.Add("(TargetInstance.Drive='" + targetInstanceDrive + "' and TargetInstance.Path='" + unrootedEscapedPath + "')");
            }

            // Path is compared for equality, so only files directly in each folder match, not
            // those in subfolders.
            var escapedFilters = string.Join(" or ", filters);
            // WITHIN sets how often WMI checks for changes; modification events also match
            // __InstanceOperationEvent but fall through the switch below.
            string query = string.Format("SELECT * FROM __InstanceOperationEvent " +
                "WITHIN {0} " +
                "WHERE Targetinstance ISA 'CIM_DataFile' and " +
                " ({1})", timeoutSeconds, escapedFilters);

            try
            {
                using (dynamic locator = AutomationFactory.CreateObject("WbemScripting.SWbemLocator"))
                {
                    locator.Security_.ImpersonationLevel = 3; //impersonationlevel
                    locator.Security_.AuthenticationLevel = 4; //authenticationlevel

                    dynamic service = locator.ConnectServer(".", "root\\cimv2");
                    dynamic events = service.ExecNotificationQuery(query);

                    // NextEvent blocks until a matching event arrives; the loop ends only through
                    // an exception.
                    while (true)
                    {
                        dynamic ievent = events.NextEvent();
                        string className = ievent.Path_.Class;
                        string path = ievent.TargetInstance.Name;

                        switch (className)
                        {
                            case "__InstanceCreationEvent":
                                if (FileChanged != null)
                                {
                                    FileChanged(this, new ChangeFileEventArgs
                                    {
                                        ChangeFile = new ChangeFile
                                        {
                                            ChangeType = ChangeType.Add,
                                            FileInfo = new FileInfo(path)
                                        }
                                    });
                                }
                                break;
                            case "__InstanceDeletionEvent":
                                if (FileChanged != null)
                                {
                                    FileChanged(this, new ChangeFileEventArgs
                                    {
                                        ChangeFile = new ChangeFile
                                        {
                                            ChangeType = ChangeType.Delete,
                                            FileInfo = new FileInfo(path)
                                        }
                                    });
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception is logged with the query, including the abort caused by a
                // restart.
                _Log.Error(ex, "Error while monitoring folder, query: {0}", query);
                var handler = ErrorWhileMonitoring;
                // After a real failure no monitor runs until the next folder is added or removed.
                if (!(ex is ThreadAbortException) && handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        public event EventHandler<ChangeFileEventArgs> FileChanged;
        public event EventHandler ErrorWhileMonitoring;
    }
}
