/*
 * Stores and reads a delivery order's map marker in the order's MapTag slot, so the same marker is
 * reused for that order across map refreshes.
 */
using CALTADEX.Maps;
using CALTADEX.Data;

namespace CALTADEX.Storage
{
    public static class DeliveryOrderHelper
    {
        public static DeliveryOrderGroupingMarker GetMapMarker(this DeliveryOrderExRef Ref)
        {
            return Ref.MapTag as DeliveryOrderGroupingMarker;
        }
        public static void SetMapMarker(this DeliveryOrderExRef Ref, DeliveryOrderGroupingMarker Value)
        {
            Ref.MapTag = Value;
        }
    }

}
