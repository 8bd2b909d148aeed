namespace Infragistics.Prototypes.Model {
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class DocumentTypeDataType {
        
        /// <summary>
        /// Identifies the <see cref="DataType"/> of this <see cref="DocumentType"/>.
        /// </summary>
        public static readonly DataEnumType Instance;

        static DocumentTypeDataType() {
            Instance = new DataEnumType("Infragistics.Prototypes.Model", "DocumentType", typeof(DocumentType), (t) => DocumentType.Dummy, false);
            Instance.Values.Capacity = 7;
            Instance.Values.Add(new DataEnumValue("Dummy", ((int)(0))));
            Instance.Values.Add(new DataEnumValue("Page", ((int)(1))));
            Instance.Values.Add(new DataEnumValue("ScreenPart", ((int)(2))));
            Instance.Values.Add(new DataEnumValue("Flow", ((int)(3))));
            Instance.Values.Add(new DataEnumValue("Shares", ((int)(4))));
            Instance.Values.Add(new DataEnumValue("Versions", ((int)(5))));
            Instance.Values.Add(new DataEnumValue("CustomControl", ((int)(6))));
        }
    }
}
