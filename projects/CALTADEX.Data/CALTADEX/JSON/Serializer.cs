/*
 * Turns objects into JSON text or UTF-8 bytes and back. Each type is handed to a serializer
 * obtained from a per-thread type resolver, which is created by reflection from
 * SerializationAssembly. Serializing can wrap the payload in an object whose single key is the
 * root type's id. The untyped Deserialize overloads depend on that wrapper, reading the key first
 * to pick the serializer. The typed overloads expect the bare payload.
 */
using System;
using System.Text;

namespace CALTADEX.JSON
{
	public class Serializer
	{
		/// <summary>
		/// Flattens a type's full name into one identifier: "A.B+C" becomes "A_B__C", since
		/// FullName separates nested types with '+'.
		/// </summary>
		public static string GetSerializerTypeName(Type Target)
		{
			return Target.FullName.Replace('.', '_').Replace("+", "__");
		}

		public static string GetSerializerFullTypeName(Type Target)
		{
			return "CALTADEX.JSON." + Target.FullName.Replace('.', '_').Replace("+", "__");
		}

		/// <summary>
		/// There is one resolver per thread, created on first access on that thread, so
		/// SerializationAssembly must be assigned before then.
		/// </summary>
		[ThreadStatic]
		static ITypeResolver _TypeResolver;
		static ITypeResolver TypeResolver
		{
			get
			{
				if(_TypeResolver == null)
					_TypeResolver = (ITypeResolver)Activator.CreateInstance(SerializationAssembly.GetType("CALTADEX.JSON.TypeResolver"));
			
				return _TypeResolver;
			}
		}

		public static string SerializeToString(object Obj, bool IncludeRootTypeInfo)
		{
			var _Writer = new JSONWriter();
			// The wrapper's key is the resolver's id for the runtime type of Obj, not for any
			// declared type.
			if(IncludeRootTypeInfo)
			{
				_Writer.OpenObject();
				_Writer.WriteKey(TypeResolver.GetId(Obj.GetType()));
				TypeResolver.GetSerializer(Obj.GetType()).Serialize(Obj, _Writer, TypeResolver);
				_Writer.CloseObject();
			}
			else
				TypeResolver.GetSerializer(Obj.GetType()).Serialize(Obj, _Writer, TypeResolver);
			
			return _Writer.GetText();
		}


		public static byte[] SerializeToBytes(object Obj, bool IncludeRootTypeInfo)
		{
			var _Writer = new JSONWriter();
			if (IncludeRootTypeInfo)
			{
				_Writer.OpenObject();
				_Writer.WriteKey(TypeResolver.GetId(Obj.GetType()));
				TypeResolver.GetSerializer(Obj.GetType()).Serialize(Obj, _Writer, TypeResolver);
				_Writer.CloseObject();
			}
			else
				TypeResolver.GetSerializer(Obj.GetType()).Serialize(Obj, _Writer, TypeResolver);

			return _Writer.GetBytes();
		}

		public static object Deserialize(string Source, Type Type)
		{
			var reader = new JSONReader(Source);
			return TypeResolver.GetSerializer(Type).Deserialize(reader, TypeResolver);
		}

		public static object Deserialize(byte[] Source, Type Type)
		{
			var reader = new JSONReader(Encoding.UTF8.GetString(Source, 0, Source.Length));
			return TypeResolver.GetSerializer(Type).Deserialize(reader, TypeResolver);
		}

		public static object Deserialize(string Source)
		{
			var reader = new JSONReader(Source);
			reader.SkipHeader();
			reader.FindObject();
			return TypeResolver.GetSerializer(reader.GetNextKey()).Deserialize(reader, TypeResolver);
		}

		public static object Deserialize(byte[] Source)
		{
			var reader = new JSONReader(Encoding.UTF8.GetString(Source,0,Source.Length));
			reader.SkipHeader();
			reader.FindObject();
			return TypeResolver.GetSerializer(reader.GetNextKey()).Deserialize(reader, TypeResolver);
		}

		public static object Deserialize(byte[] Source, int Length)
		{
			var reader = new JSONReader(Encoding.UTF8.GetString(Source, 0, Length));
			reader.SkipHeader();
			reader.FindObject();
			return TypeResolver.GetSerializer(reader.GetNextKey()).Deserialize(reader, TypeResolver);
		}

		/// <summary>
		/// Decodes only the first Length bytes of the stream's buffer, which can be larger than the
		/// data. Unlike the other untyped overloads, it does not call SkipHeader.
		/// </summary>
		public static object Deserialize(System.IO.MemoryStream Source)
		{
			var reader = new JSONReader(Encoding.UTF8.GetString(Source.GetBuffer(), 0, (int)Source.Length));
			reader.FindObject();
			return TypeResolver.GetSerializer(reader.GetNextKey()).Deserialize(reader, TypeResolver);
		}

		public static System.Reflection.Assembly SerializationAssembly;
	}

}
