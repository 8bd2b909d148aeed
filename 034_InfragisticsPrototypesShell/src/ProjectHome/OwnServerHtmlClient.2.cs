/*
 * Publishes a prototype to a local share folder as a self-contained HTML player. CreateShare first
 * copies the player files into a player subfolder. If the configured resources path is an existing
 * file, they come from the embedded resources of that assembly; otherwise they come from the
 * folder at that path. It then rewrites the copied prototype.html into Index.html at the folder
 * root, with the serialized project items and the share options written into it. AddAsset writes
 * asset bytes under assets, and GetOutputFilesList predicts the player file paths by making the
 * same choice of source.
 */
namespace Infragistics.Prototypes.Shell.ProjectHome
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Reflection;
    using System.Diagnostics;
    using System.Collections.Generic;
    using Infragistics.UX.Logging;
    using Infragistics.Prototypes.Platform;
    using Infragistics.Prototypes.Services.Share;
    using Infragistics.Prototypes.Services;
    using Infragistics.Prototypes.IO;
    using Infragistics.Prototypes.Extensions;

    /// <summary>
    /// Client sharing implementation for an own/private server share implementation with HTML Player.
    /// </summary>
    public class OwnServerHtmlClient : IShareLocalClient
    {
        // player resource parameters
        private const string ResourcePrefix = "Infragistics.Prototypes.Player.Html.";
        /// <summary>
        /// Matched by suffix in GetResourcesToCopy and kept out of the player files copied from an
        /// assembly.
        /// </summary>
        private const string PreviewHtmlResource = "Infragistics.Prototypes.Player.Html.preview.html";
        private const string PlayerAppResource = "Infragistics.Prototypes.Player.Html.js.player_app.js";

        /// <summary>
        /// File-name counterparts of the two excluded resources, used when copying from a folder;
        /// they are matched with EndsWith against full paths.
        /// </summary>
        private const string PlayerAppFile = "player_app.js";
        private const string PreviewHtmlFile = "preview.html";
        private const string IndexHtmlFileName = "Index.html";
        private const string PrototypeHtmlFileName = "prototype.html";

        private const string PlayerFolder = "player";

        // html page parameters
        private const string TitleTag = "<title>";
        private const string HeadTag = "<head>";
        private const string BodyTag = "<body";
        private const string BodyTagWithLoad = "<body onload=\"load()\"";
        /// <summary>
        /// Removed from the page so RequireJS does not load js/player_app.js on its own, a file
        /// that is never copied; the player starts through the injected load() function instead.
        /// </summary>
        private const string PlayerAppReference = "data-main=\"js/player_app.js\"";

        // startup script parameters
        private const string ScriptPart1 = "            <script type='text/javascript'> \n                function load() { \n                    require.config({ waitSeconds: 60 }); \n                    require(['require', 'js/player_lib'], function (require) { \n                        require(['config', 'shell', 'devices', 'css!../player/css/player_lib'], function (config, shell, devices) { \n                            config.EnableInitialScreen = false; \n                            config.initialize(); \n                            config.ProjectPath = \"../\";\n";
        private const string ScriptPart2 = "                            new shell.PlayerShell().run(); \n                        }); \n                    }); \n                }  \n             </script>";
        private const string ScriptHighlightOn = "                            config.ShowHighlight = true;\n";
        private const string ScriptHighlightOff = "                            config.ShowHighlight = false;\n";
        private const string ScriptNotesOn = "                            config.ShowNotes = true;\n";
        private const string ScriptNotesOff = "                            config.ShowNotes = false;\n";
        private const string ScriptCodeGenOn = "                            config.EnableExportPrototype = true;\n";
        private const string ScriptCodeGenOff = "                            config.EnableExportPrototype = false;\n";

        // html6 base tag script
        private const string ChangeBaseScript = "<base href=\" / \" />\n<script type=\"text/javascript\">document.getElementsByTagName(\"base\")[0].href = window.location.toString().substring(0, window.location.toString().lastIndexOf(\"/\") + 1) + \"player/\";</script> \n<meta http-equiv=\"x-ua-compatible\" content=\"IE=edge\" />";

        // project resources
        private const string AssetsDirectory = "assets";

        /// <summary>
        /// Share root: player files go to its player subfolder, Index.html to the root itself, and
        /// assets to its assets subfolder.
        /// </summary>
        private readonly string _folder;
        private readonly string _projectName;
        private readonly ShareOptions _options;

        private static readonly ILog _Log = Infragistics.UX.Logging.LogFactory.GetLogger(typeof(OwnServerHtmlClient));

        /// <summary>
        /// Creates a new instance of <see cref="OwnServerHtmlClient"/>.
        /// </summary>
        /// <param name="folder">Share folder.</param>
        /// <param name="projectName">Project name.</param>
        /// <param name="options">Share Options</param>
        public OwnServerHtmlClient(string folder, string projectName, ShareOptions options)
        {
            _folder = folder;
            _projectName = projectName;
            _options = options; 
        }

        /// <summary>
        /// Gets files that are created on share.
        /// </summary>
        /// <returns>Files.</returns>
        public IEnumerable<string> GetOutputFilesList()
        {
            // The path counts as an assembly when a file exists there and as a directory
            // otherwise, the same test CopyPlayerResources makes.
            var jsAssemblyPath = NativeExtensions.GetHtmlResourcesFolder();
            if (File.Exists(jsAssemblyPath))
            {
                return GetOutputFilesList(jsAssemblyPath);
            }

            return GetOutputFilesListFromFolder(jsAssemblyPath);            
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
                // Order matters: ShareProject reads player/prototype.html, which exists only after
                // the player files are copied.
                CopyPlayerResources();        
                ShareProject(projectContent.GetProjectContent(), _options);

                _Log.Log(LogLevel.Trace, "Ending CreateShare");

                // Success hands back the project name; any exception from copying or page
                // generation is logged and reported as Unknown rather than thrown.
                callback(_projectName);                
            }
            catch (Exception exception)
            {
                _Log.Log(Infragistics.UX.Logging.LogLevel.Trace, "Exception on CreateShare: " + exception.Message);
                errCallback(ShareServiceResult.Unknown);
            }
        }

        public void AddAsset(string shareId, string assetName, byte[] asset, Action callback, Action<ShareServiceResult> errCallback)
        {
            try
            {
                // The path is relative to the share root; creating the parent directory lets
                // assetName contain subfolders. shareId is not used, and an existing file is
                // overwritten.
                string assetPath = Path.Combine(_folder, AssetsDirectory, assetName);
                Directory.CreateDirectory(Path.GetDirectoryName(assetPath));
                File.WriteAllBytes(assetPath, asset);
                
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
        }

        /// <summary>
        /// Lists the paths the assembly branch writes: Separator, player, then the path
        /// GetRelativePath derives from each resource name.
        /// </summary>
        private static IEnumerable<string> GetOutputFilesList(string assemblyPath)
        {
            AssemblyPart part = new AssemblyPart();
            var assembly = part.Load(File.OpenRead(assemblyPath));
            var resources = GetResourcesToCopy(assembly);

            return resources.Select(resource => FileExtensions.Separator + PlayerFolder + GetRelativePath(resource)).ToList();
        }

        private static IEnumerable<string> GetResourcesToCopy(Assembly assembly)
        {
            // Suffix matching drops the preview page and player_app.js; every other manifest
            // resource in the assembly is copied.
            return assembly.GetManifestResourceNames().Where(s => !s.EndsWith(PreviewHtmlResource) && !s.EndsWith(PlayerAppResource));
        }

        private static IEnumerable<string> GetOutputFilesListFromFolder(string resourcesFolder)
        {
            var files = Directory.EnumerateFiles(resourcesFolder, "*.*", SearchOption.AllDirectories);
            // Keeps the part of each full path after the resources folder and prefixes it with
            // Separator and player.
            return files.Select(f => FileExtensions.Separator + PlayerFolder + f.Remove(0, resourcesFolder.Length)).ToList();
        }

        private static string GetRelativePath(string resource)
        {
            // Resource names encode folders with dots. After the prefix is cut, every dot but the
            // last becomes a Separator: js.player_lib.js becomes Separator js Separator
            // player_lib.js. A name such as a.b.c.js likewise yields three levels, a, b and c.js.
            var split = resource.Substring(ResourcePrefix.Length);

            var nameParts = split.Split('.');

            var relativeName = string.Empty;
            for (var i = 0; i < nameParts.Length - 1; i++)
            {
                relativeName += FileExtensions.Separator + nameParts[i];
            }

            // The last segment is taken as the extension and rejoined with a dot.
            relativeName += "." + nameParts.Last();

            return relativeName;
        }

        private static void StoreFile(string path, Stream inputStream)
        {
            // Missing parent folders are created first; FileMode.Create truncates an existing
            // file, so a repeated share overwrites earlier output.
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            using (var stream = File.Open(path, FileMode.Create))
            {
                inputStream.CopyTo(stream);
            }
        }

        /// <summary>
        /// Turns the copied prototype.html into the share's start page.
        /// </summary>
        void ShareProject(Dictionary<string, string> serializedProjectItems, ShareOptions options)
        {
            // Create scripts and remove external prototype.html
            var previewPath = _folder + FileExtensions.Separator + PlayerFolder + FileExtensions.Separator + PrototypeHtmlFileName;
            // The file comes from the player resources copied just before; if it is absent, the
            // exception reaches the handler in CreateShare.
            var htmlContent = File.ReadAllText(previewPath);
            var jsContent = GetStartupScript(serializedProjectItems, options);
            // string.Replace changes every occurrence, so the scripts go before each <title> and
            // the base script after each <head> in the template.
            htmlContent = htmlContent.Replace(TitleTag, jsContent + TitleTag);
            htmlContent = htmlContent.Replace(HeadTag, HeadTag + ChangeBaseScript);
            // Matching the bare "<body" prefix keeps any attributes: <body class="x"> becomes
            // <body onload="load()" class="x">.
            htmlContent = htmlContent.Replace(BodyTag, BodyTagWithLoad);
            htmlContent = htmlContent.Replace(PlayerAppReference, string.Empty);

            // Index.html sits one level above the player files; the base href script and
            // ProjectPath "../" bridge that gap.
            File.WriteAllText(_folder + FileExtensions.Separator + IndexHtmlFileName, htmlContent);

            // remove original prototype file
            File.Delete(previewPath);
        }

        string GetStartupScript(Dictionary<string, string> serializedProjectItems, ShareOptions options)
        {
            var stringBuilder = new StringBuilder();

            // Each project item becomes an inline XML script block. Its id is the key made safe by
            // GetSafeUrlId, and its value is inserted as is.
            foreach (var item in serializedProjectItems)
            {
                stringBuilder.Append(string.Format("<script id=\"{0}\" type=\"application/xml\">{1}</script>\n", GetSafeUrlId(item.Key), item.Value));
            }

            stringBuilder.Append(ScriptPart1);
            // Each option emits an explicit true or false line, so none of these three flags is
            // left to the player's config defaults.
            stringBuilder.Append(options.ShowAnnotations ? ScriptNotesOn : ScriptNotesOff);
            stringBuilder.Append(options.HighlightInteractions ? ScriptHighlightOn : ScriptHighlightOff);
            stringBuilder.Append(options.EnableCodeGen ? ScriptCodeGenOn : ScriptCodeGenOff);
            stringBuilder.Append("\n");
            stringBuilder.Append(ScriptPart2);
            return stringBuilder.ToString();
        }

        string GetSafeUrlId(string key)
        {
            // Both slash kinds map to #, and one leading # is dropped: \pages\Home.xml becomes
            // pages#Home.xml.
            var filename = key.Replace("\\", "#").Replace('/', '#');

            if (filename.StartsWith("#"))
            {
                filename = filename.Substring(1);
            }

            return filename;
        }

        private void CopyPlayerResources()
        {
            _Log.Log(Infragistics.UX.Logging.LogLevel.Trace, "Starting CopyPlayerResourses");

            var jsAssemblyPath = NativeExtensions.GetHtmlResourcesFolder();

            // check first the js project, if exist copy from assembly file, if dosen't copy from the html resources folder.
            if (File.Exists(jsAssemblyPath))
            {
                CopyPlayerResourcesFromAssembly(jsAssemblyPath);
            }
            else
            {
                CopyPlayerResourcesFromFolder(jsAssemblyPath);
            }                        

             _Log.Log(Infragistics.UX.Logging.LogLevel.Trace, "Ending CopyPlayerResourses");           
        }

        private void CopyPlayerResourcesFromFolder(string resourcesFolder)
        {
            _Log.Log(Infragistics.UX.Logging.LogLevel.Trace, "Starting CopyPlayerResourcesFromFolder");
            
            // preview.html and player_app.js are left out here, just as the assembly branch leaves
            // out their resources.
            CopyFolderContents(
                resourcesFolder, 
                _folder + FileExtensions.Separator + PlayerFolder,
                new List<string>() { PreviewHtmlFile, PlayerAppFile }
                );

            _Log.Log(Infragistics.UX.Logging.LogLevel.Trace, "End CopyPlayerResourcesFromFolder");            
        }

        private void CopyPlayerResourcesFromAssembly(string assemblyPath) 
        {
            _Log.Log(Infragistics.UX.Logging.LogLevel.Trace, "Starting CopyPlayerResourcesFromAssembly");

            AssemblyPart part = new AssemblyPart();
            // The assembly is loaded through AssemblyPart from a file stream; resource streams are
            // then read from the loaded assembly.
            var assembly = part.Load(File.OpenRead(assemblyPath));
            var resources = GetResourcesToCopy(assembly);

            foreach (var resource in resources)
            {
                _Log.Log(Infragistics.UX.Logging.LogLevel.Trace, "Copied " + resource);
                Stream resourceStream = assembly.GetManifestResourceStream(resource);

                // The destination mirrors the folder layout encoded in the resource name, for
                // example player/js/player_lib.js under the share root.
                StoreFile(_folder + FileExtensions.Separator + PlayerFolder + GetRelativePath(resource), resourceStream);
            }

            _Log.Log(Infragistics.UX.Logging.LogLevel.Trace, "End CopyPlayerResourcesFromAssembly");            
        }

        private void CopyFolderContents(string sourceFolder, string destinationFolder, List<string> exceptions)
        {
           _Log.Log(Infragistics.UX.Logging.LogLevel.Trace, "Starting CopyFolderContents " + destinationFolder); 

            //Create all of the directories
            foreach (var directory in Directory.EnumerateDirectories(sourceFolder, "*", SearchOption.AllDirectories))
            {
                // Directories are created first because File.Copy does not create missing folders;
                // Replace swaps every occurrence of the source path within the string.
                Directory.CreateDirectory(directory.Replace(sourceFolder, destinationFolder));
            }

            //Copy all the files
            foreach (var newPath in Directory.EnumerateFiles(sourceFolder, "*.*", SearchOption.AllDirectories))
            {
                // The check compares the end of the full path, so a file in any subfolder whose
                // name ends with an excluded name is skipped.
                if (exceptions.Any(e => newPath.EndsWith(e)))
                {
                    _Log.Log(Infragistics.UX.Logging.LogLevel.Trace, "Avoid copying " + newPath);
                    continue;
                }
                // Overwrite is enabled, so sharing into a previously used folder replaces older
                // player files.
                File.Copy(newPath, newPath.Replace(sourceFolder, destinationFolder), true);
                _Log.Log(Infragistics.UX.Logging.LogLevel.Trace, "Copying " + newPath);
            }
        }
    }
}
