/*
 * Keeps a share history file per project and a share user identity in the settings folder. The
 * nested ShareUserInfoServices reads the identity file the first time it is used, creates it with
 * two new GUIDs if it is missing, and caches the result. The public methods read the project's
 * history file, pick or create the current user's entry, change that entry's share list and write
 * the whole history back. Reading yields null when there is no user id or the file cannot be read,
 * and recording and deleting then do nothing.
 */
using System;
using System.IO;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Shares;

namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// Provides share user identifying services.
    /// Handles share history data store.
    /// </summary>
    public class ShareHistoryServices
    {
        #region Constants

        /// <summary>
        /// Stored directly under the project folder. The single file holds the entries of all share
        /// users, not only the current one.
        /// </summary>
        public const string ShareFile = "share.history";
        #endregion Constants

        #region Fields
        private static readonly ILog _Log = Log.GetLogger(typeof(ShareHistoryServices));
        /// <summary>
        /// The reader and writer settings are static and are shared by the history file and by the
        /// nested share user file.
        /// </summary>
        private static readonly DataXmlReaderSettings _ReaderSettings = new DataXmlReaderSettings();
        private static readonly DataXmlWriterSettings _WriterSettings = new DataXmlWriterSettings(true, DataXmlFormat.Xml) { HonorContentProperties = false };

        /// <summary>
        /// Loads lazily, so the first read of ShareKey or ShareUserId can read or create the user
        /// file on disk.
        /// </summary>
        private readonly ShareUserInfoServices _shareUserInfoServices;
        #endregion Fields

        #region Ctor
        /// <summary>
        /// Initiializes an instance of <see cref="ShareHistoryServices"/> class.
        /// </summary>
        /// <param name="settingsPath">The settings path.</param>
        public ShareHistoryServices(string settingsPath)
        {
            // Only the settings path is stored here. No file is touched until the identity is
            // first needed.
            _shareUserInfoServices = new ShareUserInfoServices(settingsPath);
        }
        #endregion Ctor

        /// <summary>
        /// Gets the share key or null if not available.
        /// </summary>
        public string ShareKey
        {
            get { return _shareUserInfoServices.ShareKey; }
        }

        /// <summary>
        /// Gets the current share user id or null if not available.
        /// </summary>
        public string ShareUserId
        {
            get { return _shareUserInfoServices.ShareUserId; }
        }

        /// <summary>
        /// Gets the share user history object for current user.
        /// </summary>
        /// <param name="project">The project with shared history.</param>
        /// <returns>The  <see cref="ShareUserHistory"/> object or null if not available.</returns>
        public ShareUserHistory GetShares(Project project)
        {
            DataContract.NotNull(project, "project");
            DataContract.Requires(project.ProjectFolder != null, "project.ProjectFolder != null");

            // Can return null. When the current user has no entry yet, this also writes the
            // history file as a side effect.
            return ReadUserShares(project);
        }

        /// <summary>
        /// Checks if the share with given id exists.
        /// </summary>
        /// <param name="project">The project with shared history.</param>
        /// <param name="shareId">The searched share id.</param>
        /// <returns><c>True</c> if share with given id exists.</returns>
        public bool HasShare(Project project, string shareId)
        {
            var shares = GetShares(project);
            // A null history counts as having no share. Ids are compared with string ==, which is
            // ordinal and case-sensitive.
            return shares != null && shares.ShareInfos.Any(si => si.ShareId == shareId);
        }

        /// <summary>
        /// Records the share in the history.
        /// </summary>
        /// <param name="project">The project with shared history.</param>
        /// <param name="shareInfo">The share to record.</param>
        public void RecordShare(Project project, ShareInfo shareInfo)
        {
            DataContract.NotNull(project, "project");
            DataContract.NotNull(shareInfo, "shareInfo");
            DataContract.Requires(project.ProjectFolder != null, "project.ProjectFolder != null");

            var projectFolder = project.ProjectFolder;

            var shareUserHistory = ReadUserShares(project);
            if (shareUserHistory != null)
            {
                // A record with the same id is replaced rather than duplicated, and the new record
                // moves to the end. For example, [a, b] recording b gives [a, b'], and recording a
                // gives [b, a'].
                var index = shareUserHistory.ShareInfos.FindIndex(i => i.ShareId == shareInfo.ShareId);
                if (index >= 0)
                {
                    shareUserHistory.ShareInfos.RemoveAt(index);
                }
                shareUserHistory.ShareInfos.Add(shareInfo);
                // The save result is ignored here. A failed write is only logged inside
                // SaveShares.
                SaveShares(project, shareUserHistory);
            }
        }
        
        /// <summary>
        /// Deletes the share from history.
        /// </summary>
        /// <param name="project">The project with shared history.</param>
        /// <param name="shareId">The share id of deleted share.</param>
        /// <returns><c>True</c> if the operation was successful.</returns>
        public bool DeleteShare(Project project, string shareId)
        {
            DataContract.NotNull(project, "project");
            DataContract.NotNull(shareId, "shareId");
            DataContract.Requires(project.ProjectFolder != null, "project.ProjectFolder != null");

            var projectFolder = project.ProjectFolder;

            var shareUserHistory = ReadUserShares(project);
            if (shareUserHistory != null)
            {
                // Returns true only when a matching entry was removed and the file was written. No
                // match and a failed write both give false.
                var index = shareUserHistory.ShareInfos.FindIndex(i => i.ShareId == shareId);
                if (index >= 0)
                {
                    shareUserHistory.ShareInfos.RemoveAt(index);
                    if (SaveShares(project, shareUserHistory))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #region Private API
        /// <summary>
        /// Returns the current user's entry from the whole history. On first use it creates an
        /// empty entry and saves it. Returns null when the history cannot be read or no user id
        /// exists.
        /// </summary>
        private ShareUserHistory ReadUserShares(Project project)
        {
            var shareHistory = ReadShares(project);
            if (shareHistory != null)
            {
                var userId = ShareUserId;
                if (userId != null)
                {
                    var history = shareHistory.Histories.FirstOrDefault(h => h.ShareUserId == userId);
                    if (history == null)
                    {
                        history = new ShareUserHistory()
                        {
                            ShareUserId = userId,
                        };
                        shareHistory.Histories.Add(history);
                        // The save result is ignored, so the new entry is returned even if writing
                        // it failed.
                        SaveShares(project, shareHistory);
                        return history;
                    }
                    return history;
                }
            }

            return null;
        }

        /// <summary>
        /// A missing file yields an empty history, so the first share can be recorded. An existing
        /// file that cannot be read, or a missing user id, yields null instead, so callers do not
        /// write over a file they could not parse.
        /// </summary>
        private ShareHistory ReadShares(Project project)
        {
            try
            {
                var path = Path.Combine(project.ProjectFolder.FullName, ShareFile);
                if (File.Exists(path))
                {
                    try
                    {
                        // Even when the file exists, a missing user id makes this method return
                        // null rather than an empty history.
                        var userId = ShareUserId;
                        if (userId != null)
                        {
                            var xml = File.ReadAllText(path);
                            return DataXmlReader.LoadFromString<ShareHistory>(xml, _ReaderSettings);
                        }
                    }
                    catch (Exception ex)
                    {
                        _Log.Error(ex, "Unable to read shares history from file '{0}'", path);
                    }

                    return null;
                }
                else
                {
                    // This empty history is not saved here. It reaches disk on the first
                    // SaveShares, for example when ReadUserShares adds the user's entry.
                    return new ShareHistory();
                }
            }
            catch (Exception ex)
            {
                _Log.Error(ex, "Unable to check shares history.");
                return null;
            }
        }

        private bool SaveShares(Project project, Infragistics.Prototypes.Model.Shares.ShareUserHistory shareHistory)
        {
            // Writes the whole history that contains the given user entry, reached through its
            // Parent.
            return SaveShares(project, shareHistory.Parent);
        }

        private bool SaveShares(Project project, ShareHistory shareHistory)
        {
            try
            {
                var path = Path.Combine(project.ProjectFolder.FullName, ShareFile);
                // FileMode.Create replaces any existing file, so the history passed in must hold
                // every user's entries. FileShare.None keeps other handles out while it is
                // written.
                using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    DataXmlWriter.Save(shareHistory, stream, _WriterSettings);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Errors are logged and turned into a false result instead of being thrown.
                _Log.Error(ex, "Unable to update history file.");
            }
            return false;
        }
        #endregion Private API

        #region Sub types

        #region ShareUserInfoServices

        /// <summary>
        /// Loads the share user identity from the settings folder and caches it for the lifetime of
        /// the outer instance.
        /// </summary>
        private class ShareUserInfoServices
        {
            public const string ShareKeyFile = "share-user.xml";

            private readonly string _settingsPath;

            /// <summary>
            /// Stays null until a read succeeds. After a failed read it is still null, so the next
            /// access tries the file again.
            /// </summary>
            private ShareUserInfo _shareUserInfo;

            public ShareUserInfoServices(string settingsPath)
            {
                _settingsPath = settingsPath;
            }

            public string ShareKey
            {
                get { return GetShareKey(); }
            }

            public string ShareUserId
            {
                get { return GetShareUserId(); }
            }

            private string GetShareKey()
            {
                var shareUserInfo = GetShareUserInfo();
                if (shareUserInfo == null) { return null; }

                return shareUserInfo.Key;
            }

            private string GetShareUserId()
            {
                var shareUserInfo = GetShareUserInfo();
                if (shareUserInfo == null) { return null; }

                return shareUserInfo.UserId;
            }

            private ShareUserInfo GetShareUserInfo()
            {
                if (_shareUserInfo == null)
                {
                    _shareUserInfo = ReadShareUserInfo();
                }
                return _shareUserInfo;
            }

            private ShareUserInfo ReadShareUserInfo()
            {
                try
                {
                    var path = Path.Combine(_settingsPath, ShareKeyFile);
                    // An existing file is only parsed, never replaced. If parsing fails, the outer
                    // catch logs the error and null is returned.
                    if (File.Exists(path))
                    {
                        var xml = File.ReadAllText(path);
                        return DataXmlReader.LoadFromString<ShareUserInfo>(xml, _ReaderSettings);
                    }
                    else
                    {
                        // A missing file gets a new identity. If writing it fails, that identity
                        // is discarded and null is returned, so no id is used that was not saved.
                        try
                        {
                            var shareUserInfo = GetNewShareUserInfo();
                            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
                            {
                                DataXmlWriter.Save(shareUserInfo, stream, _WriterSettings);
                            }
                            return shareUserInfo;
                        }
                        catch (Exception ex)
                        {
                            _Log.Error(ex, "Unable to create share user info file: '{0}'.", path);
                        }
                    }
                }
                catch (Exception ex)
                {
                    _Log.Error(ex, "Unable to read share user info file from settings path: '{0}' file: '{1}'.", _settingsPath, ShareKeyFile);
                }

                return null;
            }
           
            private ShareUserInfo GetNewShareUserInfo()
            {
                // The user id and the key are independent GUIDs in "N" format: 32 hex digits with
                // no hyphens.
                return new ShareUserInfo()
                {
                    UserId = Guid.NewGuid().ToString("N"),
                    Key = Guid.NewGuid().ToString("N"),
                };
            }

        }
    

        #endregion ShareUserInfoServices
        
        #endregion Sub types
    }
}
