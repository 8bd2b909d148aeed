/*
 * Writes a JamsProfile's Hours list as a JSON array of integers, omitting the key when the list is
 * null, and reads such an array back by appending each integer to the Hours of a new JamsProfile.
 */
using System;
using CALTADEX.Data;

namespace CALTADEX.JSON
{
  public class TL_Data_JamsProfile : ISerializer
  {
    public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.JamsProfile v = (CALTADEX.Data.JamsProfile)Obj;
      Writer.OpenObject();
      // A null Hours list writes no key. An empty list writes an empty array.
      if (v.Hours != null)
      {
        Writer.WriteKey("Hours");
        Writer.OpenArray();
        foreach (var e in v.Hours)
        {
          // Each integer is preceded by its own WriteArrayElement call. For example, Hours [5, 7]
          // writes two elements, in list order.
          Writer.WriteArrayElement();
          Writer.WriteInteger(e);
        }
        Writer.CloseArray();
      }
      Writer.CloseObject();
    }
    public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.JamsProfile v = new CALTADEX.Data.JamsProfile();
      Reader.FindObject();
      String key;
      while ((key = Reader.GetNextKey()) != null)
        switch (key)
        {
          case "Hours":
            {
              Reader.FindArray();
              // An empty array leaves Hours as constructed. For a non-empty array, the do-while
              // reads the value already found and then advances.
              if (Reader.FindFirstArrayValue())
              {
                do
                {
                  // Hours is appended to, not replaced, so it must be non-null on a new
                  // JamsProfile. Reading [5, 7] adds 5 and then 7.
                  v.Hours.Add(Reader.GetInteger());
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
