/*
 * Exposes one shared instance through a static field that callers may reassign.
 */
namespace CALTADEX.Geocoder
{
    public class GeocoderCache
    {
        public GeocoderCache()
        {
        }

        public static GeocoderCache Current = new GeocoderCache();
    }
}
