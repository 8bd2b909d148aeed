namespace Infragistics.Prototypes.Model
{
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Platforms;
    using Infragistics.Prototypes.Model.Primitives;
    
    /// <summary>
    /// This type hold a number of important top-level defaults.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ProjectDefaults : DataObject
    {
        private DeviceInfo _device;
        private OptionalDimensions _viewport;

        /// <summary>
        /// Represents the <see cref="DataType"/> instance for <see cref="ProjectDefaults"/>.
        /// </summary>
        /// <remarks>
        /// This is a static property for <see cref="DataObject"/> types that is used throughout
        /// the type system as a representation of this type ('MetaDataType').
        /// </remarks>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model", "ProjectDefaults", DataTypeKind.DataObject, typeof(ProjectDefaults), typeof(DataObject), null, t => new ProjectDefaults(), LoadTypeMembers, null);

        /// <summary>
        /// Identifies the Device property for the <see cref="ProjectDefaults"/> type.
        /// </summary>
        public static readonly DataProperty DeviceProperty = DataProperty.Create(DataTypeInstance, "Device", typeof(DeviceInfo), (object)CreateDevicePropertyDefaultValue(), (DataPropertyFlags) 0);
        /// <summary>
        /// Identifies the Viewport property for the <see cref="ProjectDefaults"/> type.
        /// </summary>
        public static readonly DataProperty ViewportProperty = DataProperty.Create(DataTypeInstance, "Viewport", OptionalDimensionsDataType.Instance, (object)OptionalDimensions.Empty, (DataPropertyFlags) 0);

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectDefaults"/> type.
        /// </summary>
        public ProjectDefaults()
        {
            this.Initialize();
        }

        /// <summary>
        /// Loads the set of data members for this type.
        /// </summary>
        /// <param name="type">The data type.</param>
        /// <param name="collection">The collection to populate.</param>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(DeviceProperty);
            collection.Add(ViewportProperty);
        }

        /// <summary>
        /// When implemented in a derived class, gets the <see cref="T:Infragistics.Models.Data.DataType"/> for the .
        /// </summary>
        /// <returns>
        /// The <see cref="T:Infragistics.Models.Data.DataType"/> for the current instance.
        /// </returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// When implemented by a derived type, handles writing the values to the <see cref="T:Infragistics.Models.Data.IDataPropertyWriter"/>.
        /// </summary>
        /// <param name="writer">
        /// An <see cref="T:Infragistics.Models.Data.IDataPropertyWriter"/> that can be used to write the instance's properties.
        /// </param>
        /// <remarks>
        /// When a derived type overrides this method, it must call the base implementation to ensure
        /// that properties defined in the parent type are also included.
        /// </remarks>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteDataObject(ProjectDefaults.DeviceProperty, _device);
            writer.WriteObject(ProjectDefaults.ViewportProperty, _viewport);
            base.WriteValues(writer);
        }

        /// <summary>
        /// Gets the value of a property.
        /// </summary>
        /// <param name="prop">Identifies the property for which to get the value.</param>
        /// <param name="createDefaultInstance">Indicates if an invalid default instance should be created for the property.</param>
        /// <returns>The value of the specified property.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            DataMember dataMember = prop;

            switch (dataMember.Name.Length)
            {
                case 6:
                    if (prop == DeviceProperty)
                        return this.Device;
                    break;
                case 8:
                    if (prop == ViewportProperty)
                        return this.Viewport;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets the value of a property.
        /// </summary>
        /// <param name="prop">Identifies the property for which to set the value.</param>
        /// <param name="value">The new value of the property.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            DataMember dataMember = prop;

            switch (dataMember.Name.Length)
            {
                case 6:
                    if (prop == DeviceProperty)
                    {
                        this.Device = (DeviceInfo)value;
                        return;
                    }
                    break;
                case 8:
                    if (prop == ViewportProperty)
                    {
                        this.Viewport = (OptionalDimensions)value;
                        return;
                    }
                    break;
            }


            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            this.Device = new DeviceInfo { Id = "none" };
            this.Viewport = OptionalDimensions.Empty;
        }

        private static DeviceInfo CreateDevicePropertyDefaultValue()
        {
            return new DeviceInfo { Id = "none" };
        }

        /// <summary>
        /// Gets/sets the value of the Device property.
        /// </summary>
        public DeviceInfo Device
        {
            get { return _device; }
            set
            {
                if (_device != value)
                {
                    DataObjectImpl.SetDataObjectValue(this, ProjectDefaults.DeviceProperty, (DeviceInfo)value, null, ref _device);
                }
            }
        }

        /// <summary>
        /// Gets/sets the value of the Viewport property.
        /// </summary>
        public OptionalDimensions Viewport
        {
            get { return _viewport; }
            set
            {
                if (_viewport != value)
                {
                    DataObjectImpl.SetValue(this, ProjectDefaults.ViewportProperty, (OptionalDimensions)value, null, ref _viewport);
                }
            }
        }

    }
    
}
