using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Ide
{
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class UserConfig : DataObject
	{
        private bool _sendErrorReports;
        private DataCollection<DocRef> _recentFiles;

		#region Custom Code
		public void AddRecentFile(DocRef id)
		{
			RecentFiles.Remove(id);
			RecentFiles.Insert(0, id);

			if (RecentFiles.Count > 10)
			{
				RecentFiles.RemoveRange(10, RecentFiles.Count - 10);
			}
		}
		#endregion // Custom Code

		public UserConfig()
		{
			this.Initialize();
		}

		#region Data Type
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 2;
			collection.Add(SendErrorReportsProperty);
			collection.Add(RecentFilesProperty);
		}
		#endregion Data Type
		#region DataObject Overrides

		public override DataType GetDataType()
		{
			return UserConfig.DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteBool(UserConfig.SendErrorReportsProperty, _sendErrorReports);
			writer.WriteCollection(UserConfig.RecentFilesProperty, RecentFiles);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance = false)
		{
			switch (prop.Name.Length)
			{
				case 11:
					if (prop == RecentFilesProperty)
						return this.RecentFiles;
					break;
				case 16:
					if (prop == SendErrorReportsProperty)
						return this.SendErrorReports;
					break;
			}

			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 11:
					if (prop == RecentFilesProperty)
						DataObjectImpl.ThrowCannotSetCollectionProperty("RecentFiles");
					break;
				case 16:
					if (prop == SendErrorReportsProperty)
					{
						this.SendErrorReports = (bool)value;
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
			this.SendErrorReports = true;
        }
		#endregion // Custom Constructor

		#region Properties

		#region Property: SendErrorReports
		public bool SendErrorReports
		{
			
			get
			{
				return _sendErrorReports;
			}
				
			set
			{
				if (_sendErrorReports != value)
				{
					DataObjectImpl.SetValue<bool>(this, SendErrorReportsProperty, value, null, ref _sendErrorReports);
				}
			}
		}
		#endregion // Property: SendErrorReports
		#region Property: RecentFiles

		public DataCollection<DocRef> RecentFiles
		{
			get
			{
				if (_recentFiles == null)
					_recentFiles = new DataCollection<DocRef>(this, UserConfig.RecentFilesProperty);
				return _recentFiles;
			}
		}
		#endregion // Property: RecentFiles
		#endregion // Properties

		#region static readonly Members
				#region DataType
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Ide", "UserConfig", DataTypeKind.DataObject, typeof(UserConfig), typeof(DataObject), null, t => new UserConfig(), LoadTypeMembers, null);
		public static readonly DataProperty SendErrorReportsProperty = DataProperty.Create(UserConfig.DataTypeInstance, "SendErrorReports", typeof(bool), true);
		public static readonly DataProperty RecentFilesProperty = DataProperty.Create(UserConfig.DataTypeInstance, "RecentFiles", typeof(DataCollection<DocRef>), null);
		#endregion // DataType

		#endregion // static readonly Members
	}
}
