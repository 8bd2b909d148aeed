/*
 * Maps each data item to the factory that builds its map object; GetMarker calls that factory with
 * the item on every call. Add throws on a duplicate item, and GetMarker throws on an unknown one.
 */
namespace CALTADEX.Maps
{
    using System.Collections.Generic;

    public class GroupingObjectsSet
    {
        public delegate IGroupingMapObject MapObjectFactory(object Obj);

        public Dictionary<object, MapObjectFactory> Objects = new Dictionary<object, MapObjectFactory>();

        public void Add(object Data, MapObjectFactory Factory)
        {
            Objects.Add(Data, Factory);
        }

        public IGroupingMapObject GetMarker(object Data)
        {
            MapObjectFactory methodformarker = Objects[Data];
            return methodformarker(Data);
        }
    }
}
