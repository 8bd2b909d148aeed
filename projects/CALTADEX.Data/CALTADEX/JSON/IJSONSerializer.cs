/*
 * Contracts for JSON serialization: a serializer writes to and reads from the JSON writer and
 * reader, and a type resolver maps types and enum values to string ids and supplies each type's
 * serializer.
 */
using System;

namespace CALTADEX.JSON
{
    public interface ISerializer
    {
        void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver);
        object Deserialize(JSONReader Reader, ITypeResolver TypeResolver);
    }
    public interface ITypeResolver
    {
        Type GetType(string TypeId);
        string GetId(Type Type);
        ISerializer GetSerializer(string TypeId);
        ISerializer GetSerializer(Type Type);
        object GetEnumValue(Type Type, string Name);
        string GetEnumName(Type Type, object Value);
    }
}
