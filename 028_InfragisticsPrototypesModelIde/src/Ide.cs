#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Files;

#endregion // Using directives

namespace Infragistics.Prototypes.Model.Ide
{
	using Infragistics.Models.Data.Serialization;


[System.CodeDom.Compiler.GeneratedCodeAttribute(@"Infragistics.Models.Data.Language", @"1.0.0.0")]
public class OpenItem : DataObject, Infragistics.Models.Data.Transactions.IChangeCountTracker
{
	public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType(@"Infragistics.Prototypes.Model.Ide", @"OpenItem", Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(OpenItem), typeof(Infragistics.Models.Data.DataObject), null, (t) => { return new OpenItem(); }, LoadTypeMembers, null);

	#region Members

	private int _changeCount;

	private bool _isModifiedForever;

	private Infragistics.Prototypes.Model.Files.File _file;

private Infragistics.Models.Data.DataObject _content;

private bool _isActive;

private bool _isModified;
	#endregion // Members

	#region PublicProperties

	public string Name
	{
		get
		{
			return File.NameWithoutExtension;
		}
	}


	public Project Project
	{
		get
		{
			return File.GetProject();
		}
	}


	public DocRef ContentReference
	{
	    get
	    {
	        return Content != null
	            ? DocRef.GetDocumentId(Content)
	            : null;
	    }
	}


	
	#region DocumentType

	public DocumentType DocumentType
	{
		get
		{
			return ((IDocument)this.Content).DocumentType;
		}
	}

	#endregion // DocumentType
 

	
	#region IsDuplicate

	public bool IsDuplicate
	{
		get
		{
			return this.File.IsDuplicate;
		}
	}

	#endregion // IsDuplicate
 

	
	#region IsNew

	public bool IsNew
	{
		get
		{
			return this.File.IsNew;
		}
	}

	#endregion // IsNew
 
	#endregion // PublicProperties
 

	#region Members

public object DocumentEditor
{
    get;
    set;
}
	#endregion // Members

	#region Transaction 
	public bool IsModifiedWithNonUndoableOperation { get; set; }
 
	bool Infragistics.Models.Data.Transactions.IChangeCountTracker.IgnoreNonPersistentChanges
	{
		get { return true; }
	}
	 
	public void MarkSaved()
	{
		this.File.IsNew = false;
		this.IsModifiedWithNonUndoableOperation = false;
		_changeCount = 0;
		this.IsModified = false;
		_isModifiedForever = false;
	}

	public void MarkModified()
	{
		_isModifiedForever = true;
		this.IsModified = true;
	}

	void Infragistics.Models.Data.Transactions.IChangeCountTracker.IncreaseChangeCount(bool isFromRedo)
	{
	    int oldChangeCount = _changeCount;
	    _changeCount++;

	    if(isFromRedo == false)
	    {
	        this.IsModified = true;

	        if(_isModifiedForever == false)
	            _isModifiedForever = oldChangeCount < 0;
	    }
	    else
	    {
	        this.IsModified = _isModifiedForever || _changeCount != 0 || this.IsModifiedWithNonUndoableOperation;
	    }
	}

	void Infragistics.Models.Data.Transactions.IChangeCountTracker.DecreaseChangeCount()
	{
		_changeCount--;
	    this.IsModified = _isModifiedForever || _changeCount != 0 || this.IsModifiedWithNonUndoableOperation;
	}
		
	#endregion // Transaction

	#region Misc

	public override string ToString()
	{
		if (this.File == null)
			return String.Empty;

		return this.File.Name;
	}
  	#endregion //Misc


 

	#region Constructor

public OpenItem()
{
}
	#endregion // Constructor
 
	#region LoadTypeMembers

	private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
	{
		const int capacity = 4;
		collection.Capacity = capacity;

		collection.Add(FileProperty);

		collection.Add(ContentProperty);

		collection.Add(IsActiveProperty);

		collection.Add(IsModifiedProperty);

	}

	#endregion // LoadTypeMembers
 

	#region DataType

	#region GetDataType

	public override DataType GetDataType()
	{
		return DataTypeInstance;
	}

	#endregion // GetDataType
 

	#region WriteValues

