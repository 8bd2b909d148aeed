using System;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Injection;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;

namespace Infragistics.Prototypes.IOS.Model
{
    [System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ModalMenu : CompositeControl
    {

        #region Static data type and properties
        /// <summary>
        /// Data type for <see cref="ModalMenu"/>
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "ModalMenu", DataTypeKind.Class, typeof(ModalMenu), typeof(CompositeControl), null, type => new ModalMenu(), LoadTypeMembers, null);

        /// <summary>
        /// Dependency property metadata for the <see cref="Overlay"/> property.
        /// </summary>
        public static readonly DataProperty OverlayProperty = DataProperty.Create(DataTypeInstance, "Overlay", typeof(Rectangle), null, DataPropertyFlags.None | DataPropertyFlags.None);

        /// <summary>
        /// Dependency property metadata for the <see cref="ButtonsOverlay"/> property.
        /// </summary>
        public static readonly DataProperty ButtonsOverlayProperty = DataProperty.Create(DataTypeInstance, "ButtonsOverlay", typeof(Rectangle), null, DataPropertyFlags.None | DataPropertyFlags.None);

        /// <summary>
        /// Dependency property metadata for the <see cref="Title"/> property.
        /// </summary>
        public static readonly DataProperty TitleProperty = DataProperty.Create(DataTypeInstance, "Title", typeof(global::Infragistics.Prototypes.IOS.Model.Label), null, DataPropertyFlags.None | DataPropertyFlags.None);

        /// <summary>
        /// Dependency property metadata for the <see cref="Delete"/> property.
        /// </summary>
        public static readonly DataProperty DeleteProperty = DataProperty.Create(DataTypeInstance, "Delete", typeof(global::Infragistics.Prototypes.IOS.Model.ActionSheetButton), null, DataPropertyFlags.None | DataPropertyFlags.None);

        /// <summary>
        /// Dependency property metadata for the <see cref="Cancel"/> property.
        /// </summary>
        public static readonly DataProperty CancelProperty = DataProperty.Create(DataTypeInstance, "Cancel", typeof(global::Infragistics.Prototypes.IOS.Model.ActionSheetButton), null, DataPropertyFlags.None | DataPropertyFlags.None);

        /// <summary>
        /// Dependency property metadata for the <see cref="Button1"/> property.
        /// </summary>
        public static readonly DataProperty Button1Property = DataProperty.Create(DataTypeInstance, "Button1", typeof(global::Infragistics.Prototypes.IOS.Model.ActionSheetButton), null, DataPropertyFlags.None | DataPropertyFlags.None);

        /// <summary>
        /// Dependency property metadata for the <see cref="Button2"/> property.
        /// </summary>
        public static readonly DataProperty Button2Property = DataProperty.Create(DataTypeInstance, "Button2", typeof(global::Infragistics.Prototypes.IOS.Model.ActionSheetButton), null, DataPropertyFlags.None | DataPropertyFlags.None);

        /// <summary>
        /// Dependency property metadata for the IsModalMenu extension property.
        /// </summary>
        public static readonly DataProperty IsModalMenuExtensionProperty = DataProperty.Create(DataTypeInstance, "IsModalMenu", typeof(Boolean), false, DataPropertyFlags.Extension);

        #endregion
        #region Fields
        private Rectangle _overlay;
        private Rectangle _buttonsOverlay;
        private global::Infragistics.Prototypes.IOS.Model.Label _title;
        private global::Infragistics.Prototypes.IOS.Model.ActionSheetButton _delete;
        private global::Infragistics.Prototypes.IOS.Model.ActionSheetButton _cancel;
        private global::Infragistics.Prototypes.IOS.Model.ActionSheetButton _button1;
        private global::Infragistics.Prototypes.IOS.Model.ActionSheetButton _button2;
        #endregion
        #region Methods

        /// <summary>
        /// Instructs the control to label its submodels with the specified base ID.
        /// </summary>
        /// <param name="baseId">The base ID to use in creating the ID for each submodel.</param>
        public override void LabelModels(string baseId)
        {
            Title.Id = baseId+"_title";
            Overlay.Id = baseId+"_overlay";
            ButtonsOverlay.Id = baseId+"_buttonsOverlay";
            Delete.Id = baseId+"_delete";
            Button1.Id = baseId+"_button1";
            Button2.Id = baseId+"_button2";
            Cancel.Id = baseId+"_cancel";
        }

        static void LoadDefault(DataObject obj)
        {
            ModalMenu control = (ModalMenu)obj;
            control.Title = new Label { Text=SR.Title, Foreground = System.Windows.Media.Colors.White, Align = System.Windows.TextAlignment.Center };
            control.Overlay = new Rectangle { Background = Color.FromArgb(127, 0, 0, 0), Thickness = new Thickness(0) };
            control.ButtonsOverlay = new Rectangle { Background = Color.FromArgb(153, 0, 0, 0), Color = Color.FromArgb(204, 0, 0, 0), Thickness = new Thickness(0, 1, 0, 0) };
            control.Delete = new global::Infragistics.Prototypes.IOS.Model.ActionSheetButton();
            control.Delete.ButtonType = "Delete";
            control.Delete.InitButton(control.Delete.ButtonType);
            control.Button1 = new global::Infragistics.Prototypes.IOS.Model.ActionSheetButton();
            control.Button1.ButtonType = "Normal";
            control.Button1.InitButton(control.Button1.ButtonType);
            control.Button2 = new global::Infragistics.Prototypes.IOS.Model.ActionSheetButton();
            control.Button2.ButtonType = "Normal";
            control.Button2.InitButton(control.Button2.ButtonType);
            control.Cancel = new global::Infragistics.Prototypes.IOS.Model.ActionSheetButton();
            control.Cancel.ButtonType = "Cancel";
            control.Cancel.InitButton(control.Cancel.ButtonType);
        }

        /// <summary>
        /// Type Descriptor for <see cref="ModalMenu"/>
        /// </summary>
        static ModalMenu()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata metadata = new ControlDesignMetadata { Width = 320, Height = 390, Index = 5, Category = ControlCategory.Touch, SearchTerms = {"Overlay","Options"}, ControlName = SR.ModalMenu, LoadDefault = new Action<DataObject>(LoadDefault), ImageResource = "IOSModalMenuImage" };
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        #endregion
        #region Constructor
        public ModalMenu()
        {
        }
        #endregion
        #region Extension Accessor Methods
        /// <summary>
        /// Gets the value of the IsModalMenu extension property.
        /// </summary>
        public static bool GetIsModalMenu(DataObject obj)
        {
            return (bool)IsModalMenuExtensionProperty.GetValue(obj);
        }

        /// <summary>
        /// Sets the value of the IsModalMenu extension property.
        /// </summary>
        public static void SetIsModalMenu(DataObject obj, bool value)
        {
            IsModalMenuExtensionProperty.SetValue(obj, value);
        }

        #endregion
        #region Data Members
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 8;

            collection.Add(OverlayProperty);
            collection.Add(ButtonsOverlayProperty);
            collection.Add(TitleProperty);
            collection.Add(DeleteProperty);
            collection.Add(CancelProperty);
            collection.Add(Button1Property);
            collection.Add(Button2Property);
            collection.Add(IsModalMenuExtensionProperty);
        }

