using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Ide
{
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Workspace : DataObject
	{
        private UserRoot _userRoot;
        private DataCollection<Project> _openProjects;
        private DataCollection<OpenItem> _openItems;
        private string _appMenuPanel;
        private OpenItem _activeDocument;
        private Project _activeProject;

		#region Custom Code

		public void AddOpenProject(Project project)
		{
			if (project != null)
			{
				if (!this.OpenProjects.Contains(project))
				{
					this.OpenProjects.Add(project);
				} 
			}
		}

		public void RemoveOpenProject(DocRef reference)
		{
			var project = this.OpenProjects.FirstOrDefault(x => x.Reference == reference);

			if (project != null)
			{
				this.OpenProjects.Remove(project);
			}
		}
		#endregion // Custom Code

		public Workspace()
		{
			this.Initialize();
		}

		#region Data Type
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 6;
			collection.Add(UserRootProperty);
			collection.Add(OpenProjectsProperty);
			collection.Add(OpenItemsProperty);
			collection.Add(AppMenuPanelProperty);
			collection.Add(ActiveDocumentProperty);
			collection.Add(ActiveProjectProperty);
		}
		#endregion Data Type
		#region DataObject Overrides

		public override DataType GetDataType()
		{
			return Workspace.DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteDataObject(Workspace.UserRootProperty, _userRoot);
			writer.WriteCollection(Workspace.OpenProjectsProperty, OpenProjects);
			writer.WriteCollection(Workspace.OpenItemsProperty, OpenItems);
			writer.WriteString(Workspace.AppMenuPanelProperty, _appMenuPanel);
			writer.WriteDataObject(Workspace.ActiveDocumentProperty, _activeDocument);
			writer.WriteDataObject(Workspace.ActiveProjectProperty, _activeProject);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance = false)
		{
			switch (prop.Name.Length)
			{
				case 8:
					if (prop == UserRootProperty)
						return this.UserRoot;
					break;
				case 9:
					if (prop == OpenItemsProperty)
						return this.OpenItems;
					break;
				case 12:
					if (prop == OpenProjectsProperty)
						return this.OpenProjects;
					if (prop == AppMenuPanelProperty)
						return this.AppMenuPanel;
					break;
				case 13:
					if (prop == ActiveProjectProperty)
						return this.ActiveProject;
					break;
				case 14:
					if (prop == ActiveDocumentProperty)
						return this.ActiveDocument;
					break;
			}

			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 8:
					if (prop == UserRootProperty)
					{
						this.UserRoot = (UserRoot)value;
						return;
					}
					break;
				case 9:
					if (prop == OpenItemsProperty)
						DataObjectImpl.ThrowCannotSetCollectionProperty("OpenItems");
					break;
				case 12:
					if (prop == OpenProjectsProperty)
						DataObjectImpl.ThrowCannotSetCollectionProperty("OpenProjects");
					if (prop == AppMenuPanelProperty)
					{
						this.AppMenuPanel = (string)value;
						return;
					}
					break;
				case 13:
					if (prop == ActiveProjectProperty)
					{
						this.ActiveProject = (Project)value;
						return;
					}
					break;
				case 14:
					if (prop == ActiveDocumentProperty)
					{
						this.ActiveDocument = (OpenItem)value;
						return;
					}
					break;
			}

			base.SetValue(prop, value);
		}
		#endregion // DataObject Overrides
		#region Custom Constructor

		private void Initialize()
        {
			this.AppMenuPanel = string.Empty;
        }
		#endregion // Custom Constructor

		#region Properties

		#region Property: UserRoot
		public UserRoot UserRoot
		{
			
			get
			{
				return _userRoot;
			}
				
			set
			{
				if (_userRoot != value)
				{
					DataObjectImpl.SetDataObjectValue<UserRoot>(this, UserRootProperty, value, null, ref _userRoot);
				}
			}
		}
		#endregion // Property: UserRoot
		#region Property: OpenProjects

		public DataCollection<Project> OpenProjects
		{
			get
			{
				if (_openProjects == null)
					_openProjects = new DataCollection<Project>(this, Workspace.OpenProjectsProperty);
				return _openProjects;
			}
		}
		#endregion // Property: OpenProjects
		#region Property: OpenItems

		public DataCollection<OpenItem> OpenItems
		{
			get
			{
				if (_openItems == null)
					_openItems = new DataCollection<OpenItem>(this, Workspace.OpenItemsProperty);
				return _openItems;
			}
		}
		#endregion // Property: OpenItems
		#region Property: AppMenuPanel
		public string AppMenuPanel
		{
			
			get
			{
				return _appMenuPanel;
			}
				
			set
			{
				if (_appMenuPanel != value)
				{
					DataObjectImpl.ValidateStringValue(value, "AppMenuPanel");
					DataObjectImpl.SetValue<string>(this, AppMenuPanelProperty, value, null, ref _appMenuPanel);
				}
			}
		}
		#endregion // Property: AppMenuPanel
		#region Property: ActiveDocument
		public OpenItem ActiveDocument
		{
			
			get
			{
				return _activeDocument;
			}
				
			set
			{
				if (_activeDocument != value)
				{
					DataObjectImpl.SetDataObjectValue<OpenItem>(this, ActiveDocumentProperty, value, null, ref _activeDocument);
				}
			}
		}
		#endregion // Property: ActiveDocument
		#region Property: ActiveProject
		public Project ActiveProject
		{
			
			get
			{
				return _activeProject;
			}
				
			set
			{
				if (_activeProject != value)
				{
					DataObjectImpl.SetDataObjectValue<Project>(this, ActiveProjectProperty, value, null, ref _activeProject);
				}
			}
		}
		#endregion // Property: ActiveProject
		#endregion // Properties

		#region static readonly Members
				#region DataType
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Ide", "Workspace", DataTypeKind.DataObject, typeof(Workspace), typeof(DataObject), null, t => new Workspace(), LoadTypeMembers, null);
		public static readonly DataProperty UserRootProperty = DataProperty.Create(Workspace.DataTypeInstance, "UserRoot", typeof(UserRoot), null);
		public static readonly DataProperty OpenProjectsProperty = DataProperty.Create(Workspace.DataTypeInstance, "OpenProjects", typeof(DataCollection<Project>), null);
		public static readonly DataProperty OpenItemsProperty = DataProperty.Create(Workspace.DataTypeInstance, "OpenItems", typeof(DataCollection<OpenItem>), null);
		public static readonly DataProperty AppMenuPanelProperty = DataProperty.Create(Workspace.DataTypeInstance, "AppMenuPanel", typeof(string), string.Empty);
		public static readonly DataProperty ActiveDocumentProperty = DataProperty.Create(Workspace.DataTypeInstance, "ActiveDocument", typeof(OpenItem), null);
		public static readonly DataProperty ActiveProjectProperty = DataProperty.Create(Workspace.DataTypeInstance, "ActiveProject", typeof(Project), null);
		#endregion // DataType

		#endregion // static readonly Members
	}
}
