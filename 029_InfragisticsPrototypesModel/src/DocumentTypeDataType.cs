namespace Infragistics.Prototypes.Model
{
   /// <summary>
   /// DataType implementation for Prototypes.DocumentType that is file generated and cannot be changed.
   /// </summary>
   [System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
   public static class DocumentTypeDataType
   {      
      /// <summary>
      /// The <see cref="Infragistics.Models.Data.DataEnumType" /> instance describing <see cref="Infragistics.Prototypes.Model.DocumentType" />.
      /// </summary>
      public static readonly global::Infragistics.Models.Data.DataEnumType Instance;

      static DocumentTypeDataType()
      {
         #region Instance = ...
         Instance = new global::Infragistics.Models.Data.DataEnumType(
                                    "Infragistics.Prototypes.Model",
                                    "DocumentType",
                                    typeof(global::Infragistics.Prototypes.Model.DocumentType),(t)=>global::Infragistics.Prototypes.Model.DocumentType.Dummy,
                                    false);
         Instance.Values.Capacity = 6;
         Instance.Values.Add(new global::Infragistics.Models.Data.DataEnumValue("Dummy", (int)global::Infragistics.Prototypes.Model.DocumentType.Dummy));
         Instance.Values.Add(new global::Infragistics.Models.Data.DataEnumValue("Page", (int)global::Infragistics.Prototypes.Model.DocumentType.Page));
         Instance.Values.Add(new global::Infragistics.Models.Data.DataEnumValue("ScreenPart", (int)global::Infragistics.Prototypes.Model.DocumentType.ScreenPart));
         Instance.Values.Add(new global::Infragistics.Models.Data.DataEnumValue("Flow", (int)global::Infragistics.Prototypes.Model.DocumentType.Flow));
         Instance.Values.Add(new global::Infragistics.Models.Data.DataEnumValue("Shares", (int)global::Infragistics.Prototypes.Model.DocumentType.Shares));
         Instance.Values.Add(new global::Infragistics.Models.Data.DataEnumValue("Versions", (int)global::Infragistics.Prototypes.Model.DocumentType.Versions));
         #endregion //Instance = ...
      }
   } //DocumentTypeDataType
}
