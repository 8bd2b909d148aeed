/*
 * Converts a DeliveryPoint to and from JSON. Its reference-typed parts Customer, ADR and ParentRef
 * are handed to the serializers that TypeResolver returns for their declared types, and those
 * serializers write nested objects inside this one. Scalar fields are written and read directly.
 * The same TypeResolver is passed down on every nested call, so deeper objects resolve their own
 * serializers the same way.
 */
using System;
using CALTADEX.Data;

namespace CALTADEX.JSON
{
  public class TL_Data_DeliveryPoint : ISerializer
  {
    public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
    {
      CALTADEX.Data.DeliveryPoint v = (CALTADEX.Data.DeliveryPoint)Obj;
      Writer.OpenObject();
      // Each nested reference is written only when it is not null. The key is written first, and
      // the nested serializer then writes its object as that key's value.
      if (v.Customer != null)
      {
        Writer.WriteKey("Customer");
        // The serializer is looked up by the declared type CustomerRef, not by the runtime type of
        // v.Customer.
        TypeResolver.GetSerializer(typeof(CALTADEX.Data.CustomerRef)).Serialize(v.Customer, Writer, TypeResolver);
      }
      if (v.ADR != null)
      {
        Writer.WriteKey("ADR");
        TypeResolver.GetSerializer(typeof(CALTADEX.Data.AddressInfo)).Serialize(v.ADR, Writer, TypeResolver);
      }
      if (v.ParentRef != null)
      {
        Writer.WriteKey("ParentRef");
        TypeResolver.GetSerializer(typeof(CALTADEX.Data.EntityRef)).Serialize(v.ParentRef, Writer, TypeResolver);
      }
      // IsFolder, Id, Active and Version have no null check and are always present in the output.
      Writer.WriteKey("IsFolder");
      Writer.WriteBool(v.IsFolder);
      if (v.Name != null)
      {
        Writer.WriteKey("Name");
        Writer.WriteString(v.Name);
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
      CALTADEX.Data.DeliveryPoint v = new CALTADEX.Data.DeliveryPoint();
      Reader.FindObject();
      String key;
      // Keys are matched by name in any order. Unknown keys are skipped so that the next key read
      // is correct.
      while ((key = Reader.GetNextKey()) != null)
        switch (key)
        {
          case "Customer":
            // The nested serializer reads the whole sub-object at the reader's current position.
            // Its result is cast to the field type, and the cast throws if the resolver returns a
            // serializer that produces another type.
            v.Customer = (CALTADEX.Data.CustomerRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.CustomerRef)).Deserialize(Reader, TypeResolver);
            break;
          case "ADR":
            v.ADR = (CALTADEX.Data.AddressInfo)TypeResolver.GetSerializer(typeof(CALTADEX.Data.AddressInfo)).Deserialize(Reader, TypeResolver);
            break;
          case "ParentRef":
            v.ParentRef = (CALTADEX.Data.EntityRef)TypeResolver.GetSerializer(typeof(CALTADEX.Data.EntityRef)).Deserialize(Reader, TypeResolver);
            break;
          case "IsFolder":
            v.IsFolder = Reader.GetBool();
            break;
          case "Name":
            v.Name = Reader.GetString();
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
