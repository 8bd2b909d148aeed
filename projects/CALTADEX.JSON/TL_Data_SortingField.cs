/*
 * Serializes a SortingField as a JSON object with an optional "FieldName" string and a "Direction"
 * written as the enum member's name rather than its number, and maps that name back to the enum on
 * read.
 */
using System;
using CALTADEX.Data;

namespace CALTADEX.JSON
{
  public class TL_Data_SortingField : ISerializer
  {
    public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.SortingField v = (CALTADEX.Data.SortingField)Obj;
      Writer.OpenObject();
      if (v.FieldName != null)
      {
        Writer.WriteKey("FieldName");
        Writer.WriteString(v.FieldName);
      }
      Writer.WriteKey("Direction");
      // Direction has no null check and is always written. TypeResolver.GetEnumName turns the
      // SortingDirection value into the string that is stored.
      Writer.WriteString(TypeResolver.GetEnumName(typeof(CALTADEX.Data.SortingField.SortingDirection), v.Direction));
      Writer.CloseObject();
    }
    public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.SortingField v = new CALTADEX.Data.SortingField();
      Reader.FindObject();
      String key;
      while ((key = Reader.GetNextKey()) != null)
        switch (key)
        {
          case "FieldName":
            v.FieldName = Reader.GetString();
            break;
          case "Direction":
            // The string is read first, then converted by TypeResolver.GetEnumValue and cast back
            // to SortingDirection, mirroring GetEnumName on write.
            v.Direction = (CALTADEX.Data.SortingField.SortingDirection)TypeResolver.GetEnumValue(typeof(CALTADEX.Data.SortingField.SortingDirection), Reader.GetString());
            break;
          default:
            Reader.SkipValue();
            break;
        }
      return v;
    }
  }
}
