namespace Infragistics.Prototypes.IOS.Model
{
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Design;
    using System;
    using System.CodeDom.Compiler;
    using System.Windows.Media;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class PasswordField : PasswordBox
    {
        public static readonly DataType DataTypeInstance;

        protected override Color GetDefaultForeground() => 
            Color.FromArgb(0xff, 0, 0, 0);

        protected override Color GetDefaultBorder() => 
            Color.FromArgb(0xff, 0x80, 0x80, 0x80);

        protected static void LoadDefault(DataObject obj)
        {
            PasswordField field = (PasswordField) obj;
            field.FontFamily = ThemeDefaultValues.FontFamily;
        }

        static PasswordField()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "PasswordField", DataTypeKind.Class, typeof(PasswordField), typeof(PasswordBox), null, t => new PasswordField(), null, null);
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata metadata = new ControlDesignMetadata {
                MinWidth = 0x16,
                Width = 200.0,
                Height = double.NaN,
                Index = 0x12,
                Category = ControlCategory.Input,
                ControlName = SR.PasswordField,
                ResizeDirection = ResizeDirections.Horizontal
            };
            metadata.SearchTerms.Capacity = 3;
            metadata.SearchTerms.Add("Text");
            metadata.SearchTerms.Add("Input");
            metadata.SearchTerms.Add("Field");
            metadata.ImageResource = "IOSPasswordFieldImage";
            metadata.LoadDefault = new Action<DataObject>(PasswordField.LoadDefault);
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        public PasswordField()
        {
        }

        public override DataType GetDataType() => 
            DataTypeInstance;
    }
}
