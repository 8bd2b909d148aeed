/*
 * A city's service area: a country reference plus a boundary polygon kept in one blob column.
 * CopyFrom copies the base entity fields first, then the country reference and the boundary
 * points.
 */
using System.Windows;
using System.Runtime.Serialization;
namespace CALTADEX.Data
{    
    /// <summary>
    /// Область обслуживания города (points)
    /// </summary>
    [DatabaseTable("Cities")]
    [DataContract]
    public class City : Entity
    {
		[DatabaseField]
		[DataMember]
		public CountryRef Country = new CountryRef();

		[DataMember]
		[DatabaseField(FieldProperties=DatabaseField.Properties.Blob)]
		public Polygon Boundary = new Polygon();
		
		public override void CopyFrom(DataObj Source)
		{
			base.CopyFrom(Source);
			
			City t_Source = (City)Source;
			
			Country.CopyFrom(t_Source.Country);
            // Polygon.CopyFrom replaces the vertices with fresh copies but leaves the bounding box
            // fields as they were.
            Boundary.CopyFrom(t_Source.Boundary);
		}	
    }

    [DataContract]
	public class CityRef : EntityRef
	{
	}
    
}
