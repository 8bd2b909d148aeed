namespace Infragistics.Prototypes.Model
{
    using System;
    using System.ComponentModel;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Platforms;
    using Infragistics.Prototypes.Model.Primitives;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ProjectDefaults : DataObject
    {
        #region Data Type Instance

        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model",
            "ProjectDefaults",
            DataTypeKind.CompositeType,
            typeof(ProjectDefaults),
            typeof(DataObject),
            null,
            t => new ProjectDefaults(),
            LoadTypeMembers,
            null);

        #endregion // Data Type Instance

        #region Type Members

        #region Device

        public static readonly DataProperty DeviceProperty = DataProperty.Create(
            DataTypeInstance,
            "Device",
            typeof(global::Infragistics.Prototypes.Model.Platforms.DeviceInfo),
            CreateDevicePropertyDefaultValue(), 
            DataPropertyFlags.None);
    
        #endregion // Device

        #region Viewport

        public static readonly DataProperty ViewportProperty = DataProperty.Create(
            DataTypeInstance,
            "Viewport",
            OptionalDimensionsDataType.Instance,
            global::Infragistics.Prototypes.Model.Primitives.OptionalDimensions.Empty, 
            DataPropertyFlags.None);
    
        #endregion // Viewport

        static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(DeviceProperty);
            collection.Add(ViewportProperty);
        }
    
        #endregion // Type Members

        private global::Infragistics.Prototypes.Model.Platforms.DeviceInfo _device;
        private global::Infragistics.Prototypes.Model.Primitives.OptionalDimensions _viewport;

        public ProjectDefaults()
        {
            this.Initialize();
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteDataObject(DeviceProperty, _device);
            writer.WriteObject(ViewportProperty, _viewport);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 6:
                    if (prop == DeviceProperty)
                    {
                        return this.Device;
                    }

                    break;
                case 8:
                    if (prop == ViewportProperty)
                    {
                        return this.Viewport;
                    }

                    break;
            }

            return base.GetValue(prop, createDefaultInstance);

        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 6:
                    if (prop == DeviceProperty)
                    {
                        this.Device = (global::Infragistics.Prototypes.Model.Platforms.DeviceInfo)value;
                        return;
                    }

                    break;
                case 8:
                    if (prop == ViewportProperty)
                    {
                        this.Viewport = (global::Infragistics.Prototypes.Model.Primitives.OptionalDimensions)value;
                        return;
                    }

                    break;
            }

            base.SetValue(prop, value);
        }

        public global::Infragistics.Prototypes.Model.Platforms.DeviceInfo Device
        {
            get
            {
                return _device;
            }
            set
            {
                if (_device != value)
                {
                    DataObjectImpl.SetDataObjectValue(this, DeviceProperty, value, null, ref _device);
                }
            }
        }

        public global::Infragistics.Prototypes.Model.Primitives.OptionalDimensions Viewport
        {
            get
            {
                return _viewport;
            }
            set
            {
                if (_viewport != value)
                {
                    DataObjectImpl.SetValue(this, ViewportProperty, value, null, ref _viewport);
                }
            }
        }

        private void Initialize()
        {

            var v0 = new global::Infragistics.Prototypes.Model.Platforms.DeviceInfo();

            v0.Id = "none";
            this.Device = v0;
            this.Viewport = global::Infragistics.Prototypes.Model.Primitives.OptionalDimensions.Empty;
        }

        private static global::Infragistics.Prototypes.Model.Platforms.DeviceInfo CreateDevicePropertyDefaultValue()
        {

            var v0 = new global::Infragistics.Prototypes.Model.Platforms.DeviceInfo();

            v0.Id = "none";
            return v0;
        }
    }
}
