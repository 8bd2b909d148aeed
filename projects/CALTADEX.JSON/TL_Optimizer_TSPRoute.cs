/*
 * Converts a TSPRoute to and from a JSON object with a Guid Id, a DateTime StartTime, a Guid
 * Vehicle, a Points array and a nested ReturnTrack. Points elements go to the serializer
 * TypeResolver returns for TSPRoutePoint, and ReturnTrack goes to the one for TSPTrack; both are
 * written as plain nested objects. One call on a route therefore walks its points, its return
 * track and, through TSPTrack, that track's segments. A null Points or ReturnTrack omits its key.
 */
using System;
using System.Windows;
using CALTADEX;
using CALTADEX.Data;
using CALTADEX.Communication;
using CALTADEX.JSON;

namespace CALTADEX.JSON
{
	public class TL_Optimizer_TSPRoute: CALTADEX.JSON.ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.TSPRoute OBJ = (CALTADEX.Optimizer.TSPRoute) Obj;
			Writer.OpenObject();
			Writer.WriteKey("Id");
		Writer.WriteGuid(OBJ.Id);
			Writer.WriteKey("StartTime");
		// StartTime goes through WriteDateTime, paired with GetDateTime in Deserialize.
		Writer.WriteDateTime(OBJ.StartTime);
			Writer.WriteKey("Vehicle");
		Writer.WriteGuid(OBJ.Vehicle);

			if(OBJ.Points != null)			{
				Writer.WriteKey("Points");
				Writer.OpenArray();
				ISerializer SER__Points = TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPRoutePoint));
					foreach(CALTADEX.Optimizer.TSPRoutePoint O__Points in OBJ.Points)				{
					Writer.WriteArrayElement();
						SER__Points.Serialize(O__Points, Writer, TypeResolver);
				}//foreach 
				Writer.CloseArray();
						}

			if(OBJ.ReturnTrack != null)			{
				Writer.WriteKey("ReturnTrack");
				// The nested track is written directly as the value of ReturnTrack, without the
				// type-id wrapper used in OptMessages.
				TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPTrack)).Serialize(OBJ.ReturnTrack, Writer, TypeResolver);}
			Writer.CloseObject();
		}

		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.TSPRoute OBJ = new CALTADEX.Optimizer.TSPRoute();
			Reader.FindObject();
			while(true)
			{
				string p = Reader.GetNextKey();
				if(p == null) break;
				switch(p)
				{
				case "Id":
					OBJ.Id = Reader.GetGuid();
					break;
				case "StartTime":
					OBJ.StartTime = Reader.GetDateTime();
					break;
				case "Vehicle":
					OBJ.Vehicle = Reader.GetGuid();
					break;
				case "Points":
					Reader.FindArray();
					if(Reader.FindFirstArrayValue())
					{
						ISerializer SER__Points = TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPRoutePoint));
						do
						{
							OBJ.Points.Add((CALTADEX.Optimizer.TSPRoutePoint) SER__Points.Deserialize(Reader, TypeResolver));
						 } while(Reader.FindNextArrayValue());
					}
					break;

				case "ReturnTrack":
					// ReturnTrack is replaced by a newly deserialized track; a missing key leaves
					// the constructed value in place.
					OBJ.ReturnTrack = (CALTADEX.Optimizer.TSPTrack) TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPTrack)).Deserialize(Reader, TypeResolver);
					break;

				default:	Reader.SkipValue();		break;
			}//switch
		  }//while

		return OBJ;

		}//Deserialize

	}//TL_Optimizer_TSPRoute
}
