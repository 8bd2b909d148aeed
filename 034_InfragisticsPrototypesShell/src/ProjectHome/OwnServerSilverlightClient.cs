/*
 * Publishes a prototype to a local share folder as a Silverlight player. CreateShare copies the
 * player files embedded in the executing assembly under the ClientPlayer resource prefix into the
 * folder. The exception is Player.xap, which it opens as a zip archive held in _xapFile and to
 * which it adds the project zip stream. AddAsset adds assets to that same archive, and CloseShare
 * saves it as prototype.xap and releases it. The calls must therefore run in that order, and the
 * xap is not on disk until CloseShare.
 */
namespace Infragistics.Prototypes.Shell.ProjectHome
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Collections.Generic;
    using Infragistics.Compression;
    using Infragistics.Prototypes.Services.Share;

    /// <summary>
    /// Client sharing implementation for an own/private server share implementation. 
    /// </summary>
    public class OwnServerSilverlightClient : IShareLocalClient
    {
        // project resources
        private const string ProjectFileName = "project";
        private const string ProjectFolder = "project";
        private const string AssetsDirectory = "assets";

        // player resources
        private const string PlayerFileName = "Player.xap";
        private const string PlayerOutputFileName = "prototype.xap";

        private const string ReadmeFileName = "readme.txt";
        private const string ReadmeFileOutputName = "copy all files in this directory.txt";

        private const string PlayerResourcePrefix = "Infragistics.Prototypes.Shell.Resources.ClientPlayer";

        private readonly string _folder;
        private readonly string _projectName;

        /// <summary>
        /// Set by CopyPlayerResources when it meets Player.xap and null until then; CloseShare sets
        /// _xapFile back to null.
        /// </summary>
        private ZipFile _xapFile;
        private string _xapFileFullPath;

        /// <summary>
        /// A fixed list exposed through OutputFileNames; GetOutputFilesList derives its paths from
        /// the resources instead.
        /// </summary>
        private static readonly System.Collections.ObjectModel.ReadOnlyCollection<string> _OutputFileNames = 
            new System.Collections.ObjectModel.ReadOnlyCollection<string>(new[]
            {
                "index.html",
                "copy all files in this directory.txt",
                "prototype.xap"
            });

        /// <summary>
        /// Creates a new instance of <see cref="OwnServerSilverlightClient"/>.
        /// </summary>
        /// <param name="folder">Share folder.</param>
        /// <param name="projectName">Project name.</param>
        public OwnServerSilverlightClient(string folder, string projectName)
        {
            _folder = folder;
            _projectName = projectName;
        }

        /// <summary>
        /// Gets output file names from Share.
        /// </summary>
        /// <value>output file names.</value>
        public static System.Collections.Generic.IList<string> OutputFileNames
        {
            get
            {
                return _OutputFileNames;
            }
        }

        /// <summary>
        /// Gets files that are created on share.
        /// </summary>
        /// <returns>Files.</returns>
        public IEnumerable<string> GetOutputFilesList()
        {
            // An iterator: the resource scan runs only when the result is enumerated. Names map
            // exactly as CopyPlayerResources stores them, with Player.xap renamed to prototype.xap
            // and readme.txt to its output name.
            var assembly = Assembly.GetExecutingAssembly();

            var resourceNames = assembly.GetManifestResourceNames();
            var resources = resourceNames.Where(r => r.Contains(PlayerResourcePrefix));

            foreach (var resource in resources)
            {
                string fileName;
                string folderName;
                ParseFileName(resource, out fileName, out folderName);

                if (fileName == PlayerFileName)
                {
                    yield return Path.Combine(_folder, PlayerOutputFileName);
                }
                else if (fileName == ReadmeFileName)
                {
                    yield return Path.Combine(_folder, ReadmeFileOutputName);
                }
                else if (!string.IsNullOrEmpty(folderName))
                {
                    yield return Path.Combine(_folder, folderName, fileName);
                }
                else
                {
                    yield return Path.Combine(_folder, fileName);
                }
            }
        }

        /// <summary>
        /// Loads resources for player and uploads it to share location, stores project on share location.
        /// </summary>
        /// <param name="projectContent">Project Content.</param>
        /// <param name="callback">Action that is invoked when upload is finished with success.</param>
        /// <param name="errCallback">Action that is invoked when upload finished with error.</param>
        public void CreateShare(IShareProjectContent projectContent, Action<string> callback, Action<ShareServiceResult> errCallback)
        {
            try
            {
                // The project zip is added to the xap in memory only; the archive is written by
                // CloseShare.
                CopyPlayerResources(projectContent.GetProjectZipStream());
                
                // Success hands back the project name; any exception is reported as Unknown
                // through errCallback.
                callback(_projectName);
            }
            catch
            {
                errCallback(ShareServiceResult.Unknown);
            }
        }

        public void AddAsset(string shareId, string assetName, byte[] asset, Action callback, Action<ShareServiceResult> errCallback)
        {
            try
            {
                // Assets go into the archive under project and assets joined by Path.Combine. If
                // CreateShare found no Player.xap, _xapFile is null, and the resulting exception
                // is reported through errCallback.
                EmbedInXap(assetName, Path.Combine(ProjectFolder, AssetsDirectory), asset);
                
                callback();
            }
            catch
            {
                errCallback(ShareServiceResult.Unknown);
            }
        }

        /// <summary>
        /// Removes temporary objects created for Share.
        /// </summary>
        /// <param name="shareId">Id of Share Task.</param>
        public void CloseShare(string shareId)
        {
            // FileMode.Create replaces any existing prototype.xap; the archive, with the project
            // and assets, is saved only here.
            using (var stream = File.Open(_xapFileFullPath, FileMode.Create))
            {
                _xapFile.Save(stream);
            }

            // Once the field is null, a later AddAsset fails and reports Unknown through
            // errCallback.
            _xapFile.Dispose();
            _xapFile = null;
        }

        private static void StoreFile(string path, Stream inputStream)
        {
            // Missing parent folders are created first, and FileMode.Create truncates an existing
            // file.
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            using (var stream = File.Open(path, FileMode.Create))
            {
                inputStream.CopyTo(stream);
            }
        }

        private void CopyPlayerResources(Stream projectContent)
        {
            var assembly = Assembly.GetExecutingAssembly();

            var resourceNames = assembly.GetManifestResourceNames();
            var resources = resourceNames.Where(r => r.Contains(PlayerResourcePrefix));

            foreach (var resource in resources)
            {
                Stream resourceStream = assembly.GetManifestResourceStream(resource);

                string fileName;
                string folderName;
                ParseFileName(resource, out fileName, out folderName);

                if (fileName == PlayerFileName)
                {
                    // Player.xap is not copied as is: it is opened as an archive, receives the
                    // project under the name project in folder project, and is saved later as
                    // prototype.xap.
                    _xapFileFullPath = Path.Combine(_folder, PlayerOutputFileName);

                    _xapFile = new ZipFile(resourceStream);
                    EmbedInXap(ProjectFileName, ProjectFolder, projectContent);
                }
                else if (fileName == ReadmeFileName)
                {                                        
                    StoreFile(Path.Combine(_folder, ReadmeFileOutputName), resourceStream);
                }
                else if (!string.IsNullOrEmpty(folderName))
                {
                    if (!Directory.Exists(Path.Combine(_folder, folderName)))
                    {
                        Directory.CreateDirectory(Path.Combine(_folder, folderName));
                    }

                    StoreFile(Path.Combine(_folder, folderName, fileName), resourceStream);                    
                }
                else
                {
                    var path = Path.Combine(_folder, fileName);                                        
                    StoreFile(path, resourceStream);
                }
            }
        }

        private void EmbedInXap(string name, string folder, Stream content)
        {
            // Adds one entry built from name, folder and content to the open archive; the two
            // overloads differ only in taking a stream or a byte array.
            var projectFile = ZipEntry.CreateFile(name, folder, content);
            _xapFile.Entries.Add(projectFile);
        }

        private void EmbedInXap(string name, string folder, byte[] content)
        {
            var projectFile = ZipEntry.CreateFile(name, folder, content);
            _xapFile.Entries.Add(projectFile);
        }

        private void ParseFileName(string resource, out string fileName, out string folderName)
        {
            // Cuts the prefix plus one dot. If exactly two dots remain, the first segment is the
            // folder: Scripts.Silverlight.js gives folder Scripts and file Silverlight.js, while
            // Player.xap has one dot and no folder.
            fileName = resource.Substring(PlayerResourcePrefix.Length + 1);
            folderName = string.Empty;

            if (fileName.Count(c => c == '.') == 2)
            {
                folderName = fileName.Substring(0, fileName.IndexOf('.'));
                fileName = fileName.Substring(fileName.IndexOf('.') + 1);
            }
        }
    }
}
