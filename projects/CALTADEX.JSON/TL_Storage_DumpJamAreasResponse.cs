/*
 * Converts a DumpJamAreasResponse to and from a JSON object carrying at most an ErrorDescription
 * string, and skips any other keys when reading.
 */
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 162 // unreachable code
#pragma warning disable 219 // assigned but not used
using System;
using CALTADEX.JSON;
namespace CALTADEX.JSON
{
  public class TL_Storage_DumpJamAreasResponse : ISerializer
  {
    public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
    {
      CALTADEX.Storage.DumpJamAreasResponse TypedObj = (CALTADEX.Storage.DumpJamAreasResponse )Obj;
      Writer.OpenObject();
      // A null description omits the key entirely, so a response with no error serializes as an
      // empty object {}.
      if (null != TypedObj.ErrorDescription)
      {
        // type: System.String
        Writer.WriteKey("ErrorDescription");
        Writer.WriteString(TypedObj.ErrorDescription);
      }
      Writer.CloseObject();
    }

    public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
    {
      CALTADEX.Storage.DumpJamAreasResponse TypedObj = new CALTADEX.Storage.DumpJamAreasResponse();
      Reader.FindObject();
      // Keys may arrive in any order, and GetNextKey returning null ends the object; a missing
      // ErrorDescription leaves the property as the constructor set it.
      for (string fld = Reader.GetNextKey(); null != fld; fld = Reader.GetNextKey())
      {
        switch (fld)
        {
          case "ErrorDescription":
            TypedObj.ErrorDescription = Reader.GetString();
            continue;
          default:
            Reader.SkipValue();
            continue;
        }
      }
      return TypedObj;
    }
  }
}
