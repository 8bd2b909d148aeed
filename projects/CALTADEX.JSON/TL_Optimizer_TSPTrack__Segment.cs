/*
 * Converts a TSPTrack.Segment to and from a JSON object with an optional GeoPoint Location, a
 * DateTime Time and an optional Description string. Location is handed to the serializer
 * TypeResolver returns for GeoPoint and written as a nested object. Time is written on every call,
 * and Location and Description only when non-null.
 */
using System;
using System.Windows;
using CALTADEX;
using CALTADEX.Data;
using CALTADEX.Communication;
using CALTADEX.JSON;

namespace CALTADEX.JSON
{
	public class TL_Optimizer_TSPTrack__Segment: CALTADEX.JSON.ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.TSPTrack.Segment OBJ = (CALTADEX.Optimizer.TSPTrack.Segment) Obj;
			Writer.OpenObject();

			if(OBJ.Location != null)			{
				Writer.WriteKey("Location");
				// Time is written right after the Location block closes, whether or not Location
				// was present.
				TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Serialize(OBJ.Location, Writer, TypeResolver);}			Writer.WriteKey("Time");
		Writer.WriteDateTime(OBJ.Time);

			if(OBJ.Description != null)			{
				Writer.WriteKey("Description");
				Writer.WriteString(OBJ.Description);}

			Writer.CloseObject();
		}

		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.TSPTrack.Segment OBJ = new CALTADEX.Optimizer.TSPTrack.Segment();
			Reader.FindObject();
			while(true)
			{
				string p = Reader.GetNextKey();
				if(p == null) break;
				switch(p)
				{

				case "Location":
					// A null Location is never written, so an input without this key keeps the
					// constructed Location.
					OBJ.Location = (CALTADEX.Data.GeoPoint) TypeResolver.GetSerializer(typeof(CALTADEX.Data.GeoPoint)).Deserialize(Reader, TypeResolver);
					break;

				case "Time":
					OBJ.Time = Reader.GetDateTime();
					break;

				case "Description":
					OBJ.Description = Reader.GetString();
					break;

				default:	Reader.SkipValue();		break;
			}//switch
		  }//while

		return OBJ;

		}//Deserialize

	}//TL_Optimizer_TSPTrack__Segment
}
