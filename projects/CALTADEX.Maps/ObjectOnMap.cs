/*
 * Keeps map objects in a parent/child tree and builds each object's on-map projection for a
 * zoom-level visualizator. Setting Obj also caches it as IMapObject. Parent keeps both ends of the
 * tree link in step. MakeProjection walks down the tree filling CurrentProjection, and
 * DropProjection walks down clearing each per-visualizator cache.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CALTADEX.Maps
{
    public class ObjectOnMap
    {
        private ObjectOnMap _Parent;
        private object _Obj;
        public object Obj
        {
            get
            {
                return _Obj;
            }
            set
            {
                _Obj = value;
                // The as-cast leaves IMapObject null when the object does not implement it, and
                // MakeProjection then skips the object.
                IMapObject = value as IMapObject;
            }
        }
        public IMapObject IMapObject;
        public ObjectOnMap Parent
        {
            get
            {
                return _Parent;
            }
            set
            {
                // Returning early on the same parent stops this object being added a second time
                // to that parent's SubObjects.
                if (_Parent == value) return;
                if (_Parent != null)
                {
                    _Parent.SubObjects.Remove(this);
                }
                if (value != null)
                {
                    value.SubObjects.Add(this);
                }
                _Parent = value;
            }
        }
        public List<ObjectOnMap> SubObjects;
        private Dictionary<ZoomLevelObjectsVisualizator, ProjectionOnMap> ProjectionCache;
        public ProjectionOnMap CurrentProjection;
        public ObjectOnMap()
            : base()
        {
            SubObjects = new List<ObjectOnMap>();
            ProjectionCache = new Dictionary<ZoomLevelObjectsVisualizator, ProjectionOnMap>();
        }
        public void DropProjection()
        {
            ProjectionCache.Clear();
            foreach (var SubObj in SubObjects)
            {
                SubObj.DropProjection();
            }
        }
        public void Refresh()
        {
            DropProjection();
        }
        public void MakeProjection(ZoomLevelObjectsVisualizator ObjectsVisualizator)
        {
            // A null or invisible object returns before the loop below, so none of its sub-objects
            // are projected either.
            if (IMapObject == null) return;
            if (!IMapObject.Visible) return;
            // On a miss, TryGetValue sets CurrentProjection to null, and the next line replaces it
            // with a projection built from the visualizator's MapProjection.
            if (!ProjectionCache.TryGetValue(ObjectsVisualizator, out CurrentProjection))
            {
                CurrentProjection = IMapObject.MakeProjectionOnMap(ObjectsVisualizator.MapProjection);
            }
            foreach (var SubObj in SubObjects)
            {
                SubObj.MakeProjection(ObjectsVisualizator);
            }
        }

        private bool MouseInObject;
        private bool Dragging;
        private Point DraggingStartPosition;
        private Size BasicPointOffset;
    }
}
