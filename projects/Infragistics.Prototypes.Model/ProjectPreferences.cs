namespace Infragistics.Prototypes.Model
{
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    
    /// <summary>
    /// This object stores most recently defined state
    /// that can be used to improve the user experience.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ProjectPreferences : DataObject
    {
        private RecentlyUsedReference _project;
        private DataCollection<RecentlyUsedReference> _recentlyUsedItems;
        private string _defaultFolder;

        /// <summary>
        /// Represents the <see cref="DataType"/> instance for <see cref="ProjectPreferences"/>.
        /// </summary>
        /// <remarks>
        /// This is a static property for <see cref="DataObject"/> types that is used throughout
        /// the type system as a representation of this type ('MetaDataType').
        /// </remarks>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model", "ProjectPreferences", DataTypeKind.DataObject, typeof(ProjectPreferences), typeof(DataObject), null, t => new ProjectPreferences(), LoadTypeMembers, null);

        /// <summary>
        /// Identifies the Project property for the <see cref="ProjectPreferences"/> type.
        /// </summary>
        public static readonly DataProperty ProjectProperty = DataProperty.Create(DataTypeInstance, "Project", typeof(RecentlyUsedReference), (object)null, (DataPropertyFlags) 0);
        /// <summary>
        /// Identifies the RecentlyUsedItems property for the <see cref="ProjectPreferences"/> type.
        /// </summary>
        public static readonly DataProperty RecentlyUsedItemsProperty = DataProperty.Create(DataTypeInstance, "RecentlyUsedItems", typeof(DataCollection<RecentlyUsedReference>), (object)null, (DataPropertyFlags) 0);
        /// <summary>
        /// Identifies the DefaultFolder property for the <see cref="ProjectPreferences"/> type.
        /// </summary>
        public static readonly DataProperty DefaultFolderProperty = DataProperty.Create(DataTypeInstance, "DefaultFolder", typeof(string), (object)string.Empty, (DataPropertyFlags) 0);

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectPreferences"/> type.
        /// </summary>
        public ProjectPreferences()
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
            collection.Capacity = 3;
            collection.Add(ProjectProperty);
            collection.Add(RecentlyUsedItemsProperty);
            collection.Add(DefaultFolderProperty);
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
            writer.WriteDataObject(ProjectPreferences.ProjectProperty, _project);
            writer.WriteCollection(ProjectPreferences.RecentlyUsedItemsProperty, RecentlyUsedItems);
            writer.WriteString(ProjectPreferences.DefaultFolderProperty, _defaultFolder);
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
                case 7:
                    if (prop == ProjectProperty)
                        return this.Project;
                    break;
                case 13:
                    if (prop == DefaultFolderProperty)
                        return this.DefaultFolder;
                    break;
                case 17:
                    if (prop == RecentlyUsedItemsProperty)
                        return this.RecentlyUsedItems;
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
                case 7:
                    if (prop == ProjectProperty)
                    {
                        this.Project = (RecentlyUsedReference)value;
                        return;
                    }
                    break;
                case 13:
                    if (prop == DefaultFolderProperty)
                    {
                        this.DefaultFolder = (string)value;
                        return;
                    }
                    break;
                case 17:
                    if (prop == RecentlyUsedItemsProperty)
                        DataObjectImpl.ThrowCannotSetCollectionProperty("RecentlyUsedItems");
                    break;
            }

            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            this.DefaultFolder = string.Empty;
        }

        /// <summary>
        /// Gets/sets the value of the Project property.
        /// </summary>
        public RecentlyUsedReference Project
        {
            get { return _project; }
            set
            {
                if (_project != value)
                {
                    DataObjectImpl.SetDataObjectValue(this, ProjectPreferences.ProjectProperty, (RecentlyUsedReference)value, null, ref _project);
                }
            }
        }

        /// <summary>
        /// Gets the value of the RecentlyUsedItems collection property.
        /// </summary>
        public DataCollection<RecentlyUsedReference> RecentlyUsedItems
        {
            get
            {
                if (_recentlyUsedItems == null)
                {
                    _recentlyUsedItems = new DataCollection<RecentlyUsedReference>(this, ProjectPreferences.RecentlyUsedItemsProperty);
                }
                return _recentlyUsedItems;
            }
        }

        /// <summary>
        /// Gets/sets the value of the DefaultFolder property.
        /// </summary>
        public string DefaultFolder
        {
            get { return _defaultFolder; }
            set
            {
                if (_defaultFolder != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "DefaultFolder");
                    DataObjectImpl.SetValue(this, ProjectPreferences.DefaultFolderProperty, (string)value, null, ref _defaultFolder);
                }
            }
        }

    }
    
}
