/*
 * Models the project tree: File is a DataObject node and Folder subclasses it to hold children.
 * Each node's kind comes from its type and the extension of its Name, and its paths are rebuilt on
 * every read by walking the Parent chain upward. The constructors attach the new file to a parent
 * folder's Files, and the static Create overloads build a fresh, unattached folder chain ending in
 * one file. Queries for the owning container, project root and modification time also climb Parent
 * links, and the last one consults the weakly held loaded content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.UX.IO;

namespace Infragistics.Prototypes.Model.Files
{
    public partial class File : DataObject
    {
        /// <summary>
        /// These are compared with == in the Is* properties, so "a.SCREEN" is not a screen. The
        /// Is*Extension helpers further down lower-case both sides instead.
        /// </summary>
        public const string ScreenExtension = ".screen";
        public const string StoryboardExtension = ".story";
        public const string ScreenPartExtension = ".screenpart";
        public const string LibraryExtension = ".library";

        private bool _isNew;

        /// <summary>
        /// The content whose Source is this file (set by SetSource), held weakly so the file does
        /// not keep a closed document alive.
        /// </summary>
        private WeakReference _loadedContent;

        /// <summary>
        /// Every property is set before the file is added to parentFolder.Files as the last step.
        /// Created is stamped in UTC.
        /// </summary>
        public File(IFolder parentFolder, string name, DocRef content, bool isNew)
            : this()
        {
            IsNew = isNew;
            Content = content;
            Name = name;
            Created = DateTime.UtcNow;
            
            parentFolder.Files.Add(this);
        }

        public File(IFolder parentFolder, string name, DocRef content, bool isNew, bool isRecovered)
            : this()
        {
            IsNew = isNew;
            IsRecovered = isRecovered;
            Content = content;
            Name = name;
            Created = DateTime.UtcNow;

            parentFolder.Files.Add(this);
        }

        /// <summary>
        /// Leaves Content, IsNew and IsRecovered at their defaults, and adds the file to the parent
        /// before Created is stamped.
        /// </summary>
        public File(IFolder parentFolder, string name):
            this()
        {
            Name = name;
            parentFolder.Files.Add(this);
            Created = DateTime.UtcNow;
        }

        public bool WasCreatedFromNavigation { get; set; }

        public bool IsNew
        {
            get { return this._isNew; }
            set         {
                // The field is stored before UpdateDependencies runs, so anything it triggers
                // reads the new value.
                this._isNew = value;
                this.UpdateDependencies("IsNew");
            }
        }

        public bool IsFolder{
            get
            {
                // Depends on the runtime type, not the name, so a Folder named "x.library" is a
                // library folder and never a library file.
                return this is Folder;
            }
        }

        public bool IsScreen
        {
            get
            {
                return Extension != null && Extension == ScreenExtension;
            }
        }

        public bool IsLibraryFile
        {
            get
            {
                // IsLibraryFile and IsLibraryFolder split the same extension by IsFolder.
                // IsScreen, IsScreenPart and IsStoryboard do not check IsFolder at all.
                return !IsFolder && Extension != null && Extension == LibraryExtension;
            }
        }

        public bool IsLibraryFolder
        {
            get
            {
                return IsFolder && Extension != null && Extension == LibraryExtension;
            }
        }

        public bool IsScreenPart
        {
            get
            {
                return Extension != null && Extension == ScreenPartExtension;
            }
        }

        public bool IsStoryboard
        {
            get
            {
                return Extension != null && Extension == StoryboardExtension;
            }
        }

        public bool IsCorrupt { get; set; }

        public bool IsDuplicate { get; set; }

        public bool IsConflicted { get; set; }

        public bool WasAddedInRefresh { get; set; }

        public bool WasOverwritten { get; set; }

        /// <summary>
        /// When the content loaded from this file (the object whose Source is this file) was last
        /// changed; before its first change, or while it is not loaded, when the file was last
        /// written (or else created).
        /// </summary>
        public DateTime LastModifiedDate
        {
            get
            {
                // The target is null if nothing was loaded, if it has been collected, or if it is
                // not a DataObject. Each of these falls through to the file times.
                DataObject source = this._loadedContent != null ? this._loadedContent.Target as DataObject : null;
                DateTime modified = source != null ? DocumentTransactionManager.GetLastModificationTime(source) : DateTime.MinValue;
                // DateTime.MinValue is the "no change recorded" value, so loaded content that was
                // never edited still reports the file time.
                if (modified != DateTime.MinValue)
                {
                    return modified;
                }

                // A LastWriteTimeAfterRefresh of MinValue counts as unset, and Created is used
                // instead.
                return this.LastWriteTimeAfterRefresh != DateTime.MinValue ? this.LastWriteTimeAfterRefresh : this.Created;
            }
        }

        /// Name sans extension
        public string NameWithoutExtension
        {
            get
            {
                return Path.GetFileNameWithoutExtension(this.Name);
            }
            set
            {
                // The extension survives: setting "" on "a.screen" gives "Unnamed.screen".
                if (string.IsNullOrEmpty(value))
                {
                    value = "Unnamed";
                }

                // A value that contains a dot is kept whole. Setting "x.y" on "a.screen" gives
                // "x.y.screen", whose name part then reads back as "x.y".
                this.Name = value + this.Extension;
            }
        }

        /// file extension
        public string Extension
        {
            get
            {
                return Path.GetExtension(this.Name);
            }
        }

        public string FullName
        {
            get
            {
                // AppendPath recurses to the topmost File first, so segments come out root-first.
                var builder = new StringBuilder();
                this.AppendPath(builder);
                return builder.ToString();
            }
        }

        /// <summary>
        /// FilePath relative to the root folder.
        /// </summary>
        public string RelativeName
        {
            get
            {
                if(RootFolder != null)
                {
                    // Trimming matters for the placeholder root named " ": its FullName trims to
                    // "", so nothing is cut and the whole FullName follows the separator.
                    var rootPath = RootFolder.FullName.Trim();
                    // The separator is added in front of whatever follows the root's path, without
                    // looking at the first character of that remainder.
                    return Path.Separator + FullName.Substring(rootPath.Length);
                }

                return Path.Separator + FullName;
            }
        }

        /// Complete path without the file name and extension.
        public string FullPathNoName
        {
            get
            {
                string fn = FullName;
                // Drops the last Name.Length characters, so a trailing separator remains.
                // "Root\a\b.screen" becomes "Root\a\".
                return fn.Substring(0, fn.Length - Name.Length);
            }
        }

        /// <summary>
        /// Relative path without the file/folder name and extension.
        /// </summary>
        public string RelativePath
        {
            get
            {
                if (RootFolder != null)
                {
                    var rootPath = RootFolder.FullName.Trim();
                    // The remainder still ends with this file's own Name. For root "C:\P" and
                    // FullName "C:\P\a\b.screen" it is "\a\b.screen".
                    var relativePath = FullName.Substring(rootPath.Length);

                    // Exactly one leading separator is ensured: it is prepended only when the
                    // remainder does not already start with one.
                    if (relativePath.Length > 0 && relativePath[0] == Path.Separator)
                    {
                        return relativePath;
                    }

                    return Path.Separator + relativePath;
                }

                // With no root, the result is just the separator.
                return Path.Separator.ToString();
            }
        }

        /// <summary>
        /// Relative path to the file/folder without the file/folder name itself.
        /// </summary>
        public string RelativeFolder
        {
            get
            {
                // This removes the trailing Name text, then any leading separators.
                return RelativePath.ReplaceLastOccurrence(Name, string.Empty).TrimStart(Path.Separator);
            }
        }

        public string Tooltip
        {
            get
            {
                // A new file shows only its name. Otherwise it shows its content's full name when
                // Content is set, and falls back to its own FullName.
                if (IsNew)
                {
                    return this.Name;
                }

                if ((Content != null) && (Content!= default(DocRef)))
                {
                    return Content.FullName;
                }

                return FullName;
            }
        }

        public IFolder ParentFolder
        {
            get
            {
                return this.Parent as IFolder;
            }
        }

        public Folder RootFolder
        {
            get
            {
                // A direct child of a Project takes its root from the project file. A Project
                // without one gets a new unattached Folder named " " on each read.
                var p = ParentFolder as Project;

                if(p != null)
                {
                    if (p.ProjectFile != null)
                        return p.ProjectFile.RootFolder;
                    else
                        return new Folder {Name = " "};
                }

                var folder = ParentFolder as Folder;

                // Climbs folder by folder until a parent is a Project or a folder has no Parent,
                // and that parentless folder is the root. If a parent is neither a Folder nor a
                // Project, folder becomes null and null is returned.
                while (folder != null && folder.Parent != null)
                {
                    p = folder.ParentFolder as Project;

                    if(p != null)
                    {
                        if (p.ProjectFile != null)
                            return p.ProjectFile.RootFolder;
                        else
                            return new Folder {Name = " "};
                    }

                    folder = folder.ParentFolder as Folder;
                }

                return folder;
            }
        }

        public static readonly string[] ImageExtensions = new [] { ".jpg", ".jpeg", ".png" };

        public static bool IsValidImageExtension(string fileName)
        {
            // Checks only the suffix and ignores case, so "photo.JPG" counts.
            return ImageExtensions.Any(ie => fileName.EndsWith(ie, StringComparison.OrdinalIgnoreCase));
        }

        public static File Create(string fullPath)
        {
            // The whole directory string becomes the name of one root Folder. The relative path
            // passed on is a lone separator, which splits to no subfolders, so the file sits
            // directly under that folder.
            var folder = Path.GetDirectoryName(fullPath);
            var fileName = Path.GetFileNameWithoutExtension(fullPath);
            var fileExtention = Path.GetExtension(fullPath);

            return Create(folder, Path.Separator.ToString(), fileName, fileExtention);
        }

        /// <summary>
        /// Generates files, including the parent folders if necessary.
        /// </summary>
        public static File Create(string rootFolder, string name, string fileExtension)
        {
            return Create(rootFolder, Path.Separator.ToString(), name, fileExtension);
        }

        /// <summary>
        /// Generates files, including the parent folders if necessary.
        /// </summary>
        public static File Create(string rootFolder, string relativePath, string name, string fileExtension)
        {
            // Nothing is looked up in an existing tree: every call builds new Folder objects, and
            // the top one has no parent.
            var f = new Folder { Name = rootFolder };
            // RemoveEmptyEntries drops empty segments, so "\a\\b\" gives [a, b]. Create("R",
            // "\a\b\", "x", ".screen") then builds R, a, b and x.screen.
            var folders = relativePath.Split(new[] { Path.Separator }, StringSplitOptions.RemoveEmptyEntries).ToList();
            Folder sf;

            // The first segment is hung under the root here, and the loop below nests the rest one
            // level deeper each time.
            if (folders.Count > 0)
            {
                sf = new Folder{Name=folders[0]};
                f.Files.Add(sf);
                folders.Remove(folders[0]);
            }
            else
            {
                sf = f;
            }

            foreach (var t in folders)
            {
                var newFolder = new Folder{Name = t};
                sf.Files.Add(newFolder);
                sf = newFolder;
            }

            // The File constructor adds the file to sf.Files. Callers reach the folders only
            // through Parent.
            return new File(sf, name + fileExtension);
        }

        public static bool IsValidProjectExtension(string fullFileName)
        {
            try
            {
                var ext = Path.GetExtension(fullFileName);

                // Matches ignoring case. Any exception thrown while reading the extension is
                // reported as false.
                return ext != null && ext.ToLower() == Project.FileExtension.ToLower();
            }
            catch
            {
                return false;
            }
        }

        public static bool IsValidLibraryExtension(string fullFileName)
        {
            try
            {
                var ext = Path.GetExtension(fullFileName);

                return ext != null && ext.ToLower() == File.LibraryExtension.ToLower();
            }
            catch
            {
                return false;
            }
        }

        public Project GetProject()
        {
            return GetContainer<Project>();
        }

        public T GetContainer<T>() where T : DataObject, IFileContainer
        {
            // Starts with this node, so GetContainer<Folder>() called on a Folder returns that
            // folder.
            object curObj = this;

            while (true)
            {
                var obj = curObj as T;
                if (obj != null)
                {
                    return obj;
                }

                var file = curObj as File;
                
                // The climb ends with null at the first ancestor that is neither T nor a File,
                // including a null Parent.
                if(file == null)
                {
                    return null;
                }

                curObj = file.Parent;
            }
        }

        public override string ToString()
        {
            return FullName;
        }

        public string PrintAsString(string prefix = "")
        {
            var folder = this as Folder;
            string content = string.Empty;

            if (folder != null)
            {
                // Folders print without their extension and indent each child four more spaces.
                // Every entry starts with a newline, so the result does too.
                content += Environment.NewLine + string.Format("{0} + {1} ", prefix, NameWithoutExtension);
                
                foreach (var file in folder.Files)
                {
                    content += file.PrintAsString(prefix + "    ");
                }
            }
            else
            {
                content += Environment.NewLine + string.Format("{0} + {1} ", prefix, Name);
            }

            return content;
        }

        public virtual IEnumerable<Folder> GetAllFolders(Func<File, bool> criteria)
        {
            // A plain file holds no folders. Folder overrides this to walk its children.
            return new List<Folder>();
        }

        public virtual IEnumerable<File> GetAllFiles()
        {
            var list = new List<File>();
            // A plain file contributes only itself. Folder's override gathers these so that only
            // non-folder files are listed.
            list.Add(this);
            return list;
        }

        private void AppendPath(StringBuilder builder)
        {
            var parentFile = this.Parent as File;
            
            // At the top of the chain, a Project parent that is not for loose files and has a
            // ProjectFile puts its project file's folder path in front.
            if (parentFile == null)
            {
                var parent = this.Parent as Project;

                if (parent != null && !parent.IsForLooseFiles)
                {
                    // if parent project is referenced by project file, add the folder that contains the project file
                    if (parent.ProjectFile != null)
                    {
                        // ToString returns FullName, so this recurses through the project file's
                        // own ancestors.
                        var parentFolder = parent.ProjectFile.ParentFolder.ToString();

                        // A Name that already begins with that folder path, ignoring case, is used
                        // as it stands. With folder "C:\Work", "Root" becomes "C:\Work\Root" but
                        // "C:\Work\Root" is unchanged.
                        if (!this.Name.ToLowerInvariant().StartsWith(parentFolder.ToLowerInvariant()))
                        {
                            builder.Append(parentFolder);
                            builder.Append(Path.Separator);
                        }
                        builder.Append(this.Name);
                    }
                    else
                    {
                        builder.Append(this.Name);
                    }

                }
                else
                {
                    builder.Append(this.Name);
                }
            }
            else
            {
                // The parent writes its path first, then the separator and this name are appended.
                parentFile.AppendPath(builder);
                builder.Append(Path.Separator);
                builder.Append(this.Name);
            }
        }

        private void OnNamePropertyChanged(string oldValue, string newValue)
        {
            // An empty name is replaced with "Unnamed", and this call returns without raising the
            // dependency updates itself.
            if (string.IsNullOrEmpty(newValue))
            {
                this.Name = "Unnamed";
                return;
            }

            // Only this node's derived names are refreshed. Nothing here touches children, whose
            // FullName also includes this name.
            this.UpdateDependencies("NameWithoutExtension");
            this.UpdateDependencies("Extension");
            this.UpdateDependencies("FullName");
        }
    }
}
