/*
 * Stores shared projects on the local file system. Each share is a folder named by a random
 * eight-character id under basePath/SharedProjects, holding a project file, an assets folder and,
 * for protected shares, a password hash file named after the id. CreateShare and CreateSecureShare
 * allocate the folder, while AddProject and AddAsset write into an existing one, so a secure share
 * receives its project through a later AddProject call. Every path built from an id or file name
 * is checked by IsWithinFolder to stay inside its parent. TryGetProject returns paths only after
 * that check, the existence checks and password validation pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Services;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Services.Share {
  /// <summary>
  /// ShareServer implementation that supports local share storage on a local file system.
  /// </summary>
  public class ShareServer : IShareServer {
    private static readonly ILog _Log = LogFactory.GetLogger(typeof(ShareServer));

    /// <summary>
    /// Name of the directory that this ShareServer uses for its file drops.
    /// </summary>
    public const string ShareDropFolder = "SharedProjects";
    /// <summary>
    /// 36 symbols over 8 positions give 36^8, about 2.8 trillion possible ids.
    /// </summary>
    private const int ShareIdSize = 8;
    private const string ProjectFile = "project";
    private const string AssetsDirectory = "assets";
    /// <summary>
    /// PBKDF2 iteration count used by HashPassword.
    /// </summary>
    private const int PasswordHashIterations = 10000;

    private readonly string _basePath;

    public ShareServer(string basePath) {
      _basePath = basePath;
    }

    /// <inheritdoc />
    public string CreateShare(Stream projectContent) {
      DataContract.Assert(projectContent != null && projectContent.Length > 0, "Project content missing.");

      string path;
      // create new share with random ID
      string result = AllocateNewShare(out path);
      StoreFile(Path.Combine(path, ProjectFile), projectContent);
      _Log.Info("Created new share '{0}'", result);
      return result;
    }

    /// <inheritdoc />
    public string CreateSecureShare(string password) {
      DataContract.Assert(!String.IsNullOrEmpty(password), "Password missing.");

      // No project file is written here; AddProject adds it afterwards.
      string path;
      // create new share with random id
      string result = AllocateNewShare(out path);
      // Store the password in a file at the share root folder
      StoreFile(Path.Combine(path, result), HashPassword(password, result));

      _Log.Info("Created new secure share '{0}'", result);
      return result;
    }

    /// <inheritdoc />
    public void AddProject(string shareId, Stream projectContent) {
      DataContract.Assert(projectContent != null && projectContent.Length > 0, "Project content missing.");
      DataContract.Assert(!String.IsNullOrEmpty(shareId), "Share id missing.");

      StoreFile(Path.Combine(GetFullDirectoryPath(shareId), ProjectFile), projectContent);
      _Log.Info("Added project to share '{0}'", shareId);
    }

    /// <inheritdoc />
    public void AddAsset(string shareId, string fileName, Stream fileContent) {
      DataContract.Assert(!String.IsNullOrEmpty(fileName), "File name missing.");
      DataContract.Assert(!String.IsNullOrEmpty(shareId), "Share id missing.");
      DataContract.Assert(fileContent != null && fileContent.Length > 0, "File content missing.");

      string assetsFolder = Path.Combine(GetFullDirectoryPath(shareId), AssetsDirectory);
      string assetPath = Path.Combine(assetsFolder, fileName);
      // Rejects names that resolve outside the assets folder, such as names with .. segments or
      // rooted paths, which Path.Combine returns unchanged.
      DataContract.Assert(IsWithinFolder(assetsFolder, assetPath), "Invalid file name.");

      StoreFile(assetPath, fileContent);
      _Log.Debug("Added asset '{0}' to share '{1}'", fileName, shareId);
    }

    /// <inheritdoc />
    public ShareServiceResult TryGetProject(string shareId, out string projectFilePath) {
      return TryGetProject(shareId, null, out projectFilePath);
    }

    /// <inheritdoc />
    public ShareServiceResult TryGetProject(string shareId, string password, out string projectFilePath) {
      string projectFolderPath;
      return TryGetProject(shareId, password, out projectFilePath, out projectFolderPath);
    }

    /// <inheritdoc />
    public ShareServiceResult TryGetProject(string shareId, string password, out string projectFilePath, out string projectFolderPath) {
      // Deriving the share folder from the project file path lets the containment check cover the
      // id itself.
      string shareFilePath = Path.Combine(_basePath, ShareDropFolder, shareId, ProjectFile);
      string shareFolder = Path.GetDirectoryName(shareFilePath);

      projectFilePath = null;
      projectFolderPath = null;

      if (!IsWithinFolder(Path.Combine(_basePath, ShareDropFolder), shareFolder))
        return ShareServiceResult.NotFound;

      // A share that has no project file yet, such as a fresh secure share, also counts as not
      // found.
      if (!shareFolder.Exists(true) || !File.Exists(shareFilePath))
        return ShareServiceResult.NotFound;

      // The password is checked only after the share is known to exist, so a missing share reports
      // NotFound rather than Forbidden.
      if (!ValidatePassword(shareFolder, password))
        return ShareServiceResult.Forbidden;

      projectFilePath = shareFilePath;
      projectFolderPath = shareFolder;
      return ShareServiceResult.Ok;
    }

    /// <summary>
    /// Overwrites any existing file and copies from the stream's current position, so content
    /// already read from the stream is not written.
    /// </summary>
    private static void StoreFile(string path, Stream inputStream) {
      Directory.CreateDirectory(Path.GetDirectoryName(path));
      using (var s = File.Open(path, FileMode.Create)) {
        inputStream.CopyTo(s);
      }
    }

    /// <summary>
    /// Validates password specified against share.
    /// </summary>
    /// <param name="directory">Directory which holds password file.</param>
    /// <param name="password">Password to validate.</param>
    private static bool ValidatePassword(string directory, string password) {
      // The password file sits inside the share folder and carries the folder's name, the share
      // id.
      var sharePasswordFile = Path.Combine(directory, Path.GetFileName(directory));

      // if password file exists for this share, make sure specified password matches content of password file.
      if (File.Exists(sharePasswordFile)) {
        if (password != null) {
          using (var sr = new StreamReader(File.OpenRead(sharePasswordFile))) {
            // we don't want to store the actual password, so we compare to the hash instead.
            var storedHash = sr.ReadToEnd();
            if (storedHash.Equals(HashPassword(password, Path.GetFileName(directory))) || storedHash.Equals(LegacyHashPassword(password)))
              return true;
          }
        }
        // A protected share always rejects a null password.
        return false;
      }

      // A share without a password file accepts any password, including null.
      return true;
    }

    /// <summary>
    /// Resolves an id to its folder under the drop folder and asserts that the result stays inside
    /// it, so ids like ..\x are rejected.
    /// </summary>
    private string GetFullDirectoryPath(string directoryName) {
      string dropFolder = Path.Combine(_basePath, ShareDropFolder);
      string directory = Path.Combine(dropFolder, directoryName);
      DataContract.Assert(IsWithinFolder(dropFolder, directory), "Invalid share id.");
      return directory;
    }

    private static bool IsWithinFolder(string folder, string path) {
      // The added trailing separator makes a sibling such as SharedProjectsOld fail a check
      // against SharedProjects, and makes the folder itself count as outside. Case is ignored in
      // the comparison.
      string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
      return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Reserves a new directory to be backed by unique share identifier and assets directory.
    /// </summary>
    /// <param name="directory">Path of the allocated directory.</param>
    /// <returns>Share identifier of the new share.</returns>
    private string AllocateNewShare(out string directory) {
      string shareId;

      // Draws ids until one has no existing folder, then creates that folder and its assets
      // subfolder.
      do {
        shareId = GenerateId(ShareIdSize);
        directory = GetFullDirectoryPath(shareId);
      } while (directory.Exists(true));
      Directory.CreateDirectory(directory);
      Directory.CreateDirectory(Path.Combine(directory, AssetsDirectory));

      return shareId;
    }

    private static void StoreFile(string path, string content) {
      // Unlike the stream overload, refuses to overwrite, so a share's password file is written
      // once.
      DataContract.Assert(!File.Exists(path), "File already exists.");
      using (var sw = File.CreateText(path)) {
        sw.Write(content);
      }
    }

    private static string GenerateId(int shareSize) {
      const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
      var result = new char[shareSize];
      using (var rng = RandomNumberGenerator.Create()) {
        var buffer = new byte[1];
        // Rejection sampling: with 36 symbols, 256 % 36 = 4, so bytes 252 to 255 are dropped and
        // bytes 0 to 251 map evenly, seven times per symbol. For example, byte 251 gives 251 % 36
        // = 35, the last symbol. i advances only on accepted bytes.
        for (int i = 0; i < shareSize;) {
          rng.GetBytes(buffer);
          // skip values that would bias the distribution
          if (buffer[0] < 256 - (256 % chars.Length))
            result[i++] = chars[buffer[0] % chars.Length];
        }
      }
      return new string(result);
    }

    /// <summary>
    /// PBKDF2 through Rfc2898DeriveBytes, salted with the share id so the same password hashes
    /// differently per share. The 32 derived bytes become a 44-character Base64 string.
    /// </summary>
    private static string HashPassword(string password, string shareId) {
      var salt = Encoding.UTF8.GetBytes("share-salt:" + shareId);
      var kdf = new Rfc2898DeriveBytes(password, salt, PasswordHashIterations);
      return Convert.ToBase64String(kdf.GetBytes(32));
    }

    /// <summary>
    /// Second accepted hash form in ValidatePassword, so password files stored in this form still
    /// validate.
    /// </summary>
    private static string LegacyHashPassword(string password) {
      return Convert.ToBase64String(MD5Core.GetHash(password));
    }
  }
}
