/*
 * Round-trips a sorting description whose only member is a list of sorting fields, written as a
 * JSON array. Each element is delegated to the serializer that the resolver returns for
 * SortingField. A null list produces no key, and on reading the elements are appended to the list
 * already held by the new object.
 */
namespace CALTADEX.JSON
{
	public class TL_Data_Sorting : ISerializer
	{
		
		#region ISerializer Members
			
		public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.Sorting _Obj = (CALTADEX.Data.Sorting)Obj;
			Writer.OpenObject();
			if (_Obj.Fields != null)
			{
				Writer.WriteKey("Fields");
				Writer.OpenArray();
				{
					// The element serializer is fetched once before the loop and reused for every
					// element.
					ISerializer cs = TypeResolver.GetSerializer(typeof(CALTADEX.Data.SortingField));
					foreach (CALTADEX.Data.SortingField it in _Obj.Fields)
					{
						// WriteArrayElement is called before each element, so the writer can place
						// separators between them.
						Writer.WriteArrayElement();
						cs.Serialize(it, Writer, TypeResolver);
					}
				}
				Writer.CloseArray();
			}
			Writer.CloseObject();
		}
	
		public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Data.Sorting _Obj = new CALTADEX.Data.Sorting();
			Reader.FindObject();
			for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
			{
				switch (key)
				{
					case "Fields":
						// A Fields key whose array is empty gives a false FindFirstArrayValue, so
						// no serializer is fetched and the list stays as constructed.
						Reader.FindArray();
						if (Reader.FindFirstArrayValue())
						{
							ISerializer cs = null;
							do
							{
								// The serializer is looked up lazily, only when the first element
								// exists.
								if (cs == null)
									cs = TypeResolver.GetSerializer(typeof(CALTADEX.Data.SortingField));
								// Add relies on the new object already holding a list. A second
								// Fields key in the input appends to the same list and does not
								// replace it.
								_Obj.Fields.Add((CALTADEX.Data.SortingField)cs.Deserialize(Reader, TypeResolver));
							} while (Reader.FindNextArrayValue());
						}
						break;
					default:
						Reader.SkipValue();
						break;
				}
			}
			return _Obj;
		}
		
		#endregion
	}
}
