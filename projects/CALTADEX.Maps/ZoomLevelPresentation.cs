/*
 * Manages the tiles of one zoom level on a ZoomLevelCanvas. Refresh works out which grid cells
 * cover the canvas at a given pixel offset, takes a TilePresentation for each new cell from a free
 * queue or builds one, starts rendering through MapRenderingService, and positions every tile with
 * a translate transform. Tiles that leave the view are returned to the queue once their rendering
 * is cancelled or complete. Show, Hide and UpdateZoom animate the whole canvas when
 * MapControl.DoAnimation is set, and MapControl must be assigned before any of these calls.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using CALTADEX;
using CALTADEX.Maps;
using CALTADEX.GUI;

namespace CALTADEX.Maps
{
    public class ZoomLevelPresentation
    {
        public ZoomLevelCanvas MapCanvas;
        
        public ZoomLevel ZoomLevel;
        public MapRenderingService MapRenderService;
        public MapProjection MapProjection;
        public MapControl MapControl;

        /// <summary>
        /// Visible tiles keyed by Tile.GetKey of zoom index, column and row; a key is present while
        /// its tile is positioned on screen or still rendering.
        /// </summary>
        Dictionary<long, TilePresentation> TilePresentations;
        /// <summary>
        /// Recycled tiles whose elements are already children of MapCanvas, so reuse only needs new
        /// Row and Col values.
        /// </summary>
        Queue<TilePresentation> FreeTilePresentations;

        Storyboard Animations;
        DoubleAnimation ZoomChange;

        public ZoomLevelPresentation(ZoomLevel ZoomLevel, MapRenderingService MapRenderService) {
            this.ZoomLevel = ZoomLevel;
            this.MapRenderService = MapRenderService;
            MapProjection = MapProjection.Create(MapRenderService.Service.Projection, ZoomLevel);

            MapCanvas = new ZoomLevelCanvas();
            MapCanvas.HorizontalAlignment = HorizontalAlignment.Left;
            MapCanvas.VerticalAlignment = VerticalAlignment.Top;
            MapCanvas.Visibility = Visibility.Collapsed;

            TilePresentations = new Dictionary<long, TilePresentation>();
            FreeTilePresentations = new Queue<TilePresentation>();

            Animations = new Storyboard();
            ZoomChange = new DoubleAnimation();

            ZoomChange.From = 1;
            ZoomChange.To = 0;
            ZoomChange.By = -0.1;
            ZoomChange.Duration = TimeSpan.FromSeconds(0.25);

            Storyboard.SetTarget(ZoomChange, MapCanvas);
            Storyboard.SetTargetProperty(ZoomChange, new PropertyPath(Zoom.ZoomProperty));

            Animations.Children.Add(ZoomChange);
        }

        public void UpdateZoom(int NewZoomLevel) {
            if (MapControl.DoAnimation) {
            
                // Starts from the current Zoom value, so a zoom that interrupts a running
                // animation continues from where it is instead of jumping.
                ZoomChange.From = Zoom.Get(MapCanvas);
                ZoomChange.To = NewZoomLevel;
                ZoomChange.By = 0.1;

                // By is kept negative when zooming out so it points the same way as the From to To
                // range.
                if (ZoomChange.To < ZoomChange.From) ZoomChange.By = -ZoomChange.By;

                MapCanvas.ApplyZoom = true;
                Animations.Begin();
            } 
        }

        /// <summary>
        /// The callback runs after the fade finishes when animating, or right away otherwise; a
        /// null callback is skipped.
        /// </summary>
        public void Show(Action<ZoomLevelPresentation> AfterRendering) {
            if (MapControl.DoAnimation) {
                Storyboard Animations = new Storyboard();

                DoubleAnimation ShowMap = new DoubleAnimation();

                ShowMap.From = 0;
                ShowMap.To = 1;
                ShowMap.By = 0.1;
                ShowMap.Duration = TimeSpan.FromSeconds(0.25);

                Storyboard.SetTarget(ShowMap, this.MapCanvas);
                Storyboard.SetTargetProperty(ShowMap, new PropertyPath("Opacity"));

                Animations.Children.Add(ShowMap);

                Animations.Completed += delegate { if (AfterRendering != null) AfterRendering(this); };
                Animations.Begin();
            } else {
                MapCanvas.Opacity = 1;
                if (AfterRendering != null) AfterRendering(this);
            }
        }

        public void Hide(Action<ZoomLevelPresentation> AfterHiding) {
            if (MapControl.DoAnimation) {
                Storyboard Animations = new Storyboard();

                DoubleAnimation HideMap = new DoubleAnimation();

                HideMap.From = 1;
                HideMap.To = 0;
                HideMap.By = -0.1;
                HideMap.Duration = TimeSpan.FromSeconds(0.25);

                Storyboard.SetTarget(HideMap, this.MapCanvas);
                Storyboard.SetTargetProperty(HideMap, new PropertyPath("Opacity"));

                Animations.Children.Add(HideMap);
                Animations.Completed += delegate { if (AfterHiding != null) AfterHiding(this); };
                Animations.Begin();
            } else {
                MapCanvas.Opacity = 0;
                if (AfterHiding != null) AfterHiding(this);
            }
        }

        /// <summary>
        /// Cancels pending renders and detaches each visible tile's element from the canvas before
        /// emptying both collections.
        /// </summary>
        public void Clear() {
            foreach (long Key in TilePresentations.Keys) {
                MapRenderService.CancelRendering(TilePresentations[Key]);
                MapCanvas.Children.Remove(TilePresentations[Key].Presentation);
            }
            TilePresentations.Clear();

            FreeTilePresentations.Clear();
        }

        /// <summary>
        /// Re-renders only the overlay layer of the tiles now in view; tiles waiting in the free
        /// queue are skipped.
        /// </summary>
        public void RefreshOverlay() {
            foreach (long Key in TilePresentations.Keys) {
                MapRenderService.RenderOverlay(TilePresentations[Key]);
            }
        }

        /// <summary>
        /// Only newly built tiles are added to MapCanvas.Children; queued ones were added when
        /// first built, so adding them again is avoided.
        /// </summary>
        TilePresentation GetTilePresentation() {
            if (FreeTilePresentations.Count == 0) {
                TilePresentation Tile = new TilePresentation(ZoomLevel);
                Tile.MapControl = MapControl;
                MapCanvas.Children.Add(Tile.Presentation);
                return Tile;
            } else {
                return FreeTilePresentations.Dequeue();
            }

        }
        /// <summary>
        /// Collapsing the element hides stale imagery until its next render raises OnChange again.
        /// </summary>
        public void GetTilePresentationBack(TilePresentation Presentation) {
            Presentation.Presentation.Visibility = Visibility.Collapsed;
            FreeTilePresentations.Enqueue(Presentation);
        }

        public void Refresh(Point Position) {
            // Starts with every current key as a removal candidate; keys found in view below are
            // dropped, leaving only tiles that scrolled out.
            Dictionary<long, bool> ToRemove = new Dictionary<long, bool>();
            foreach (long Key in TilePresentations.Keys) ToRemove.Add(Key, false);

            // Rounds the tile count up and then samples one step past it, so a partly covered tile
            // at each edge is included. For width 600 and tile width 256: 600/256 is 2, 512 is not
            // 600 so it becomes 3, MaximumWidth is 768, and x takes 0, 256, 512 and 768; at
            // Position.X 100 these hit columns 0 to 3.
            int TilesByWidth = (int)MapCanvas.Width / ZoomLevel.TileWidth;
            TilesByWidth += (TilesByWidth * ZoomLevel.TileWidth == MapCanvas.Width ? 0 : 1);
            int MaximumWidth = TilesByWidth * ZoomLevel.TileWidth;

            int TilesByHeight = (int)MapCanvas.Height / ZoomLevel.TileHeight;
            TilesByHeight += (TilesByHeight * ZoomLevel.TileHeight == MapCanvas.Height ? 0 : 1);
            int MaximumHeight = TilesByHeight * ZoomLevel.TileHeight;

            for (int y = 0; y <= MaximumHeight; y += ZoomLevel.TileHeight) {
                for (int x = 0; x <= MaximumWidth; x += ZoomLevel.TileWidth) {
                    int xTest = (int)Position.X + x;
                    int yTest = (int)Position.Y + y;

                    // Offsets left of or above the map origin have no tile.
                    if (xTest < 0 || yTest < 0) continue;

                    int Col = xTest / ZoomLevel.TileWidth;
                    int Row = yTest / ZoomLevel.TileHeight;

                    // Cells past the last column or row of this zoom level are skipped, so the
                    // map's right and bottom edges stay empty.
                    if (Col >= ZoomLevel.ColumnsCount) continue;
                    if (Row >= ZoomLevel.RowsCount) continue;

                    long Key = CALTADEX.Maps.Tile.GetKey(ZoomLevel.Index, Col, Row);
                    
                    TilePresentation Tile = null;
                    // A tile already in view keeps its render and is only moved; a new cell gets a
                    // tile and its rendering starts at once.
                    if (TilePresentations.TryGetValue(Key, out Tile)) {
                        ToRemove.Remove(Key);
                    } else {
                        Tile = GetTilePresentation();
                        Tile.Row = Row;
                        Tile.Col = Col;

                        TilePresentations.Add(Key, Tile);
                        MapRenderService.BeginRendering(Tile);
                    }

                    TransformGroup ImageTransformGroup = new TransformGroup();
                    // Places the tile at its map pixel position minus the view offset; with tile
                    // width 256, column 2 and Position.X 100 it sits at X 412.
                    TranslateTransform ImageTranslateTransform = new TranslateTransform() { X = (Col * ZoomLevel.TileWidth) - Position.X, Y = (Row * ZoomLevel.TileHeight) - Position.Y };

                    ImageTransformGroup.Children.Add(ImageTranslateTransform);
                    
                    Tile.Presentation.RenderTransform = ImageTransformGroup;
                }
            }

            // An out-of-view tile is recycled if its pending render could be cancelled or has
            // finished; otherwise it stays in TilePresentations and is checked again on the next
            // Refresh.
            foreach (long Key in ToRemove.Keys) {
                TilePresentation Presentation = TilePresentations[Key];
                if (MapRenderService.CancelRendering(Presentation)) {
                    GetTilePresentationBack(Presentation);
                    TilePresentations.Remove(Key);
                } else if (Presentation.OnRenderComplete) {
                    GetTilePresentationBack(Presentation);
                    TilePresentations.Remove(Key);
                } else continue;
            }
        }

    }
}
