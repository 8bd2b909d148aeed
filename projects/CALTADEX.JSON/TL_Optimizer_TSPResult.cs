/*
 * Converts a TSPResult to and from a JSON object whose Routes array holds TSPRoute objects,
 * handing each element to the serializer TypeResolver returns for TSPRoute. Unlike the OptMessages
 * array, elements carry no type key, because every element is read back as a TSPRoute.
 */
using System;
using System.Windows;
using CALTADEX;
using CALTADEX.Data;
using CALTADEX.Communication;
using CALTADEX.JSON;

namespace CALTADEX.JSON
{
	public class TL_Optimizer_TSPResult: CALTADEX.JSON.ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.TSPResult OBJ = (CALTADEX.Optimizer.TSPResult) Obj;
			Writer.OpenObject();

			if(OBJ.Routes != null)			{
				Writer.WriteKey("Routes");
				Writer.OpenArray();
				// The element serializer is looked up once before the loop and reused for every
				// route.
				ISerializer SER__Routes = TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPRoute));
					foreach(CALTADEX.Optimizer.TSPRoute O__Routes in OBJ.Routes)				{
					Writer.WriteArrayElement();
						SER__Routes.Serialize(O__Routes, Writer, TypeResolver);
				}//foreach 
				Writer.CloseArray();
						}

			Writer.CloseObject();
		}

		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.TSPResult OBJ = new CALTADEX.Optimizer.TSPResult();
			Reader.FindObject();
			while(true)
			{
				string p = Reader.GetNextKey();
				if(p == null) break;
				switch(p)
				{
				case "Routes":
					Reader.FindArray();
					if(Reader.FindFirstArrayValue())
					{
						// The lookup happens only when the array has a first value, so an empty
						// Routes array never asks TypeResolver for a serializer.
						ISerializer SER__Routes = TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPRoute));
						do
						{
							OBJ.Routes.Add((CALTADEX.Optimizer.TSPRoute) SER__Routes.Deserialize(Reader, TypeResolver));
						 } while(Reader.FindNextArrayValue());
					}
					break;

				default:	Reader.SkipValue();		break;
			}//switch
		  }//while

		return OBJ;

		}//Deserialize

	}//TL_Optimizer_TSPResult
}
