/*
 * Runs one link of a chain of update checks: asks the update server whether the locally stored
 * updater assembly is current, saves a new one when it isn't, builds an IApplicationUpdater from
 * that assembly on the UI thread and lets it check for an application update. Every outcome,
 * failures included, reaches the current state method through _currentState as an int status. A
 * link that finds nothing usable starts the next one, and the last link walks back through the
 * earlier ones to pick which check reports.
 */
using Infragistics.Prototypes.Extensions;
using Infragistics.UX.Logging;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using Infragistics.Prototypes.Updater;
using Infragistics.Models.Data.Adapters;

namespace Infragistics.Prototypes.Services.Update
{
    public class UpdateCheck
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(UpdateCheck));
        private readonly string _updateUrl;
        private readonly string _dllLocalPath;
        private readonly Action<IApplicationUpdater> _loadUpdaterProperties;
        private readonly Version _currentIndigoVersion;
        /// <summary>
        /// Receives the check that owns the final result together with its status; MoveNext hands
        /// the same delegate on to every later link.
        /// </summary>
        private Action<UpdateCheck, int> _externalChangeCallback;
        /// <summary>
        /// Links of the chain: _next is set once through SetNext, _prev on every run by the link
        /// that started this one, and _prev is null for the first link.
        /// </summary>
        private UpdateCheck _next;
        private UpdateCheck _prev;
        /// <summary>
        /// Current state method; every status, whether from the server, the updater or a local
        /// failure, is dispatched through this delegate so the state decides what follows.
        /// </summary>
        private Action<int> _currentState;
        private bool _invokedFromStartup;
        /// <summary>
        /// Last status handled by any state, read by HandleOrMoveBack, also when a later link walks
        /// back to this one.
        /// </summary>
        private int _latestStatus;

        public UpdateCheck(
            string updateUrl,
            string dllLocalPath,
            Action<IApplicationUpdater> loadUpdaterProperties,
            Version currentIndigoVersion)
        {
            _updateUrl = updateUrl;
            _dllLocalPath = dllLocalPath;
            _loadUpdaterProperties = loadUpdaterProperties;
            _currentIndigoVersion = currentIndigoVersion;
            GotoState(InitialState);
        }

        public string UpdateUrl
        {
            get
            {
                return _updateUrl;
            }
        }

        public string DllLocalPath
        {
            get
            {
                return _dllLocalPath;
            }
        }

        /// <summary>
        /// Null until CreateUpdater succeeds and kept across runs, so a later run whose server
        /// answer is Latest reuses it instead of loading the assembly again.
        /// </summary>
        public IApplicationUpdater Updater
        {
            get;
            set;
        }

        public void SetNext(UpdateCheck updateCheck)
        {
            _next = updateCheck;
        }

        /// <summary>
        /// prev is the link that started this one, or null for the first link. Resetting to
        /// InitialState lets a link that ended inactive or owning in an earlier run take part
        /// again.
        /// </summary>
        public void CheckForUpdates(Action<UpdateCheck, int> externalChangeCallback, bool invokedFromStartup, UpdateCheck prev = null)
        {
            _prev = prev;
            _invokedFromStartup = invokedFromStartup;
            _externalChangeCallback = externalChangeCallback;
            GotoState(InitialState);
            DownloadDll();
        }

        /// <summary>
        /// async void: callers get no task and return at the first await, and results come back
        /// only as statuses through _currentState.
        /// </summary>
        private async void DownloadDll()
        {
            _Log.Debug("[UPDATE][DownloadDll] Starting download {0}", _updateUrl);

            Stream dllStream = null;
            bool latestVersion = false;

            try
            {
                var checksum = File.Exists(this.DllLocalPath) ? new FileInfo(this.DllLocalPath).GetCheckSum() : string.Empty;
                // UpdateUrl is used as a prefix, so it has to end with its separator; the tick
                // count makes each request URL distinct so no cached answer is reused.
                var uri = new Uri(this.UpdateUrl + "UpdateDownloadHandler.ashx?Hash=" + checksum + "&version=" + _currentIndigoVersion + "&cachebuster=" + DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture));
                var timedClient = new TimedWebClient();
                dllStream = await timedClient.ReadAsync(uri);

                // The body is either the text Latest or the bytes of a new assembly, so it is read
                // whole as text and then rewound for StoreDll, which needs a seekable stream.
                var sr = new StreamReader(dllStream);
                var versionHash = sr.ReadToEnd();
                latestVersion = versionHash != null && versionHash.Equals("Latest", StringComparison.OrdinalIgnoreCase);
                dllStream.Position = 0;
            }
            catch(Exception ex)
            {
                _Log.Error(ex, "[UPDATE][DownloadDll] Error downloading update dll");
                _currentState((int)UpdateDownloadStatus.ErrorDownloading);
                return;
            }

            if (latestVersion)
            {
                // The stored assembly is current, so only an updater that isn't built yet has to
                // be loaded from disk.
                CreateUpdaterIfNecessary();
            }
            else
            {
                StoreDll(dllStream);
            }
		}

		private void StoreDll(Stream dllStream)
        {
            _Log.Debug("[UPDATE][StoreDll] Store dll {0}", DllLocalPath);
            // Captures the stream that is rewound after writing, so the updater is built from the
            // downloaded bytes and not from the file just written.
            Action createUpdaterAction = () => CreateUpdater(dllStream);
            try
            {
                if (File.Exists(this.DllLocalPath))
                {
                    File.Delete(this.DllLocalPath);
                }

                using (var fs = new FileStream(this.DllLocalPath, FileMode.Create))
                {
					using (var bw = new BinaryWriter(fs))
					{
						var buffer = new byte[dllStream.Length];
						dllStream.Read(buffer, 0, buffer.Length);
						bw.Write(buffer);
					}
                }

                dllStream.Position = 0;
                createUpdaterAction.RunOnUi();
            }
            catch(Exception ex)
            {
                _Log.Error(ex, "[UPDATE][StoreDll] Error storing dll");

                _currentState((int)UpdateDownloadStatus.OfflineOrUncheckeable);
            }
        }

        private void CreateUpdaterIfNecessary()
        {
            if(Updater == null)
            {
                _Log.Debug("[UPDATE][CreateUpdaterIfNecessary] Loading existing dll from disk {0}", this.DllLocalPath);
                Action loadUpdaterFromDisk = () =>
                    {
                        try
                        {
                            using (var fs = new FileStream(this.DllLocalPath, FileMode.Open))
                            {
                                CreateUpdater(fs);
                            }
                        }
                        catch(Exception ex)
                        {
                            _Log.Error(ex, "[UPDATE][CreateUpdaterIfNecessary] Error loading existing dll from disk");
                            _currentState((int)UpdateDownloadStatus.OfflineOrUncheckeable);
                        }
                    };
                loadUpdaterFromDisk.RunOnUi();
            }
            else
            {
                this.CheckForUpdatesInternal();
            }
        }

        private void CreateUpdater(Stream stream)
        {
            _Log.Debug("[UPDATE][CreateUpdater] Create udpater");
            try
            {
                var assemblyPart = new AssemblyPart();
                var assembly = assemblyPart.Load(stream);
                // The updater type is looked up by its full name in the loaded assembly and
                // created with its parameterless constructor; the adapter exposes that object
                // through IApplicationUpdater, each with a fresh Guid string.
                var updater = Activator.CreateInstance(assembly.GetType("Infragistics.Prototypes.Updater.ApplicationUpdater"));
                Updater = DynamicAdapterCreator.Adapt<IApplicationUpdater>(
                    updater,
                    Guid.NewGuid().ToString(),
                    null);

                Updater.UpdateUrl = this.UpdateUrl;
                _loadUpdaterProperties(Updater);
				Updater.Init();
            }
            catch(Exception ex)
            {
                _Log.Error(ex, "[UPDATE][CreateUpdater] Error creating updater");
                _currentState((int)UpdateDownloadStatus.OfflineOrUncheckeable);
            }

            CheckForUpdatesInternal();
        }

        private void CheckForUpdatesInternal()
        {
            Action checkUpdatesAction = () =>
            {
                try
                {
                    _Log.Debug("[UPDATE][CheckForUpdates] Starting check for updates");

                    // The updater reports through this callback, which reads _currentState on each
                    // call, so a state change between two reports sends the second one to the new
                    // state.
                    Updater.CheckForUpdate(_invokedFromStartup, result => _currentState(result));
                }
                catch (Exception ex)
                {
                    _Log.Error(ex, "[UPDATE][CheckForUpdates] Check for updates failed");
                    _currentState((int)UpdateDownloadStatus.OfflineOrUncheckeable);
                }
            };
            checkUpdatesAction.RunOnUi();
        }

        /// <summary>
        /// Called only on the last link when no link owns the result. A link reports itself when it
        /// is the first one or found no update; otherwise the choice moves to the link before it.
        /// Example with links A, B, C ending NoUpdateAvailable, ErrorDownloading and
        /// OfflineOrUncheckeable: C defers to B, B to A, and A reports NoUpdateAvailable. If every
        /// link failed, the first one reports its own failure.
        /// </summary>
        private void HandleOrMoveBack()
        {
            if (_prev == null || _latestStatus == (int)UpdateDownloadStatus.NoUpdateAvailable)
            {
                _externalChangeCallback(this, _latestStatus);
            }
            else
            {
                _prev.HandleOrMoveBack();
            }
        }

        /// <summary>
        /// Hands the same callback and startup flag to the next link and names this one as its
        /// previous; false means this is the last link.
        /// </summary>
        private bool MoveNext()
        {
            if (_next != null)
            {
                _next.CheckForUpdates(_externalChangeCallback, _invokedFromStartup, this);
                return true;
            }

            return false;
        }

        private void GotoState(Action<int> state)
        {
            _currentState = state;
        }

        #region States

        /// <summary>
        /// Handles the first status of a run. UpdateAvailable makes this link the owner and waits
        /// for later statuses; OfflineOrUncheckeable, ErrorDownloading and NoUpdateAvailable make
        /// it inactive and pass the run on; None and ErrorUpgradingInternals are only logged.
        /// </summary>
        private void InitialState(int newStatus)
        {
            _latestStatus = newStatus;
            switch ((UpdateDownloadStatus)newStatus)
            {
                case UpdateDownloadStatus.UpdateAvailable:
                    _Log.Debug("[UPDATE] Status {0} on initial state.", newStatus);
                    GotoState(OwningCheckState);
                    break;
                case UpdateDownloadStatus.UpdateDownloaded:
                case UpdateDownloadStatus.AutomaticUpdateDownloaded:
                case UpdateDownloadStatus.WrongVersionDownloaded:
                    // The updater answers once, after downloading the update it offered: this check owns the result.
                    _Log.Debug("[UPDATE] Status {0} on initial state.", newStatus);
                    GotoState(OwningCheckState);
                    _currentState(newStatus);
                    break;
                case UpdateDownloadStatus.OfflineOrUncheckeable:
                case UpdateDownloadStatus.ErrorDownloading:
                case UpdateDownloadStatus.NoUpdateAvailable:
                    _Log.Debug("[UPDATE] Status {0} on initial state.", newStatus);
                    GotoState(InactiveState);
                    // Only the last link, finding no next one, starts the walk back.
                    if (!MoveNext())
                    {
                        HandleOrMoveBack();
                    }
                    break;
                case UpdateDownloadStatus.None:
                case UpdateDownloadStatus.ErrorUpgradingInternals:
                    _Log.Error("[UPDATE] Invalid status {0} on initial state.", newStatus);
                    return;
                default:
                    _Log.Error("[UPDATE] Unkown status {0} on initial state.", newStatus);
                    break;
            }
        }

        /// <summary>
        /// Terminal for a run: every status is logged as invalid and ignored until CheckForUpdates
        /// resets the link.
        /// </summary>
        private void InactiveState(int newStatus)
        {
            _latestStatus = newStatus;
            switch ((UpdateDownloadStatus)newStatus)
            {
                case UpdateDownloadStatus.None:
                case UpdateDownloadStatus.UpdateAvailable:
                case UpdateDownloadStatus.OfflineOrUncheckeable:
                case UpdateDownloadStatus.AutomaticUpdateDownloaded:
                case UpdateDownloadStatus.UpdateDownloaded:
                case UpdateDownloadStatus.WrongVersionDownloaded:
                case UpdateDownloadStatus.ErrorUpgradingInternals:
                case UpdateDownloadStatus.ErrorDownloading:
                case UpdateDownloadStatus.NoUpdateAvailable:

                    _Log.Error("[UPDATE] Invalid status {0} on inactive state.",  newStatus);
                    return;
                default:
                    _Log.Error("[UPDATE] Unkown status {0} on inactive state.",  newStatus);
                    return;
            }
        }

        /// <summary>
        /// Forwards each final status to the outer callback with this link as owner and stays in
        /// this state, so more than one status can be forwarded in a run.
        /// </summary>
        private void OwningCheckState(int newStatus)
        {
            _latestStatus = newStatus;
            switch ((UpdateDownloadStatus)newStatus)
            {
                case UpdateDownloadStatus.AutomaticUpdateDownloaded:
                case UpdateDownloadStatus.UpdateDownloaded:
                case UpdateDownloadStatus.WrongVersionDownloaded:
                case UpdateDownloadStatus.ErrorUpgradingInternals:
                case UpdateDownloadStatus.ErrorDownloading:
                case UpdateDownloadStatus.OfflineOrUncheckeable:
                case UpdateDownloadStatus.NoUpdateAvailable:
                    _Log.Debug("[UPDATE] Status {0} on owning check state.", newStatus);
                    _externalChangeCallback(this, newStatus);
                    return;
                case UpdateDownloadStatus.None:
                case UpdateDownloadStatus.UpdateAvailable:
                    _Log.Error( "[UPDATE] Invalid status {0} on owning check state.", newStatus);
                    return;
                default:
                    _Log.Error("[UPDATE] Unknown status {0} on owning check state.", newStatus);
                    return;
            }
        }

        #endregion
    }
}
