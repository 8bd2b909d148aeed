/*
 * Merges map objects whose on-screen footprints overlap into group objects, with three strategies
 * behind GroupingMethod.MakeGrouping. GroupingMethodByGrid hashes objects into cells by their
 * CellKeys and pulls out everything a newcomer overlaps there. It wraps those objects with the
 * newcomer in a new group and reinserts that group until nothing overlaps. GroupingMethodByGridEx
 * buckets objects by projected screen position into staggered cells and flood-fills each connected
 * run of occupied cells into one group. GroupingMethodSimple compares each object with a running
 * list by centre distance and radii, merging through Join. Every MakeGrouping call resets its
 * instance's state first.
 */
namespace CALTADEX.Maps
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    public abstract class GroupingMethod
    {
        /// <summary>
        /// Screen projection that GroupingMethodByGridEx uses to place objects; it must be assigned
        /// before that class's MakeGrouping runs.
        /// </summary>
        public MapProjection Projection;

        public abstract List<ZoomLevelObjectsVisualizator.GroupingMapObject> MakeGrouping(List<ZoomLevelObjectsVisualizator.GroupingMapObject> Objects);
    }

    public class GroupingMethodByGrid : GroupingMethod
    {
        /// <summary>
        /// Spatial hash from cell key to the objects whose CellKeys include that key; an object is
        /// listed in every cell it covers.
        /// </summary>
        Dictionary<ulong, List<ZoomLevelObjectsVisualizator.GroupingMapObject>> Grid;
        
        /// <summary>
        /// Top-level objects and groups so far; only the keys are read.
        /// </summary>
        Dictionary<ZoomLevelObjectsVisualizator.GroupingMapObject, bool> Grouping;
        
        public GroupingMethodByGrid()
        {
            Grid = new Dictionary<ulong, List<ZoomLevelObjectsVisualizator.GroupingMapObject>>();
            Grouping = new Dictionary<ZoomLevelObjectsVisualizator.GroupingMapObject, bool>();
        }
        
        /// <summary>
        /// Returns every gridded object that shares a cell with GroupingObj and intersects it, or
        /// null when there is none. Each match is unlinked from all of its cells and from Grouping,
        /// so the caller can fold it into a new group.
        /// </summary>
        private List<ZoomLevelObjectsVisualizator.GroupingMapObject> GetIntersections(ZoomLevelObjectsVisualizator.GroupingMapObject GroupingObj)
        {
            Dictionary<ZoomLevelObjectsVisualizator.GroupingMapObject, bool> intersections = null;
            
            foreach (var key in GroupingObj.CellKeys)
            {
                List<ZoomLevelObjectsVisualizator.GroupingMapObject> cell = null;
                if (Grid.TryGetValue(key, out cell))
                {
                    // The index advances only on a miss: a match is listed in this cell, so
                    // unlinking it from all its cells also removes it from this list and shifts
                    // the next object into slot i.
                    for (int i = 0; i < cell.Count; )
                    {
                        ZoomLevelObjectsVisualizator.GroupingMapObject obj = cell[i];
                        if (GroupingObj.IntersectsWith(obj))
                        {
                            if (intersections == null)
                            {
                                intersections = new Dictionary<ZoomLevelObjectsVisualizator.GroupingMapObject, bool>();
                            }

                            if (!intersections.ContainsKey(obj))
                            {
                                intersections.Add(obj, false);
                                foreach (var cell_key in obj.CellKeys)
                                {
                                    var temp_cell = (List<ZoomLevelObjectsVisualizator.GroupingMapObject>)null;
                                    if (Grid.TryGetValue(cell_key, out temp_cell))
                                    {
                                        temp_cell.Remove(obj);
                                    }
                                }
                            }
                        }
                        else
                        {
                            i++;
                        }
                    }
                }
            }

            // Null rather than an empty list tells AddObject there is no overlap.
            if (intersections == null) return null;

            foreach (var obj in intersections.Keys)
            {
                Grouping.Remove(obj);
            }

            return intersections.Keys.ToList();
        }
        
        /// <summary>
        /// Inserts Obj, merging it with whatever it overlaps until it fits without overlap.
        /// Example: with A placed, adding an overlapping B removes A and builds group G from A and
        /// B; if G's larger footprint now overlaps C, the next pass removes C and builds a group
        /// from C and G. Each merging pass takes at least one object out of the grid, so the loop
        /// ends.
        /// </summary>
        private void AddObject(ZoomLevelObjectsVisualizator.GroupingMapObject Obj)
        {
            while (true)
            {
                // Keys are recomputed on every pass because Obj may now be a freshly created group
                // with a different footprint.
                Obj.CalculateCellKeys();
                var intersections = GetIntersections(Obj);
                if (intersections == null)
                {
                    // Registers the object in every covered cell so later insertions can find it
                    // from any of them.
                    foreach (var key in Obj.CellKeys)
                    {
                        var cell = (List<ZoomLevelObjectsVisualizator.GroupingMapObject>)null;
                        if (!Grid.TryGetValue(key, out cell))
                        {
                            cell = new List<ZoomLevelObjectsVisualizator.GroupingMapObject>();
                            Grid.Add(key, cell);
                        }
                        cell.Add(Obj);
                    }
                    Grouping.Add(Obj, false);
                    return;
                }

                var NewObj = new ZoomLevelObjectsVisualizator.GroupingMapObject();
                NewObj.IsGroup = true;
                foreach (var o in intersections)
                {
                    NewObj.AddToGroup(o);
                }
                NewObj.AddToGroup(Obj);
                NewObj.CreateGroup();
                Obj = NewObj;
            }
        }
        
        /// <summary>
        /// Starts from an empty grid on each call; the result is every object or group still
        /// registered after all insertions.
        /// </summary>
        public override List<ZoomLevelObjectsVisualizator.GroupingMapObject> MakeGrouping(List<ZoomLevelObjectsVisualizator.GroupingMapObject> Objects)
        {
            Grid = new Dictionary<ulong, List<ZoomLevelObjectsVisualizator.GroupingMapObject>>();
            Grouping = new Dictionary<ZoomLevelObjectsVisualizator.GroupingMapObject, bool>();
            foreach (var obj in Objects)
            {
                AddObject(obj);
            }
            return Grouping.Keys.ToList();
        }
    }

    public class GroupingMethodByGridEx : GroupingMethod
    {
        /// <summary>
        /// Row height in screen units for GetKey(Point); columns there are 20 units wide.
        /// </summary>
        public ulong CellSize = 10;
        
        /// <summary>
        /// Subtracted from X on even rows so alternating rows are offset, which gives each cell the
        /// six neighbours AggregateCells visits.
        /// </summary>
        public ulong CellShift = 5;

        /// <summary>
        /// One occupied cell; Group stays null until the flood fill claims it.
        /// </summary>
        class GridCell
        {
            public ulong Key;
            
            public List<ZoomLevelObjectsVisualizator.GroupingMapObject> Objects = new List<ZoomLevelObjectsVisualizator.GroupingMapObject>();

            public ZoomLevelObjectsVisualizator.GroupingMapObject Group;
        }
        
        Dictionary<ulong, GridCell> Grid;

        Dictionary<ZoomLevelObjectsVisualizator.GroupingMapObject, bool> Grouping;

        public GroupingMethodByGridEx()
        {
            Grid = new Dictionary<ulong, GridCell>();
            Grouping = new Dictionary<ZoomLevelObjectsVisualizator.GroupingMapObject, bool>();
        }

        /// <summary>
        /// Packs the column into the high 32 bits and the row into the low 32 bits, truncating
        /// fractional coordinates. Example with CellSize 10: (47, 23) is in row 2, which is even,
        /// so its column is (47 - 5) / 20 = 2; (47, 35) is in row 3, which is odd, so its column is
        /// 47 / 20 = 2.
        /// </summary>
        public ulong GetKey(Point Position)
        {
            ulong y = (ulong)Position.Y / CellSize;
            if ((y & 1) == 0)
            {
                return (((ulong)Position.X - CellShift) / 20) << 32 | y;
            }
            else
            {
                return ((ulong)Position.X / 20) << 32 | y;
            }
        }
        
        /// <summary>
        /// Key of the cell dX columns and dY rows from BaseKey, computed on the unpacked halves so
        /// a row change does not spill into the column bits.
        /// </summary>
        public ulong GetKey(ulong BaseKey, int dX, int dY)
        {
            uint x = (uint)((long)(BaseKey >> 32) + dX); // uint
            uint y = (uint)((long)(BaseKey & 0xFFFFFFFF) + dY); // uint
            return (ulong)x << 32 | y;
        }
        
        /// <summary>
        /// Buckets the object by the screen point of its coordinates; objects sharing a cell always
        /// end up in the same group.
        /// </summary>
        private void AddObject(ZoomLevelObjectsVisualizator.GroupingMapObject Obj)
        {
            Point p = Projection.GeoToScreen(Obj.Obj.Coordinates);
            var key = GetKey(p);
            GridCell cell = null;
            if (!Grid.TryGetValue(key, out cell))
            {
                cell = new GridCell();
                cell.Key = key;
                Grid.Add(key, cell);
            }
            cell.Objects.Add(Obj);
        }

        /// <summary>
        /// Depth-first flood fill: if the cell at the offset exists and is unclaimed, its objects
        /// join Group, the cell is claimed and its six neighbours are visited. Missing cells stop
        /// the walk, so a group is one connected run of occupied cells, and recursion depth grows
        /// with that run's size.
        /// </summary>
        private void AggregateCells(ulong BaseKey, ZoomLevelObjectsVisualizator.GroupingMapObject Group, int dX, int dY)
        {
            ulong key = GetKey(BaseKey, dX, dY);
            GridCell cell = null;
            if (!Grid.TryGetValue(key, out cell))
            {
                return;
            }
            // Claiming the cell before recursing prevents revisits and bounds the recursion.
            if (cell.Group != null) return;
            foreach (var obj in cell.Objects)
            {
                Group.AddToGroup(obj);
            }
            cell.Group = Group;

            // The key's low bit is the row's low bit, so this picks the neighbour pattern by row
            // parity: cells in even rows start CellShift units further right and touch columns 0
            // and +1 in the rows above and below, while odd rows touch -1 and 0.
            if ((key & 1) == 0)
            {
                AggregateCells(key, Group, 0, -1);
                AggregateCells(key, Group, 1, -1);
                AggregateCells(key, Group, -1, 0);
                AggregateCells(key, Group, 1, 0);
                AggregateCells(key, Group, 0, 1);
                AggregateCells(key, Group, 1, 1);
            }
            else
            {
                AggregateCells(key, Group, -1, -1);
                AggregateCells(key, Group, 0, -1);
                AggregateCells(key, Group, -1, 0);
                AggregateCells(key, Group, 1, 0);
                AggregateCells(key, Group, -1, 1);
                AggregateCells(key, Group, 0, 1);
            }
        }
        
        /// <summary>
        /// Buckets all objects, then seeds a new group at each unclaimed cell and flood-fills from
        /// it, so every occupied cell, even one holding a lone object, ends up in exactly one
        /// group. Groups are built only after all their members are added.
        /// </summary>
        public override List<ZoomLevelObjectsVisualizator.GroupingMapObject> MakeGrouping(List<ZoomLevelObjectsVisualizator.GroupingMapObject> Objects)
        {
            Grid.Clear();
            Grouping.Clear();
            foreach (var obj in Objects)
            {
                AddObject(obj);
            }
            var gridids = Grid.Values.ToArray();
            // The first pass claims every cell, so the second pass finds nothing unclaimed and
            // leaves; the loop therefore runs twice.
            while (true)
            {
                bool StopLoop = false;

                for (int i = 0; i < gridids.Length; i++)
                {
                    var cell = gridids[i];
                    if (cell.Group != null) continue;
                    StopLoop = true;
                    var group = new ZoomLevelObjectsVisualizator.GroupingMapObject();
                    Grouping.Add(group, true);
                    AggregateCells(cell.Key, group, 0, 0);
                }

                if (!StopLoop)
                {
                    break;
                }
            }

            foreach (var g in Grouping.Keys)
            {
                var group = g;
                group.Build();
            }
            
            return Grouping.Keys.ToList();
        }
    }

    public class GroupingMethodSimple : GroupingMethod
    {
        Dictionary<ulong, List<ZoomLevelObjectsVisualizator.GroupingMapObject>> Grid;
        
        Dictionary<ZoomLevelObjectsVisualizator.GroupingMapObject, bool> Grouping;

        /// <summary>
        /// Working list of top-level objects and groups that AddObject_ compares each new object
        /// against.
        /// </summary>
        List<ZoomLevelObjectsVisualizator.GroupingMapObject> Groups;

        public GroupingMethodSimple()
        {
            Grid = new Dictionary<ulong, List<ZoomLevelObjectsVisualizator.GroupingMapObject>>();
            Grouping = new Dictionary<ZoomLevelObjectsVisualizator.GroupingMapObject, bool>();
        }
        
        private List<ZoomLevelObjectsVisualizator.GroupingMapObject> GetIntersections(ZoomLevelObjectsVisualizator.GroupingMapObject GroupingObj)
        {
            Dictionary<ZoomLevelObjectsVisualizator.GroupingMapObject, bool> intersections = null;

            foreach (var key in GroupingObj.CellKeys)
            {
                List<ZoomLevelObjectsVisualizator.GroupingMapObject> cell = null;
                if (Grid.TryGetValue(key, out cell))
                {
                    for (int i = 0; i < cell.Count; )
                    {
                        ZoomLevelObjectsVisualizator.GroupingMapObject obj = cell[i];
                        if (GroupingObj.IntersectsWith(obj))
                        {
                            if (intersections == null)
                            {
                                intersections = new Dictionary<ZoomLevelObjectsVisualizator.GroupingMapObject, bool>();
                            }

                            if (!intersections.ContainsKey(obj))
                            {
                                intersections.Add(obj, false);
                                foreach (var cell_key in obj.CellKeys)
                                {
                                    var temp_cell = (List<ZoomLevelObjectsVisualizator.GroupingMapObject>)null;
                                    if (Grid.TryGetValue(cell_key, out temp_cell))
                                    {
                                        temp_cell.Remove(obj);
                                    }
                                }
                            }
                        }
                        else
                        {
                            i++;
                        }
                    }
                }
            }

            if (intersections == null) return null;

            foreach (var obj in intersections.Keys)
            {
                Grouping.Remove(obj);
            }
            
            return intersections.Keys.ToList();
        }
        
        private void AddObject(ZoomLevelObjectsVisualizator.GroupingMapObject Obj)
        {
            while (true)
            {
                Obj.CalculateCellKeys();
                var intersections = GetIntersections(Obj);
                if (intersections == null)
                {
                    foreach (var key in Obj.CellKeys)
                    {
                        var cell = (List<ZoomLevelObjectsVisualizator.GroupingMapObject>)null;
                        if (!Grid.TryGetValue(key, out cell))
                        {
                            cell = new List<ZoomLevelObjectsVisualizator.GroupingMapObject>();
                            Grid.Add(key, cell);
                        }
                        cell.Add(Obj);
                    }
                    Grouping.Add(Obj, false);
                    return;
                }

                var NewObj = new ZoomLevelObjectsVisualizator.GroupingMapObject();
                NewObj.IsGroup = true;
                foreach (var o in intersections)
                {
                    NewObj.AddToGroup(o);
                }
                NewObj.AddToGroup(Obj);
                NewObj.CreateGroup();
                Obj = NewObj;
            }
        }

        /// <summary>
        /// Folds Obj into CurGroup and recomputes CurGroup's centre and radius from its members. A
        /// CurGroup without members is first copied into a new member, so the original object stays
        /// represented once CurGroup acts as a container. An Obj that is already a group
        /// contributes its members rather than itself.
        /// </summary>
        private void Join(ZoomLevelObjectsVisualizator.GroupingMapObject CurGroup, ZoomLevelObjectsVisualizator.GroupingMapObject Obj)
        {
            if (CurGroup.GroupMembers.Count == 0)
            {
                var NewObj = new ZoomLevelObjectsVisualizator.GroupingMapObject();
                NewObj.Obj = CurGroup.Obj;
                NewObj.Position = CurGroup.Position;
                NewObj.Radius = CurGroup.Radius;
                NewObj.MapProjection = CurGroup.MapProjection;
                CurGroup.AddToGroup(NewObj);
            }
            
            if (Obj.GroupMembers.Count == 0)
            {
                CurGroup.AddToGroup(Obj);
            }
            else
            {
                foreach (var g in Obj.GroupMembers)
                {
                    var group = g;
                    CurGroup.AddToGroup(group);
                }
            }
            CurGroup.Position.X = (CurGroup.Position.X + Obj.Position.X) / 2;
            CurGroup.Position.Y = (CurGroup.Position.Y + Obj.Position.Y) / 2;
            
            // The centre becomes the middle of the members' bounding box: members at (0, 0) and
            // (30, 40) give (15, 20).
            double minX = CurGroup.GroupMembers[0].Position.X;
            double maxX = CurGroup.GroupMembers[0].Position.X;
            double minY = CurGroup.GroupMembers[0].Position.Y;
            double maxY = CurGroup.GroupMembers[0].Position.Y;
            foreach (var g in CurGroup.GroupMembers)
            {
                var Member = g;
                if (Member.Position.X < minX) minX = Member.Position.X;
                if (Member.Position.X > maxX) maxX = Member.Position.X;
                if (Member.Position.Y < minY) minY = Member.Position.Y;
                if (Member.Position.Y > maxY) maxY = Member.Position.Y;
            }
            CurGroup.Position.X = (maxX + minX) / 2;
            CurGroup.Position.Y = (maxY + minY) / 2;

            // Radius is the farthest member's distance from the centre, never below 10: both
            // members above are 25 away, giving 25, while members at (0, 0) and (6, 8) are 5 away
            // and get 10.
            double MaxDist = 10;
            foreach (var g in CurGroup.GroupMembers)
            {
                var Member = g;
                double dX = Member.Position.X - CurGroup.Position.X;
                double dY = Member.Position.Y - CurGroup.Position.Y;
                double Dist = Math.Sqrt(dX * dX + dY * dY);
                if (Dist > MaxDist) MaxDist = Dist;
            }
            CurGroup.Radius = MaxDist;
        }
        
        /// <summary>
        /// Repeats until Obj enters Groups without being absorbed. Within a pass, overlapping items
        /// merge into the one with the larger radius. When that is an existing group, the grown
        /// group is taken out of Groups and becomes Obj for another pass. When Obj is the larger
        /// one, the items it absorbed are removed after the scan, and the scan goes on.
        /// </summary>
        private void AddObject_(ZoomLevelObjectsVisualizator.GroupingMapObject Obj)
        {
            while (true)
            {
                ZoomLevelObjectsVisualizator.GroupingMapObject FoundGroup = null;
                List<ZoomLevelObjectsVisualizator.GroupingMapObject> ObjectsInGroups = new List<ZoomLevelObjectsVisualizator.GroupingMapObject>();
                foreach (var g in Groups)
                {
                    var GroupObj = g;
                    if (GroupObj == null)
                    {
                        continue;
                    }

                    if (GroupObj == Obj)
                    {
                        continue;
                    }
                    var DX = Obj.Position.X - GroupObj.Position.X;
                    var DY = Obj.Position.Y - GroupObj.Position.Y;

                    var Dist = Math.Sqrt(DX * DX + DY * DY);
                    // Проверка условия объединения
                    if (Dist <= Obj.Radius + GroupObj.Radius)
                    {
                        // находим объединение
                        var FirstG = GroupObj;
                        var SecondG = Obj;
                        // On equal radii the existing item stays the absorbing one.
                        if (FirstG.Radius < SecondG.Radius)
                        {
                            FirstG = Obj;
                            SecondG = GroupObj;
                        }
                        // An item with radius above 50 only takes a smaller one that reaches at
                        // most 20 units past its edge: with radius 60, a radius-15 item at
                        // distance 60 gives 55 <= 60 and joins, while at distance 70 it gives 65
                        // and does not.
                        if (FirstG.Radius > 50)
                        {
                            if (Dist + SecondG.Radius - 20 <= FirstG.Radius)
                            {
                                Join(FirstG, SecondG);
                                if (FirstG == GroupObj)
                                {
                                    FoundGroup = FirstG;
                                    break;
                                }
                                else
                                {
                                    ObjectsInGroups.Add(SecondG);
                                }
                            }
                        }
                        else
                        {
                            Join(FirstG, SecondG);
                            if (FirstG == GroupObj)
                            {
                                FoundGroup = FirstG;
                                break;
                            }
                            else
                            {
                                ObjectsInGroups.Add(SecondG);
                            }
                        }
                    }
                }
                
                // Removal waits until the scan ends, since changing Groups inside the foreach
                // would throw.
                foreach (var g in ObjectsInGroups)
                {
                    var gr = g;
                    Groups.Remove(gr);
                }

                // The grown group goes through another pass because its larger radius may now
                // reach other items.
                if (FoundGroup != null)
                {
                    Groups.Remove(FoundGroup);
                    Obj = FoundGroup;
                }
                else
                {
                    Groups.Add(Obj);
                    break;
                }
            }   
        }
        
        /// <summary>
        /// Every object passes through AddObject_, then each remaining entry is built; the returned
        /// list is the Groups field itself, which the next call replaces.
        /// </summary>
        public override List<ZoomLevelObjectsVisualizator.GroupingMapObject> MakeGrouping(List<ZoomLevelObjectsVisualizator.GroupingMapObject> Objects)
        {
            Grid = new Dictionary<ulong, List<ZoomLevelObjectsVisualizator.GroupingMapObject>>();
            Grouping = new Dictionary<ZoomLevelObjectsVisualizator.GroupingMapObject, bool>();
            Groups = new List<ZoomLevelObjectsVisualizator.GroupingMapObject>();
            foreach (var obj in Objects)
            {
                AddObject_(obj);
            }

            foreach (var g in Groups)
            {
                var gr = g;
                gr.Build();
            }

            return Groups;
        }
    }
}
