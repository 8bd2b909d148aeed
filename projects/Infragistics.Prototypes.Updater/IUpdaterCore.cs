/*
 * Declares the core updater contract that ApplicationUpdater fills in. Its Init copies the
 * settings and host delegates into these members, and CheckForUpdate later passes the downloaded
 * feed stream to ParseVersionInfoXml and reads the parsed items in the callback. Init has to run
 * first so the core has the folders, version and delegates.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Infragistics.Prototypes.Updater
{
    /// <summary>
    /// Interface to implement the core functionality of the updater.
    /// </summary>
    public interface IUpdaterCore
    {
        string CurrentVersionDescription { get; set; }

        Action<string> Relaunch { get; set; }

        Action<string> ExecuteBatchFile { get; set; }

        Action<string, string, string> WriteFile { get; set; }

        Action ExitApplication { get; set; }

        string ApplicationBinariesPath { get; set; }

        string ApplicationName { get; set; }

        /// <summary>
        /// ApplicationUpdater.Init attaches a forwarding lambda here with +=, which calls the
        /// host's LogError only when that delegate is set.
        /// </summary>
        Action<Exception, string> LogError { get; set; }

        Action<string, object[]> LogInfo { get; set; }

        Version CurrentVersion { get; set; }

        string UpdateFolder { get; set; }

        string LogFolder { get; set; }

        UpdateItem LatestVersion { get; }

        void ParseVersionInfoXml(Stream xmlStream, Action<IEnumerable<UpdateItem>> callback);

        List<DownloadedFile> GetFilesToDownload(string targetFolder, Stream mainfestXmlStream);

        void WriteDownloadedFile(Stream downloadedFileStream, string targetFolder, string backupFolder, ref DownloadedFile downloadedFile);

        void ApplyUpdate(List<DownloadedFile> downloadedUpdateFiles, string targetFolder);

        void CleanUpdateFiles();
    }
}