        #endregion
        #region Overridden Properties
        /// <summary>
        /// Returns the data type info for this object.
        /// </summary>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        #endregion
        #region Overridden Methods

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (prop == ModalMenu.TitleProperty)
                        return Title;
                    break;
                case 6:
                    if (prop == ModalMenu.DeleteProperty)
                        return Delete;
                    if (prop == ModalMenu.CancelProperty)
                        return Cancel;
                    break;
                case 7:
                    if (prop == ModalMenu.OverlayProperty)
                        return Overlay;
                    if (prop == ModalMenu.Button1Property)
                        return Button1;
                    if (prop == ModalMenu.Button2Property)
                        return Button2;
                    break;
                case 14:
                    if (prop == ModalMenu.ButtonsOverlayProperty)
                        return ButtonsOverlay;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (prop == ModalMenu.TitleProperty)
                    {
                        Title = (global::Infragistics.Prototypes.IOS.Model.Label)value;
                        return;
                    }
                    break;
                case 6:
                    if (prop == ModalMenu.DeleteProperty)
                    {
                        Delete = (global::Infragistics.Prototypes.IOS.Model.ActionSheetButton)value;
                        return;
                    }

                    if (prop == ModalMenu.CancelProperty)
                    {
                        Cancel = (global::Infragistics.Prototypes.IOS.Model.ActionSheetButton)value;
                        return;
                    }
                    break;
                case 7:
                    if (prop == ModalMenu.OverlayProperty)
                    {
                        Overlay = (Rectangle)value;
                        return;
                    }

