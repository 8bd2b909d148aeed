/*
 * Serializes a JamsAreasDump's Areas list as a JSON array of nested objects, each written by the
 * serializer TypeResolver returns for JamArea, and reads such an array back by appending each
 * decoded JamArea to the new object's list.
 */
using System;
using CALTADEX.Data;

namespace CALTADEX.JSON
{
  public class TL_Data_JamAreasDump : ISerializer
  {
    public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.JamAreasDump v = (CALTADEX.Data.JamAreasDump)Obj;
      Writer.OpenObject();
      if (v.Areas != null)
      {
        Writer.WriteKey("Areas");
        Writer.OpenArray();
        // The element serializer is resolved once, before the loop, rather than for each element.
        // On write, this happens even when the list is empty.
        ISerializer s = TypeResolver.GetSerializer(typeof(CALTADEX.Data.JamArea));
        foreach (var e in v.Areas)
        {
          // One WriteArrayElement call comes before each element's value. For example, two areas
          // produce two calls and two nested objects.
          Writer.WriteArrayElement();
          s.Serialize(e, Writer, TypeResolver);
        }
        Writer.CloseArray();
      }
      Writer.CloseObject();
    }
    public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.JamAreasDump v = new CALTADEX.Data.JamAreasDump();
      Reader.FindObject();
      String key;
      while ((key = Reader.GetNextKey()) != null)
        switch (key)
        {
          case "Areas":
            {
              Reader.FindArray();
              // For an empty array, FindFirstArrayValue returns false and nothing is added.
              // Otherwise the first value is already located, which is why the loop is a do-while
              // that checks FindNextArrayValue only after each read.
              if (Reader.FindFirstArrayValue())
              {
                ISerializer s = TypeResolver.GetSerializer(typeof(CALTADEX.Data.JamArea));
                do
                {
                  // Items are added, not assigned, so the new object's Areas must already hold a
                  // list. If "Areas" appears twice, the second array's items are appended after
                  // the first.
                  v.Areas.Add((CALTADEX.Data.JamArea)s.Deserialize(Reader, TypeResolver));
                }
                while (Reader.FindNextArrayValue());
              }
              break;
            }
          default:
            Reader.SkipValue();
            break;
        }
      return v;
    }
  }
}
