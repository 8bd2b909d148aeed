/*
 * Draws the map objects of one zoom level on a canvas that moves with the map and fades in and
 * out. There are two display paths. ShowObject and DeleteObjectVisuals keep single objects in
 * ObjectsOnPanel. CreateGrouping projects objects, runs GroupingMethod, and places the resulting
 * markers into 64-pixel grid cells keyed by packed coordinates. Refresh shifts the canvas to the
 * scroll position and builds the visuals of the cells in the viewport, and GetSelectedObjects uses
 * the same offset to hit-test both paths. Show, Hide and UpdateZoom run storyboards on the panel's
 * Opacity and its Zoom attached property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using CALTADEX.GUI;
using System.Windows.Media.Animation;

namespace CALTADEX.Maps
{
    public class ZoomLevelObjectsVisualizator
    {
        /// <summary>
        /// Gets the zoom level and projection for ZoomIndex from the map's render service. Creates
        /// the panel Collapsed, so nothing is drawn until Show or IsVisible = true. Builds three
        /// storyboards, all aimed at Panel.
        /// </summary>
        public ZoomLevelObjectsVisualizator(MapControl MapControl, int ZoomIndex)
        {
            this.MapControl = MapControl;
            this.Level = MapControl.MapRenderService.Service.GetZoomLevel(ZoomIndex);
            this.MapProjection = MapProjection.Create(MapControl.MapRenderService.Service.Projection, Level);
            this.Panel = new ZoomLevelCanvas();
            this.Panel.Visibility = System.Windows.Visibility.Collapsed;

            this.ObjectsOnPanel = new Dictionary<ObjectOnMap, ProjectionOnMap>();
            this.GroupingMethod = new GroupingMethodSimple();
            // The grouping method gets the same projection, so the screen positions it works with
            // match those of the GroupingMapObject instances built from MapProjection.
            this.GroupingMethod.Projection = this.MapProjection;

            this.Animations = new Storyboard();
            this.ZoomChange = new DoubleAnimation();
            this.ZoomChange.From = 1.0;
            this.ZoomChange.To = 0.0;
            // From and To are both set, so WPF ignores By here; the animation runs from 1 to 0
            // over a quarter second.
            this.ZoomChange.By = -0.1;
            this.ZoomChange.Duration = TimeSpan.FromSeconds(0.25);
            Storyboard.SetTarget(ZoomChange, Panel);
            Storyboard.SetTargetProperty(ZoomChange, new PropertyPath(Zoom.ZoomProperty));
            this.Animations.Children.Add(ZoomChange);
            // Ending a zoom animation starts the fade-out. HideAnimation's own completion then
            // collapses the panel.
            this.Animations.Completed += delegate(object Sender, EventArgs Args)
            {
                this.Hide();
            };

            this.ShowAnimation = new Storyboard();
            var A = new DoubleAnimation();
            A.From = 0.0;
            A.To = 1.0;
            A.By = 0.1;
            A.Duration = TimeSpan.FromSeconds(0.25);
            Storyboard.SetTarget(A, Panel);
            Storyboard.SetTargetProperty(A, new PropertyPath("Opacity"));
            this.ShowAnimation.Children.Add(A);
            // Show has already set Visible before Begin; setting it again here keeps the panel
            // shown once the fade-in ends.
            this.ShowAnimation.Completed += delegate(object Sender, EventArgs Args)
            {
                this.Panel.Visibility = System.Windows.Visibility.Visible;
            };

            this.HideAnimation = new Storyboard();
            A = new DoubleAnimation();
            A.From = 1.0;
            A.To = 0.0;
            A.By = -0.1;
            A.Duration = TimeSpan.FromSeconds(0.25);
            Storyboard.SetTarget(A, Panel);
            Storyboard.SetTargetProperty(A, new PropertyPath("Opacity"));
            this.HideAnimation.Children.Add(A);
            // Collapses only after the fade finishes, then resets Zoom to BasicZoomLevel, so the
            // next Show or zoom animation starts from the base scale.
            this.HideAnimation.Completed += delegate(object Sender, EventArgs Args)
            {
                Panel.Visibility = System.Windows.Visibility.Collapsed;
                Zoom.Set(Panel, Panel.BasicZoomLevel);
            };
        }

        /// <summary>
        /// Clears the low six bits, which rounds a non-negative pixel coordinate down to a multiple
        /// of 64; for example, 130 becomes 128. It must stay in step with GridCellSize.
        /// </summary>
        const UInt64 GridCellMask = ~((UInt64)0x3F);
        const int GridCellSize = 64;

        public ZoomLevel Level;
        public ZoomLevelCanvas Panel;
        public MapProjection MapProjection;
        /// <summary>
        /// A null value is stored when an object gives no projection, so the object still counts as
        /// shown; the loops over Values skip it.
        /// </summary>
        Dictionary<ObjectOnMap, ProjectionOnMap> ObjectsOnPanel;
        MapControl MapControl;

        Storyboard Animations;
        DoubleAnimation ZoomChange;

        Storyboard ShowAnimation;
        Storyboard HideAnimation;

        GroupingMethod GroupingMethod;

        /// <summary>
        /// Does nothing for an object that is not tracked. Otherwise it removes the element and any
        /// particle panel, and drops the particle grid so Refresh stops updating it. Forgetting the
        /// object lets a later ShowObject build it again.
        /// </summary>
        public void DeleteObjectVisuals(ObjectOnMap Obj)
        {
            ProjectionOnMap Projection = null;
            if (!ObjectsOnPanel.TryGetValue(Obj, out Projection)) return;
            if (Projection != null)
            {
                Panel.Children.Remove(Projection.Element);
                if (Projection.Particles != null)
                {
                    Panel.Children.Remove(Projection.Particles.Panel);
                    ParticlesSystems.Remove(Projection.Particles);
                }
            }
            ObjectsOnPanel.Remove(Obj);
        }

        /// <summary>
        /// A visible object is projected at most once, because a tracked object returns early even
        /// if its projection was null. An object that is no longer visible has its visuals removed
        /// instead.
        /// </summary>
        public void ShowObject(ObjectOnMap Obj)
        {
            ProjectionOnMap P;
            if (Obj.IMapObject.Visible)
            {
                P = null;
                if (ObjectsOnPanel.TryGetValue(Obj, out P)) return;
                P = Obj.IMapObject.MakeProjectionOnMap(MapProjection);
                // Added before the null check, so an object with no projection is not re-projected
                // on every call.
                ObjectsOnPanel.Add(Obj, P);
                if (P != null)
                {
                    Panel.Children.Add(P.Element);
                    // Puts the element in the panel's stacking order using the object's own
                    // ZIndex.
                    Canvas.SetZIndex(P.Element, Obj.IMapObject.ZIndex);
                    if (P.Particles != null)
                    {
                        Panel.Children.Add(P.Particles.Panel);
                        ParticlesSystems.Add(P.Particles, true);
                        // Runs only when particles were added; the new grid is already registered,
                        // so the map's update reaches it.
                        MapControl.UpdateVisualization();
                    }
                }
            }
            else
            {
                DeleteObjectVisuals(Obj);
            }
        }


        /// <summary>
        /// Visibility comes first so the opacity fade from 0 to 1 can be seen. Hide, by contrast,
        /// leaves the panel visible until HideAnimation completes.
        /// </summary>
        public void Show()
        {
            this.Panel.Visibility = System.Windows.Visibility.Visible;
            this.ShowAnimation.Begin();
        }

        public void Hide()
        {
            this.HideAnimation.Begin();
        }

        /// <summary>
        /// Acts only when MapControl.DoAnimation is set. It animates Zoom from the panel's current
        /// value to NewZoomLevel; for example, going from 3 to 1 flips By to -0.1. Because
        /// Animations.Completed calls Hide, a zoom change ends with the panel fading out.
        /// </summary>
        public void UpdateZoom(int NewZoomLevel)
        {
            if (MapControl.DoAnimation)
            {
                ZoomChange.From = Zoom.Get(Panel);
                ZoomChange.To = NewZoomLevel;
                ZoomChange.By = 0.1;
                if (ZoomChange.To < ZoomChange.From)
                {
                    ZoomChange.By = -ZoomChange.By;
                }
                Panel.ApplyZoom = true;
                this.Animations.Begin();
            }
        }

        /// <summary>
        /// The getter stays true from the start of Show until HideAnimation completes.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return Panel.Visibility == Visibility.Visible;
            }
            // Acts only on a real change. Hiding stops each projection's animation and then fades
            // out; showing restarts the animations and then fades in. Assigning the current state
            // does nothing.
            set
            {
                if (Panel.Visibility == Visibility.Visible)
                {
                    if (!value)
                    {
                        StopAnimation();
                        Hide();
                    }
                }
                else
                {
                    if (value)
                    {
                        StartAnimation();
                        Show();
                    }
                }
            }
        }

        public void StopAnimation()
        {
            // Null projections are stored for objects that gave none, so they are skipped.
            foreach (var Projection in ObjectsOnPanel.Values)
            {
                if (Projection == null) continue;
                Projection.EndAnimation();
            }
        }

        public void StartAnimation()
        {
            foreach (var Projection in ObjectsOnPanel.Values)
            {
                if (Projection == null) continue;
                Projection.BeginAnimation();
            }
        }

        /// <summary>
        /// Particle grids of the objects shown through ShowObject. Refresh passes each of them the
        /// position and viewport size.
        /// </summary>
        Dictionary<ParticlesGrid, bool> ParticlesSystems = new Dictionary<ParticlesGrid, bool>();

        /// <summary>
        /// Grouped markers by cell. The key is (cellY &lt;&lt; 32) | cellX, with both values
        /// aligned to 64. UpdateMapGrouping rebuilds it in full.
        /// </summary>
        Dictionary<UInt64, MapObjectsGridCell> ObjectsGridOnMap = new Dictionary<ulong, MapObjectsGridCell>();

        /// <summary>
        /// Works out the viewport in panel coordinates from the negated canvas offset, which
        /// Refresh sets to -Position, and aligns its edges to cells. It then calls Action for every
        /// existing cell, including partly visible edge cells. For example, with Left 100 and width
        /// 300, X runs 64, 128, … 384, which is six columns. Empty cells are skipped, and a
        /// zero-sized viewport before layout does nothing.
        /// </summary>
        private void DoForCurrentCells(Action<MapObjectsGridCell> Action)
        {
            var Left = (UInt64)(-Canvas.GetLeft(this.Panel));
            var Top = (UInt64)(-Canvas.GetTop(this.Panel));
            UInt64 W = (UInt64)MapControl.BasicElement.ActualWidth;
            UInt64 H = (UInt64)MapControl.BasicElement.ActualHeight;

            if (W == 0) return;
            if (H == 0) return;

            UInt64 LX = Left & GridCellMask;
            UInt64 RX = (Left + W) & GridCellMask;
            UInt64 TY = Top & GridCellMask;
            UInt64 BY = (Top + H) & GridCellMask;

            for (var Y = TY; Y <= BY; Y += GridCellSize)
            {
                for (var X = LX; X <= RX; X += GridCellSize)
                {
                    // Uses the same packing as GetGridCellKey, so lookups find the cells that
                    // UpdateMapGrouping filled.
                    var R = (Y << 32) | X;
                    MapObjectsGridCell GridCell = null;
                    if (this.ObjectsGridOnMap.TryGetValue(R, out GridCell))
                    {
                        Action.Invoke(GridCell);
                    }
                }
            }
        }

        /// <summary>
        /// Places the panel so the map point Position sits at the viewport's top-left. Each visible
        /// cell builds its visuals once (AddedOnMap), so cells scrolled out of view keep their
        /// visuals until the next regrouping.
        /// </summary>
        public void Refresh(Point Position)
        {
            Canvas.SetTop(this.Panel, -Position.Y);
            Canvas.SetLeft(this.Panel, -Position.X);
            this.DoForCurrentCells((MapObjectsGridCell GridCell) =>
            {
                if (!GridCell.AddedOnMap)
                {
                    GridCell.AddedOnMap = true;
                    GridCell.CreateCellVisualization(this.Panel, MapControl);
                }
            });
            var A = new Size(MapControl.BasicElement.ActualWidth, MapControl.BasicElement.ActualHeight);
            foreach (var ParticlesGrid in ParticlesSystems.Keys)
            {
                ParticlesGrid.Refresh(Position, A);
            }
        }

        /// <summary>
        /// Adds the panel offset to panel coordinates to get viewport coordinates. It tests each
        /// single projection's SelectionPosition and each grouped marker's Position in the built,
        /// visible cells. Groups are expanded to their members, so the list holds the underlying
        /// objects.
        /// </summary>
        public List<object> GetSelectedObjects(SelectionTool ObjectsSelection)
        {
            var SelectedObjects = new List<object>();
            var PositionX = Canvas.GetLeft(this.Panel);
            var PositionY = Canvas.GetTop(this.Panel);
            foreach (var Item in this.ObjectsOnPanel)
            {
                if (Item.Value == null) continue;
                if (ObjectsSelection.PointIntoSelectionRegion(new Point(Item.Value.SelectionPosition.X + PositionX, Item.Value.SelectionPosition.Y + PositionY)))
                {
                    SelectedObjects.Add(Item.Key.Obj);
                }
            }
            this.DoForCurrentCells((MapObjectsGridCell GridCell) =>
            {
                if (GridCell.AddedOnMap)
                {
                    foreach (var Obj in GridCell.Content)
                    {
                        if (ObjectsSelection.PointIntoSelectionRegion(new Point(Obj.Position.X + PositionX, Obj.Position.Y + PositionY)))
                        {
                            if (Obj.Obj is ObjectsGroup)
                            {
                                foreach (IGroupingMapObject In in (Obj.Obj as ObjectsGroup).GroupMembers)
                                {
                                    SelectedObjects.Add(In);
                                }
                            }
                            else
                            {
                                SelectedObjects.Add(Obj.Obj);
                            }
                        }
                    }
                }
            });
            return SelectedObjects;
        }

        /// <summary>
        /// For example, a point (130, 70) gives Y 64 and X 128, so the key is (64 &lt;&lt; 32) |
        /// 128.
        /// </summary>
        static UInt64 GetGridCellKey(Point Position)
        {
            return (((UInt64)Position.Y & GridCellMask) << 32) | ((UInt64)Position.X & GridCellMask);
        }

        /// <summary>
        /// Pairs a groupable object with its screen position, bounding box and cell key under one
        /// projection. GroupMembers gathers objects merged into it; CreateGroupEx or CreateGroup
        /// then swaps Obj for an ObjectsGroup built from them.
        /// </summary>
        public class GroupingMapObject
        {
            const UInt64 GridCellMask = ~((UInt64)0x3F);
            const int GridCellSize = 64;

            public IGroupingMapObject Obj;
            public Point Position;
            public Rect BoundingBox;
            public UInt64 GridCellKey;
            public double Radius;
            public List<GroupingMapObject> GroupMembers = new List<GroupingMapObject>();

            public MapProjection MapProjection;

            public GroupingMapObject()
            {
            }

            public GroupingMapObject(IGroupingMapObject Obj, MapProjection MapProjection)
            {
                this.Obj = Obj;
                this.MapProjection = MapProjection;
                if (Obj is ObjectsGroup)
                {
                    // A group uses half its own radius with a floor of 5; for example, 30 gives 15
                    // and 6 gives 3, which is raised to 5. A single object uses 5.
                    this.Radius = (Obj as ObjectsGroup).Radius * 0.5;
                    if (this.Radius < 5) this.Radius = 5;
                }
                else
                {
                    this.Radius = 5;
                }
                this.Position = MapProjection.GeoToScreen(Obj.Coordinates);
                // The box is shifted by the object's Center, so it covers the marker drawn with
                // its anchor at Position.
                this.BoundingBox = new Rect(this.Position.X - Obj.Center.X, this.Position.Y - Obj.Center.Y, Obj.Size.Width, Obj.Size.Height);
                this.GridCellKey = GetGridCellKey(this.Position);
            }

            /// <summary>
            /// Repeats the constructor's projection step for another projection. Radius and
            /// GroupMembers are kept.
            /// </summary>
            public void MakeProjection(MapProjection MapProjection)
            {
                this.MapProjection = MapProjection;
                this.Position = MapProjection.GeoToScreen(Obj.Coordinates);
                this.BoundingBox = new Rect(this.Position.X - Obj.Center.X, this.Position.Y - Obj.Center.Y, Obj.Size.Width, Obj.Size.Height);
                this.GridCellKey = GetGridCellKey(this.Position);
            }

            /// <summary>
            /// An axis-aligned overlap test. The checks use strict &lt;, so boxes that only touch
            /// count as intersecting: [0,10] and [10,20] on X are not rejected.
            /// </summary>
            public bool IntersectsWith(GroupingMapObject Obj)
            {
                if (this.BoundingBox.X + this.BoundingBox.Width < Obj.BoundingBox.X) return false;
                if (Obj.BoundingBox.X + Obj.BoundingBox.Width < this.BoundingBox.X) return false;
                if (this.BoundingBox.Y + this.BoundingBox.Height < Obj.BoundingBox.Y) return false;
                if (Obj.BoundingBox.Y + Obj.BoundingBox.Height < this.BoundingBox.Y) return false;
                return true;
            }

            /// <summary>
            /// True while GroupMembers is non-null, which it is from construction. Setting true
            /// replaces the list with an empty one and drops any members. After setting false,
            /// AddToGroup, Empty and CreateGroupEx cannot be used until it is set true again.
            /// </summary>
            public bool IsGroup 
            { 
                get
                {
                    return GroupMembers != null;
                }
                set
                {
                    if (value)
                    {
                        GroupMembers = new List<GroupingMapObject>();
                    }
                    else
                    {
                        GroupMembers = null;
                    }
                }
            }

            public void AddToGroup(GroupingMapObject NewGroupMember)
            {
                GroupMembers.Add(NewGroupMember);
            }

            public bool Empty
            {
                get
                {
                    return GroupMembers.Count == 0;
                }
            }

            public void Build()
            {
                CreateGroupEx();
            }

            /// <summary>
            /// With no members, it wraps the current Obj in a new one-member group at the current
            /// Position. With members, it builds the group from the members' objects, takes the
            /// first member's projection and calls CalcTotals. Both branches turn Position back
            /// into coordinates with ScreenToGeo, so Position must already be set. Neither branch
            /// recomputes BoundingBox.
            /// </summary>
            public void CreateGroupEx()
            {
                if (GroupMembers.Count == 0)
                {
                    var OldObj = Obj;
                    var NewObj = new ObjectsGroup();
                    Obj = NewObj;
                    NewObj.AddSubObject(OldObj);
                    NewObj.Radius = Radius;
                    NewObj.Coordinates.CopyFrom(MapProjection.ScreenToGeo(Position));
                    this.GridCellKey = GetGridCellKey(this.Position);
                }
                else
                {
                    var NewObj = new ObjectsGroup();
                    Obj = NewObj;
                    this.MapProjection = GroupMembers[0].MapProjection;
                    foreach (GroupingMapObject In in GroupMembers)
                    {
                        NewObj.AddSubObject(In.Obj);
                    }
                    NewObj.CalcTotals();
                    NewObj.Radius = Radius;
                    NewObj.Coordinates.CopyFrom(MapProjection.ScreenToGeo(Position));
                    this.GridCellKey = GetGridCellKey(this.Position);
                }
            }

            /// <summary>
            /// Needs at least one member, because index 0 is read. The final Position is the
            /// projection of the mean Lat and Lon of the group's members; for example, members at
            /// Lat 10 and 20 give 15. The box is then centred there and sized to the group's Width
            /// and Height.
            /// </summary>
            public void CreateGroup()
            {
                var NewObj = new ObjectsGroup();
                Obj = NewObj;
                this.MapProjection = GroupMembers[0].MapProjection;
                var B = GroupMembers[0].BoundingBox;
                this.BoundingBox = new Rect(B.Left, B.Top, B.Width, B.Height);
                foreach (GroupingMapObject GroupMember in GroupMembers)
                {
                    this.BoundingBox.Union(GroupMember.BoundingBox);
                    NewObj.AddSubObject(GroupMember.Obj);
                }
                this.Position = new Point(BoundingBox.X + (BoundingBox.Width / 2), BoundingBox.Y + (BoundingBox.Height / 2));

                double AvgLat = 0;
                double AvgLon = 0;
                foreach (IGroupingMapObject Item in NewObj.GroupMembers)
                {
                    AvgLat += Item.Coordinates.Lat;
                    AvgLon += Item.Coordinates.Lon;
                }
                AvgLat /= NewObj.GroupMembers.Count;
                AvgLon /= NewObj.GroupMembers.Count;
                Obj.Coordinates.Lat = AvgLat;
                Obj.Coordinates.Lon = AvgLon;
                this.Position = this.MapProjection.GeoToScreen(Obj.Coordinates);
                this.BoundingBox = new Rect(
                                    this.Position.X - ((Obj as ObjectsGroup).Width / 2), 
                                    this.Position.Y - ((Obj as ObjectsGroup).Height / 2), 
                                    (Obj as ObjectsGroup).Width, 
                                    (Obj as ObjectsGroup).Height);
                this.GridCellKey = GetGridCellKey(this.Position);
            }

            const UInt64 Mask = ~((UInt64)0x3F);

            private UInt64 GetCellKey(Point Position)
            {
                return (((UInt64)Position.Y & Mask) << 32) | ((UInt64)Position.X & Mask);
            }

            private UInt64 GetCellKey(double X, double Y)
            {
                return (((UInt64)Y & Mask) << 32) | ((UInt64)X & Mask);
            }

            /// <summary>
            /// Lists the key of every 64-pixel cell the bounding box overlaps, row by row. GW comes
            /// from the X gap between the top corners, which share Y, and GH from the Y halves. For
            /// example, a box spanning X 100..230 and Y 10..70 gives X cells 64 to 192 (GW 3) and Y
            /// cells 0 to 64 (GH 2), so six keys.
            /// </summary>
            public void CalculateCellKeys()
            {
                var LU = GetCellKey(BoundingBox.X, BoundingBox.Y);
                var RU = GetCellKey(BoundingBox.X + BoundingBox.Width, BoundingBox.Y);
                var LD = GetCellKey(BoundingBox.X, BoundingBox.Y + BoundingBox.Height);
                var RD = GetCellKey(BoundingBox.X + BoundingBox.Width, BoundingBox.Y + BoundingBox.Height);

                var GW = (int)(RU - LU) / GridCellSize + 1;
                var GH = (int)((LD >> 32) - (LU >> 32)) / GridCellSize + 1;
                this.CellKeys = new UInt64[GW * GH];

                var i = 0;
                for (var h = 0; h < GH; h++)
                {
                    for (var w = 0; w < GW; w++)
                    {
                        // Multiplication binds tighter than <<, so this is (h * 64) << 32, which
                        // steps the Y half one row at a time.
                        CellKeys[i ++] = LU + ((UInt64)h * GridCellSize << 32) + (UInt64)w * GridCellSize;
                    }
                }
            }

            public UInt64[] CellKeys;
        }

        /// <summary>
        /// OnMap holds the built panels in the same order as Content, index for index. The mouse
        /// handlers rely on this to find the object behind a clicked panel.
        /// </summary>
        private class MapObjectsGridCell
        {
            public MapObjectsGridCell()
            {
            }

            public bool AddedOnMap;
            public List<FrameworkElement> OnMap;
            public List<GroupingMapObject> Content = new List<GroupingMapObject>();

            public void AddObject(GroupingMapObject ObjectOnMap)
            {
                Content.Add(ObjectOnMap);
            }

            /// <summary>
            /// For each marker, builds a canvas at the marker's Position holding a selection frame
            /// around its presentation. The frame is shifted by Center, plus half the size
            /// difference between frame and marker. For example, frame width 40, marker width 20
            /// and Center.X 10 give DX 10 and a left of -20.
            /// </summary>
            public void CreateCellVisualization(Canvas Panel, MapControl Map)
            {
                OnMap = new List<FrameworkElement>(Content.Count);
                foreach (var ObjectOnMap in Content)
                {
                    var ObjectPanel = new Canvas();
                    var GroupingObj = ObjectOnMap.Obj;
                    var Presentation = ObjectOnMap.Obj.GetPresentation(Map);
                    Presentation.Tag = Map;

                    var Frame = new MarkerSelectionFrame();
                    Frame.MouseLeftButtonDown += delegate(object Source, System.Windows.Input.MouseButtonEventArgs Event)
                    {
                        var Objects = new List<object>();
                        // Source is the Frame, and its Parent is the ObjectPanel. That panel's
                        // index in OnMap is the marker's index in Content.
                        var O = Content[OnMap.IndexOf((FrameworkElement)((FrameworkElement)Source).Parent)].Obj;
                        if (O is ObjectsGroup)
                        {
                            var Group = (ObjectsGroup)O;
                            // Toggles the group and sets every member to the same state. The
                            // handler then reports the member objects and asks the map to regroup.
                            Group.Selected = !Group.Selected;
                            foreach (var In in Group.GroupMembers)
                            {
                                In.Selected = Group.Selected;
                                Objects.Add(In);
                            }
                        }
                        else
                        {
                            O.Selected = !O.Selected;
                            Objects.Add(O);
                        }
                        if (Map.OnObjectsSelection != null)
                        {
                            Map.OnObjectsSelection(Objects);
                        }
                        Map.UpdateGrouping();
                    };
                    Frame.Children.Add(Presentation);
                    Frame.Selected = ObjectOnMap.Obj.Selected;
                    Frame.CacheMode = new BitmapCache();
                    var DX = 0;
                    // Integer division; a frame with no explicit size leaves the offset at 0.
                    if (Frame.Width > 0) DX = (int)(Frame.Width - ObjectOnMap.Obj.Size.Width) / 2;
                    var DY = 0;
                    if (Frame.Height > 0) DY = (int)(Frame.Height - ObjectOnMap.Obj.Size.Height) / 2;
                    // More than one child means the detail view is already shown, since child 0 is
                    // the Frame. The detail view is placed Radius + 10 to the right through an
                    // ObjectsGroup cast, so the marker's object is expected to be a group. The
                    // panel is raised to ZIndex 10000 while hovered.
                    Frame.MouseEnter += delegate(Object Sender, System.Windows.Input.MouseEventArgs Args)
                    {
                        if (ObjectPanel.Children.Count > 1) return;
                        FrameworkElement GroupDetalization = null;
                        if (Map.ObjectsGroupDetalizationFactory != null)
                        {
                            GroupDetalization = Map.ObjectsGroupDetalizationFactory();
                        }
                        else
                        {
                            GroupDetalization = new ObjectsGroupDetalization();
                        }
                        GroupDetalization.DataContext = GroupingObj;
                        ObjectPanel.Children.Add(GroupDetalization);
                        Canvas.SetLeft(GroupDetalization, (GroupingObj as ObjectsGroup).Radius + 10);
                        Canvas.SetTop(GroupDetalization, 0);
                        Canvas.SetZIndex(ObjectPanel, 10000);
                    };
                    // Removes the detail view at index 1 and puts the panel back at the normal
                    // ZIndex of 100.
                    Frame.MouseLeave += delegate(Object Sender, System.Windows.Input.MouseEventArgs Args)
                    {
                        if (ObjectPanel.Children.Count <= 1) return;
                        ObjectPanel.Children.RemoveAt(1);
                        Canvas.SetZIndex(ObjectPanel, 100);
                    };
                    // Marking the press as handled keeps ordinary handlers further up the element
                    // tree from receiving it.
                    Frame.MouseRightButtonDown += delegate(Object Sender, MouseButtonEventArgs Args)
                    {
                        Args.Handled = true;
                    };
                    Frame.MouseRightButtonUp += delegate(Object Sender, MouseButtonEventArgs Args)
                    {
                        Args.Handled = true;

                        var Objects = new List<IGroupingMapObject>();
                        var O = Content[OnMap.IndexOf((FrameworkElement)((FrameworkElement)Sender).Parent)].Obj;
                        if (O is ObjectsGroup)
                        {
                            var Group = (ObjectsGroup)O;
                            foreach (var In in Group.GroupMembers)
                            {
                                Objects.Add(In);
                            }
                        }
                        else
                        {
                            Objects.Add(O);
                        }
                        // Edit forms open only for five or fewer objects; a group of six opens
                        // none.
                        if (Objects.Count <= 5)
                        {
                            foreach (var In in Objects)
                            {
                                In.OpenEditForm(Map);
                            }
                        }
                    };
                    ObjectPanel.Children.Add(Frame);
                    Canvas.SetLeft(Frame, -ObjectOnMap.Obj.Center.X - DX);
                    Canvas.SetTop(Frame, -ObjectOnMap.Obj.Center.Y - DY);
                    Canvas.SetZIndex(Frame, 0);

                    Panel.Children.Add(ObjectPanel);
                    Canvas.SetLeft(ObjectPanel, (int)ObjectOnMap.Position.X);
                    Canvas.SetTop(ObjectPanel, (int)ObjectOnMap.Position.Y);
                    Canvas.SetZIndex(ObjectPanel, 100);

                    // Added after the panel is placed, keeping OnMap in the same order as Content.
                    OnMap.Add(ObjectPanel);
                }
            }

            /// <summary>
            /// OnMap is set only by CreateCellVisualization, so this is for cells with AddedOnMap
            /// set, as UpdateMapGrouping checks.
            /// </summary>
            public void DeleteFromMap(Canvas Panel)
            {
                foreach (var Obj in OnMap)
                {
                    Panel.Children.Remove(Obj);
                }
            }
        }

        /// <summary>
        /// Re-wraps each marker's Obj with the current MapProjection, which gives fresh positions
        /// and drops earlier group state. It then runs the grouping method and replaces the grid.
        /// The returned markers get visuals at the next Refresh.
        /// </summary>
        public List<GroupingMapObject> CreateGrouping(List<GroupingMapObject> Objects)
        {
            var NewObjects = new List<GroupingMapObject>(Objects.Count);
            foreach (var Obj in Objects)
            {
                NewObjects.Add(new GroupingMapObject(Obj.Obj, MapProjection));
            }
            var GroupsList = GroupingMethod.MakeGrouping(NewObjects);
            UpdateMapGrouping(GroupsList);
            return GroupsList;
        }

        public List<GroupingMapObject> CreateGrouping(List<IGroupingMapObject> Objects)
        {
            var NewObjects = new List<GroupingMapObject>(Objects.Count);
            foreach (var Obj in Objects)
            {
                NewObjects.Add(new GroupingMapObject(Obj, MapProjection));
            }
            // The entries built here are wrapped again by the list overload.
            return CreateGrouping(NewObjects);
        }

        /// <summary>
        /// Removes the visuals of cells already drawn, then clears the grid. Each marker goes into
        /// one cell, chosen by GridCellKey from its Position, not by CellKeys. New cells start with
        /// AddedOnMap false, so Refresh builds them.
        /// </summary>
        private void UpdateMapGrouping(List<GroupingMapObject> Objects)
        {
            foreach (var GridCell in ObjectsGridOnMap.Values)
            {
                if (GridCell.AddedOnMap)
                {
                    GridCell.DeleteFromMap(Panel);
                }
            }
            ObjectsGridOnMap.Clear();
            foreach (var ObjectOnMap in Objects)
            {
                MapObjectsGridCell GridCell = null;
                if (!ObjectsGridOnMap.TryGetValue(ObjectOnMap.GridCellKey, out GridCell))
                {
                    GridCell = new MapObjectsGridCell();
                    ObjectsGridOnMap.Add(ObjectOnMap.GridCellKey, GridCell);
                }
                GridCell.AddObject(ObjectOnMap);
            }
        }
    }
}
