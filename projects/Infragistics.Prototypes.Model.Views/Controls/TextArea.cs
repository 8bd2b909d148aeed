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
    public class TextArea : TextBox
    {
        public static readonly DataType DataTypeInstance;
        private static Func<DataType, object> _ =
           t => new TextArea();
        static TextArea()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "TextArea", DataTypeKind.Class, typeof(TextArea), typeof(TextBox), (System.Type[])null, TextArea._, (System.Action<DataType, DataCollection<DataMember>>)null, (DataSerializer)null);

            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata ControlDesignMetadata_9c37d2cd = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
            ControlDesignMetadata_9c37d2cd.Width = 180;
            ControlDesignMetadata_9c37d2cd.Height = 78;
            ControlDesignMetadata_9c37d2cd.Index = 18;
            ControlDesignMetadata_9c37d2cd.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.CommonContent;
            Infragistics.Models.Data.DataCollection<String> ControlDesignMetadata_9c37d2cd_SearchTerms = ControlDesignMetadata_9c37d2cd.SearchTerms;
            ControlDesignMetadata_9c37d2cd_SearchTerms.Capacity = 2;
            ControlDesignMetadata_9c37d2cd_SearchTerms.Add("Text");
            ControlDesignMetadata_9c37d2cd_SearchTerms.Add("Input");
            ControlDesignMetadata_9c37d2cd.ControlName = "Text Area";
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, ControlDesignMetadata_9c37d2cd);
        }

        public TextArea()
        {
        }

        ///<summary>Gets the <see cref="Infragistics.Models.Data.DataType"/> that represents data for this class.</summary>
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
