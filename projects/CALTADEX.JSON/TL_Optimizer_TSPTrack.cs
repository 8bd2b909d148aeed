/*
 * Converts a TSPTrack to and from a JSON object with a TimeSpan Duration, a double Distance and a
 * Track array of Segment objects. Duration and Distance are written on every call, and Track only
 * when non-null, with each segment handed to the serializer TypeResolver returns for
 * TSPTrack.Segment. Deserialize reads keys in any order and appends segments to the existing Track
 * list.
 */
using System;
using System.Windows;
using CALTADEX;
using CALTADEX.Data;
using CALTADEX.Communication;
using CALTADEX.JSON;

namespace CALTADEX.JSON
{
	public class TL_Optimizer_TSPTrack: CALTADEX.JSON.ISerializer
	{
		public void Serialize(Object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.TSPTrack OBJ = (CALTADEX.Optimizer.TSPTrack) Obj;
			Writer.OpenObject();
			Writer.WriteKey("Duration");
		// Duration uses the TimeSpan methods of the writer and reader, so both sides must agree on
		// that encoding.
		Writer.WriteTimeSpan(OBJ.Duration);
			Writer.WriteKey("Distance");
		Writer.WriteDouble(OBJ.Distance);

			if(OBJ.Track != null)			{
				Writer.WriteKey("Track");
				Writer.OpenArray();
				ISerializer SER__Track = TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPTrack.Segment));
					foreach(CALTADEX.Optimizer.TSPTrack.Segment O__Track in OBJ.Track)				{
					Writer.WriteArrayElement();
						SER__Track.Serialize(O__Track, Writer, TypeResolver);
				}//foreach 
				Writer.CloseArray();
						}

			Writer.CloseObject();
		}

		public Object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
		{
			CALTADEX.Optimizer.TSPTrack OBJ = new CALTADEX.Optimizer.TSPTrack();
			Reader.FindObject();
			while(true)
			{
				string p = Reader.GetNextKey();
				if(p == null) break;
				switch(p)
				{
				case "Duration":
					OBJ.Duration = Reader.GetTimeSpan();
					break;
				case "Distance":
					OBJ.Distance = Reader.GetDouble();
					break;
				case "Track":
					Reader.FindArray();
					if(Reader.FindFirstArrayValue())
					{
						// The segment serializer is fetched once per non-empty array and reused
						// for each segment.
						ISerializer SER__Track = TypeResolver.GetSerializer(typeof(CALTADEX.Optimizer.TSPTrack.Segment));
						do
						{
							OBJ.Track.Add((CALTADEX.Optimizer.TSPTrack.Segment) SER__Track.Deserialize(Reader, TypeResolver));
						 } while(Reader.FindNextArrayValue());
					}
					break;

				default:	Reader.SkipValue();		break;
			}//switch
		  }//while

		return OBJ;

		}//Deserialize

	}//TL_Optimizer_TSPTrack
}
