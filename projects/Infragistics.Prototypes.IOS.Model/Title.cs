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
    public class Title : Label
    {
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "Title", DataTypeKind.Standard, typeof(Title), typeof(Label), default(Type[]), t => new Title(), default(Action<DataType, DataCollection<DataMember>>), default(DataSerializer));

        public override bool HasDefaultText
        {
            get
            {
                return this.Text == SR.TitleDefaultText;
            }
        }

        protected override double GetDefaultFontSize()
        {
            return 17;
        }

        protected override Infragistics.Prototypes.Model.Views.Controls.FontStyle GetDefaultFontStyle()
        {
            return FontStyle.Bold;
        }

        protected override System.Windows.Media.Color GetDefaultForeground()
        {
            return System.Windows.Media.Color.FromArgb(255, 88, 85, 85);
        }

        protected static void LoadDefault(DataObject obj)
        {
            Title t = (Title)obj;
            if (string.IsNullOrEmpty(t.Text))
            {
                t.Text = SR.TitleDefaultText;
                t.FontFamily = ThemeDefaultValues.FontFamily;
            }
        }
        static Title()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            DataObjectImpl.AddMetadata(DataTypeInstance, new ControlDesignMetadata
            {
                Width = double.NaN,
                Height = double.NaN,
                Index = 9,
                Category = ControlCategory.BasicControls,
                LoadDefault = LoadDefault,
                RemoveWhenUnselected = Infragistics.Prototypes.Model.Views.Controls.Label.RemoveWhenUnselected,
                SearchTerms =
                {
                    "Header",
                    "Paragraph",
                    "Content",
                    "Words"
                },
                ControlName = SR.Title,
                PreserveHorizontalResizePointsWhenSmall = true,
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
