/*
 * Stores jam areas, each a city with a polygon and an hourly profile of integers. Alongside sit a
 * reference wrapper, a plain list for dumps, and a profile whose indexer treats missing hours as
 * -1.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CALTADEX.Data
{
	[DatabaseTable("JamAreas")]
	[DataContract]
	public class JamArea : Entity
	{
		[DatabaseField]
		[DataMember]
		public CityRef City = new CityRef();

		/// <summary>
		/// Profile and Area carry the Blob field property.
		/// </summary>
		[DatabaseField(FieldProperties = DatabaseField.Properties.Blob)]
		[DataMember]
		public JamsProfile Profile = new JamsProfile();

		[DataMember]
		[DatabaseField(FieldProperties = DatabaseField.Properties.Blob)]
		public Polygon Area = new Polygon();

		public override void CopyFrom(DataObj Source)
		{
			base.CopyFrom(Source);
			var src = (JamArea)Source;
			City.CopyFrom(src.City);
			Profile.CopyFrom(src.Profile);
			Area.CopyFrom(src.Area);
		}
	}

	[DataContract]
	public class JamAreaRef : EntityRef
	{
		public JamArea Obj { get { return (JamArea)Object; } }

		public CityRef City { get { return Obj.City; } set { Obj.City = value; } }
		public JamsProfile Profile { get { return Obj.Profile; } set { Obj.Profile = value; } }
		public Polygon Area { get { return Obj.Area; } set { Obj.Area = value; } }
	}

	[DataContract]
	public class JamAreasDump
	{
		[DataMember]
		public List<JamArea> Areas = new List<JamArea>();
	}

	[DataContract]
	public class JamsProfile
	{
		[DataMember]
		[DatabaseField(FieldProperties = DatabaseField.Properties.Blob)]
		public List<int> Hours = new List<int>();

		/// <summary>
		/// Reads past the end give -1, and writes pad with -1: setting [3] = 5 on an empty list
		/// yields -1, -1, -1, 5. A negative index throws.
		/// </summary>
		public int this[int Index]
		{
			get
			{
				if (Index >= Hours.Count) return -1;
				return Hours[Index];
			}
			set
			{
				while (Hours.Count <= Index) Hours.Add(-1);
				Hours[Index] = value;
			}
		}

		/// <summary>
		/// Replaces the values in this list instance instead of taking tSource's list.
		/// </summary>
		public void CopyFrom(JamsProfile tSource)
		{
			Hours.Clear();
			foreach (var h in tSource.Hours) Hours.Add(h);
		}
	}
}
