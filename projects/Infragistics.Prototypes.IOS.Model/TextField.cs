namespace Infragistics.Prototypes.IOS.Model
{
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Design;
    using System;
    using System.CodeDom.Compiler;
    using System.Windows.Media;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class TextField : TextBox
    {
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "TextField", DataTypeKind.Standard, typeof(TextField), typeof(TextBox), default(Type[]), t => new TextField(), default(Action<DataType, DataCollection<DataMember>>), default(DataSerializer));

        protected static void LoadDefault(DataObject obj)
        {
            TextField t = (TextField)obj;
            t.FontFamily = ThemeDefaultValues.FontFamily;
        }

        protected override System.Windows.Media.Color GetDefaultBorder()
        {
            return System.Windows.Media.Color.FromArgb(255, 128, 128, 128);
        }

        protected override System.Windows.Media.Color GetDefaultForeground()
        {
            return System.Windows.Media.Color.FromArgb(255, 0, 0, 0);
        }
        static TextField()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            DataObjectImpl.AddMetadata(DataTypeInstance, new ControlDesignMetadata
            {
                MinWidth = 22,
                Width = 200,
                Height = double.NaN,
                Index = 17,
                Category = ControlCategory.BasicControls,
                ControlName = SR.TextField,
                ResizeDirection = ResizeDirections.Horizontal,
                LoadDefault = LoadDefault,
                SearchTerms =
                {
                    "Text",
                    "Input",
                    "Field"
                },
                ImageResource = "IOSTextFieldImage",
            });
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