	protected override void WriteValues(IDataPropertyWriter writer)
	{
		writer.WriteDataObject(FileProperty, _file);

		writer.WriteDataObject(ContentProperty, _content);

		writer.WriteBool(IsActiveProperty, _isActive);

		writer.WriteBool(IsModifiedProperty, _isModified);

		base.WriteValues(writer);
	}

	#endregion // WriteValues
 

	#region GetValue

	protected override object GetValue(DataProperty prop, bool createDefaultInstance)
	{
		switch (((DataMember)prop).Name)
		{

			case "File":
				if(prop == FileProperty)
					return this.File;

				break;
			case "Content":
				if(prop == ContentProperty)
					return this.Content;

				break;
			case "IsActive":
				if(prop == IsActiveProperty)
					return this.IsActive;

				break;
			case "IsModified":
				if(prop == IsModifiedProperty)
					return this.IsModified;

				break;
		}

		return base.GetValue (prop, createDefaultInstance);
	}

	#endregion // GetValue
 

	#region SetValue

	protected override void SetValue(DataProperty prop, object value)
	{
		switch (((DataMember)prop).Name)
		{

			case "File":
				if(prop == FileProperty)
				{ 
					this.File = (Infragistics.Prototypes.Model.Files.File)value;
					return;
				}
				break;
			case "Content":
				if(prop == ContentProperty)
				{ 
					this.Content = (Infragistics.Models.Data.DataObject)value;
					return;
				}
				break;
			case "IsActive":
				if(prop == IsActiveProperty)
				{ 
					this.IsActive = (bool)value;
					return;
				}
				break;
			case "IsModified":
				if(prop == IsModifiedProperty)
				{ 
					this.IsModified = (bool)value;
					return;
				}
				break;
		}

		base.SetValue (prop, value);
	}
 
	#endregion // SetValue
 
	#endregion // DataType
 

	#region Properties

	#region File
	
	public static readonly DataProperty FileProperty = DataProperty.Create(DataTypeInstance, @"File", typeof(Infragistics.Prototypes.Model.Files.File), null, DataPropertyFlags.None);
	
	public Infragistics.Prototypes.Model.Files.File File
	{
		get
		{
			return _file;
		}
		set
		{
			if(_file != value)
			{ 
				DataObjectImpl.SetDataObjectValue<Infragistics.Prototypes.Model.Files.File>(this, FileProperty, value, null, ref _file);
			}
		}
	}	
	
	#endregion // File
 

	#region Content
	
	public static readonly DataProperty ContentProperty = DataProperty.Create(DataTypeInstance, @"Content", typeof(Infragistics.Models.Data.DataObject), null, DataPropertyFlags.None);
	
	public Infragistics.Models.Data.DataObject Content
	{
		get
		{
			return _content;
		}
		set
		{
			if(_content != value)
			{ 
				DataObjectImpl.SetDataObjectValue(this, ContentProperty, value, null, ref _content);
			}
		}
	}	
	
	#endregion // Content
 

	#region IsActive
	
	public static readonly DataProperty IsActiveProperty = DataProperty.Create(DataTypeInstance, @"IsActive", typeof(bool), false, DataPropertyFlags.None);
	
	public bool IsActive
	{
		get
		{
			return _isActive;
		}
		set
		{
			if(_isActive != value)
			{ 
				DataObjectImpl.SetValue(this, IsActiveProperty, value, null, ref _isActive);
			}
		}
	}	
	
	#endregion // IsActive
 

	#region IsModified
	
	public static readonly DataProperty IsModifiedProperty = DataProperty.Create(DataTypeInstance, @"IsModified", typeof(bool), false, DataPropertyFlags.None);
	
	public bool IsModified
	{
		get
		{
			return _isModified;
		}
		set
		{
			if(_isModified != value)
			{ 
				DataObjectImpl.SetValue(this, IsModifiedProperty, value, null, ref _isModified);
			}
		}
	}	
	
	#endregion // IsModified
	#endregion //Properties
}


// --------------------------------------------------------------------------------------------------------



[System.CodeDom.Compiler.GeneratedCodeAttribute(@"Infragistics.Models.Data.Language", @"1.0.0.0")]
public class UserConfig : DataObject
{
	public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType(@"Infragistics.Prototypes.Model.Ide", @"UserConfig", Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(UserConfig), typeof(Infragistics.Models.Data.DataObject), null, (t) => { return new UserConfig(); }, LoadTypeMembers, null);

