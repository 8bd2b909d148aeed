/*
 * Keeps the map objects currently shown, keyed by data item, building new ones through Set's
 * registered factories. Add updates an existing item's Selected flag or creates a marker for a new
 * item; AddAll rebuilds the whole set from every registered item.
 */
namespace CALTADEX.Maps
{
    using System.Collections.Generic;
    using System.Linq;

    public class VisibleGroupingObjectsSet
    {
        Dictionary<object, IGroupingMapObject> Markers = new Dictionary<object, IGroupingMapObject>();
        
        public GroupingObjectsSet Set;

        public MapControl Map;
        
        public List<IGroupingMapObject> GetObjects()
        {
            // Returns a copy, so callers can change the list without touching Markers.
            List<IGroupingMapObject> result = new List<IGroupingMapObject>(Markers.Values.Count);

            foreach (var obj in Markers.Values)
            {
                result.Add(obj);
            }

            return result;
        }
        
        public void Add(object Obj, bool DoSelection)
        {
            IGroupingMapObject mapobject = null;
            if (Markers.TryGetValue(Obj, out mapobject))
            {
                // Only an existing marker takes DoSelection; a new one is built without setting
                // Selected.
                mapobject.Selected = DoSelection;
            }
            else
            {
                Markers.Add(Obj, Set.GetMarker(Obj));
            }
        }
        
        public void Remove(object Obj)
        {
            if (Markers.ContainsKey(Obj))
            {
                Markers.Remove(Obj);
            }
        }
        
        public void AddAll()
        {
            Markers.Clear();
            foreach (var obj in Set.Objects)
            {
                Markers.Add(obj.Key, Set.GetMarker(obj.Key));
            }
        }
    }
}
