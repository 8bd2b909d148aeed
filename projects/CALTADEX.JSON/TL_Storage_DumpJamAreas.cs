/*
 * Converts a DumpJamAreas request to and from a JSON object whose only member is the APIKey Guid.
 * Serialize writes that key unconditionally, since a Guid cannot be null. Deserialize builds a
 * fresh instance and assigns fields as their keys arrive.
 */
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 162 // unreachable code
#pragma warning disable 219 // assigned but not used
using System;
using CALTADEX.JSON;
namespace CALTADEX.JSON
{
  public class TL_Storage_DumpJamAreas : ISerializer
  {
    public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
    {
      CALTADEX.Storage.DumpJamAreas TypedObj = (CALTADEX.Storage.DumpJamAreas )Obj;
      Writer.OpenObject();
      // type: System.Guid
      Writer.WriteKey("APIKey");
      Writer.WriteGuid(TypedObj.APIKey);
      Writer.CloseObject();
    }

    public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
    {
      CALTADEX.Storage.DumpJamAreas TypedObj = new CALTADEX.Storage.DumpJamAreas();
      Reader.FindObject();
      for (string fld = Reader.GetNextKey(); null != fld; fld = Reader.GetNextKey())
      {
        switch (fld)
        {
          case "APIKey":
            TypedObj.APIKey = Reader.GetGuid();
            continue;
          default:
            // Unknown keys have their value consumed so the loop stays aligned on the next key.
            Reader.SkipValue();
            continue;
        }
      }
      return TypedObj;
    }
  }
}