	#region Members

	private bool _sendErrorReports;

private Infragistics.Models.Data.DataCollection<DocRef> _recentFiles;
	#endregion // Members

 
	#region AddRecentFile

	public void AddRecentFile(DocRef id)
	{
		this.RecentFiles.Remove(id);
		this.RecentFiles.Insert(0, id);

		if (this.RecentFiles.Count > 10)
			this.RecentFiles.RemoveRange(10, this.RecentFiles.Count - 10);
	}

	#endregion // AddRecentFile
   

	#region Constructor

public UserConfig()
{
    this.Initialize();
}
	#endregion // Constructor
 
	#region LoadTypeMembers

	private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
	{
		const int capacity = 2;
		collection.Capacity = capacity;

		collection.Add(SendErrorReportsProperty);

		collection.Add(RecentFilesProperty);

	}

	#endregion // LoadTypeMembers
 

	#region DataType

	#region GetDataType

	public override DataType GetDataType()
	{
		return DataTypeInstance;
	}

	#endregion // GetDataType
 

	#region WriteValues

	protected override void WriteValues(IDataPropertyWriter writer)
	{
		writer.WriteBool(SendErrorReportsProperty, _sendErrorReports);

		writer.WriteCollection(RecentFilesProperty, _recentFiles);

		base.WriteValues(writer);
	}

	#endregion // WriteValues
 

	#region GetValue

	protected override object GetValue(DataProperty prop, bool createDefaultInstance)
	{
		switch (((DataMember)prop).Name)
		{

			case "RecentFiles":
				if(prop == RecentFilesProperty)
					return this.RecentFiles;

				break;
			case "SendErrorReports":
				if(prop == SendErrorReportsProperty)
					return this.SendErrorReports;

				break;
		}

		return base.GetValue (prop, createDefaultInstance);
	}

	#endregion // GetValue
 

	#region SetValue

	protected override void SetValue(DataProperty prop, object value)
	{
		switch (((DataMember)prop).Name)
		{

			case "RecentFiles":
				if(prop == RecentFilesProperty)
					DataObjectImpl.ThrowCannotSetCollectionProperty(@"RecentFiles");
				break;
			case "SendErrorReports":
				if(prop == SendErrorReportsProperty)
				{ 
					this.SendErrorReports = (bool)value;
					return;
				}
				break;
		}

		base.SetValue (prop, value);
	}
 
	#endregion // SetValue
 
	#endregion // DataType
 
	#region Initialize
	
	private void Initialize()
	{
		this.SendErrorReports = true;
	}
	#endregion // Initialize
 

	#region Properties

	#region SendErrorReports
	
	public static readonly DataProperty SendErrorReportsProperty = DataProperty.Create(DataTypeInstance, @"SendErrorReports", typeof(bool), true, DataPropertyFlags.None);
	
	public bool SendErrorReports
	{
		get
		{
			return _sendErrorReports;
		}
		set
		{
			if(_sendErrorReports != value)
			{ 
				DataObjectImpl.SetValue(this, SendErrorReportsProperty, value, null, ref _sendErrorReports);
			}
		}
	}	
	
	#endregion // SendErrorReports
 

	#region RecentFiles
	
	public static readonly DataProperty RecentFilesProperty = DataProperty.Create(DataTypeInstance, @"RecentFiles", typeof(DataCollection<DocRef>), null, DataPropertyFlags.None);
	
	public Infragistics.Models.Data.DataCollection<DocRef> RecentFiles
	{
		get
		{
		    if (_recentFiles == null)
		    {
		        _recentFiles = new DataCollection<DocRef>(this, RecentFilesProperty);
		        DataObjectImpl.NotifyCollectionCreated(this, RecentFilesProperty, _recentFiles);
		    }

		    return _recentFiles;
		}
	}	
	
	#endregion // RecentFiles
	#endregion //Properties
}


// --------------------------------------------------------------------------------------------------------



[System.CodeDom.Compiler.GeneratedCodeAttribute(@"Infragistics.Models.Data.Language", @"1.0.0.0")]
public class Workspace : DataObject
{
	public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType(@"Infragistics.Prototypes.Model.Ide", @"Workspace", Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(Workspace), typeof(Infragistics.Models.Data.DataObject), null, (t) => { return new Workspace(); }, LoadTypeMembers, null);

