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
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Title : Infragistics.Prototypes.IOS.Model.Title
    {
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "Title", DataTypeKind.Standard, typeof(Title), typeof(Infragistics.Prototypes.IOS.Model.Title), default(Type[]), t => new Title(), default(Action<DataType, DataCollection<DataMember>>), default(DataSerializer));

        static Title()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            DataObjectImpl.AddMetadata(DataTypeInstance, new ControlDesignMetadata
            {
                Width = double.NaN,
                Height = double.NaN,
                Index = 9,
                Category = ControlCategory.BasicControls,
                LoadDefault = Infragistics.Prototypes.IOS.Model.Title.LoadDefault,
                RemoveWhenUnselected = Infragistics.Prototypes.Model.Views.Controls.Label.RemoveWhenUnselected,
                PreserveHorizontalResizePointsWhenSmall = true,
                SearchTerms =
                {
                    "Header",
                    "Paragraph",
                    "Content",
                    "Words"
                },
                ControlName = SR.Title,
                HasHorizontalAutoSize = true,
                HasVerticalAutoSize = true,
                TextProperty = Infragistics.Prototypes.Model.Views.Controls.Label.TextProperty,
                ImageResource = "IOSTitleImage",
            });
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
