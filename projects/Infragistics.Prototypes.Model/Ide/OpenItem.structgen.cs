using System.CodeDom.Compiler;
using System.ComponentModel;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Model.Ide
{
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class OpenItem : DataObject, IChangeCountTracker
	{
		private int _changeCount;
		private bool _isModifiedForever;
        private File _file;
        private DataObject _content;
        private bool _isActive;
        private bool _isModified;


		#region Custom Code

		public string Name
		{
			get { return this.File.NameWithoutExtension; }
		}

		public Project Project
		{
			get
			{
				return this.File.GetProject();
			}
		}

		public DocRef ContentReference
		{
			get
			{
				if ((this.Content != null))
				{
					return DocRef.GetDocumentId(this.Content);
				}
				else 
				{
					return null;
				}
			}
		}
		public DocumentType DocumentType
		{
			get
			{
				return ((IDocument)Content).DocumentType;
			}
		}

		public bool IsDuplicate
		{
			get { return this.File.IsDuplicate; }
		}

		public bool IsNew
		{
			get { return this.File.IsNew; }
		}

		public object DocumentEditor { get; set; }

		public bool IsModifiedWithNonUndoableOperation { get; set; }

		public void MarkSaved()
		{
			this.File.IsNew = false;
			this.IsModifiedWithNonUndoableOperation = false;

			this._changeCount = 0;
			this.IsModified = false;
			this._isModifiedForever = false;
		}

		public void MarkModified()
		{
			this._isModifiedForever = true;
			this.IsModified = true;
		}

		bool IChangeCountTracker.IgnoreNonPersistentChanges
		{
			get { return true; }
		}

		void IChangeCountTracker.IncreaseChangeCount(bool isFromRedo)
		{
			int prevCount = this._changeCount;
			++this._changeCount;

			if (!isFromRedo)
			{
				this.IsModified = true;
				if (!this._isModifiedForever)
				{
					this._isModifiedForever = prevCount < 0;
				}
			}
			else
			{
				this.IsModified = this._isModifiedForever ||
								  this._changeCount != 0 ||
								  this.IsModifiedWithNonUndoableOperation;
			}
		}

		void IChangeCountTracker.DecreaseChangeCount()
		{
			--this._changeCount;
			this.IsModified = this._isModifiedForever ||
							  this._changeCount != 0 ||
							  this.IsModifiedWithNonUndoableOperation;
		}

		public override string ToString()
		{
			if (this.File == null)
			{
				return string.Empty;
			}
			return this.File.Name;
		}
		#endregion // Custom Code

		public OpenItem()
		{
		}

		#region Data Type
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 4;
			collection.Add(FileProperty);
			collection.Add(ContentProperty);
			collection.Add(IsActiveProperty);
			collection.Add(IsModifiedProperty);
		}
		#endregion Data Type
		#region DataObject Overrides

		public override DataType GetDataType()
		{
			return OpenItem.DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteDataObject(OpenItem.FileProperty, _file);
			writer.WriteDataObject(OpenItem.ContentProperty, _content);
			writer.WriteBool(OpenItem.IsActiveProperty, _isActive);
			writer.WriteBool(OpenItem.IsModifiedProperty, _isModified);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance = false)
		{
			switch (prop.Name.Length)
			{
				case 4:
					if (prop == FileProperty)
						return this.File;
					break;
				case 7:
					if (prop == ContentProperty)
						return this.Content;
					break;
				case 8:
					if (prop == IsActiveProperty)
						return this.IsActive;
					break;
				case 10:
					if (prop == IsModifiedProperty)
						return this.IsModified;
					break;
			}

			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 4:
					if (prop == FileProperty)
					{
						this.File = (File)value;
						return;
					}
					break;
				case 7:
					if (prop == ContentProperty)
					{
						this.Content = (DataObject)value;
						return;
					}
					break;
				case 8:
					if (prop == IsActiveProperty)
					{
						this.IsActive = (bool)value;
						return;
					}
					break;
				case 10:
					if (prop == IsModifiedProperty)
					{
						this.IsModified = (bool)value;
						return;
					}
					break;
			}

			base.SetValue(prop, value);
		}
		#endregion // DataObject Overrides

		#region Properties

		#region Property: File
		public File File
		{
			
			get
			{
				return _file;
			}
				
			set
			{
				if (_file != value)
				{
					DataObjectImpl.SetDataObjectValue<File>(this, FileProperty, value, null, ref _file);
				}
			}
		}
		#endregion // Property: File
		#region Property: Content
		public DataObject Content
		{
			
			get
			{
				return _content;
			}
				
			set
			{
				if (_content != value)
				{
					DataObjectImpl.SetDataObjectValue<DataObject>(this, ContentProperty, value, null, ref _content);
				}
			}
		}
		#endregion // Property: Content
		#region Property: IsActive
		public bool IsActive
		{
			
			get
			{
				return _isActive;
			}
				
			set
			{
				if (_isActive != value)
				{
					DataObjectImpl.SetValue<bool>(this, IsActiveProperty, value, null, ref _isActive);
				}
			}
		}
		#endregion // Property: IsActive
		#region Property: IsModified
		public bool IsModified
		{
			
			get
			{
				return _isModified;
			}
				
			set
			{
				if (_isModified != value)
				{
					DataObjectImpl.SetValue<bool>(this, IsModifiedProperty, value, null, ref _isModified);
				}
			}
		}
		#endregion // Property: IsModified
		#endregion // Properties

		#region static readonly Members
				#region DataType
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Ide", "OpenItem", DataTypeKind.DataObject, typeof(OpenItem), typeof(DataObject), null, t => new OpenItem(), LoadTypeMembers, null);
		public static readonly DataProperty FileProperty = DataProperty.Create(OpenItem.DataTypeInstance, "File", typeof(File), null);
		public static readonly DataProperty ContentProperty = DataProperty.Create(OpenItem.DataTypeInstance, "Content", typeof(DataObject), null);
		public static readonly DataProperty IsActiveProperty = DataProperty.Create(OpenItem.DataTypeInstance, "IsActive", typeof(bool), false);
		public static readonly DataProperty IsModifiedProperty = DataProperty.Create(OpenItem.DataTypeInstance, "IsModified", typeof(bool), false);
		#endregion // DataType

		#endregion // static readonly Members
	}
}