	#region Members

	private UserRoot _userRoot;

private Infragistics.Models.Data.DataCollection<Project> _openProjects;

private Infragistics.Models.Data.DataCollection<OpenItem> _openItems;

private string _appMenuPanel;

private OpenItem _activeDocument;

private Project _activeProject;
	#endregion // Members


	#region Methods

	#region AddOpenProject

	public void AddOpenProject(Project project)
	{
		if ((null != project) && (false == this.OpenProjects.Contains(project)))
			this.OpenProjects.Add(project);
	}

	#endregion // AddOpenProject
  

	#region RemoveOpenProject

	public void RemoveOpenProject(DocRef reference)
	{
		Project project = this.OpenProjects.FirstOrDefault(x => x.Reference == reference);
		if (project != null)
			this.OpenProjects.Remove(project);
	}

	#endregion // RemoveOpenProject
  

	#endregion // Methods
 

	#region Constructor

public Workspace()
{
    this.Initialize();
}
	#endregion // Constructor
 
	#region LoadTypeMembers

	private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
	{
		const int capacity = 6;
		collection.Capacity = capacity;

		collection.Add(UserRootProperty);

		collection.Add(OpenProjectsProperty);

		collection.Add(OpenItemsProperty);

		collection.Add(AppMenuPanelProperty);

		collection.Add(ActiveDocumentProperty);

		collection.Add(ActiveProjectProperty);

	}

	#endregion // LoadTypeMembers
 

	#region DataType

	#region GetDataType

	public override DataType GetDataType()
	{
		return DataTypeInstance;
	}

	#endregion // GetDataType
 

	#region WriteValues

	protected override void WriteValues(IDataPropertyWriter writer)
	{
		writer.WriteDataObject(UserRootProperty, _userRoot);

		writer.WriteCollection(OpenProjectsProperty, _openProjects);

		writer.WriteCollection(OpenItemsProperty, _openItems);

		writer.WriteString(AppMenuPanelProperty, _appMenuPanel);

		writer.WriteDataObject(ActiveDocumentProperty, _activeDocument);

		writer.WriteDataObject(ActiveProjectProperty, _activeProject);

		base.WriteValues(writer);
	}

	#endregion // WriteValues
 

	#region GetValue

	protected override object GetValue(DataProperty prop, bool createDefaultInstance)
	{
		switch (((DataMember)prop).Name)
		{

			case "UserRoot":
				if(prop == UserRootProperty)
					return this.UserRoot;

				break;
			case "OpenItems":
				if(prop == OpenItemsProperty)
					return this.OpenItems;

				break;
			case "OpenProjects":
				if(prop == OpenProjectsProperty)
					return this.OpenProjects;

				break;
			case "AppMenuPanel":
				if(prop == AppMenuPanelProperty)
					return this.AppMenuPanel;

				break;
			case "ActiveProject":
				if(prop == ActiveProjectProperty)
					return this.ActiveProject;

				break;
			case "ActiveDocument":
				if(prop == ActiveDocumentProperty)
					return this.ActiveDocument;

				break;
		}

		return base.GetValue (prop, createDefaultInstance);
	}

	#endregion // GetValue
 

	#region SetValue

	protected override void SetValue(DataProperty prop, object value)
	{
		switch (((DataMember)prop).Name)
		{

			case "UserRoot":
				if(prop == UserRootProperty)
				{ 
					this.UserRoot = (Infragistics.Prototypes.Model.Ide.UserRoot)value;
					return;
				}
				break;
			case "OpenItems":
				if(prop == OpenItemsProperty)
					DataObjectImpl.ThrowCannotSetCollectionProperty(@"OpenItems");
				break;
			case "OpenProjects":
				if(prop == OpenProjectsProperty)
					DataObjectImpl.ThrowCannotSetCollectionProperty(@"OpenProjects");
				break;
			case "AppMenuPanel":
				if(prop == AppMenuPanelProperty)
				{ 
					this.AppMenuPanel = (string)value;
					return;
				}
				break;
			case "ActiveProject":
				if(prop == ActiveProjectProperty)
				{ 
					this.ActiveProject = (Infragistics.Prototypes.Model.Ide.Project)value;
					return;
				}
				break;
			case "ActiveDocument":
				if(prop == ActiveDocumentProperty)
				{ 
					this.ActiveDocument = (Infragistics.Prototypes.Model.Ide.OpenItem)value;
					return;
				}
				break;
		}

		base.SetValue (prop, value);
	}
 
