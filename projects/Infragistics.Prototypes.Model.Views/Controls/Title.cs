namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using System.Windows;
    using DataObject = Infragistics.Models.Data.DataObject;
    using System.Windows.Controls;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using System.CodeDom.Compiler;


    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Title : Label
    {
        public static readonly DataType DataTypeInstance;
        private static Func<DataType, object> _ =
           t => new Title();
        static Title()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "Title", DataTypeKind.Class, typeof(Title), typeof(Label), (System.Type[])null, Title._, (System.Action<DataType, DataCollection<DataMember>>)null, (DataSerializer)null);

            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata ControlDesignMetadata_9c9a8f99 = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
            ControlDesignMetadata_9c9a8f99.Width = double.NaN;
            ControlDesignMetadata_9c9a8f99.Height = double.NaN;
            ControlDesignMetadata_9c9a8f99.Index = 10;
            ControlDesignMetadata_9c9a8f99.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.CommonContent;
            ControlDesignMetadata_9c9a8f99.LoadDefault = new System.Action<DataObject>(LoadDefault);
            ControlDesignMetadata_9c9a8f99.RemoveWhenUnselected = new System.Func<DataObject, bool>(Label.RemoveWhenUnselected);
            ControlDesignMetadata_9c9a8f99.HasHorizontalAutoSize = true;
            ControlDesignMetadata_9c9a8f99.HasVerticalAutoSize = true;
            ControlDesignMetadata_9c9a8f99.PreserveHorizontalResizePointsWhenSmall = true;
            Infragistics.Models.Data.DataCollection<String> ControlDesignMetadata_9c9a8f99_SearchTerms = ControlDesignMetadata_9c9a8f99.SearchTerms;
            ControlDesignMetadata_9c9a8f99_SearchTerms.Capacity = 4;
            ControlDesignMetadata_9c9a8f99_SearchTerms.Add("Text");
            ControlDesignMetadata_9c9a8f99_SearchTerms.Add("Header");
            ControlDesignMetadata_9c9a8f99_SearchTerms.Add("Label");
            ControlDesignMetadata_9c9a8f99_SearchTerms.Add("Words");
            ControlDesignMetadata_9c9a8f99.TextProperty = Label.TextProperty;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, ControlDesignMetadata_9c9a8f99);
        }

        public Title()
        {
        }

        public override bool HasDefaultText
        {
            get
            {
                return this.Text == SR.TitleDefaultText;
            }
        }

        protected override double GetDefaultFontSize()
        {
            return 34;
        }

        private static void LoadDefault(DataObject obj)
        {
            Infragistics.Prototypes.Model.Views.Controls.Title Title_1db290de = (Infragistics.Prototypes.Model.Views.Controls.Title)obj;
            Title_1db290de.Text = SR.TitleDefaultText;
        }

        ///<summary>Gets the <see cref="Infragistics.Models.Data.DataType"/> that represents data for this class.</summary>
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
