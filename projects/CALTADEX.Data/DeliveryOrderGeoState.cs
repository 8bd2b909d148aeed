using System.Runtime.Serialization;

namespace CALTADEX.Data
{
    /// <summary>
    /// Geocoding status of a delivery order, serialized by member name.
    /// </summary>
    [DataContract]
    public enum DeliveryOrderGeoState
    {
        [EnumMember]
        NotGeocoded,

        [EnumMember]
        PartialGeocoded,

        [EnumMember]
        FullyGeocoded,

        // The name the storage screens use (the wire name stays FullyGeocoded).
        Geocoded = FullyGeocoded
    }
}