	#endregion // SetValue
 
	#endregion // DataType
 
	#region Initialize
	
	private void Initialize()
	{
		this.AppMenuPanel = string.Empty;
	}
	#endregion // Initialize
 

	#region Properties

	#region UserRoot
	
	public static readonly DataProperty UserRootProperty = DataProperty.Create(DataTypeInstance, @"UserRoot", typeof(UserRoot), null, DataPropertyFlags.None);
	
	public Infragistics.Prototypes.Model.Ide.UserRoot UserRoot
	{
		get
		{
			return _userRoot;
		}
		set
		{
			if(_userRoot != value)
			{ 
				DataObjectImpl.SetDataObjectValue<UserRoot>(this, UserRootProperty, value, null, ref _userRoot);
			}
		}
	}	
	
	#endregion // UserRoot
 

	#region OpenProjects
	
	public static readonly DataProperty OpenProjectsProperty = DataProperty.Create(DataTypeInstance, @"OpenProjects", typeof(DataCollection<Project>), null, DataPropertyFlags.None);
	
	public Infragistics.Models.Data.DataCollection<Project> OpenProjects
	{
		get
		{
		    if (_openProjects == null)
		    {
		        _openProjects = new DataCollection<Project>(this, OpenProjectsProperty);
		        DataObjectImpl.NotifyCollectionCreated(this, OpenProjectsProperty, _openProjects);
		    }

		    return _openProjects;
		}
	}	
	
	#endregion // OpenProjects
 

	#region OpenItems
	
	public static readonly DataProperty OpenItemsProperty = DataProperty.Create(DataTypeInstance, @"OpenItems", typeof(DataCollection<OpenItem>), null, DataPropertyFlags.None);
	
	public Infragistics.Models.Data.DataCollection<OpenItem> OpenItems
	{
		get
		{
		    if (_openItems == null)
		    {
		        _openItems = new DataCollection<OpenItem>(this, OpenItemsProperty);
		        DataObjectImpl.NotifyCollectionCreated(this, OpenItemsProperty, _openItems);
		    }

		    return _openItems;
		}
	}	
	
	#endregion // OpenItems
 

	#region AppMenuPanel
	
	public static readonly DataProperty AppMenuPanelProperty = DataProperty.Create(DataTypeInstance, @"AppMenuPanel", typeof(string), string.Empty, DataPropertyFlags.None);
	
	public string AppMenuPanel
	{
		get
		{
			return _appMenuPanel;
		}
		set
		{
			if(_appMenuPanel != value)
			{ 
				DataObjectImpl.ValidateStringValue(value, @"AppMenuPanel");

				DataObjectImpl.SetValue(this, AppMenuPanelProperty, value, null, ref _appMenuPanel);
			}
		}
	}	
	
	#endregion // AppMenuPanel
 

	#region ActiveDocument
	
	public static readonly DataProperty ActiveDocumentProperty = DataProperty.Create(DataTypeInstance, @"ActiveDocument", typeof(OpenItem), null, DataPropertyFlags.None);
	
	public Infragistics.Prototypes.Model.Ide.OpenItem ActiveDocument
	{
		get
		{
			return _activeDocument;
		}
		set
		{
			if(_activeDocument != value)
			{ 
				DataObjectImpl.SetDataObjectValue<OpenItem>(this, ActiveDocumentProperty, value, null, ref _activeDocument);
			}
		}
	}	
	
	#endregion // ActiveDocument
 

	#region ActiveProject
	
	public static readonly DataProperty ActiveProjectProperty = DataProperty.Create(DataTypeInstance, @"ActiveProject", typeof(Project), null, DataPropertyFlags.None);
	
	public Infragistics.Prototypes.Model.Ide.Project ActiveProject
	{
		get
		{
			return _activeProject;
		}
		set
		{
			if(_activeProject != value)
			{ 
				DataObjectImpl.SetDataObjectValue<Project>(this, ActiveProjectProperty, value, null, ref _activeProject);
			}
		}
	}	
	
	#endregion // ActiveProject
	#endregion //Properties
}


// --------------------------------------------------------------------------------------------------------


}
