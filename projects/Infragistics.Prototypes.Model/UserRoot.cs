using System;
using System.ComponentModel;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class UserRoot : DataObject
    {
        static UserRoot()
        {
            DataObjectImpl.SetMetadataCapacity(UserRoot.DataTypeInstance, 1);


            RootModelMetadata metadata = new RootModelMetadata();
            metadata.Version = @"5";
            DataObjectImpl.AddMetadata(UserRoot.DataTypeInstance, metadata);

        }


        #region Data Type



        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model", "UserRoot", DataTypeKind.CompositeType, typeof(UserRoot), typeof(DataObject), null, t => new UserRoot(), (t, c) => LoadTypeMembers(t, c), null);


        #endregion //Data Type

        #region Properties



        public static readonly DataProperty ProfileProperty = DataProperty.Create(UserRoot.DataTypeInstance, "Profile", typeof(Infragistics.Prototypes.Model.Profile), null, DataPropertyFlags.None);

        private Infragistics.Prototypes.Model.Profile _profile;

        public Infragistics.Prototypes.Model.Profile Profile
        {
            get
            {
                return this._profile;
            }
            set
            {
                if (this._profile != value)
                {
                    DataObjectImpl.SetDataObjectValue(this, UserRoot.ProfileProperty, value, null, ref this._profile);
                    return;
                }
            }
        }



        public static readonly DataProperty InstallationIdProperty = DataProperty.Create(UserRoot.DataTypeInstance, "InstallationId", typeof(Guid), Guid.Empty, DataPropertyFlags.None);

        private Guid _installationId;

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
                    DataObjectImpl.SetValue(this, UserRoot.InstallationIdProperty, value, null, ref this._installationId);
                    return;
                }
            }
        }



        public static readonly DataProperty UsedVersion1Property = DataProperty.Create(UserRoot.DataTypeInstance, "UsedVersion1", typeof(Boolean), false, DataPropertyFlags.None);

        private Boolean _usedVersion1;

        public Boolean UsedVersion1
        {
            get
            {
                return this._usedVersion1;
            }
            set
            {
                if (this._usedVersion1 != value)
                {
                    DataObjectImpl.SetValue(this, UserRoot.UsedVersion1Property, value, null, ref this._usedVersion1);
                    return;
                }
            }
        }



        public static readonly DataProperty IndigoDesignedUserProperty = DataProperty.Create(UserRoot.DataTypeInstance, "IndigoDesignedUser", typeof(Infragistics.Prototypes.Model.IndigoDesignedUser), new Infragistics.Prototypes.Model.IndigoDesignedUser(), DataPropertyFlags.None);

        private Infragistics.Prototypes.Model.IndigoDesignedUser _indigoDesignedUser;

        public Infragistics.Prototypes.Model.IndigoDesignedUser IndigoDesignedUser
        {
            get
            {
                return this._indigoDesignedUser;
            }
            set
            {
                if (this._indigoDesignedUser != value)
                {
                    DataObjectImpl.SetDataObjectValue(this, UserRoot.IndigoDesignedUserProperty, value, null, ref this._indigoDesignedUser);
                    return;
                }
            }
        }




        #endregion //Properties

        // ===========================================================
        #region Constructors / Initializers

        public UserRoot()
        {
            this.Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 4;
            collection.Add(UserRoot.ProfileProperty);
            collection.Add(UserRoot.InstallationIdProperty);
            collection.Add(UserRoot.UsedVersion1Property);
            collection.Add(UserRoot.IndigoDesignedUserProperty);
        }

        private void Initialize()
        {
            this.IndigoDesignedUser = new Infragistics.Prototypes.Model.IndigoDesignedUser();
        }

        #endregion //Constructors / Initializers

        #region Base Class Overrides

        public override DataType GetDataType()
        {
            return UserRoot.DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteDataObject(UserRoot.ProfileProperty, this._profile);
            writer.WriteGuid(UserRoot.InstallationIdProperty, this._installationId);
            writer.WriteBool(UserRoot.UsedVersion1Property, this._usedVersion1);
            writer.WriteDataObject(UserRoot.IndigoDesignedUserProperty, this._indigoDesignedUser);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if (prop == UserRoot.ProfileProperty)
                    {
                        return this.Profile;
                    }
                    break;
                case 12:
                    if (prop == UserRoot.UsedVersion1Property)
                    {
                        return this.UsedVersion1;
                    }
                    break;
                case 14:
                    if (prop == UserRoot.InstallationIdProperty)
                    {
                        return this.InstallationId;

                    }

                    break;
                case 18:
                    if (prop == UserRoot.IndigoDesignedUserProperty)
                    {
                        return this.IndigoDesignedUser;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if (prop == UserRoot.ProfileProperty)
                    {
                        this.Profile = (Profile)value;
                        return;
                    }
                    break;
                case 12:
                    if (prop == UserRoot.UsedVersion1Property)
                    {
                        this.UsedVersion1 = (Boolean)value;
                        return;
                    }
                    break;
                case 14:
                    if (prop == UserRoot.InstallationIdProperty)
                    {
                        this.InstallationId = (Guid)value;
                        return;
                    }
                    break;
                case 18:
                    if (prop == UserRoot.IndigoDesignedUserProperty)
                    {
                        this.IndigoDesignedUser = (IndigoDesignedUser)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        #endregion //Base Class Overrides
    }
}
