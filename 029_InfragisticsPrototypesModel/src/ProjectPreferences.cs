namespace Infragistics.Prototypes.Model
{
    using System;
    using System.ComponentModel;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ProjectPreferences : DataObject
    {
        #region Data Type Instance

        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model",
            "ProjectPreferences",
            DataTypeKind.CompositeType,
            typeof(ProjectPreferences),
            typeof(DataObject),
            null,
            t => new ProjectPreferences(),
            LoadTypeMembers,
            null);

        #endregion // Data Type Instance

        #region Type Members

        #region Project

        public static readonly DataProperty ProjectProperty = DataProperty.Create(
            DataTypeInstance,
            "Project",
            typeof(global::Infragistics.Prototypes.Model.RecentlyUsedReference),
            null,
            DataPropertyFlags.None);

        #endregion // Project

        #region RecentlyUsedItems

        public static readonly DataProperty RecentlyUsedItemsProperty = DataProperty.Create(
            DataTypeInstance,
            "RecentlyUsedItems",
            typeof(DataCollection<global::Infragistics.Prototypes.Model.RecentlyUsedReference>),
            null,
            DataPropertyFlags.None);

        #endregion // RecentlyUsedItems

        #region DefaultFolder

        public static readonly DataProperty DefaultFolderProperty = DataProperty.Create(
            DataTypeInstance,
            "DefaultFolder",
            typeof(string),
            string.Empty,
            DataPropertyFlags.None);

        #endregion // DefaultFolder

        static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 3;
            collection.Add(ProjectProperty);
            collection.Add(RecentlyUsedItemsProperty);
            collection.Add(DefaultFolderProperty);
        }

        #endregion // Type Members

        private RecentlyUsedReference _project;
        private DataCollection<RecentlyUsedReference> _recentlyUsedItems;
        private string _defaultFolder;

        public ProjectPreferences()
        {
            this.Initialize();
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteDataObject(ProjectProperty, _project);
            writer.WriteCollection(RecentlyUsedItemsProperty, _recentlyUsedItems);
            writer.WriteString(DefaultFolderProperty, _defaultFolder);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if (prop == ProjectProperty)
                    {
                        return this.Project;
                    }

                    break;
                case 13:
                    if (prop == DefaultFolderProperty)
                    {
                        return this.DefaultFolder;
                    }

                    break;
                case 17:
                    if (prop == RecentlyUsedItemsProperty)
                    {
                        return this.RecentlyUsedItems;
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
                    {
                        DataObjectImpl.ThrowCannotSetCollectionProperty("RecentlyUsedItems");
                    }

                    break;
            }

            base.SetValue(prop, value);
        }

        public RecentlyUsedReference Project
        {
            get
            {
                return _project;
            }
            set
            {
                if (_project != value)
                {
                    DataObjectImpl.SetDataObjectValue(this, ProjectProperty, value, null, ref _project);
                }
            }
        }

        public DataCollection<RecentlyUsedReference> RecentlyUsedItems
        {
            get
            {
                if(_recentlyUsedItems == null)
                {
                    _recentlyUsedItems = new DataCollection<RecentlyUsedReference>(this, RecentlyUsedItemsProperty);
                    DataObjectImpl.NotifyCollectionCreated(this, RecentlyUsedItemsProperty, _recentlyUsedItems);
                }

                return _recentlyUsedItems;
            }
        }

        public string DefaultFolder
        {
            get
            {
                return _defaultFolder;
            }
            set
            {
                if (_defaultFolder != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "DefaultFolder");
                    DataObjectImpl.SetValue(this, DefaultFolderProperty, value, null, ref _defaultFolder);
                }
            }
        }

        private void Initialize()
        {
            this.DefaultFolder = string.Empty;
        }
    }
}
