using System;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Models.Injection;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    [System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ModalMenu : Infragistics.Prototypes.IOS.Model.ModalMenu
    {

        #region Static data type and properties
        /// <summary>
        /// Data type for <see cref="ModalMenu"/>
        /// </summary>
        public static readonly new DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "ModalMenu", DataTypeKind.Class, typeof(ModalMenu), typeof(Infragistics.Prototypes.IOS.Model.ModalMenu), null, type => new ModalMenu(), null, null);
        #endregion

        #region Methods

        static void LoadDefault(DataObject obj)
        {
            ModalMenu control = (ModalMenu)obj;
            control.Overlay = new Rectangle { Background = Color.FromArgb(102, 0, 0, 0), Thickness = new Thickness(0) };
            control.Delete = new IOS.Model.ActionSheetButton();
            control.Delete.ButtonType = "Delete";
            control.Delete.InitButton(control.Delete.ButtonType);
            control.Cancel = new IOS.Model.ActionSheetButton();
            control.Cancel.ButtonType = "Cancel";
            control.Cancel.InitButton(control.Cancel.ButtonType);
        }

        /// <summary>
        /// Type Descriptor for <see cref="ModalMenu"/>
        /// </summary>
        static ModalMenu()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata metadata = new ControlDesignMetadata { Width = 320, Height = 390, Index = 5, Category = ControlCategory.Touch, LoadDefault = new Action<DataObject>(LoadDefault), SearchTerms = {"Overlay","Options"}, ControlName = SR.ModalMenu, ImageResource = "IOS7ModalMenuImage" };
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        #endregion

        #region Constructor
        public ModalMenu()
        {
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
    }
}
