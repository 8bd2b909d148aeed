namespace Infragistics.Prototypes.IOS.Model.IOS7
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
    public class TextField : Infragistics.Prototypes.IOS.Model.TextField
    {
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "TextField", DataTypeKind.Standard, typeof(TextField), typeof(Infragistics.Prototypes.IOS.Model.TextField), default(Type[]), t => new TextField(), default(Action<DataType, DataCollection<DataMember>>), default(DataSerializer));

        protected override System.Windows.Media.Color GetDefaultBorder()
        {
            return System.Windows.Media.Color.FromArgb(255, 213, 213, 213);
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
                LoadDefault = Infragistics.Prototypes.IOS.Model.TextField.LoadDefault,
                SearchTerms =
                {
                    "Text",
                    "Input",
                    "Field"
                },
                ImageResource = "IOS7TextFieldImage",
            });
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
