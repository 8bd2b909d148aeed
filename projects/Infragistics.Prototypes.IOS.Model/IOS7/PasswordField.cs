namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views.Design;
    using System;
    using System.CodeDom.Compiler;
    using System.Windows.Media;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class PasswordField : Infragistics.Prototypes.IOS.Model.PasswordField
    {
        public static readonly DataType DataTypeInstance;

        protected override Color GetDefaultBorder() => 
            Color.FromArgb(0xff, 0xd5, 0xd5, 0xd5);

        static PasswordField()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "PasswordField", DataTypeKind.Class, typeof(Infragistics.Prototypes.IOS.Model.IOS7.PasswordField), typeof(Infragistics.Prototypes.IOS.Model.PasswordField), null, t => new Infragistics.Prototypes.IOS.Model.IOS7.PasswordField(), null, null);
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
            metadata.ImageResource = "IOS7PasswordFieldImage";
            metadata.LoadDefault = new Action<DataObject>(Infragistics.Prototypes.IOS.Model.PasswordField.LoadDefault);
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        public PasswordField()
        {
        }

        public override DataType GetDataType() => 
            DataTypeInstance;
    }
}
