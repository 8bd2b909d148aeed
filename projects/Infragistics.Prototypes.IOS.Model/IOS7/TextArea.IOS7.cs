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
    public class TextArea : Infragistics.Prototypes.IOS.Model.TextArea
    {
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "TextArea", DataTypeKind.Standard, typeof(TextArea), typeof(Infragistics.Prototypes.IOS.Model.TextArea), default(Type[]), t => new TextArea(), default(Action<DataType, DataCollection<DataMember>>), default(DataSerializer));

        protected override System.Windows.Media.Color GetDefaultBorder()
        {
            return System.Windows.Media.Color.FromArgb(255, 213, 213, 213);
        }
        static TextArea()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            DataObjectImpl.AddMetadata(DataTypeInstance, new ControlDesignMetadata
            {
                MinWidth = 22,
                MinHeight = 31,
                Width = 240,
                Height = 128,
                Index = 19,
                Category = ControlCategory.BasicControls,
                SearchTerms =
                {
                    "Text",
                    "Input",
                    "Field"
                },
                ControlName = SR.TextArea,
                LoadDefault = Infragistics.Prototypes.IOS.Model.TextArea.LoadDefault,
                ImageResource = "IOS7TextAreaImage",
            });
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
