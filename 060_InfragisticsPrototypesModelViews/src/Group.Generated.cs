using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;


namespace Infragistics.Prototypes.Model.Views
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Group : Panel, IEditableContainer
    {
        #region EditableContainerImpl
        public IContainer EditableContent
        {
            get
            {
                return this;
            }
        }

        Control IEditableContainer.Owner
        {
            get
            {
                return this;
            }
        }

        protected override Prototypes.Model.Primitives.Bounds GetControlBounds()
        {
            var bounds = base.GetControlBounds();
            return Prototypes.Model.Primitives.Bounds.CreateAutoSize(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
        }

        #endregion EditableContainerImpl

        #region DataType

        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views", 
            "Group",
            DataTypeKind.Normal,
            typeof(Group),
            typeof(Panel),
            null,
            (t) => new Group(),
            LoadTypeMembers,
            null);

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;

            collection.Add(GroupNameProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(GroupNameProperty, _groupName);
            base.WriteValues(writer);
        }

        #endregion //DataType

        #region Members

        #region GroupName

        private string _groupName = null;

        public static readonly DataProperty GroupNameProperty = DataProperty.Create(
            DataTypeInstance, "GroupName", typeof(string), String.Empty);

        public string GroupName
        {
            get { return  _groupName; }
            set
            {
                if (_groupName != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "GroupName");
                    DataObjectImpl.SetValue<string>(this, GroupNameProperty, value, null, ref _groupName);
                }
            }
        }

        #endregion //GroupName

        #endregion //Members

        #region Metadata

        static Group()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

            var designMetadata = new DesignMetadata();
            designMetadata.DisplayInToolbox = false;
            designMetadata.IsDropSupported = false;
            designMetadata.SupportsLayering = true;
            designMetadata.CanTypeWidth = false;
            designMetadata.CanTypeHeight = false;
            DataObjectImpl.AddMetadata(DataTypeInstance, designMetadata);
        }

        #endregion // Metadata

        #region Get/Set Value

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 9:
                    if ((object)prop == GroupNameProperty)
                        return GroupName;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 9:
                    if ((object)prop == GroupNameProperty)
                    {
                        GroupName = (string)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        #endregion Get/Set Value

        #region Constructor
        public Group()
        {
            this.Initialize();

            this.OnInitialized();
        }
        #endregion // Constructor

        #region Initialize
        private void Initialize()
        {
            this.GroupName = string.Empty;
        }
        #endregion // Initialize

        #region OnInitialized

        private void OnInitialized()
        {
            this.GroupName = "Group";
        }
        #endregion // OnInitialized
    }
}
