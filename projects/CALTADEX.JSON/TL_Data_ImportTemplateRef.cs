/*
 * Converts an ImportTemplateRef to and from a JSON object holding only its "Id" and "Version"
 * GUIDs. ImportDefaultLine's serializer reaches this shape through TypeResolver for its Template
 * field.
 */
using System;
using CALTADEX.Data;

namespace CALTADEX.JSON
{
  public class TL_Data_ImportTemplateRef : ISerializer
  {
    public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.ImportTemplateRef v = (CALTADEX.Data.ImportTemplateRef)Obj;
      Writer.OpenObject();
      // Both keys are written unconditionally, so every serialized reference has exactly these two
      // GUIDs.
      Writer.WriteKey("Id");
      Writer.WriteGuid(v.Id);
      Writer.WriteKey("Version");
      Writer.WriteGuid(v.Version);
      Writer.CloseObject();
    }
    public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.ImportTemplateRef v = new CALTADEX.Data.ImportTemplateRef();
      Reader.FindObject();
      String key;
      // Unknown keys are skipped. A missing key leaves the matching field at its constructed
      // value.
      while ((key = Reader.GetNextKey()) != null)
        switch (key)
        {
          case "Id":
            v.Id = Reader.GetGuid();
            break;
          case "Version":
            v.Version = Reader.GetGuid();
            break;
          default:
            Reader.SkipValue();
            break;
        }
      return v;
    }
  }
}
