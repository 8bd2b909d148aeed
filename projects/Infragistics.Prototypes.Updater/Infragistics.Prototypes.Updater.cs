/*
 * Checks for, downloads and installs application updates, and supplies a few supporting UI types.
 * UpdaterCore parses a version feed into update items newer than CurrentVersion. It then reads a
 * file manifest to decide which files to fetch, writes each downloaded stream to disk and verifies
 * its checksum, swaps the files into the application folder with .old backups, and relaunches the
 * app. GetFilesToDownload must run before ApplyUpdate, because it fills ManifestFiles, and
 * ApplyUpdate's cleanup step uses that list to decide which files to keep. YesNoResultEventArgs
 * carries a dialog answer, and ExtendedChildWindow adds Escape and overlay-click dismissal to
 * ChildWindow.
 */
namespace Infragistics.Prototypes.Updater
{
    using System;
    using System.IO;
    using Path = System.IO.Path;
    using System.Collections.Generic;
    using System.Net.Browser;
    using System.Globalization;
using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    using System.Xml;
    using Infragistics.Prototypes.Updater.Extensions;
    using Infragistics.Prototypes.Updater.Controls;
    using Infragistics.Prototypes.Updater.Dialogs;
    
    /// <summary>
    /// All effects on the host, such as logging, writing files, running the batch file, relaunching
    /// and exiting, go through the delegate properties below. These are invoked without null
    /// checks, so the host must set each one before calling a method that uses it.
    /// </summary>
    public class UpdaterCore : IUpdaterCore
    {
        /// <summary>
        /// Element names recognised in the version feed, matched against reader.Name exactly and
        /// case-sensitively.
        /// </summary>
        private const string ItemNode = "item";
        private const string ReleaseNotes = "releaseNotes";
        private const string Date = "date";
        private const string Version = "version";

        public string CurrentVersionDescription { get; set; }
        public Action<string> Relaunch { get; set; }
        public Action<string> ExecuteBatchFile { get; set; }
        public Action<string,string,string> WriteFile { get; set; }

        public Action ExitApplication { get; set; }

        public string ApplicationBinariesPath { get; set; }
        public string ApplicationName { get; set; }

        public Action<Exception, string> LogError { get; set; }
        public Action<string, object[]> LogInfo { get; set; }

        public Version CurrentVersion { get; set; }
        public string UpdateFolder { get; set; }
        public string LogFolder { get; set; }
        public UpdateItem LatestVersion { get; private set; }
        /// <summary>
        /// Every file entry accepted from the last manifest read, whether or not it needed
        /// downloading; it is replaced on each GetFilesToDownload call and read by
        /// DeleteApplicationFilesNotInManifest.
        /// </summary>
        internal List<DownloadedFile> ManifestFiles { get; set; }

        /// <summary>
        /// Matched by bare file name, these files are never taken from the manifest and never
        /// deleted as unlisted files; a fresh list is built on every read.
        /// </summary>
        protected List<string> ExcludedFiles
        {
            get
            {
                return new List<string>
                           {
                               "Indigo Studio.exe.config",
                               "Infragistics.Prototypes.Updater.dll"
                           };
            }
        }

