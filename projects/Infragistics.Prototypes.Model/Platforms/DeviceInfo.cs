using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Platforms {
    /// <summary>
    /// Contains information used for customizing device rendering
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")] 
    public class DeviceInfo : DataObject {

        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Platforms",
            "DeviceInfo",
            DataTypeKind.Class,
            typeof(DeviceInfo),
            typeof(DataObject),
            null,
            _ => new DeviceInfo(),
            LoadTypeMembers,
            null);

        public const string DefaultDeviceId = "none";

        public const string BrowserDeviceId = "Browser";

        public bool IsDefault {
            get {
                return this.Id == DefaultDeviceId;
            }
        }

        public static bool IsPhone(string id) {
            return DeviceInfo.IsIphone(id) || id == "GenericPhone";
        }

        public static bool IsIphone(string id) {
            return id == "iPhone4" || id == "iPhone5" || id == "iPhone6";
        }

        public static bool IsIpad(string id) {
            return id == "iPad";
        }

        private string _id;

        public static readonly DataProperty IdProperty = 
            DataProperty.Create(
                DataTypeInstance,
                "Id",
                typeof(string),
                string.Empty,
                DataPropertyFlags.None);

        private DeviceOrientation _orientation;

        public static readonly DataProperty OrientationProperty = 
            DataProperty.Create(
                DataTypeInstance,
                "Orientation",
                DeviceOrientationDataType.Instance,
                DeviceOrientation.None,
                DataPropertyFlags.None);
        
        public DeviceInfo() {
            Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;

            collection.Add(IdProperty);
            collection.Add(OrientationProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(IdProperty, _id);
            writer.WriteEnum(OrientationProperty, this._orientation, DeviceOrientationDataType.Instance.Flags);

            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 2:
                    if (prop == IdProperty)
                    {
                        return this.Id;
                    }
                    break;
                case 11:
                    if (prop == OrientationProperty)
                    {
                        return this.Orientation;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 2:
                    if (prop == IdProperty)
                    {
                        this.Id = (string)value;
                        return;
                    }
                    break;
                case 11:
                    if (prop == OrientationProperty)
                    {
                        this.Orientation = (DeviceOrientation)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        private void Initialize() {
            this.Id = string.Empty;
        }
        
        public string Id {
            get
            {
                return this._id;
            }
            set
            {
                if (this._id != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Id");
                    DataObjectImpl.SetValue(this, IdProperty, value, ref this._id);
                }
            }
        }

        public DeviceOrientation Orientation {
            get
            {
                return this._orientation;
            }
            set
            {
                if (this._orientation != value)
                {
                    DataObjectImpl.SetValue(this, OrientationProperty, value, ref this._orientation);
                }
            }
        }
    }
}
