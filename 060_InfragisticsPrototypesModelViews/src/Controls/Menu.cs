namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using Infragistics;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Path;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.FSM;
    using Infragistics.Prototypes.Model.Views.Input;
    using Infragistics.Prototypes.Model.Views.Interaction;
    using Infragistics.Prototypes.Model.Views.Primitives;
    using Infragistics.Prototypes.Model.Views.Resources;
    using Infragistics.Systems.Data;
    using Infragistics.Types.Collections;


    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Menu : Text
    {
        #region Events

        #endregion

        #region Fields

        private DataCollection<MenuItem> _items;
        private Color _background;

        #endregion

        #region Initialization

        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Controls",
            "Menu",
            DataTypeKind.Object,
            typeof(Menu),
            typeof(Infragistics.Prototypes.Model.Views.Primitives.Text),
            null,
            (t) => new Menu(),
            LoadTypeMembers,
            null);

        public static readonly DataProperty ItemsProperty = DataProperty.Create(
            DataTypeInstance,
            "Items",
            typeof(DataCollection<MenuItem>), null,
            DataPropertyFlags.None);

        public static readonly DataProperty BackgroundProperty = DataProperty.Create(
            DataTypeInstance, "Background",
            Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance,
            System.Windows.Media.Colors.Transparent,
            DataPropertyFlags.None);

        public Menu()
        {
            this.Initialize();
        }

        private static void LoadDefault(DataObject obj)
        {
            var menu = (Menu)obj;
            var fileItem = new MenuItem {Text = "File"};
            var editItem = new MenuItem {Text = "Edit"};
            fileItem.Items.Add(new MenuItem {Text = "Open"});
            fileItem.Items.Add(new MenuItem {Text = "Close"});
            editItem.Items.Add(new MenuItem {Text = "Copy"});
            editItem.Items.Add(new MenuItem {Text = "Paste"});

            menu.Items.Add(fileItem);
            menu.Items.Add(editItem);
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(ItemsProperty);
            collection.Add(BackgroundProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteCollection(ItemsProperty, this.Items);
            writer.WriteObject(BackgroundProperty, _background);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch(prop.Name.Length)
            {
                case 5:
                    if (prop == ItemsProperty)
                        return this.Items;
                    break;
                case 10:
                    if (prop == BackgroundProperty)
                        return this.Background;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch(prop.Name.Length)
            {
                case 5:
                    if (prop == ItemsProperty)
                        DataObjectImpl.ThrowCannotSetCollectionProperty("Items");
                    break;
                case 10:
                    if (prop == BackgroundProperty)
                    {
                        this.Background = (Color)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            this.Background = System.Windows.Media.Colors.Transparent;
        }

        #endregion

        #region Properties

        public DataCollection<MenuItem> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new DataCollection<MenuItem>(this, ItemsProperty);
                }
                return _items;
            }
        }

        public Color Background
        {
            get { return _background; }
            set
            {
                if (_background != value)
                {
                    DataObjectImpl.SetValue(this, BackgroundProperty, value, ref _background);
                }
            }
        }

        #endregion
    }
}
