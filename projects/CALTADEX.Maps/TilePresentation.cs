/*
 * Builds one map tile's visual: a Grid holding two stacked Images, the base picture drawn from
 * MapCanvas and the overlay picture from Overlay, which is added second and so sits on top. The
 * Grid stays collapsed until MapCanvas raises OnChange, and then it appears with a quarter-second
 * fade or at once, depending on MapControl.DoAnimation. Callers must set MapControl before the
 * canvas changes or OnRenderComplete is assigned, because both read it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using CALTADEX.GUI;

namespace CALTADEX.Maps
{
    public class TilePresentation
    {
        /// <summary>
        /// Typed as FrameworkElement but always built as a Grid, so the constructor casts it back
        /// to Grid to add the two images.
        /// </summary>
        FrameworkElement Content = new Grid();

        public ZoomLevel Level;

        public int Row;
        public int Col;
        public Tile Tile;
        
        Image Picture;
        public MapCanvas MapCanvas;
        public MapCanvas Overlay;

        public Action OnLoadEvent;
        bool _OnRenderComplete;
        
        public MapControl MapControl;

        /// <summary>
        /// On every assignment, true or false, when animation is off, this queues
        /// MapControl.EndOperation on the control's dispatcher rather than calling it inline.
        /// </summary>
        public bool OnRenderComplete { get { return _OnRenderComplete; } set { _OnRenderComplete = value; if (!MapControl.DoAnimation) MapControl.Dispatcher.BeginInvoke( delegate { MapControl.EndOperation(); }); } }

        public FrameworkElement Presentation { get { return Content; } }

        public TilePresentation(ZoomLevel Level) {
            this.Level = Level;

            Picture = new Image();

            MapCanvas = new MapCanvas(Level.TileWidth, Level.TileHeight);            
            Picture.Source = MapCanvas.PictureSource;

            // Hidden until the base canvas reports its first change, so an unrendered tile never
            // shows as an empty cell.
            Content.Visibility = Visibility.Collapsed;
            (Content as Grid).Children.Add(Picture);

            Overlay = new MapCanvas(Level.TileWidth, Level.TileHeight);

            Image Picture2 = new Image();
            Picture2.Source = Overlay.PictureSource ;
            (Content as Grid).Children.Add(Picture2);

            // Each change restarts at opacity 0 when animating, so a redrawn tile fades in again
            // from transparent.
            MapCanvas.OnChange += delegate
            {
                if (MapControl.DoAnimation) {
                    Content.Opacity = 0;
                    Content.Visibility = Visibility.Visible;

                    Storyboard Animations = new Storyboard();

                    DoubleAnimation CarrierOpacity = new DoubleAnimation();

                    CarrierOpacity.From = 0;
                    CarrierOpacity.To = 1;
                    CarrierOpacity.By = 0.1;
                    CarrierOpacity.Duration = TimeSpan.FromSeconds(0.25);

                    Storyboard.SetTarget(CarrierOpacity, Content);
                    Storyboard.SetTargetProperty(CarrierOpacity, new PropertyPath("Opacity"));

                    Animations.Children.Add(CarrierOpacity);

                    Animations.Begin();

                } else {
                    Content.Opacity = 1;
                    Content.Visibility = Visibility.Visible;
                }

            };
        }
    }
}
