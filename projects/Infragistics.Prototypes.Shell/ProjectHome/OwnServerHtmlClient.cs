/*
 * Writes a share of a project into a local folder. For the Prototype kind it copies the HTML
 * player's files into a "player" subfolder. Those files come either from embedded resources of an
 * assembly or from a plain folder, depending on what GetHtmlResourcesFolder points to. It then
 * turns the copied prototype.html into Index.html at the share root, with the project's serialized
 * items and a startup script embedded. For the Library kind it writes a single zipped ".library"
 * file and ignores assets and thumbnails. GetOutputFilesList predicts the produced paths using the
 * same source choice, and CreateShare, AddAsset and AddThumbnail report exceptions through a
 * faulted Task.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services;
using Infragistics.UX.Logging;
using Share = Infragistics.Prototypes.Services.Share;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public class OwnServerHtmlClient : Share.IShareLocalClient
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(OwnServerHtmlClient));

        #region Resources

        /// <summary>
        /// Manifest names are dotted paths under this prefix; GetRelativePath strips it before
        /// rebuilding folder paths.
        /// </summary>
        private const string ResourcePrefix = "Infragistics.Prototypes.Player.Html.";
        /// <summary>
        /// These two are matched by suffix against full manifest names and are left out when
        /// copying from the assembly.
        /// </summary>
        private const string PreviewHtmlResource = "Infragistics.Prototypes.Player.Html.preview.html";
        private const string PlayerAppResource = "Infragistics.Prototypes.Player.Html.js.player_app.js";

        #endregion Resources

        #region file system resources

        /// <summary>
        /// These names are matched against the end of each file path when copying from a folder,
        /// and matching files are skipped.
        /// </summary>
        private const string PlayerAppFile = "player_app.js";
        private const string PreviewHtmlFile = "preview.html";

        #endregion

        #region HTML resources

        private const string IndexHtmlFileName = "Index.html";
        private const string PrototypeHtmlFileName = "prototype.html";

        #endregion

        #region Html

        /// <summary>
        /// Subfolder of the share that receives the player files; the base href script makes the
        /// entry page resolve its relative URLs here.
        /// </summary>
        private const string PlayerFolder = "player";

        /// <summary>
        /// These markers are rewritten with plain string Replace in ShareProject, so every
        /// occurrence in prototype.html is affected.
        /// </summary>
        private const string HeadTag = "<head>";
        private const string HeadCloseTag = "</head>";
        /// <summary>
        /// There is no closing bracket, so any attributes already on the body tag survive after the
        /// onload attribute is inserted.
        /// </summary>
        private const string BodyTag = "<body";
        private const string BodyTagWithLoad = "<body onload=\"load()\"";
        /// <summary>
        /// Removed so that RequireJS does not load player_app as the page's entry script; the
        /// injected load() starts the player instead.
        /// </summary>
        private const string PlayerAppReference = "data-main=\"js/player_app.js\"";

        /// <summary>
        /// Opens load() and the nested require callback, then configures the player to read
        /// ../project.share and to map each screen to Index.html#f= with its extension stripped.
        /// GetStartupScript appends the option lines next, and ScriptPart2 closes the blocks left
        /// open here.
        /// </summary>
        const string ScriptPart1 =
        @"            <script type='text/javascript'> 
                function load() { 
                    require.config({ waitSeconds: 60 }); 
                    require(['require', 'js/player_lib'], function (require) { 
                        require(['config', 'shell', 'devices', 'utils', 'css!../player/css/player_lib'], function (config, shell, devices, utils) { 
                            config.EnableInitialScreen = false; 
                            config.EnableAssetsDownload = false; 
                            config.initialize(); 
                            config.ProjectPath = ""../project.share"";
                            config.BuildScreenUri = function(screen, project) { return '../Index.html#f=' + utils.path.stripExtension(screen); };";


        /// <summary>
        /// Starts the player shell, then closes the callback, both require calls, load() and the
        /// script tag opened in ScriptPart1.
        /// </summary>
        const string ScriptPart2 =
@"                            new shell.PlayerShell().run(); 
                        }); 
                    }); 
                }  
             </script>";

        /// <summary>
        /// Each On/Off pair sets one config flag; GetStartupScript emits exactly one of each pair
        /// per ShareOptions field, and every line ends with a newline.
        /// </summary>
        const string ScriptHighlightOn =
            @"                            config.ShowHighlight = true;
";

        const string ScriptHighlightOff = @"                            config.ShowHighlight = false;
";

        const string ScriptNotesOn =
            @"                            config.ShowNotes = true;
";
        const string ScriptNotesOff = @"                            config.ShowNotes = false;
";

        const string ScriptCodeGenOn =
            @"                            config.EnableExportPrototype = true;
";

        const string ScriptCodeGenOff = @"                            config.EnableExportPrototype = false;
";

        #endregion

        #region BaseHref

        /// <summary>
        /// Inserted right after the head tag so that relative URLs resolve under player/. For
        /// example, a page at .../share/Index.html#f=home gets the base .../share/player/. The hash
        /// is removed first so that a slash inside it cannot move the lastIndexOf cut point.
        /// </summary>
        private const string ChangeBaseScript = @"<base href="" / "" />
<script type=""text/javascript"">
var loc = window.location.toString().replace(window.location.hash, '');
document.getElementsByTagName(""base"")[0].href = loc.substring(0, loc.lastIndexOf(""/"") + 1) + ""player/"";
</script> 
<meta http-equiv=""x-ua-compatible"" content=""IE=edge"" />";

        #endregion


        private const string AssetsDirectory = "assets";
        private const string ThumbnailDirectory = "thumbs";

        /// <summary>
        /// Share root on disk; every output path is built under it.
        /// </summary>
        private readonly string _folder;
        /// <summary>
        /// Base name of the single output file for the Library kind; GetOutputLibraryName appends
        /// ".library".
        /// </summary>
        private readonly string _fileNameWhenScreenpartLibrary;
        private readonly Share.ShareKind _kind;

        public OwnServerHtmlClient(string folder, string fileNameWhenScreenpartLibrary, Share.ShareKind kind)
        {
            _folder = folder;
            _fileNameWhenScreenpartLibrary = fileNameWhenScreenpartLibrary;
            _kind = kind;
        }

        /// <summary>
        /// Returns paths relative to the share root, such as
        /// &lt;separator&gt;player&lt;separator&gt;js&lt;separator&gt;player_lib.js. For the
        /// Library kind it returns only the bare library file name, with no leading separator.
        /// </summary>
        public IEnumerable<string> GetOutputFilesList()
        {
            if (_kind == Share.ShareKind.Library)
                return new[] { GetOutputLibraryName() };

            var resourcesFolder = NativeExtensions.GetHtmlResourcesFolder();
            // A file at this path is loaded as an assembly holding embedded resources; otherwise
            // the path is enumerated as a folder of loose files.
            if (File.Exists(resourcesFolder))
                return GetOutputFilesList(resourcesFolder);
            return GetOutputFilesListFromFolder(resourcesFolder);
        }

        private static IEnumerable<string> GetOutputFilesList(string assemblyPath)
        {
            var part = new AssemblyPart();
            var assembly = part.Load(File.OpenRead(assemblyPath));
            var resourcesToCopy = GetResourcesToCopy(assembly);
            return resourcesToCopy.Select(resource => FileExtensions.Separator + PlayerFolder + GetRelativePath(resource)).ToList();
        }

        private static IEnumerable<string> GetResourcesToCopy(Assembly assembly)
        {
            // Every manifest resource is kept except names ending in the preview page or the
            // player_app script.
            return assembly.GetManifestResourceNames().Where(s => !s.EndsWith(PreviewHtmlResource) && !s.EndsWith(PlayerAppResource));
        }

        private static IEnumerable<string> GetOutputFilesListFromFolder(string resourcesFolder)
        {
            var filePaths = Directory.EnumerateFiles(resourcesFolder, "*.*", SearchOption.AllDirectories);
            // The source folder prefix is cut from each enumerated path; this listing keeps every
            // file found, without exclusions.
            return filePaths.Select(f => FileExtensions.Separator + PlayerFolder + f.Remove(0, resourcesFolder.Length)).ToList();
        }

        /// <summary>
        /// Treats every dot except the last as a folder separator. For example,
        /// ...Html.js.player_lib.js leaves js.player_lib.js, which splits into js, player_lib and
        /// js and becomes &lt;separator&gt;js&lt;separator&gt;player_lib.js.
        /// </summary>
        private static string GetRelativePath(string resource)
        {
            string relative = resource.Substring(ResourcePrefix.Length);
            string[] parts = relative.Split('.');
            string actual = string.Empty;
            for (int i = 0; i < parts.Length - 1; i++)
                actual += FileExtensions.Separator + parts[i];
            actual += "." + parts.Last();
            return actual;
        }

        private static void StoreFile(string path, Stream inputStream)
        {
            // Missing parent folders are created, and FileMode.Create overwrites any existing file
            // at the path.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream outputStream = File.Open(path, FileMode.Create))
                inputStream.CopyTo(outputStream);
        }

        public Task CreateShare(Share.IShareProjectContent projectContent, ShareOptions options)
        {
            // Any kind other than Prototype, not only Library, takes the library path.
            if (_kind != Share.ShareKind.Prototype)
                return CreateLibraryShare(projectContent);

            return CreatePrototypeShare(projectContent, options);
        }

        public Task AddAsset(string assetName, byte[] data)
        {
            // Library shares contain only the zip, so assets are dropped and a completed task is
            // returned.
            if (_kind == Share.ShareKind.Library)
                return TaskEx.CompletedTask();

            try
            {
                // Null data writes nothing but is still reported as success.
                if (data != null)
                {
                    // assetName may contain subfolders; they are created under assets before the
                    // write.
                    string filePath = System.IO.Path.Combine(_folder, AssetsDirectory, assetName);
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    File.WriteAllBytes(filePath, data);
                }
                return TaskEx.CompletedTask();
            }
            catch (Exception e)
            {
                // Errors are returned through the Task instead of being thrown to the caller.
                return TaskEx.FailedTask(e);
            }
        }

        public Task AddThumbnail(string screenPath, string fileName, byte[] data)
        {
            if (_kind == Share.ShareKind.Library)
                return TaskEx.CompletedTask();

            try
            {
                if (data != null)
                {
                    // Stored as thumbs/<screenPath>/<fileName>, creating any intermediate folders
                    // first.
                    string filePath = System.IO.Path.Combine(_folder, ThumbnailDirectory, screenPath, fileName);
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    File.WriteAllBytes(filePath, data);
                }
                return TaskEx.CompletedTask();
            }
            catch (Exception e)
            {
                return TaskEx.FailedTask(e);
            }
        }

        // \brief steps needed for preparign folder in Index.html mode
        private void ShareProject(Dictionary<string, string> serializedProjectItems, ShareOptions options)
        {
            // prototype.html is read from the already-copied player folder, so CopyPlayerResources
            // must run before this method.
            string prototypePath = _folder + FileExtensions.Separator + PlayerFolder + FileExtensions.Separator + PrototypeHtmlFileName;
            string prototypeContent = File.ReadAllText(prototypePath);

            // add startup script to the html before player_lib is loaded
            string startup = GetStartupScript(serializedProjectItems, options);
            // The base script goes first in head, and the startup scripts go last before the
            // closing tag, so the base href is set before any relative data-uri or require path is
            // used.
            prototypeContent = prototypeContent.Replace(HeadTag, HeadTag + ChangeBaseScript);
            prototypeContent = prototypeContent.Replace(HeadCloseTag, startup + HeadCloseTag);
            prototypeContent = prototypeContent.Replace(BodyTag, BodyTagWithLoad);
            prototypeContent = prototypeContent.Replace(PlayerAppReference, string.Empty); //no reference to player app

            // The rewritten page becomes Index.html at the share root, and the template is deleted
            // so that only one entry page remains.
            File.WriteAllText(_folder + FileExtensions.Separator + IndexHtmlFileName, prototypeContent);
            File.Delete(prototypePath);
        }

        private string GetStartupScript(Dictionary<string, string> serializedProjectItems, ShareOptions options)
        {
            var sb = new StringBuilder();
            foreach (var kv in serializedProjectItems)
            {
                // Each project item becomes an inline XML script block whose data-uri is "../"
                // plus its escaped key, relative to the player base.
                sb.Append(string.Format("<script data-uri=\"../{0}\" type=\"application/xml\">{1}</script>\n", ToUri(kv.Key), kv.Value));
            }
            // Option lines must land between ScriptPart1 and ScriptPart2, because part 1 leaves
            // the require callback open.
            sb.Append(ScriptPart1);

            // add script according to options
            sb.Append(options.ShowAnnotations ? ScriptNotesOn : ScriptNotesOff);
            sb.Append(options.HighlightInteractions ? ScriptHighlightOn : ScriptHighlightOff);
            sb.Append(options.EnableCodeGen ? ScriptCodeGenOn : ScriptCodeGenOff);

            sb.Append("\n");
            sb.Append(ScriptPart2);

            return sb.ToString();
        }

        private string ToUri(string key)
        {
            const string separator = "/";
            const int uriPrefix = 1;
            // Example: \Screens\My Home.screen becomes /Screens/My Home.screen and splits into "",
            // Screens and My Home.screen. Each segment is lower-cased and escaped, and the joined
            // result /screens/my%20home.screen loses its leading slash.
            var parts = key.Replace("\\", "/").Split('/');

            // The final ToLowerInvariant also lower-cases the hex digits of percent escapes, such
            // as %C3 becoming %c3.
            var uri = string.Join(separator, parts.Select(t => Uri.EscapeDataString(t.ToLowerInvariant()))).ToLowerInvariant();
            return uri.StartsWith("/") ? uri.Substring(uriPrefix) : uri;
        }

        private void CopyPlayerResources()
        {
            _Log.Log(LogLevel.Debug, "Starting CopyPlayerResourses");
            var resourcesFolder = NativeExtensions.GetHtmlResourcesFolder();
            // Uses the same file-versus-folder test as GetOutputFilesList, so the listed paths and
            // the copied files come from the same source.
            if (File.Exists(resourcesFolder))
                CopyPlayerResourcesFromAssembly(resourcesFolder);
            else
                CopyPlayerResourcesFromFolder(resourcesFolder);
            _Log.Log(LogLevel.Debug, "Ending CopyPlayerResourses");
        }

        private void CopyPlayerResourcesFromFolder(string resourcesFolder)
        {
            _Log.Log(LogLevel.Debug, "Starting CopyPlayerResourcesFromFolder");
            var destinationPath = _folder + FileExtensions.Separator + PlayerFolder;
            // preview.html and player_app.js are excluded here; the prototype template is copied
            // and later rewritten by ShareProject.
            CopyFolderContents(resourcesFolder, destinationPath, new List<string> { PreviewHtmlFile, PlayerAppFile });
            _Log.Log(LogLevel.Debug, "End CopyPlayerResourcesFromFolder");
        }

        private void CopyPlayerResourcesFromAssembly(string assemblyPath)
        {
            _Log.Log(LogLevel.Debug, "Starting CopyPlayerResourcesFromAssembly");
            var part = new AssemblyPart();
            var assembly = part.Load(File.OpenRead(assemblyPath));
            var resourcesToCopy = GetResourcesToCopy(assembly);

            foreach (var resource in resourcesToCopy)
            {
                _Log.Log(LogLevel.Debug, "Copied " + resource);
                var playerResource = assembly.GetManifestResourceStream(resource);
                // Each resource stream is written to player plus its dotted name rebuilt as
                // folders by GetRelativePath.
                StoreFile(_folder + FileExtensions.Separator + PlayerFolder + GetRelativePath(resource), playerResource);
            }
            _Log.Log(LogLevel.Debug, "End CopyPlayerResourcesFromAssembly");
        }

        private void CopyFolderContents(string sourceFolder, string destinationFolder, List<string> exceptions)
        {
            _Log.Log(LogLevel.Debug, "Starting CopyFolderContents " + destinationFolder);

            // The whole directory tree is recreated first, including empty folders, by swapping
            // the source prefix for the destination in each path.
            foreach (var d in Directory.EnumerateDirectories(sourceFolder, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(d.Replace(sourceFolder, destinationFolder));

            foreach (var newPath in Directory.EnumerateFiles(sourceFolder, "*.*", SearchOption.AllDirectories))
            {
                // Exclusions match by path suffix, so a matching file name is skipped at any
                // depth.
                if (exceptions.Any(e => newPath.EndsWith(e)))
                    _Log.Log(LogLevel.Debug, "Avoid copying " + newPath);
                else
                {
                    // The third argument lets existing files in the destination be overwritten.
                    File.Copy(newPath, newPath.Replace(sourceFolder, destinationFolder), true);
                    _Log.Log(LogLevel.Debug, "Copying " + newPath);
                }
            }
        }
        private Task CreateLibraryShare(Share.IShareProjectContent projectContent)
        {
            try
            {
                var filePath = System.IO.Path.Combine(_folder, GetOutputLibraryName());
                // The stream from GetProjectZipStream(false) is written as the share's only file.
                StoreFile(filePath, projectContent.GetProjectZipStream(false));

                _Log.Log(LogLevel.Debug, "Ending CreateLibaryShare");
                return TaskEx.CompletedTask();
            }
            catch (Exception e)
            {
                return TaskEx.FailedTask(e);
            }
        }

        private Task CreatePrototypeShare(Share.IShareProjectContent projectContent, ShareOptions options)
        {
            try
            {
                // The player files must be in place before ShareProject reads prototype.html from
                // them.
                CopyPlayerResources();
                ShareProject(projectContent.GetProjectContent(), options);

                _Log.Log(LogLevel.Debug, "Ending CreatePrototypeShare");
                return TaskEx.CompletedTask();
            }
            catch (Exception e)
            {
                return TaskEx.FailedTask(e);
            }
        }

        private string GetOutputLibraryName()
        {
            return _fileNameWhenScreenpartLibrary + ".library";
        }
    }
}
