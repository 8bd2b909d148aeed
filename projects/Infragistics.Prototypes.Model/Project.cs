using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Files;
using Infragistics.UX.IO;

namespace Infragistics.Prototypes.Model
{
    /// <summary>
    /// Represents a Prototypes project that may include one or more screens.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Project : DataObject, IFolder, IFileContainer
    {
        public const string NewProjectPrefix = "Project";

        public static readonly DataType DataTypeInstance;
        public static readonly DataProperty IdProperty;
        public static readonly DataProperty NameProperty;
        public static readonly DataProperty FilesProperty;
        public static readonly DataProperty SharesProperty;
        public static readonly DataProperty IsForLooseFilesProperty;
        public static readonly DataProperty IsNewProperty;
        public static readonly DataProperty HomepageViewProperty;
        public static readonly DataProperty StartScreensProperty;
        public static readonly DataProperty DefaultsProperty;
        public static readonly DataProperty IndigoVersionProperty;
        public static readonly DataProperty ScreenpartsCategoriesProperty;
        public static readonly DataProperty ImportsProperty;
        public static readonly DataProperty RecentColorsProperty;
        public static readonly DataProperty LastUsedFontsProperty;
        public static readonly DataProperty ProjectHomeSortTypeProperty;

        private string _id;
        private DataPropertyReadWriteExpression<Project, string> _name;
        private DataCollection<File> _files;
        private DataCollection<File> _shares;
        private bool _isForLooseFiles;
        private bool _isNew;
        private DocRef _homepageView;
        private DataCollection<DocRef> _startScreens;
        private ProjectDefaults _defaults;
        private string _indigoVersion;
        private DataCollection<ScreenpartsCategory> _screenpartsCategories;
        private DataCollection<string> _imports;
        private DataCollection<string> _recentColors;
        private DataCollection<string> _lastUsedFonts;
        private ProjectHomeSortType _projectHomeSortType;

        /// <summary>
        /// The file extension for a prototypes project file.
        /// </summary>
        /// <value>
        /// The file extension.
        /// </value>
        public static string FileExtension { get { return ".proj"; } }

        /// <summary>
        /// Gets the name of a sub-folder that may contain an image assets.
        /// </summary>
        /// <value>
        /// The name of the assets folder.
        /// </value>
        public static string AssetsFolderName {get { return "assets"; }}


        public static string ScreenPartsFolderName { get { return "Screenparts"; } }

        public static string ArchiveFolderName { get { return "_archive"; } }

        public static string RecentArchiveSubFolder { get { return "recent"; } }

        /// <summary>
        /// Gets the folder path where assets (e.g. images) are located, whether inside the project
        /// folder or not.
        /// </summary>
        /// <value>
        /// The absolute folder path, to the project's assets, or <see
        /// cref="AssetsFolderName"/> if the project is a loose files project.
        /// </value>
        public string AssetsFolderPath
        {
            get
            {
                var parent = this.ProjectFile.ParentFolder as File;
                if (parent != null)
                    return Path.Combine(parent.FullName, AssetsFolderName);
                return AssetsFolderName;
            }
        }

        public string ArchiveFolderPath
        {
            get
            {
                return Path.Combine(this.ProjectFile.RootFolder.FullName, ArchiveFolderName);
            }
        }

        public IFolder AssetsFolder
        {
            get { return Files.FirstOrDefault(f => f is IFolder && IsAssetFolder(f.Name)) as IFolder; }
        }
        public IFolder ScreenPartsFolder
        {
            get { return Files.FirstOrDefault(f => f is IFolder && IsScreenPartsFolder(f.Name)) as IFolder; }
        }

        /// <summary>
        /// Gets the folder path where screenparts are located, whether inside the project
        /// folder or not.
        /// </summary>
        /// <value>
        /// The absolute folder path, to the project's sceenparts, or <see
        /// cref="ScreenPartsFolderName"/> if the project is a loose files project.
        /// </value>
        public string ScreenPartsFolderPath
        {
            get
            {
                var parent = this.ProjectFile.ParentFolder as File;
                if (parent != null)
                    return Path.Combine(parent.FullName, ScreenPartsFolderName);
                return ScreenPartsFolderName;
            }
        }

        public File ProjectFile
        {
            get { return File.GetSource(this); }
        }

        public Folder ProjectFolder
        {
            get
            {
                var projFile = this.ProjectFile;
                return projFile != null ? projFile.Parent as Folder : null;
            }
        }

        public bool IsEmpty
        {
            get { return !this.HasFiles(); }
        }

        public IEnumerable<Folder> GetLibraryFolders()
        {
            Func<File, bool> filter = (f) => f.IsLibraryFolder;
            
            var folders = new List<Folder>();
            foreach (var file in this.Files)
            {
                folders.AddRange(file.GetAllFolders(filter));
            }
            return folders;
        }

        /// <summary>
        /// Gets a reference to this document.
        /// </summary>
        /// <value>
        /// A reference to this document.
        /// </value>
        public DocRef Reference
        {
            get { return DocRef.GetDocumentId(this); }
        }

        public string ArchiveRecentFolderPath
        {
            get
            {
                return Path.Combine(this.ArchiveFolderPath, RecentArchiveSubFolder);
            }
        }

        #region IFolder Members

        string IFolder.FullName
        {
            get
            {
                var projFolder = this.ProjectFolder;
                return projFolder == null ? string.Empty : projFolder.FullName;
            }
        }

        Project IFolder.Project
        {
            get { return this; }
        }

        #endregion

        /// <summary>
        /// Creates a project with the specified indigo version.
        /// </summary>
        /// <param name="indigoVersion">The indigo version.</param>
        public static Project CreateProject(string indigoVersion)
        {
            return new Project { IndigoVersion = indigoVersion, IsNew = true };
        }

        public static DocRef GetImageDocRef(string imageName)
        {
            return new DocRef(Path.Combine(
                AssetsFolderName, imageName));
        }

        public static bool IsScreenPartsFolder(string name)
        {
            return string.Compare(name, ScreenPartsFolderName, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public static bool IsAssetFolder(string name)
        {
            return name.ToLowerInvariant() == AssetsFolderName;
        }

        public static bool IsArchiveFolder(string name)
        {
            return name.ToLowerInvariant() == ArchiveFolderName;
        }

        public IEnumerable<File> EnumerateFiles(Func<File, bool> filter = null)
        {
            return this.GetFiles(filter);
        }

        public File GetFile(DocRef content, bool checkIfRelative = false)
        {
            if (checkIfRelative && content.IsRelative)
            {
                var projectFolder = this.ProjectFolder;
                if (projectFolder != null)
                    content = new DocRef(content.Source, projectFolder.FullName);
            }
            return ((IFolder)this).GetFile(content);
        }

        /// <summary>
        /// Gets an absolute path to the asset, regardless of whether the project is an actualy
        /// project or a loose files project.
        /// </summary>
        /// <param name="relativeProjectPath">The relative path, which might actually be a fake
        /// relative path for old source in a loose files project.</param>
        public string GetAssetAbsolutePath(string relativeProjectPath)
        {
            
            var imageName = Path.GetFileName(relativeProjectPath);
            if (this.AssetsFolder != null)
            {
                if(this.IsForLooseFiles)
                {
                    var file = this.AssetsFolder.Files.FirstOrDefault(f => f.Name == imageName) as Files.Image;
                    if (file != null)
                    {
                        // This case keeps existing pages that were saved before the 
                        // improved image handling refactoring from breaking.
                        return file.OriginalPath;
                    }
                }
                else
                {
                    return Path.Combine(this.AssetsFolderPath, imageName);
                }
            }
            
            return relativeProjectPath;
        }

        public string DumpToString()
        {
            string result = string.Empty;
            foreach(var file in Files)
            {
                result += file.PrintAsString("");
            }
            return result;
        }

        public IEnumerable<File> GetAllFiles()
        {
            var files = new List<File>();
            foreach (var file in this.Files)
            {
                files.AddRange(file.GetAllFiles());
            }
            return files;
        }

        public void RemoveFile(File file)
        {
            FolderExtensions.RemoveFile(this, file);
        }

        public void MergeFiles(Project sourceProject)
        {
            FolderExtensions.MergeFiles(this, sourceProject);
        }

        public bool IsStartScreen(File file)
        {
            return this.StartScreens.Contains(file.Content);
        }

        public IFolder CreateScreenPartsFolder()
        {
            Folder folder = new Folder { Name = Project.ScreenPartsFolderName };
            this.Files.Add(folder);
            return folder;
        }

        public IFolder CreateAssetsFolder()
        {
            Folder folder = new Folder { Name = Project.AssetsFolderName };
            this.Files.Add(folder);
            return folder;
        }

        private void OnInitialized()
        {
            Id = Extensions.Base32.ToBase32String(Guid.NewGuid().ToByteArray()).Substring(0, 12);
        }

        static Project()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model", "Project", DataTypeKind.Class,
                typeof(Project), typeof(DataObject), null, t => new Project(), LoadTypeMembers, null);

            IdProperty = DataProperty.Create(DataTypeInstance, "Id", typeof(string), string.Empty,
                DataPropertyFlags.None);
            NameProperty = DataProperty.Create(DataTypeInstance, "Name", typeof(string), string.Empty,
                DataPropertyFlags.Calculated | DataPropertyFlags.NotUndoable | DataPropertyFlags.Transient | DataPropertyFlags.None);
            FilesProperty = DataProperty.Create(DataTypeInstance, "Files", typeof(DataCollection<File>), null,
                DataPropertyFlags.NotUndoable | DataPropertyFlags.Transient);
            SharesProperty = DataProperty.Create(DataTypeInstance, "Shares", typeof(DataCollection<File>), null,
                DataPropertyFlags.None);
            IsForLooseFilesProperty = DataProperty.Create(DataTypeInstance, "IsForLooseFiles", typeof(bool), false,
                DataPropertyFlags.None);
            IsNewProperty = DataProperty.Create(DataTypeInstance, "IsNew", typeof(bool), false,
                DataPropertyFlags.NotUndoable);
            HomepageViewProperty = DataProperty.Create(DataTypeInstance, "HomepageView", DocRefDataType.Instance, null,
                DataPropertyFlags.None);
            StartScreensProperty = DataProperty.Create(DataTypeInstance, "StartScreens", typeof(DataCollection<DocRef>), null,
                DataPropertyFlags.None);
            DefaultsProperty = DataProperty.Create(DataTypeInstance, "Defaults", typeof(ProjectDefaults), new ProjectDefaults(),
                DataPropertyFlags.None);
            IndigoVersionProperty = DataProperty.Create(DataTypeInstance, "IndigoVersion", typeof(string), "1",
                DataPropertyFlags.None);
            ScreenpartsCategoriesProperty = DataProperty.Create(DataTypeInstance, "ScreenpartsCategories", typeof(DataCollection<ScreenpartsCategory>), null,
                DataPropertyFlags.None);
            ImportsProperty = DataProperty.Create(DataTypeInstance, "Imports", typeof(DataCollection<string>), null,
                DataPropertyFlags.None);
            RecentColorsProperty = DataProperty.Create(DataTypeInstance, "RecentColors", typeof(DataCollection<string>), null,
                DataPropertyFlags.None);
            LastUsedFontsProperty = DataProperty.Create(DataTypeInstance, "LastUsedFonts", typeof(DataCollection<string>), null,
                DataPropertyFlags.None);
            ProjectHomeSortTypeProperty = DataProperty.Create(DataTypeInstance, "ProjectHomeSortType", ProjectHomeSortTypeDataType.Instance, ProjectHomeSortType.RecentlyChanged,
                DataPropertyFlags.None);

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var rootMetadata = new RootModelMetadata { Version = "4" };
            DataObjectImpl.AddMetadata(DataTypeInstance, rootMetadata);
        }

        public Project()
        {
            Initialize();
            OnInitialized();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 15;
            collection.Add(IdProperty);
            collection.Add(NameProperty);
            collection.Add(FilesProperty);
            collection.Add(SharesProperty);
            collection.Add(IsForLooseFilesProperty);
            collection.Add(IsNewProperty);
            collection.Add(HomepageViewProperty);
            collection.Add(StartScreensProperty);
            collection.Add(DefaultsProperty);
            collection.Add(IndigoVersionProperty);
            collection.Add(ScreenpartsCategoriesProperty);
            collection.Add(ImportsProperty);
            collection.Add(RecentColorsProperty);
            collection.Add(LastUsedFontsProperty);
            collection.Add(ProjectHomeSortTypeProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(IdProperty, _id);
            writer.WriteCollection(FilesProperty, this.Files);
            writer.WriteCollection(SharesProperty, this.Shares);
            writer.WriteBool(IsForLooseFilesProperty, _isForLooseFiles);
            writer.WriteBool(IsNewProperty, _isNew);
            writer.WriteObject(HomepageViewProperty, _homepageView);
            writer.WriteCollection(StartScreensProperty, StartScreens);
            writer.WriteDataObject(DefaultsProperty, _defaults);
            writer.WriteString(IndigoVersionProperty, _indigoVersion);
            writer.WriteCollection(ScreenpartsCategoriesProperty, ScreenpartsCategories);
            writer.WriteCollection(ImportsProperty, Imports);
            writer.WriteCollection(RecentColorsProperty, RecentColors);
            writer.WriteCollection(LastUsedFontsProperty, LastUsedFonts);
            writer.WriteObject(ProjectHomeSortTypeProperty, _projectHomeSortType);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            if (prop == IdProperty)
                return Id;
            if (prop == NameProperty)
                return Name;
            if (prop == FilesProperty)
                return this.Files;
            if (prop == IsNewProperty)
                return IsNew;
            if (prop == SharesProperty)
                return this.Shares;
            if (prop == ImportsProperty)
                return Imports;
            if (prop == DefaultsProperty)
                return Defaults;
            if (prop == HomepageViewProperty)
                return HomepageView;
            if (prop == StartScreensProperty)
                return StartScreens;
            if (prop == RecentColorsProperty)
                return RecentColors;
            if (prop == IndigoVersionProperty)
                return IndigoVersion;
            if (prop == LastUsedFontsProperty)
                return LastUsedFonts;
            if (prop == IsForLooseFilesProperty)
                return IsForLooseFiles;
            if (prop == ProjectHomeSortTypeProperty)
                return this.ProjectHomeSortType;
            if (prop == ScreenpartsCategoriesProperty)
                return ScreenpartsCategories;
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            if (prop == IdProperty)
            {
                Id = (string)value;
                return;
            }
            if (prop == NameProperty)
            {
                Name = (string)value;
                return;
            }
            if (prop == FilesProperty)
                DataObjectImpl.ThrowCannotSetCollectionProperty("Files");
            if (prop == IsNewProperty)
            {
                IsNew = (bool)value;
                return;
            }
            if (prop == SharesProperty)
                DataObjectImpl.ThrowCannotSetCollectionProperty("Shares");
            if (prop == ImportsProperty)
                DataObjectImpl.ThrowCannotSetCollectionProperty("Imports");
            if (prop == DefaultsProperty)
            {
                Defaults = (ProjectDefaults)value;
                return;
            }
            if (prop == HomepageViewProperty)
            {
                HomepageView = (DocRef)value;
                return;
            }
            if (prop == StartScreensProperty)
                DataObjectImpl.ThrowCannotSetCollectionProperty("StartScreens");
            if (prop == RecentColorsProperty)
                DataObjectImpl.ThrowCannotSetCollectionProperty("RecentColors");
            if (prop == IndigoVersionProperty)
            {
                IndigoVersion = (string)value;
                return;
            }
            if (prop == LastUsedFontsProperty)
                DataObjectImpl.ThrowCannotSetCollectionProperty("LastUsedFonts");
            if (prop == IsForLooseFilesProperty)
            {
                IsForLooseFiles = (bool)value;
                return;
            }
            if (prop == ProjectHomeSortTypeProperty)
            {
                this.ProjectHomeSortType = (ProjectHomeSortType)value;
                return;
            }
            if (prop == ScreenpartsCategoriesProperty)
                DataObjectImpl.ThrowCannotSetCollectionProperty("ScreenpartsCategories");
            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            Id = string.Empty;
            _name = new DataPropertyReadWriteExpression<Project, string>(this, NameProperty,
                (o, e) => e.RegisterDependency<File>(File.GetSource(e.RegisterDependency<Project>(o, "Source")), "NameWithoutExtension").NameWithoutExtension,
                (o, v) => { File.GetSource(o).NameWithoutExtension = v; });
            Defaults = new ProjectDefaults();
            IndigoVersion = "1";
            this.ProjectHomeSortType = ProjectHomeSortType.RecentlyChanged;
        }

        public string Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Id");
                    DataObjectImpl.SetValue(this, IdProperty, value, null, ref _id);
                }
            }
        }

        public string Name
        {
            get { return _name.Evaluate(); }
            set { _name.SetValue(value); }
        }

        public DataCollection<File> Files
        {
            get
            {
                if (_files == null)
                    _files = new DataCollection<File>(this, FilesProperty);
                return _files;
            }
        }

        public DataCollection<File> Shares
        {
            get
            {
                if (_shares == null)
                    _shares = new DataCollection<File>(this, SharesProperty);
                return _shares;
            }
        }

        public bool IsForLooseFiles
        {
            get { return _isForLooseFiles; }
            set
            {
                if (_isForLooseFiles != value)
                    DataObjectImpl.SetValue(this, IsForLooseFilesProperty, value, null, ref _isForLooseFiles);
            }
        }

        public bool IsNew
        {
            get { return _isNew; }
            set
            {
                if (_isNew != value)
                    DataObjectImpl.SetValue(this, IsNewProperty, value, null, ref _isNew);
            }
        }

        public DocRef HomepageView
        {
            get { return _homepageView; }
            set
            {
                if (_homepageView != value)
                    DataObjectImpl.SetValue(this, HomepageViewProperty, value, null, ref _homepageView);
            }
        }

        public DataCollection<DocRef> StartScreens
        {
            get
            {
                if (_startScreens == null)
                    _startScreens = new DataCollection<DocRef>(this, StartScreensProperty);
                return _startScreens;
            }
        }

        public ProjectDefaults Defaults
        {
            get { return _defaults; }
            set
            {
                if (!ReferenceEquals(_defaults, value))
                    DataObjectImpl.SetDataObjectValue(this, DefaultsProperty, value, null, ref _defaults);
            }
        }

        public string IndigoVersion
        {
            get { return _indigoVersion; }
            set
            {
                if (_indigoVersion != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "IndigoVersion");
                    DataObjectImpl.SetValue(this, IndigoVersionProperty, value, null, ref _indigoVersion);
                }
            }
        }

        public DataCollection<ScreenpartsCategory> ScreenpartsCategories
        {
            get
            {
                if (_screenpartsCategories == null)
                    _screenpartsCategories = new DataCollection<ScreenpartsCategory>(this, ScreenpartsCategoriesProperty);
                return _screenpartsCategories;
            }
        }

        public DataCollection<string> Imports
        {
            get
            {
                if (_imports == null)
                    _imports = new DataCollection<string>(this, ImportsProperty);
                return _imports;
            }
        }

        public DataCollection<string> RecentColors
        {
            get
            {
                if (_recentColors == null)
                    _recentColors = new DataCollection<string>(this, RecentColorsProperty);
                return _recentColors;
            }
        }

        public DataCollection<string> LastUsedFonts
        {
            get
            {
                if (_lastUsedFonts == null)
                    _lastUsedFonts = new DataCollection<string>(this, LastUsedFontsProperty);
                return _lastUsedFonts;
            }
        }

        public ProjectHomeSortType ProjectHomeSortType
        {
            get { return _projectHomeSortType; }
            set
            {
                if (_projectHomeSortType != value)
                    DataObjectImpl.SetValue(this, ProjectHomeSortTypeProperty, value, null, ref _projectHomeSortType);
            }
        }
    }
}
