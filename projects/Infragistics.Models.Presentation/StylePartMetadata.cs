using System.Windows;

namespace Infragistics.Models.Presentation
{
    using Data;
    using System.CodeDom.Compiler;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class StylePartMetadata : global::Infragistics.Models.Data.DataObject
    {
    		public static readonly DataType DataTypeInstance = new DataType(
                "Infragistics.Models.Presentation",
                "StylePartMetadata",
                DataTypeKind.CompositeType,
                typeof(StylePartMetadata),
                typeof(DataObject),
                null,
                t => { return new StylePartMetadata(); },
                null,
								null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }




    		public string StyleKey { get; set; }
    		public InitializeDelegate InitializeMethod { get; set; }
    		public InitializeDelegate PreInitializeMethod { get; set; }
    		public CreateInstanceDelegate CreateInstance { get; set; }
    		public ToVisualDelegate ToUIElement { get; set; }
    }
}
