using System;
using System.IO;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Adapters;

using System.CodeDom.Compiler;

namespace Infragistics.Prototypes.Model.Platforms
{
    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class DeviceInfo : DataObject
    {
        public const string DefaultDeviceId = "none";
        private string _id;
        private DeviceOrientation _orientation;

        public bool IsDefault
        {
            get { return Id == DefaultDeviceId; }
        }

        public bool IsPhone
        {
            get { return IsIphone || Id == "GenericPhone"; }
        }

        public bool IsIphone
        {
            get { return Id == "iPhone4" || Id == "iPhone5"; }
        }

        public bool IsIpad
        {
            get { return Id == "iPad"; }
        }

        public DeviceInfo()
        {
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
            writer.WriteEnum(OrientationProperty, _orientation, DeviceOrientationDataType.Instance.Flags);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 2:
                    if (prop == IdProperty) { return Id; }
                    break;
                case 11:
                    if (prop == OrientationProperty) { return Orientation; }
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
                        Id = (string)value;
                        return;
                    }
                    break;
                case 11:
                    if (prop == OrientationProperty)
                    {
                        Orientation = (DeviceOrientation)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            Id = string.Empty;
        }

        public string Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Id");
                    DataObjectImpl.SetValue<string>(this, IdProperty, value, null, ref _id);
                }
            }
        }

        public DeviceOrientation Orientation
        {
            get { return _orientation; }
            set
            {
                if (_orientation != value)
                {
                    DataObjectImpl.SetValue<DeviceOrientation>(this, OrientationProperty, value, null, ref _orientation);
                }
            }
        }

        public static readonly DataType DataTypeInstance = new DataType(@"Infragistics.Prototypes.Model.Platforms", @"DeviceInfo", DataTypeKind.Object, typeof(DeviceInfo), typeof(DataObject), null, t => new DeviceInfo(), LoadTypeMembers, null);

        public static readonly DataProperty IdProperty = DataProperty.Create(DataTypeInstance, "Id", typeof(string), string.Empty, DataPropertyFlags.None);

        public static readonly DataProperty OrientationProperty = DataProperty.Create(DataTypeInstance, "Orientation", DeviceOrientationDataType.Instance, 0, DataPropertyFlags.None);
    }
}
