/*
 * Converts an OptMessages batch to and from a JSON object whose Messages array holds messages of
 * differing concrete types. Each element is wrapped in a one-key object. The key is the type id
 * from TypeResolver, and the value is the element as written by that type's own serializer, so
 * Deserialize can read the id first and pick the matching serializer.
 */
using System;
using System.Windows;
using CALTADEX;
using CALTADEX.Data;
using CALTADEX.Communication;
using CALTADEX.JSON;

namespace CALTADEX.JSON
{
	public class TL_Optimizer_OptMessages: CALTADEX.JSON.ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.OptMessages OBJ = (CALTADEX.Optimizer.OptMessages) Obj;
			Writer.OpenObject();

			if(OBJ.Messages != null)			{
				Writer.WriteKey("Messages");
				Writer.OpenArray();
					foreach(CALTADEX.Optimizer.OptMessage O__Messages in OBJ.Messages)				{
					Writer.WriteArrayElement();

						Writer.OpenObject();

						// The runtime type, not the declared OptMessage, selects the id and
						// serializer; an Iteration element becomes an object keyed by Iteration's
						// id whose value holds Number, SolutionId and ExecutionTime.
						Type Type__Messages = ((Object) O__Messages).GetType();
						Writer.WriteKey(TypeResolver.GetId( Type__Messages));
						TypeResolver.GetSerializer(Type__Messages).Serialize(O__Messages, Writer, TypeResolver);

					Writer.CloseObject();}//foreach 
				Writer.CloseArray();
						}

			Writer.CloseObject();
		}

		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{	string Type__Messages;
			CALTADEX.Optimizer.OptMessages OBJ = new CALTADEX.Optimizer.OptMessages();
			Reader.FindObject();
			while(true)
			{
				string p = Reader.GetNextKey();
				if(p == null) break;
				switch(p)
				{
				case "Messages":
					Reader.FindArray();
					if(Reader.FindFirstArrayValue())
					{
						do
						{
							Reader.FindObject();
							// The single wrapper key is the type id, and it must be read before
							// the inner object can be handed to its serializer.
							Type__Messages = Reader.GetNextKey(); //TYPE
							OBJ.Messages.Add( (CALTADEX.Optimizer.OptMessage) TypeResolver.GetSerializer(Type__Messages).Deserialize(Reader, TypeResolver));
							// After the inner object is read, this moves past the end of the
							// wrapper object before the next array value is sought.
							Reader.SkipCurrentObject();
						 } while(Reader.FindNextArrayValue());
					}
					break;

				default:	Reader.SkipValue();		break;
			}//switch
		  }//while

		return OBJ;

		}//Deserialize

	}//TL_Optimizer_OptMessages
}
