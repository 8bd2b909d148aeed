/*
 * Downloads the update files in parallel and reports once, after every file has finished.
 * StartDownload prepares the folders, gets the file list from the core (or builds a single archive
 * entry off Windows) and starts one asynchronous HTTP request per file. Each completion, whether
 * it succeeded or failed, records its DownloadedFile under _downloadLock. The completion that
 * brings the count up to the file total sends the end-of-download analytics and invokes the
 * callback. That callback therefore runs on a request thread, except when there is nothing to
 * download.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows;
using System.Reflection;

using Infragistics.Prototypes.Updater.Extensions;

namespace Infragistics.Prototypes.Updater
{
    public class UpdateDownloader
    {
        private readonly string _updateUrl;
        private readonly string _updateFolder;
        /// <summary>
        /// Empty when not on Windows, so the backup-folder steps are skipped there.
        /// </summary>
        private readonly string _updateBackupFolder;
        private readonly IApplicationUpdater _applicationUpdater;
        private readonly IUpdaterCore _updaterCore;
        /// <summary>
        /// Stops a second StartDownload from starting while one is already running.
        /// </summary>
        private bool _downloading;
        private long _startDownload;

        private List<DownloadedFile> _downloadedFiles;
        private List<DownloadedFile> _filesToDownload;
        private readonly object _downloadLock = new object();

        public UpdateDownloader(IUpdaterCore updaterCore, IApplicationUpdater applicationUpdater)
        {
            _applicationUpdater = applicationUpdater;
            // Windows files are fetched from a "win/" subfolder of the update URL. Other platforms
            // use the base URL.
            _updateUrl = applicationUpdater.UpdateUrl + (EnvironmentHelper.IsWin ? "win/" : string.Empty);
            _updateFolder = applicationUpdater.UpdateDownloadPath;
            // The backup folder lives inside the absolute update folder, under "updatebackup".
            _updateBackupFolder = EnvironmentHelper.IsWin ? Path.Combine(FileExtensions.GetAbsolutePath(_updateFolder), "updatebackup") : String.Empty;
            _updaterCore = updaterCore;
        }

        public void StartDownload(Action<UpdateDownloadResult> callback)
        {
            if (!_downloading)
            {
                if (!String.IsNullOrEmpty(_updateBackupFolder))
                {
                    if (!Directory.Exists(_updateBackupFolder))
                    {
                        Directory.CreateDirectory(_updateBackupFolder);
                    }
                }

                if (!String.IsNullOrEmpty(_updateFolder))
                {
                    if (!Directory.Exists(_updateFolder))
                    {
                        Directory.CreateDirectory(_updateFolder);
                    }
                }

                _downloading = true;
                _startDownload = DateTime.UtcNow.Ticks;
                // Records the start time in ticks, so the end event can report the elapsed
                // seconds.
                _applicationUpdater.AnalyticsTracking(AnalyticsTrackingConstants.CAppMenu,  AnalyticsTrackingConstants.ADownloadUpdateStart, _applicationUpdater.InstallationId, null);

                _filesToDownload = GetFilesToDownload();
                _downloadedFiles = new List<DownloadedFile>();

                // With no files there are no requests, so the callback runs at once on the
                // caller's thread. The empty list yields Succeeded.
                if (_filesToDownload.Count == 0 )
                {
                    callback(new UpdateDownloadResult { DownloadedFiles = _downloadedFiles });
                }
                else
                {
                    // Both folders are cleared before any request starts, so files from an earlier
                    // attempt cannot mix with the new ones.
                    CleanUpdateFolder();
                    CleanUpdateBackupFolder();

                    // All requests are started together, and completions can arrive in any order
                    // and on different threads.
                    foreach (var downloadedFile in _filesToDownload)
                    {
                        DownloadFile(downloadedFile, callback);
                    }
                }
            }
        }

        private List<DownloadedFile> GetFilesToDownload()
        {
            var res = new List<DownloadedFile>();

            if (EnvironmentHelper.IsWin)
            {
                // On Windows the core compares the installed binaries with the manifest embedded
                // in this assembly to decide which files to fetch.
                return _updaterCore.GetFilesToDownload(_applicationUpdater.ApplicationBinariesPath, GetType().Assembly.GetManifestResourceStream("Infragistics.Prototypes.Updater.Manifest.xml"));
            }
            else
            {
                // adding one file that represents the update archive returned
                // by the server for mac (tgz)
                DownloadedFile downloadedFile = new DownloadedFile
                {
                    Name = _applicationUpdater.ApplicationName + ".tgz"
                };

                res.Add(downloadedFile);
                return res;
            }
        }

        private void CleanUpdateBackupFolder()
        {
            if (Directory.Exists(_updateBackupFolder))
            {
                FileExtensions.DeleteDirectory(_updateBackupFolder, false);
            }
        }

        private void CleanUpdateFolder()
        {
            if (Directory.Exists(_updateFolder))
            {
                FileExtensions.DeleteDirectory(_updateFolder, false);
            }
        }

        private void DownloadFile(DownloadedFile downloadedFile, Action<UpdateDownloadResult> callback)
        {
            // The tick-based query string gives each file request a unique URL, so caches are
            // bypassed.
            Uri uri = new Uri(_updateUrl + downloadedFile.RelativePath + "?cachebuster=" + DateTime.Now.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture));
            var httpRequest = (HttpWebRequest)WebRequest.Create(uri);

            httpRequest.BeginGetResponse((asynchronousResult) =>
            {
                _downloading = false;

                WebResponse webResponse;
                try
                {
                    webResponse = httpRequest.EndGetResponse(asynchronousResult);
                }
                catch (Exception e)
                {
                    // A failed response counts as a connection error for this file. It is still
                    // recorded, so the overall count can reach the total.
                    _applicationUpdater.LogError(e, "[Update] - Connection error while downloading file " + downloadedFile.Name);
                    downloadedFile.Status = UpdateDownloadStatus.ConnectionError;
                    SendDownloadResult(downloadedFile, callback);
                    return;
                }

                try
                {
                    // The core writes the stream to the update and backup folders and may replace
                    // or update downloadedFile through the ref parameter. The object that comes
                    // back is the one recorded.
                    _updaterCore.WriteDownloadedFile(webResponse.GetResponseStream(), _updateFolder, _updateBackupFolder, ref downloadedFile);

                    SendDownloadResult(downloadedFile, callback);
                }
                catch (Exception e)
                {
                    _applicationUpdater.LogError(e, "[Update] - Error while downloading file " + downloadedFile.Name);
                    // Any failure while writing is reported as InvalidHash, which
                    // UpdateDownloadResult ranks above connection errors.
                    downloadedFile.Status = UpdateDownloadStatus.InvalidHash;
                    SendDownloadResult(downloadedFile, callback);
                }
            }, null);
        }

        private void SendDownloadResult(DownloadedFile downloadedFile, Action<UpdateDownloadResult> callback)
        {
            // The lock makes the add and the count check happen together, so exactly one
            // completion sees the full count and sends the result.
            lock (_downloadLock)
            {
                _downloadedFiles.Add(downloadedFile);
                SendDownloadResult(callback);
            }
        }

        private void SendDownloadResult(Action<UpdateDownloadResult> callback)
        {
            // Holds only once every started file has been recorded, whether it succeeded or not.
            if (_downloadedFiles.Count == _filesToDownload.Count)
            {
                var endDownload = DateTime.UtcNow.Ticks;
                // The cast drops the fraction, so a 95.7-second download is reported as 95.
                var elapsedDownloadTime = new TimeSpan(endDownload - _startDownload);
                // The analytics call is queued to the UI thread, while the result callback below
                // runs on the current request thread.
                UIElementExtensions.RunOnUi(() =>
                {
                    _applicationUpdater.AnalyticsTracking(AnalyticsTrackingConstants.CAppMenu,AnalyticsTrackingConstants.ADownloadUpdateEnd, _applicationUpdater.InstallationId, (Int32)elapsedDownloadTime.TotalSeconds);
                });
                callback(new UpdateDownloadResult { DownloadedFiles = _downloadedFiles });
            }
        }
    }
}
