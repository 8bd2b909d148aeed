using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Project : DataObject, IFolder, Files.IFileContainer
	{
		public const String NewProjectPrefix = "Project";
		public static readonly DataType DataTypeInstance;
		public static readonly DataProperty NameProperty;
		public static readonly DataProperty FilesProperty;
		public static readonly DataProperty SharesProperty;
		public static readonly DataProperty IsForLooseFilesProperty;
		public static readonly DataProperty IsNewProperty;
		public static readonly DataProperty HomepageViewProperty;
		public static readonly DataProperty StartScreensProperty;
		public static readonly DataProperty DefaultsProperty;
		public static readonly DataProperty IndigoVersionProperty;
		private DataPropertyReadWriteExpression<Project, String> _name;
		private DataCollection<Files.File> _files;
		private DataCollection<Files.File> _shares;
		private bool _isForLooseFiles = false;
		private bool _isNew = false;
		private DocRef _homepageView;
		private DataCollection<DocRef> _startScreens;
		private ProjectDefaults _defaults;
		private String _indigoVersion;
		
		static Project()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.Model", Project.NewProjectPrefix, DataTypeKind.Object, typeof(Project), typeof(DataObject), null, (t) => { return new Project(); }, LoadTypeMembers, null);
			NameProperty = DataProperty.Create(Project.DataTypeInstance, "Name", typeof(String), String.Empty, DataPropertyFlags.None | DataPropertyFlags.Calculated | DataPropertyFlags.ReadWrite);
			FilesProperty = DataProperty.Create(Project.DataTypeInstance, "Files", typeof(DataCollection<Files.File>), null, DataPropertyFlags.None | DataPropertyFlags.None);
			SharesProperty = DataProperty.Create(Project.DataTypeInstance, "Shares", typeof(DataCollection<Files.File>), null, DataPropertyFlags.None);
			IsForLooseFilesProperty = DataProperty.Create(Project.DataTypeInstance, "IsForLooseFiles", typeof(bool), false, DataPropertyFlags.None);
			IsNewProperty = DataProperty.Create(Project.DataTypeInstance, "IsNew", typeof(bool), false, DataPropertyFlags.None);
			HomepageViewProperty = DataProperty.Create(Project.DataTypeInstance, "HomepageView", Infragistics.Prototypes.Model.DocRefDataType.Instance, null, DataPropertyFlags.None);
			StartScreensProperty = DataProperty.Create(Project.DataTypeInstance, "StartScreens", typeof(DataCollection<DocRef>), null, DataPropertyFlags.None);
			DefaultsProperty = DataProperty.Create(Project.DataTypeInstance, "Defaults", typeof(ProjectDefaults), new ProjectDefaults(), DataPropertyFlags.None);
			IndigoVersionProperty = DataProperty.Create(Project.DataTypeInstance, "IndigoVersion", typeof(String), "1", DataPropertyFlags.None);
			Project.DataTypeInstance.SetMetadataCapacity(1);
			Infragistics.Models.Data.Serialization.RootModelMetadata metadata;
			metadata = new Infragistics.Models.Data.Serialization.RootModelMetadata();
			metadata.Version = "2";
			Project.DataTypeInstance.AddMetadata(metadata);
		}
		public Project()
		{
			this.Initialize();
		}
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 9;
			collection.Add(NameProperty);
			collection.Add(FilesProperty);
			collection.Add(SharesProperty);
			collection.Add(IsForLooseFilesProperty);
			collection.Add(IsNewProperty);
			collection.Add(HomepageViewProperty);
			collection.Add(StartScreensProperty);
			collection.Add(DefaultsProperty);
			collection.Add(IndigoVersionProperty);
		}
		public override DataType GetDataType()
		{
			return Project.DataTypeInstance;
		}
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteCollection(Project.FilesProperty, _files);
			writer.WriteCollection(Project.SharesProperty, _shares);
			writer.WriteBool(Project.IsForLooseFilesProperty, this._isForLooseFiles);
			writer.WriteBool(Project.IsNewProperty, this._isNew);
			writer.WriteObject(Project.HomepageViewProperty, this._homepageView);
			writer.WriteCollection(Project.StartScreensProperty, _startScreens);
			writer.WriteDataObject(Project.DefaultsProperty, this._defaults);
			writer.WriteString(Project.IndigoVersionProperty, this._indigoVersion);
			base.WriteValues(writer);
		}
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			if ((object)prop == (object)Project.NameProperty)
			{
				return this.Name;
			}
			if ((object)prop == (object)Project.FilesProperty)
			{
				return this.Files;
			}
			if ((object)prop == (object)Project.SharesProperty)
			{
				return this.Shares;
			}
			if ((object)prop == (object)Project.IsForLooseFilesProperty)
			{
				return this.IsForLooseFiles;
			}
			if ((object)prop == (object)Project.IsNewProperty)
			{
				return this.IsNew;
			}
			if ((object)prop == (object)Project.HomepageViewProperty)
			{
				return this.HomepageView;
			}
			if ((object)prop == (object)Project.StartScreensProperty)
			{
				return this.StartScreens;
			}
			if ((object)prop == (object)Project.DefaultsProperty)
			{
				return this.Defaults;
			}
			if ((object)prop == (object)Project.IndigoVersionProperty)
			{
				return this.IndigoVersion;
			}
			return base.GetValue(prop, createDefaultInstance);
		}
		protected override void SetValue(DataProperty prop, object value)
		{
			if ((object)prop == (object)Project.NameProperty)
			{
				this.Name = (String)value;
			}
			else
			{
				if ((object)prop == (object)Project.FilesProperty)
				{
					DataObjectImpl.ThrowCannotSetCollectionProperty("Files");
					return;
				}
				if ((object)prop == (object)Project.SharesProperty)
				{
					DataObjectImpl.ThrowCannotSetCollectionProperty("Shares");
					return;
				}
				if ((object)prop == (object)Project.IsForLooseFilesProperty)
				{
					this.IsForLooseFiles = (bool)value;
				}
				else
				{
					if ((object)prop == (object)Project.IsNewProperty)
					{
						this.IsNew = (bool)value;
						return;
					}
					if ((object)prop == (object)Project.HomepageViewProperty)
					{
						this.HomepageView = (DocRef)value;
						return;
					}
					if ((object)prop == (object)Project.StartScreensProperty)
					{
						DataObjectImpl.ThrowCannotSetCollectionProperty("StartScreens");
						return;
					}
					if ((object)prop == (object)Project.DefaultsProperty)
					{
						this.Defaults = (ProjectDefaults)value;
					}
					else
					{
						if ((object)prop == (object)Project.IndigoVersionProperty)
						{
							this.IndigoVersion = (String)value;
							return;
						}
						base.SetValue(prop, value);
					}
				}
			}
		}
		private void Initialize()
		{
			this._name = new DataPropertyReadWriteExpression<Project, String>(this, Project.NameProperty, (o, e) => { e.RegisterDependency<Project>(o, "Source"); Infragistics.Prototypes.Model.Files.File f = Infragistics.Prototypes.Model.Files.File.GetSource(o); e.RegisterDependency<Infragistics.Prototypes.Model.Files.File>(f, "NameWithoutExtension"); return f.NameWithoutExtension; }, (o, v) => { Infragistics.Prototypes.Model.Files.File.GetSource(o).NameWithoutExtension = v; });
			this.Defaults = new ProjectDefaults();
			 this.IndigoVersion = "1";
		}
		
		public static string FileExtension
		{
			get
			{
				return ".proj";
			}
		}
		
		public String Name
		{
			get
			{
				return this._name.Evaluate();
			}
			set
			{
				this._name.SetValue(value);
			}
		}
		public DataCollection<Files.File> Files
		{ 
			get
			{
				if (this._files == null)
				{
					this._files = new DataCollection<Files.File>(this, Project.FilesProperty);
					DataObjectImpl.NotifyCollectionCreated(this, Project.FilesProperty, this._files);
				}
				return this._files;
			}
		}
		public DataCollection<Files.File> Shares
		{ 
			get
			{
				if (this._shares == null)
				{
					this._shares = new DataCollection<Files.File>(this, Project.SharesProperty);
					DataObjectImpl.NotifyCollectionCreated(this, Project.SharesProperty, this._shares);
				}
				return this._shares;
			}
		}
		public bool IsForLooseFiles
		{
			get
			{
				return this._isForLooseFiles;
			}
			set
			{
				if (this._isForLooseFiles != value)
				{
					DataObjectImpl.SetValue<bool>(this, Project.IsForLooseFilesProperty, value, null, ref this._isForLooseFiles);
				}
			}
		}
		public bool IsNew
		{
			get
			{
				return this._isNew;
			}
			set
			{
				if (this._isNew != value)
				{
					DataObjectImpl.SetValue<bool>(this, Project.IsNewProperty, value, null, ref this._isNew);
				}
			}
		}
		public DocRef HomepageView
		{
			get
			{
				return this._homepageView;
			}
			set
			{
				if (this._homepageView != value)
				{
					DataObjectImpl.SetValue<DocRef>(this, Project.HomepageViewProperty, value, null, ref this._homepageView);
				}
			}
		}
		public DataCollection<DocRef> StartScreens
		{ 
			get
			{
				if (this._startScreens == null)
				{
					this._startScreens = new DataCollection<DocRef>(this, Project.StartScreensProperty);
					DataObjectImpl.NotifyCollectionCreated(this, Project.StartScreensProperty, this._startScreens);
				}
				return this._startScreens;
			}
		}
		public ProjectDefaults Defaults
		{
			get
			{
				return this._defaults;
			}
			set
			{
				if ((object)this._defaults != (object)value)
				{
					DataObjectImpl.SetDataObjectValue<ProjectDefaults>(this, Project.DefaultsProperty, value, null, ref this._defaults);
				}
			}
		}
		public String IndigoVersion
		{
			get
			{
				return this._indigoVersion;
			}
			set
			{
				if (this._indigoVersion != value)
				{
					DataObjectImpl.ValidateStringValue(value, "IndigoVersion");
					DataObjectImpl.SetValue<String>(this, Project.IndigoVersionProperty, value, null, ref this._indigoVersion);
				}
			}
		}
			
		public static string AssetsFolderName
		{
			get
			{
				return "assets";
			}
		}

		public string AssetsFolderPath
		{
			get
			{
				var parentFolder = ProjectFile.ParentFolder as Files.File;
				if (parentFolder != null)
				{
					return Path.Combine(parentFolder.FullName, AssetsFolderName);
				}
				else
				{
					return AssetsFolderName;
				}
			}
		}

		public Files.IFolder AssetsFolder
		{
			get
			{
				return this.Files.FirstOrDefault(f => (f is Files.IFolder) && IsAssetFolder(f.NameWithoutExtension)) as Files.IFolder;
			}
		}
		
		public static string ScreenPartsFolderName 
		{ 
			get 
			{ 
				return "Screenparts"; 
			}
		}
		public Files.IFolder ScreenPartsFolder
		{
			get
			{
				return this.Files.FirstOrDefault((f) => (f is Files.IFolder) && IsScreenPartsFolder(f.NameWithoutExtension)) as Files.IFolder;
			}
		}
		
		public string ScreenPartsFolderPath
		{
			get
			{
				var parentFolder = ProjectFile.ParentFolder as Files.File;
				if (parentFolder != null)
				{
					return Path.Combine(parentFolder.FullName, ScreenPartsFolderName);
				}
				else
				{
					return ScreenPartsFolderName;
				}
			}
		}
		public Files.File ProjectFile
		{
			get
			{
				return Infragistics.Prototypes.Model.Files.File.GetSource(this);
			}
		}

		public static string ArchiveFolderName
		{
			get
			{
				return "_archive";
			}
		}

		/// <summary>
		/// Creates a new project
		/// </summary>
		public static Project CreateProject(string indigoVersion)
		{
			Project project = new Project();
			project.IndigoVersion = indigoVersion;
			return project;
		}
		public static DocRef GetImageDocRef(string imageName)
		{
			return new DocRef(AssetsFolderName + "\\" + imageName);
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
		public bool IsEmpty
		{
			get
			{
				return this.HasFiles() == false;
			}
		}
		public DocRef Reference
		{
			get
			{
				return DocRef.GetDocumentId(this);
			}
		}
		public IEnumerable<Infragistics.Prototypes.Model.Files.File> EnumerateFiles(Func<Files.File, bool> filter)
		{
			return this.GetFiles(filter);
		}
		public Infragistics.Prototypes.Model.Files.File GetFile(DocRef content)
		{
			return FolderExtensions.GetFile(this, content);
		}

		public void Archive()
		{
			this.ProjectFile.IsArchived = true;
		}

		public void Restore()
		{
			this.ProjectFile.IsArchived = false;
		}

		public string DumpToString()
		{
			string res = string.Empty;
			foreach (var file in this.Files)
			{
				res += file.PrintAsString("");
			}
			return res;
		}

		public IEnumerable<Infragistics.Prototypes.Model.Files.File> GetAllFiles()
		{
			List<Infragistics.Prototypes.Model.Files.File> list = new List<Infragistics.Prototypes.Model.Files.File>();
			foreach (var file in this.Files)
			{
				list.AddRange(file.GetAllFiles());
			}
			return list;
		}
		
		/// <summary>
		/// Removes a file from project
		/// </summary>
		/// <param name="file">File to remove.</param>
		public void RemoveFile(Files.File file)
		{
			FolderExtensions.RemoveFile(this, file);
		}

		/// <summary>
		/// Merges files from another project, overwriting the existing files.
		/// </summary>
		public void MergeFiles(Project sourceProject)
		{
			FolderExtensions.MergeFiles(this, sourceProject);
		}

		public bool IsStartScreen(Files.File file)
		{
			return StartScreens.Contains(file.Content);
		}

		public Files.IFolder CreateScreenPartsFolder()
		{
			var folder = new Files.Folder { Name = ScreenPartsFolderName };
			this.Files.Add(folder);
			return folder;
		}
	}
}