        /// <summary>
        /// Streams through the feed once and builds an UpdateItem at each item start tag. The item
        /// is filled from its releaseNotes, version and date elements and kept at the item end tag
        /// only when its version is newer than CurrentVersion. The callback gets the kept items in
        /// VersionComparer order, an empty collection for a null stream, or null when any exception
        /// escapes the parse. The stream is disposed here in every case.
        /// </summary>
        public void ParseVersionInfoXml(Stream xmlStream, Action<IEnumerable<UpdateItem>> callback)
        {
            var currentVersion = this.CurrentVersion.ToString();
            // VersionComparer reverses UpdateItem's own comparison, so this collection keeps items
            // in descending order and its first element is the one UpdateItem ranks highest.
            SortedObservableCollection<UpdateItem> updateItems = new SortedObservableCollection<UpdateItem>(new VersionComparer());

            //Parse the data here
            try
            {
                using (xmlStream)
                {
                    if (xmlStream != null)
                    {
                        UpdateItem item = null;
                        using (XmlReader reader = XmlReader.Create(xmlStream))
                        {
                            // ReadInnerXml and ReadElementContentAsString leave the reader on the next node already
                            bool movedOn = false;
                            while (movedOn || reader.Read())
                            {
                                // Cleared at once so that only a branch which consumes an element
                                // sets it again for the next pass.
                                movedOn = false;
                                if (reader.NodeType == XmlNodeType.Element)
                                {
                                    switch (reader.Name)
                                    {
                                        case UpdaterCore.ItemNode:
                                            item = new UpdateItem();
                                            break;

                                        case UpdaterCore.ReleaseNotes:
                                            // Release notes are attached only to an item already
                                            // started; outside an item the element is ignored and
                                            // the reader simply moves on.
                                            if (item == null)
                                                break;
                                            try
                                            {
                                                // Attributes are read before ReadInnerXml because
                                                // that call moves the reader past this element.
                                                // Convert.ToBoolean accepts only true or false in
                                                // any letter case; any other text throws, the
                                                // exception is swallowed, and the property keeps its
                                                // previous value.
                                                item.DisabledDownload = reader.GetAttribute("disableDownload") != null ? Convert.ToBoolean(reader.GetAttribute("disableDownload")) : false;
                                            } 
                                            catch (Exception){}

                                            try
                                            {
                                                item.HideUpdateTitle = reader.GetAttribute("hideTitle") != null ? Convert.ToBoolean(reader.GetAttribute("hideTitle")) : false;
                                            }
                                            catch (Exception) { }

                                            try
                                            {
                                                // GetAttribute yields null for a missing attribute,
                                                // so absent action texts and links stay null.
                                                item.PrimaryActionLine1Text = reader.GetAttribute("primaryActionLine1Text");
                                            }
                                            catch (Exception) { }

                                            try
                                            {
                                                item.PrimaryActionLine2Text = reader.GetAttribute("primaryActionLine2Text");
                                            }
                                            catch (Exception) { }

                                            try
                                            {
                                                item.PrimaryActionLink = reader.GetAttribute("primaryActionLink");
                                            }
                                            catch (Exception) { }

                                            try
                                            {
                                                item.SecondaryActionText = reader.GetAttribute("secondaryActionText");
                                            }
                                            catch (Exception) { }

                                            // Keeps the element's children as raw markup rather
                                            // than plain text, so any tags inside the notes are
                                            // preserved.
                                            item.ReleaseNotes = reader.ReadInnerXml();
                                            movedOn = true;

                                            break;

                                        case UpdaterCore.Version:
                                            // Stored as text and parsed only at the item end tag;
                                            // there, text that Version cannot parse makes the
                                            // constructor throw and sends the whole parse to the
                                            // outer catch.
                                            item.Version = reader.ReadElementContentAsString();
                                            movedOn = true;
                                            break;

                                        case UpdaterCore.Date:
                                            movedOn = true;
                                            try
                                            {
                                                // The invariant culture makes the expected date
                                                // format independent of the user's locale; an
                                                // unparsable date leaves Date unchanged.
                                                item.Date = Convert.ToDateTime(reader.ReadElementContentAsString(), CultureInfo.InvariantCulture);
                                            }
                                            catch (Exception){}
                                            break;

                                    }
                                }
                                else if (reader.NodeType == XmlNodeType.EndElement)
                                {
                                    switch (reader.Name)
                                    {
                                        case UpdaterCore.ItemNode:
                                            // Only strictly newer items are kept. With
                                            // CurrentVersion 2.1.0, an item of 2.1.0 is dropped
                                            // and 2.2 is kept, because Version compares major,
                                            // then minor, then the later parts.
                                            if (new Version(item.Version).CompareTo(new Version(currentVersion)) > 0)
                                                updateItems.Add(item);
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }

                //Pick the first version in the sorted list as the latest version
                this.LatestVersion = updateItems.FirstOrDefault();
                // LatestVersion is assigned before the callback runs so the callback can read it;
                // it is null when no item is newer.
                callback(updateItems);
            }
            catch (Exception ex)
            {
                this.LogError(ex, "Error while checking for latest version");
                // A failed parse reports null rather than an empty list, which lets callers tell
                // an error apart from no updates; LatestVersion keeps whatever value it had
                // before.
                callback(null);
            }
        }

        /// <summary>
        /// Rebuilds ManifestFiles from the manifest's File elements, using their Name, OutDir and
        /// Checksum attributes. It returns only the entries whose target under targetFolder is
        /// missing or whose on-disk checksum differs from the manifest. Excluded names never reach
        /// ManifestFiles, and entries whose combined path could leave the target folder are logged
        /// and skipped. XmlReader.Create with default settings leaves the stream open when the
        /// reader is disposed.
        /// </summary>
        public List<DownloadedFile> GetFilesToDownload(string targetFolder, Stream mainfestXmlStream)
        {
            var filesToDownload = new List<DownloadedFile>();
            this.ManifestFiles = new List<DownloadedFile>();
            using (XmlReader reader = XmlReader.Create(mainfestXmlStream))
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        switch (reader.Name)
                        {
                            case "File":
                                var fileName = reader.GetAttribute("Name");
                                var outDir = reader.GetAttribute("OutDir");
                                var checksum = reader.GetAttribute("Checksum");
                                var realTargetPath = Path.Combine(targetFolder, outDir, fileName);
                                // Inside the switch, continue moves on to the next reader.Read, so
                                // the entry is dropped entirely.
                                if (this.ExcludedFiles.Contains(fileName))
                                    continue;
                                // The check runs on the path relative to the target folder, before
                                // targetFolder is prepended.
                                if (!IsPathWithinFolder(Path.Combine(outDir, fileName)))
                                {
                                    this.LogInfo("Skipping manifest entry outside of the target folder [{0}]", new object[] { Path.Combine(outDir, fileName) });
                                    continue;
                                }
                                var downloadedFile = new DownloadedFile
                                                         {
                                                             Name = fileName,
                                                             RelativeFolder = outDir,
                                                             Checksum = checksum
                                                         };
                                this.ManifestFiles.Add(downloadedFile);
                                //If the file doesn't exist in the update folder, download it
                                if (!File.Exists(realTargetPath))
                                {
                                    filesToDownload.Add(downloadedFile);
                                }
                                else if(new FileInfo(realTargetPath).GetCheckSum() != checksum)
                                {
                                    filesToDownload.Add(downloadedFile);
                                }

                                break;
                        }
                    }
                }
            }

            return filesToDownload;
        }

        /// <summary>
        /// Writes one downloaded file and records the outcome on downloadedFile: FinalPath becomes
        /// the written location and Status becomes Succeeded or InvalidHash. On Windows the file
        /// goes to its relative path under targetFolder, a second copy goes to the same relative
        /// path under backupFolder, and the checksum is verified from disk. Elsewhere the payload
        /// is written as one timestamped .tgz archive, with no backup and no checksum check. The
        /// target and backup directories must already exist, since FileStream does not create them.
        /// </summary>
        public void WriteDownloadedFile(Stream downloadedFileStream, string targetFolder, string backupFolder, ref DownloadedFile downloadedFile)
        {
            string fileLocation;
            // in case of mac we don't have a folder structure like in windows
            // we download a tgz that contains a folder structure
            if (EnvironmentHelper.IsWin)
            {
                fileLocation = Path.Combine(targetFolder, downloadedFile.RelativePath);
            }
            else
            {
                // The name is ApplicationName, a hyphen and the current UTC time to the second in
                // yyyyMMddHHmmss form.
                fileLocation = Path.Combine(targetFolder, String.Format("{0}-{1}.tgz", this.ApplicationName, DateTime.UtcNow.ToString("yyyyMMddHHmmss")));
            }

            using (Stream file = downloadedFileStream)
            {
                // The whole payload is read into memory in a single Read call sized by Length, so
                // the stream must be able to report its length.
                var buffer = new byte[file.Length];
                file.Read(buffer, 0, buffer.Length);
                downloadedFile.FinalPath = fileLocation;
                // FileMode.Create overwrites any file left at this location by an earlier attempt.
                using (var inputStream = new FileStream(fileLocation, FileMode.Create))
                {
                    using (var writer = new BinaryWriter(inputStream))
                    {
                        writer.Write(buffer);
                    }
                }
                
                // in case of mac we don't store a backup copy 
                // we just override the files
                if (EnvironmentHelper.IsWin)  
                {
                    using (var inputStream = new FileStream(Path.Combine(backupFolder, downloadedFile.RelativePath), FileMode.Create))
                    {
                        using (var writer = new BinaryWriter(inputStream))
                        {
                            writer.Write(buffer);
                        }
                    }
                }


                // in case of mac we don't have checksums
                bool isValidChecksum; 
                if (EnvironmentHelper.IsWin)
                {
                    // The checksum is recomputed from the file just written, so the comparison
                    // reflects the bytes actually on disk.
                    isValidChecksum = new FileInfo(fileLocation).GetCheckSum() == downloadedFile.Checksum;
                }
                else
                {
                    isValidChecksum = true; // on the mac we don't check checksums
                }
                
                if (!isValidChecksum) 
                {
                    this.LogInfo("Downloaded file has an invalid checksum, expected was [{0}] current was [{1}]", new object[] { downloadedFile.Checksum, new FileInfo(fileLocation).GetCheckSum() });
                    // An invalid hash is only recorded: the file stays in place, and callers
                    // decide what to do from Status.
                    downloadedFile.Status = UpdateDownloadStatus.InvalidHash;
                }
                else
                {
                    downloadedFile.Status = UpdateDownloadStatus.Succeeded;
                }
                file.Close();
            }
        }

        /// <summary>
        /// Moves each downloaded file whose FinalPath still exists over its target under
        /// targetFolder. An existing target is first renamed to a unique .old backup; when there is
        /// none, the folder is created and the path is noted as added. Only after every move
        /// succeeds are the backups deleted and the unlisted application files removed; any
        /// exception instead rolls back the recorded renames and additions. RelaunchApplication is
        /// called in every case, whether the install succeeded or failed.
        /// </summary>
        public void ApplyUpdate(List<DownloadedFile> downloadedFiles, string targetFolder)
        {
            var filesAdded = new List<string>();
            var renamedBackups = new Dictionary<string, string>();
            try
            {
                foreach (var downloadedFile in downloadedFiles)
                {
                    var targetPath = Path.Combine(targetFolder, downloadedFile.RelativePath);
                    // Entries with no file at FinalPath are skipped without touching their target.
                    if (File.Exists(downloadedFile.FinalPath))
                    {
                        if (File.Exists(targetPath))
                        {
                            // For target app.dll this tries app.dll.old, then app.dll1.old,
                            // app.dll2.old and so on, so a backup left by an earlier cycle is
                            // never overwritten.
                            var backupFile = GenerateBackupName(targetPath, ".old");
                            // Recorded before the move so that a failure later in the loop can
                            // restore it; a target path seen twice makes Add throw, which leads to
                            // the rollback.
                            renamedBackups.Add(targetPath, backupFile);
                            File.Move(targetPath, backupFile);
                        }
                        else
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
                            // Only files that did not exist before are recorded here, so rollback
                            // deletes new files but moves replaced ones back instead of deleting
                            // them.
                            filesAdded.Add(targetPath);
                        }
                        File.Move(downloadedFile.FinalPath, targetPath);
                    }
                }

                DeleteBackupFiles(renamedBackups);
                // Depends on ManifestFiles filled by the latest GetFilesToDownload call.
                this.DeleteApplicationFilesNotInManifest(targetFolder);
            }
            catch (Exception ex)
            {
                this.LogError(ex, "[Update] - Install Failed");
                // Rollback works only from the two records kept above: added files are deleted and
                // backups are moved back to their original names.
                Rollback(filesAdded, renamedBackups);
            }
            finally
            {
                if (this.LatestVersion != null)
                {
                    this.LogInfo("Updated Indigo to [{0}] current was [Indigo {1}]", new object[] { this.LatestVersion.ToString(), this.CurrentVersionDescription });
                }
                // Because this runs in finally, the app also restarts after a failed install, on
                // whichever files are then in place.
                RelaunchApplication();
            }
        }

        /// <summary>
        /// On Windows only, removes the update folder, its updatebackup subfolder, and any *.old
        /// backups that an earlier ApplyUpdate left in ApplicationBinariesPath. Every failure is
        /// ignored, so a locked .old file simply stays until a later call.
        /// </summary>
        public void CleanUpdateFiles()
        {
            try
            {
                if (EnvironmentHelper.IsWin)
                {
                    if (Directory.Exists(this.UpdateFolder))
                    {
                        FileExtensions.DeleteDirectory(UpdateFolder, true);
                    }
                    string updateBackupFolder = Path.Combine(FileExtensions.GetAbsolutePath(this.UpdateFolder), "updatebackup");
                    if (Directory.Exists(updateBackupFolder))
                    {
                        FileExtensions.DeleteDirectory(updateBackupFolder, true);
                    }

                    // Remove the *.old files from the previous update cycle
                    List<string> oldFilesList = Directory.EnumerateFiles(this.ApplicationBinariesPath, "*.old").ToList();
                    foreach (var oldFile in oldFilesList)
                    {
                        try
                        {
                            File.Delete(oldFile);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #region Private Methods

        /// <summary>
        /// On a Mac, hands the restart to the Relaunch delegate with an empty argument. Elsewhere
        /// it writes a uniquely named batch file in UpdateFolder, starts it through
        /// ExecuteBatchFile and then calls ExitApplication. The script appends a timestamped line
        /// to update.log in LogFolder, pauses through ping, and then starts the executable from
        /// ApplicationBinariesPath, giving the current process time to exit first. If writing or
        /// starting the script fails, the error is logged and ExitApplication is not reached.
        /// </summary>
        private void RelaunchApplication()
        {
            if (EnvironmentHelper.IsMac)
            {
                this.Relaunch(String.Empty);
                return;
            }

            try
            {
                var batFile = Path.Combine(this.UpdateFolder, Guid.NewGuid() + ".bat");
                var logFile = this.LogFolder + "\\update.log";
                this.LogInfo("Creating {0}", new object[] { batFile });

                //We are using chcp 1252 to fix the Chineese character encoding when we are changing languages
                var batFileContents = "chcp 1252 " + Environment.NewLine +
                                      "echo " + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") + " Restarting Indigo >> \"" + logFile + "\"" + Environment.NewLine +
                                      "ping 1.1.1.1 -n 1 -w 2500 > nul " + Environment.NewLine +
                                      "\"" + Path.Combine(this.ApplicationBinariesPath, "Indigo Studio.exe") + "\"" + Environment.NewLine;

                // The code page passed here matches the chcp line, so the bytes written and the
                // console's decoding agree.
                this.WriteFile(batFile, batFileContents, "1252");

                this.ExecuteBatchFile(batFile);
                ExitApplication();
            }
            catch (Exception ex)
            {
                this.LogError(ex, "Relaunch failed");
            }
        }

        /// <summary>
        /// Deletes the top-level files in targetFolder whose name matches neither a ManifestFiles
        /// entry nor ExcludedFiles; subfolders are not searched. Matching uses the bare file name,
        /// so a manifest file in any OutDir protects a same-named file at the top level. A failed
        /// delete is ignored and the loop continues.
        /// </summary>
        private void DeleteApplicationFilesNotInManifest(string targetFolder)
        {
            List<string> filesInApplicationFolder = Directory.EnumerateFiles(targetFolder).ToList();
            foreach (var file in filesInApplicationFolder)
            {
                //NOTE: Only do this if the file is not present in the update-files manifest
                try
                {
                    FileInfo fileToDelete = new FileInfo(file);
                    if (!this.ManifestFiles.Any(x => x.Name == fileToDelete.Name) && !this.ExcludedFiles.Any(x => x == fileToDelete.Name))
                    {
                        File.Delete(file);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Deletes each backup named in the map values; the first failure ends the loop, and the
        /// .old files that remain are removed by CleanUpdateFiles on a later run.
        /// </summary>
        private void DeleteBackupFiles(Dictionary<string, string> renamedFiles)
        {
            try
            {
                foreach (var key in renamedFiles.Keys)
                {
                    File.Delete(renamedFiles[key]);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rejects rooted paths and any segment made only of dots and spaces that still has two or
        /// more characters after trimming outer spaces, such as .. or .... A lone . or an empty
        /// segment from a doubled separator is allowed, and a null or empty path counts as inside.
        /// For example, bin/x.dll passes, bin/../x.dll fails at its second segment, and C:\x.dll
        /// fails as rooted.
        /// </summary>
        private static bool IsPathWithinFolder(string relativePath)
        {
            if (string.IsNullOrEmpty(relativePath))
                return true;
            if (Path.IsPathRooted(relativePath))
                return false;
            foreach (var segment in relativePath.Split('\\', '/'))
            {
                if (segment.TrimEnd('.', ' ').Length == 0 && segment.Trim().Length > 1)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Counts up from no suffix until a free name is found, placing the number between the base
        /// name and the extension.
        /// </summary>
        private string GenerateBackupName(string baseName, string extension)
        {
            int count = 0;
            while (true)
            {
                var fileName = baseName + (count == 0 ? string.Empty : count.ToString(CultureInfo.InvariantCulture)) + extension;
                if (!File.Exists(fileName))
                {
                    return fileName;
                }
                count++;
            }
        }

        /// <summary>
        /// Deletes the added files first and then renames each backup back to its key path. The
        /// first error is logged and stops the rest of the rollback, so later files stay as they
        /// were at that point.
        /// </summary>
        private void Rollback(IEnumerable<string> addedFiles, Dictionary<string, string> renamedFiles)
        {
            try
            {
                foreach (var file in addedFiles)
                {
                    File.Delete(file);
                }

                foreach (var key in renamedFiles.Keys)
                {
                    File.Move(renamedFiles[key], key);
                }
            }
            catch (Exception ex)
            {
                this.LogError(ex,"[Update] - Rollback Install Failed"); 
            }
        }
        #endregion
    }

    /// <summary>
    /// Reverses UpdateItem's comparison to give a descending order; y must be non-null because its
    /// CompareTo is called directly.
    /// </summary>
    public class VersionComparer : IComparer<UpdateItem>
    {
        public int Compare(UpdateItem x, UpdateItem y)
        {
            return y.CompareTo(x);
        }
    }
}
namespace Infragistics.Prototypes.Updater
{
    using System;

    /// <summary>
    /// A two-valued dialog result. The constructor is private and only the Yes and No instances
    /// exist, so IsYes and IsNo are decided by reference identity and exactly one of them is true
    /// for any instance.
    /// </summary>
    public class YesNoResultEventArgs : EventArgs
    {
        private static readonly YesNoResultEventArgs _Yes = new YesNoResultEventArgs();
        private static readonly YesNoResultEventArgs _No = new YesNoResultEventArgs();

        private YesNoResultEventArgs()
        {
        }

        public static YesNoResultEventArgs Yes
        {
            get
            {
                return _Yes;
            }
        }

        public static YesNoResultEventArgs No
        {
            get
            {
                return _No;
            }
        }

        public bool IsYes
        {
            get
            {
                return object.ReferenceEquals(this, _Yes);
            }
        }

        public bool IsNo
        {
            get
            {
                return object.ReferenceEquals(this, _No);
            }
        }
    }
}
namespace Infragistics.Prototypes.Updater.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    using Infragistics.Prototypes.Updater.Extensions;

    /// <summary>
    /// A ChildWindow with no close button that can be dismissed by Escape (on by default) or by a
    /// left click on the template's Overlay panel (off by default). Both routes go through
    /// OnDismiss, which closes the window unless a subclass overrides it. A template without parts
    /// named Overlay or ContentRoot just loses the matching behaviour.
    /// </summary>
    public class ExtendedChildWindow : ChildWindow
    {
        public static readonly DependencyProperty DismissOnClickProperty = DependencyProperty.Register("DismissOnClick", typeof(bool), typeof(ExtendedChildWindow), new PropertyMetadata(false));
        public static readonly DependencyProperty DismissOnEscProperty = DependencyProperty.Register("DismissOnEsc", typeof(bool), typeof(ExtendedChildWindow), new PropertyMetadata(true));

        Panel _overlay;
        Grid _contentRoot;

        public ExtendedChildWindow()
            : base()
        {
            this.DefaultStyleKey = typeof(ExtendedChildWindow);
            base.HasCloseButton = false;
        }

        public bool DismissOnEsc
        {
            get { return (bool)this.GetValue(DismissOnEscProperty); }
            set { this.SetValue(DismissOnEscProperty, value); }
        }

        public bool DismissOnClick
        {
            get { return (bool)this.GetValue(DismissOnClickProperty); }
            set { this.SetValue(DismissOnClickProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The overlay handler is attached only once; OnClosed clears _overlay so that a
            // template applied after closing can attach it again.
            if (this._overlay == null)
            {
                this._overlay = GetTemplateChild("Overlay") as Panel;

                if (this._overlay != null)
                    this._overlay.MouseLeftButtonDown += new MouseButtonEventHandler(this.OnOverlayClick);
            }

            // Detaching from the previous ContentRoot first means a template reapplied while open
            // does not leave duplicate SizeChanged handlers.
            if (this._contentRoot != null)
                this._contentRoot.SizeChanged -= new SizeChangedEventHandler(this.ExtendedChildWindowSizeChanged);

            this._contentRoot = GetTemplateChild("ContentRoot") as Grid;
            if (this._contentRoot != null)
                this._contentRoot.SizeChanged += new SizeChangedEventHandler(this.ExtendedChildWindowSizeChanged);
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            // Marks every right-button press as handled, so it is not processed further.
            e.Handled = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (this.DismissOnEsc == true
                && e.Key == Key.Escape)
            {
                // Escape is consumed here and the base handler is skipped; every other key goes to
                // ChildWindow as usual.
                this.OnDismiss(new DismissEventArgs(e, DismissAction.EscPressed));
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Re-Enable background elements access after dismissing the popup
            Application.Current.EnableRootVisual();

            // Handlers are detached on close so the closed window keeps no subscriptions on its
            // template parts.
            if (this._contentRoot != null)
                this._contentRoot.SizeChanged -= new SizeChangedEventHandler(this.ExtendedChildWindowSizeChanged);

            if (this._overlay != null)
            {
                this._overlay.MouseLeftButtonDown -= new MouseButtonEventHandler(this.OnOverlayClick);
                this._overlay = null;
            }
        }

        /// <summary>
        /// Closing is the default dismissal; the DismissEventArgs passed in tells an override
        /// whether Escape or an overlay click triggered it.
        /// </summary>
        protected virtual void OnDismiss(DismissEventArgs e)
        {
            this.Close();
        }

        private void ExtendedChildWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // BeginInvoke defers the reset until the current size change has been handled, so it
            // replaces the transform that ChildWindow applied in response to that change.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                // This is a fix to a known issue of the ChildWindow control where it it
                // can move when a property changes.
                // * Explanation: Issue with the framework ChildWindow. When the ContentRoot Grid
                //   changes size, such as changing content programmatically, the control uses a 
                //   TranslateTransform to re-position itself to stay centered.
                //   To fix this issue we re-set the transform to a new TransformGroup
                _contentRoot.RenderTransform = new TransformGroup();
            });
        }

        private void OnOverlayClick(object sender, MouseButtonEventArgs e)
        {
            if (this.DismissOnClick == true)
            {
                this.OnDismiss(new DismissEventArgs(e, DismissAction.LeftButtonClick));
            }
        }
    }
}
namespace Infragistics.Prototypes.Updater.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Carries the original key or mouse event together with the dismissal route that fired.
    /// </summary>
    public class DismissEventArgs : EventArgs
    {

        public DismissEventArgs(EventArgs innerEventArgs, DismissAction dismissAction)
        {
            this.InnerEventArgs = innerEventArgs;
            this.DismissAction = dismissAction;
        }

        public EventArgs InnerEventArgs { get; private set; }

        public DismissAction DismissAction { get; private set; }

        public bool Handled { get; set; }
    }
}
