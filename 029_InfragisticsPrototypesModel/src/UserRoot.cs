using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model
{
	
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class UserRoot : DataObject
	{
		public static readonly DataType DataTypeInstance;
		public static readonly DataProperty ProfileProperty;
		public static readonly DataProperty InstallationIdProperty;
		public static readonly DataProperty UsedVersion1Property;
		private Profile _profile;
		private Guid _installationId;
		private bool _usedVersion1 = false;
		
		static UserRoot()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.Model", "UserRoot", DataTypeKind.Object, typeof(UserRoot), typeof(DataObject), null, (t) => { return new UserRoot(); }, LoadTypeMembers, null);
			ProfileProperty = DataProperty.Create(UserRoot.DataTypeInstance, "Profile", typeof(Profile), null, DataPropertyFlags.None);
			InstallationIdProperty = DataProperty.Create(UserRoot.DataTypeInstance, "InstallationId", typeof(Guid), Guid.Empty, DataPropertyFlags.None);
			UsedVersion1Property = DataProperty.Create(UserRoot.DataTypeInstance, "UsedVersion1", typeof(bool), false, DataPropertyFlags.None);
			UserRoot.DataTypeInstance.SetMetadataCapacity(1);
			Infragistics.Models.Data.Serialization.RootModelMetadata metadata;
			metadata = new Infragistics.Models.Data.Serialization.RootModelMetadata();
			metadata.Version = "4";
			UserRoot.DataTypeInstance.AddMetadata(metadata);
		}
		public UserRoot()
		{
		}
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 3;
			collection.Add(ProfileProperty);
			collection.Add(InstallationIdProperty);
			collection.Add(UsedVersion1Property);
		}
		public override DataType GetDataType()
		{
			return UserRoot.DataTypeInstance;
		}
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteDataObject(UserRoot.ProfileProperty, this._profile);
			writer.WriteGuid(UserRoot.InstallationIdProperty, this._installationId);
			writer.WriteBool(UserRoot.UsedVersion1Property, this._usedVersion1);
			base.WriteValues(writer);
		}
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			if ((object)prop == (object)UserRoot.ProfileProperty)
			{
				return this.Profile;
			}
			if ((object)prop == (object)UserRoot.UsedVersion1Property)
			{
				return this.UsedVersion1;
			}
			if ((object)prop == (object)UserRoot.InstallationIdProperty)
			{
				return this.InstallationId;
			}
			return base.GetValue(prop, createDefaultInstance);
		}
		
		protected override void SetValue(DataProperty prop, object value)
		{
			if ((object)prop == (object)UserRoot.ProfileProperty)
			{
				this.Profile = (Profile)value;
			}
			else
			{
				if ((object)prop == (object)UserRoot.UsedVersion1Property)
				{
					this.UsedVersion1 = (bool)value;
					return;
				}
				if ((object)prop == (object)UserRoot.InstallationIdProperty)
				{
					this.InstallationId = (Guid)value;
					return;
				}
				base.SetValue(prop, value);
			}
		}
		
		public Profile Profile
		{
			get
			{
				return this._profile;
			}
			set
			{
				if ((object)this._profile != (object)value)
				{
					DataObjectImpl.SetDataObjectValue<Profile>(this, UserRoot.ProfileProperty, value, null, ref this._profile);
				}
			}
		}
		public Guid InstallationId
		{
			get
			{
				return this._installationId;
			}
			set
			{
				if (this._installationId != value)
				{
					DataObjectImpl.SetValue<Guid>(this, UserRoot.InstallationIdProperty, value, null, ref this._installationId);
				}
			}
		}
		public bool UsedVersion1
		{
			get
			{
				return this._usedVersion1;
			}
			set
			{
				if (this._usedVersion1 != value)
				{
					DataObjectImpl.SetValue<bool>(this, UserRoot.UsedVersion1Property, value, null, ref this._usedVersion1);
				}
			}
		}
	}
}
