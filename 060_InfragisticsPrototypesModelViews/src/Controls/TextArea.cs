namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Utilities;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Design;
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Models.Data.Dynamic;
    
    /// <summary>
    /// Component for general text input.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class TextArea : TextBox
    {
        /// <summary>
        /// The description of the <see cref="TextArea"/> type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "TextArea", DataTypeKind.Normal, typeof(TextArea), typeof(TextBox), null, t => new TextArea());
        
        static TextArea()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var md = new ControlDesignMetadata();
            md.Width = 180;
            md.Height = 78;
            md.Index = 18;
            md.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.CommonContent;
            md.SearchTerms.Capacity = 2;
            md.SearchTerms.Add("Text");
            md.SearchTerms.Add("Input");
            md.ControlName = "Text Area";
            md.SupportsResponsive = true;

            DataObjectImpl.AddMetadata(DataTypeInstance, md);

        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TextArea"/> class.
        /// </summary>
        public TextArea()
        {
        }
        
        /// <summary>
        /// Gets the described type of the object.
        /// </summary>
        /// <returns>The described type of the object.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
