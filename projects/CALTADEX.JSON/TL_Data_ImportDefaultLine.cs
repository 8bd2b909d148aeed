/*
 * Maps an ImportDefaultLine to and from JSON. Template is a nested ImportTemplateRef written by
 * the serializer that TypeResolver returns for that type. Index, Id, Active and Version are always
 * written. Importer and Value are strings written only when not null. Deserialize fills a new
 * instance from whichever keys it finds.
 */
using System;
using CALTADEX.Data;

namespace CALTADEX.JSON
{
  public class TL_Data_ImportDefaultLine : ISerializer
  {
    public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.ImportDefaultLine v = (CALTADEX.Data.ImportDefaultLine)Obj;
      Writer.OpenObject();
      // A null Template produces no "Template" key. On read, Template then keeps the constructor's
      // value.
      if (v.Template != null)
      {
        Writer.WriteKey("Template");
        TypeResolver.GetSerializer(typeof(CALTADEX.Data.ImportTemplateRef)).Serialize(v.Template, Writer, TypeResolver);
      }
      // Index is written with WriteInteger and read with GetInteger. For example, Index 3 is
      // written under "Index" and read back as 3 from that key.
      Writer.WriteKey("Index");
      Writer.WriteInteger(v.Index);
      if (v.Importer != null)
      {
        Writer.WriteKey("Importer");
        Writer.WriteString(v.Importer);
      }
      if (v.Value != null)
      {
        Writer.WriteKey("Value");
        Writer.WriteString(v.Value);
      }
      Writer.WriteKey("Id");
      Writer.WriteGuid(v.Id);
      Writer.WriteKey("Active");
      Writer.WriteBool(v.Active);
      Writer.WriteKey("Version");
      Writer.WriteGuid(v.Version);
      Writer.CloseObject();
    }
    public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.ImportDefaultLine v = new CALTADEX.Data.ImportDefaultLine();
      Reader.FindObject();
      String key;
      while ((key = Reader.GetNextKey()) != null)
        switch (key)
        {
          case "Template":
            // The resolved serializer consumes the whole nested object. Its result is cast to
            // ImportTemplateRef.
            v.Template = (CALTADEX.Data.ImportTemplateRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.ImportTemplateRef)).Deserialize(Reader, TypeResolver);
            break;
          case "Index":
            // Index has no null check on write, so a round trip always restores it.
            v.Index = Reader.GetInteger();
            break;
          case "Importer":
            v.Importer = Reader.GetString();
            break;
          case "Value":
            v.Value = Reader.GetString();
            break;
          case "Id":
            v.Id = Reader.GetGuid();
            break;
          case "Active":
            v.Active = Reader.GetBool();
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