                    if (prop == ModalMenu.Button1Property)
                    {
                        Button1 = (global::Infragistics.Prototypes.IOS.Model.ActionSheetButton)value;
                        return;
                    }

                    if (prop == ModalMenu.Button2Property)
                    {
                        Button2 = (global::Infragistics.Prototypes.IOS.Model.ActionSheetButton)value;
                        return;
                    }
                    break;
                case 14:
                    if (prop == ModalMenu.ButtonsOverlayProperty)
                    {
                        ButtonsOverlay = (Rectangle)value;
                        return;
                    }
                    break;
            }

            base.SetValue(prop, value);
        }

        #endregion
        #region CLR Properties
        /// <summary>
        /// Strongly-typed model accessor for the <see cref="Overlay"/> property.
        /// </summary>
        /// <seealso cref="OverlayProperty"/>
        public Rectangle Overlay
        {
            get { return _overlay; }
            set { if (_overlay != value) DataObjectImpl.SetDataObjectValue(this, OverlayProperty, value, null, ref _overlay); }
        }

        /// <summary>
        /// Strongly-typed model accessor for the <see cref="ButtonsOverlay"/> property.
        /// </summary>
        /// <seealso cref="ButtonsOverlayProperty"/>
        public Rectangle ButtonsOverlay
        {
            get { return _buttonsOverlay; }
            set { if (_buttonsOverlay != value) DataObjectImpl.SetDataObjectValue(this, ButtonsOverlayProperty, value, null, ref _buttonsOverlay); }
        }

        /// <summary>
        /// Strongly-typed model accessor for the <see cref="Title"/> property.
        /// </summary>
        /// <seealso cref="TitleProperty"/>
        public global::Infragistics.Prototypes.IOS.Model.Label Title
        {
            get { return _title; }
            set { if (_title != value) DataObjectImpl.SetDataObjectValue(this, TitleProperty, value, null, ref _title); }
        }

        /// <summary>
        /// Strongly-typed model accessor for the <see cref="Delete"/> property.
        /// </summary>
        /// <seealso cref="DeleteProperty"/>
        public global::Infragistics.Prototypes.IOS.Model.ActionSheetButton Delete
        {
            get { return _delete; }
            set { if (_delete != value) DataObjectImpl.SetDataObjectValue(this, DeleteProperty, value, null, ref _delete); }
        }

        /// <summary>
        /// Strongly-typed model accessor for the <see cref="Cancel"/> property.
        /// </summary>
        /// <seealso cref="CancelProperty"/>
        public global::Infragistics.Prototypes.IOS.Model.ActionSheetButton Cancel
        {
            get { return _cancel; }
            set { if (_cancel != value) DataObjectImpl.SetDataObjectValue(this, CancelProperty, value, null, ref _cancel); }
        }

        /// <summary>
        /// Strongly-typed model accessor for the <see cref="Button1"/> property.
        /// </summary>
        /// <seealso cref="Button1Property"/>
        public global::Infragistics.Prototypes.IOS.Model.ActionSheetButton Button1
        {
            get { return _button1; }
            set { if (_button1 != value) DataObjectImpl.SetDataObjectValue(this, Button1Property, value, null, ref _button1); }
        }

        /// <summary>
        /// Strongly-typed model accessor for the <see cref="Button2"/> property.
        /// </summary>
        /// <seealso cref="Button2Property"/>
        public global::Infragistics.Prototypes.IOS.Model.ActionSheetButton Button2
        {
            get { return _button2; }
            set { if (_button2 != value) DataObjectImpl.SetDataObjectValue(this, Button2Property, value, null, ref _button2); }
        }
        #endregion
    }
}
