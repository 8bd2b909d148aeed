using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using System.IO;
using Infragistics.Prototypes.Model.Serialization;
using Infragistics.Prototypes.Model.Serialization.Legacy;

namespace Infragistics.Prototypes.Model.Files
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class File : DataObject
    {
        #region Member

        public const string PathSeparator = "\\";
        public const string ScreenExtension = ".screen";
        public const string StoryboardExtension = ".story";
        public const string ScreenPartExtension = ".screenpart";

        #region Private Members

        private bool _isNew = default(bool);
        private DateTime _created = default(DateTime);
        private string _name = default(string);
        private string _description = default(string);
        private bool _isArchived = default(bool);
        private string _autoRecoverPath = default(string);
        private bool _isRecovered = default(bool);
        private DateTime _recoverFileSaveDate = default(DateTime);
        private DocRef _content = default(DocRef);
        private IFileContainer _parent = default(IFileContainer);

        #endregion // Private Members

        #region Public Members

        /// <summary>
        /// Initializes a new instance of the <see cref="File"/> class.
        /// </summary>
        public File()
        {
            this.Initialize();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="File"/> class.
        /// </summary>
        /// <param name="parentFolder"></param>
        /// <param name="name"></param>
        /// <param name="content"></param>
        /// <param name="isNew"></param>
        public File(IFolder parentFolder, string name, DocRef content, bool isNew)
            : this()
        {
            IsNew = isNew;
            Content = content;
            Name = name;
            Created = DateTime.UtcNow;
            parentFolder.Files.Add(this);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="File"/> class.
        /// </summary>
        /// <param name="parentFolder"></param>
        /// <param name="name"></param>
        /// <param name="content"></param>
        /// <param name="isNew"></param>
        /// <param name="isRecovered"></param>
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
        /// Initializes a new instance of the <see cref="File"/> class.
        /// </summary>
        /// <param name="parentFolder"></param>
        /// <param name="name"></param>
        public File(IFolder parentFolder, string name)
            : this()
        {
            Name = name;
            parentFolder.Files.Add(this);
            Created = DateTime.UtcNow;
        }

        /// <summary>
        /// Gets/sets flag is set if the file was created from navigation
        /// </summary>
        public bool WasCreatedFromNavigation { get; set; }

        /// <summary>
        /// Gets/sets flag indicates if the file has never been saved.
        /// </summary>
        public bool IsNew
        {
            get { return _isNew; }
            set
            {
                _isNew = value;
                this.UpdateDependencies("IsNew");
            }
        }

        /// <summary>
        /// Gets a flag indicating if this object represents a folder.
        /// </summary>
        public bool IsFolder
        {
            get
            {
                return this is Folder;
            }
        }

        /// <summary>
        /// Gets a flag indicating if this file is a screen.
        /// </summary>
        public bool IsScreen
        {
            get
            {
                return this.Extension != null && this.Extension == ScreenExtension;
            }
        }
        /// <summary>
        /// Gets a flag indicating if this file is a screen part.
        /// </summary>
        public bool IsScreenPart
        {
            get
            {
                return this.Extension != null && this.Extension == ScreenPartExtension;
            }
        }
        /// <summary>
        /// Gets a flag indicating if this file is a storyboard.
        /// </summary>
        public bool IsStoryboard
        {
            get
            {
                return this.Extension != null && this.Extension == StoryboardExtension;
            }
        }

        /// <summary>
        /// Gets/sets the name of the file. Works correctly regardless of the file type (folder or regular text  file).
        /// </summary>
        public string NameWithoutExtension
        {
            get { return Path.GetFileNameWithoutExtension(Name); }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    value = "Unnamed";
                }

                Name = value + Extension;
            }
        }
        /// <summary>
        /// Gets the extension of the file. Includes the dot.
        /// </summary>
        public string Extension
        {
            get
            {
                return Path.GetExtension(Name);
            }
        }
        /// <summary>
        /// Gets full path of the file.
        /// </summary>
        public string FullName
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                AppendPath(builder);
                return builder.ToString();
            }
        }
        /// <summary>
        /// Gets file path relative to project folder.
        /// <remarks>Includes file name. For folders only the folder name.</remarks>
        /// </summary>
        public string RelativeName
        {
            get
            {
                if (RootFolder != null)
                {
                    string root = RootFolder.FullName.Trim();
                    string fullName = FullName.Substring(root.Length);
                    return FileExtensions.Separator + fullName;
                }

                return FileExtensions.Separator + this.FullName;
            }
        }
        /// <summary>
        /// Gets the full path of the list but without the last item which is the file name.
        /// </summary>
        public string FullPathNoName
        {
            get
            {
                var fullName = this.FullName;
                return fullName.Substring(0, fullName.Length - this.Name.Length);
            }
        }
        /// <summary>
        /// Gets the path of the folder where the current object resides, relative to the project folder.
        /// </summary>
        public string RelativePath
        {
            get
            {
                if (RootFolder != null)
                {
                    var root = RootFolder.FullName.Trim();
                    var fullName = FullName.Substring(root.Length);
                    return fullName.StartsWith(FileExtensions.Separator) ? fullName : FileExtensions.Separator + fullName;
                }

                return FileExtensions.Separator;
            }
        }
        /// <summary>
        /// Gets the path of the current item's container folder, relative to the project folder.
        /// </summary>
        public string RelativeFolder
        {
            get { return RelativePath.ReplaceLastOccurrence(Name, string.Empty).TrimStart(Convert.ToChar(FileExtensions.Separator)); }
        }
        /// <summary>
        /// Gets a user friendly tooltip for the file;
        /// </summary>
        public string Tooltip
        {
            get
            {
                return this.IsNew ? Name : (this.Content != null ? this.Content.FullName : this.FullName);
            }
        }

        /// <summary>
        /// Used when filtering.
        /// </summary>
        public IFolder ParentFolder
        {
            get
            {
                return this.Parent as IFolder;
            }
        }
        /// <summary>
        /// Gets the Project (root folder) in which this file is defined.
        /// </summary>
        public Folder RootFolder
        {
            get
            {
                var prjFile = this.ParentFolder as Project;
                if (prjFile != null)
                {
                    return prjFile.ProjectFile != null ? prjFile.ProjectFile.RootFolder : new Folder { Name = " " };
                }

                var test = this.ParentFolder as Folder;
                while (test != null && test.Parent != null)
                {
                    prjFile = test.ParentFolder as Project;

                    if (prjFile != null)
                    {
                        return prjFile.ProjectFile != null ? prjFile.ProjectFile.RootFolder : new Folder { Name = " " };
                    }

                    test = test.ParentFolder as Folder;
                }

                return test;
            }
        }
        /// <summary>
        /// Gets/sets if the file is corrupt. Not a model property.
        /// </summary>
        public bool IsCorrupt { get; set; }
        /// <summary>
        /// Gets/sets if the file is a duplicate. Not a model property.
        /// </summary>
        public bool IsDuplicate { get; set; }

        public static bool IsImage(string fileName)
        {
            return ImageExtensions.Any(ie => ie.Equals(Path.GetExtension(fileName), StringComparison.OrdinalIgnoreCase));
        }

        #endregion // Public Members

        #endregion // Member

        /// <summary>
        /// Shortcut to create a new file.
        /// </summary>
        /// <param name="rootFolder"></param>
        /// <param name="name"></param>
        /// <param name="fileExtension"></param>
        /// <returns></returns>
        public static File Create(string rootFolder, string name, string fileExtension)
        {
            return Create(rootFolder, FileExtensions.Separator, name, fileExtension);
        }
        /// <summary>
        /// Shortcut to create a new file. Checks to see if intermediate folders exist.
        /// </summary>
        /// <param name="rootFolder"></param>
        /// <param name="relativePath"></param>
        /// <param name="name"></param>
        /// <param name="fileExtension"></param>
        /// <returns></returns>
        public static File Create(string rootFolder, string relativePath, string name, string fileExtension)
        {
            var rootFold = new Folder { Name = rootFolder };

            List<string> segments = relativePath.Split(new[] { FileExtensions.Separator }, StringSplitOptions.RemoveEmptyEntries).ToList();
            Folder fold;
            if (segments.Count > 0)
            {
                fold = new Folder { Name = segments[0] };
                rootFold.Files.Add(fold);
                segments.Remove(segments[0]);
            }
            else
            {
                fold = rootFold;
            }

            foreach (string segment in segments)
            {
                var newFolder = new Folder { Name = segment };
                fold.Files.Add(newFolder);
                fold = newFolder;
            }

            return new File(fold, name + fileExtension);
        }
        /// <summary>
        /// Finds the Project ancestor for the current file.
        /// </summary>
        /// <returns></returns>
        public Project GetProject()
        {
            return GetContainer<Project>();
        }
        /// <summary>
        /// Finds the closest ancestor of the given type for the current file.
        /// </summary>
        /// <returns></returns>
        public T GetContainer<T>() where T : DataObject, IFileContainer
        {
            object obj = this;
            while (true)
            {
                var t = obj as T;
                if (t != null)
                {
                    return t;
                }

                var fileItem = obj as File;
                if (fileItem == null)
                {
                    return null;
                }

                obj = fileItem.Parent;
            }
        }
        /// <summary>
        /// Provides the full path to this instance.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this.FullName;
        }

        private void AppendPath(StringBuilder builder)
        {
            //Could be null if parent is schema object.
            var folder = this.Parent as File;
            if (folder == null)
            {
                // if the parent is a Project file, we don't add it's name,
                // rather we add the folder of the project file

                // BUT
                // if this is a loose file (not part of a project/SLN/Workspace) we add the file name
                var proj = this.Parent as Project;
                if (proj != null && !proj.IsForLooseFiles)
                {
                    // for load errors, ProjectFile will be null
                    if (proj.ProjectFile != null)
                    {
                        var pfFullName = proj.ProjectFile.ParentFolder.ToString();
                        if (!Name.ToLowerSafe().StartsWith(pfFullName.ToLowerSafe()))
                        {
                            builder.Append(pfFullName);
                            builder.Append(FileExtensions.Separator);
                        }
                    }
                    // else the project wasn't loaded properly, so only the name is added
                }

                builder.Append(Name);
            }
            else
            {
                folder.AppendPath(builder);
                builder.Append(FileExtensions.Separator);
                builder.Append(Name);
            }
        }

        private void OnNamePropertyChanged(string oldValue, string newValue)
        {
            if (string.IsNullOrEmpty(newValue))
            {
                this.Name = "Unnamed";
                return;
            }

            UpdateDependencies("NameWithoutExtension");
            UpdateDependencies("Extension");
            UpdateDependencies("FullName");
        }

        /// <summary>
        /// Creates a corresponding item from a FileInfo object.
        /// </summary>
        /// <param name="file"></param>
        /// <remarks>Uses the full path.</remarks>
        /// <returns></returns>
        public static File Create(FileInfo file)
        {
            return Create(file.Directory.FullName, Path.GetFileNameWithoutExtension(file.Name), file.Extension);
        }

        /// <summary>
        /// Gets the source file attached to the given object.
        /// </summary>
        public static File GetSource(DataObject obj)
        {
            return (File)SourceExtensionProperty.GetValue(obj);
        }

        /// <summary>
        /// Attaches the given source file to the given object.
        /// </summary>
        public static void SetSource(DataObject obj, File value)
        {
            SourceExtensionProperty.SetValue(obj, value);
        }

        #region Generated Members

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 10;
            collection.Add(CreatedProperty);
            collection.Add(NameProperty);
            collection.Add(DescriptionProperty);
            collection.Add(IsArchivedProperty);
            collection.Add(AutoRecoverPathProperty);
            collection.Add(IsRecoveredProperty);
            collection.Add(RecoverFileSaveDateProperty);
            collection.Add(ContentProperty);
            collection.Add(ParentProperty);
            collection.Add(SourceExtensionProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteDateTime(CreatedProperty, _created);
            writer.WriteString(NameProperty, _name);
            writer.WriteString(DescriptionProperty, _description);
            writer.WriteBool(IsArchivedProperty, _isArchived);
            writer.WriteString(AutoRecoverPathProperty, _autoRecoverPath);
            writer.WriteBool(IsRecoveredProperty, _isRecovered);
            writer.WriteDateTime(RecoverFileSaveDateProperty, _recoverFileSaveDate);
            writer.WriteObject(ContentProperty, _content);
            writer.WriteObject(ParentProperty, _parent);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            if (prop == CreatedProperty)
                return Created;
            if (prop == NameProperty)
                return Name;
            if (prop == DescriptionProperty)
                return Description;
            if (prop == IsArchivedProperty)
                return IsArchived;
            if (prop == AutoRecoverPathProperty)
                return AutoRecoverPath;
            if (prop == IsRecoveredProperty)
                return IsRecovered;
            if (prop == RecoverFileSaveDateProperty)
                return RecoverFileSaveDate;
            if (prop == ContentProperty)
                return Content;
            if (prop == ParentProperty)
                return Parent;

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            if (prop == CreatedProperty)
            {
                Created = (DateTime)value;
                return;
            }
            if (prop == NameProperty)
            {
                Name = (string)value;
                return;
            }
            if (prop == DescriptionProperty)
            {
                Description = (string)value;
                return;
            }
            if (prop == IsArchivedProperty)
            {
                IsArchived = (bool)value;
                return;
            }
            if (prop == AutoRecoverPathProperty)
            {
                AutoRecoverPath = (string)value;
                return;
            }
            if (prop == IsRecoveredProperty)
            {
                IsRecovered = (bool)value;
                return;
            }
            if (prop == RecoverFileSaveDateProperty)
            {
                RecoverFileSaveDate = (DateTime)value;
                return;
            }
            if (prop == ContentProperty)
            {
                Content = (DocRef)value;
                return;
            }
            if (prop == ParentProperty)
            {
                DataObjectImpl.ThrowCannotSetParentProperty("Parent");
            }

            base.SetValue(prop, value);
        }

        protected override void SetParent(DataObject parent, DataProperty property)
        {
            var container = parent as IFileContainer;
            if (container != null)
            {
                if (_parent == null)
                {
                    DataObjectImpl.SetValue<IFileContainer>(this, ParentProperty, container, null, ref _parent);
                }
                else
                {
                    DataObjectImpl.ThrowObjectAlreadyHasAParent("Parent");
                }
            }

            base.SetParent(parent, property);
        }

        protected override void UnsetParent(DataObject parent)
        {
            if (parent == _parent && _parent != null)
            {
                DataObjectImpl.SetValue<IFileContainer>(this, ParentProperty, null, null, ref _parent);
            }

            base.UnsetParent(parent);
        }

        private void Initialize()
        {
            Name = "Unnamed";
            Description = string.Empty;
            AutoRecoverPath = string.Empty;
        }

        /// <summary>
        /// Gets/sets the date of creation of this file.
        /// </summary>
        public DateTime Created
        {
            get { return _created; }
            set
            {
                if (_created != value)
                {
                    DataObjectImpl.SetValue<DateTime>(this, CreatedProperty, value, null, ref _created);
                }
            }
        }

        /// <summary>
        /// The name of this component.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Name");
                    DataObjectImpl.SetValue<string>(this, NameProperty, value, OnNamePropertyChanged, ref _name);
                }
            }
        }

        /// <summary>
        /// The description of this component.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Description");
                    DataObjectImpl.SetValue<string>(this, DescriptionProperty, value, null, ref _description);
                }
            }
        }

        /// <summary>
        /// Determines if this component has been archived.
        /// </summary>
        public bool IsArchived
        {
            get { return _isArchived; }
            set
            {
                if (_isArchived != value)
                {
                    DataObjectImpl.SetValue<bool>(this, IsArchivedProperty, value, null, ref _isArchived);
                }
            }
        }

        /// <summary>
        /// Autorecover path and filename.
        /// </summary>
        public string AutoRecoverPath
        {
            get { return _autoRecoverPath; }
            set
            {
                if (_autoRecoverPath != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "AutoRecoverPath");
                    DataObjectImpl.SetValue<string>(this, AutoRecoverPathProperty, value, null, ref _autoRecoverPath);
                }
            }
        }

        /// <summary>
        /// Determines if this component has been recovered from autorecover file.
        /// </summary>
        public bool IsRecovered
        {
            get { return _isRecovered; }
            set
            {
                if (_isRecovered != value)
                {
                    DataObjectImpl.SetValue<bool>(this, IsRecoveredProperty, value, null, ref _isRecovered);
                }
            }
        }

        /// <summary>
        /// The datetime of the autorecovery file save.
        /// </summary>
        public DateTime RecoverFileSaveDate
        {
            get { return _recoverFileSaveDate; }
            set
            {
                if (_recoverFileSaveDate != value)
                {
                    DataObjectImpl.SetValue<DateTime>(this, RecoverFileSaveDateProperty, value, null, ref _recoverFileSaveDate);
                }
            }
        }

        /// <summary>
        /// Reference to an object managed by the backend.
        /// </summary>
        public DocRef Content
        {
            get { return _content; }
            set
            {
                if (_content != value)
                {
                    DataObjectImpl.SetValue<DocRef>(this, ContentProperty, value, null, ref _content);
                }
            }
        }

        /// <summary>
        /// The parent object maintaining a reference to this instance.
        /// </summary>
        public IFileContainer Parent
        {
            get { return _parent; }
        }

        #endregion // Generated Members

        #region Metadata

        public static readonly string[] ImageExtensions = new[] { ".jpg", ".jpeg", ".png" };

        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Files", "File", DataTypeKind.Class, typeof(File), typeof(DataObject), null, t => new File(), LoadTypeMembers, null);

        public static readonly DataProperty CreatedProperty = DataProperty.Create(DataTypeInstance, "Created", typeof(DateTime), DateTime.MinValue, DataPropertyFlags.None);
        public static readonly DataProperty NameProperty = DataProperty.Create(DataTypeInstance, "Name", typeof(string), "Unnamed", DataPropertyFlags.None);
        public static readonly DataProperty DescriptionProperty = DataProperty.Create(DataTypeInstance, "Description", typeof(string), string.Empty, DataPropertyFlags.None);
        public static readonly DataProperty IsArchivedProperty = DataProperty.Create(DataTypeInstance, "IsArchived", typeof(bool), false, DataPropertyFlags.None);
        public static readonly DataProperty AutoRecoverPathProperty = DataProperty.Create(DataTypeInstance, "AutoRecoverPath", typeof(string), string.Empty, DataPropertyFlags.None);
        public static readonly DataProperty IsRecoveredProperty = DataProperty.Create(DataTypeInstance, "IsRecovered", typeof(bool), false, DataPropertyFlags.None);
        public static readonly DataProperty RecoverFileSaveDateProperty = DataProperty.Create(DataTypeInstance, "RecoverFileSaveDate", typeof(DateTime), DateTime.MinValue, DataPropertyFlags.None);
        public static readonly DataProperty ContentProperty = DataProperty.Create(DataTypeInstance, "Content", DocRefDataType.Instance, null, DataPropertyFlags.None);
        public static readonly DataProperty ParentProperty = DataProperty.Create(DataTypeInstance, "Parent", typeof(IFileContainer), null, DataPropertyFlags.Parent | DataPropertyFlags.NotPersistent | DataPropertyFlags.Hidden);
        public static readonly DataProperty SourceExtensionProperty = DataProperty.Create(DataTypeInstance, "Source", typeof(File), null, DataPropertyFlags.NotSetParent | DataPropertyFlags.Extension | DataPropertyFlags.IsExtension);

        #endregion // Metadata
    }
}
