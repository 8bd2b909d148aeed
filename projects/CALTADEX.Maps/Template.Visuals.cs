/*
 * Switches and redraws the zoom-level presentations. SetZoomLevel replaces the current level at
 * once. During a wheel burst, PrepareZoomLevel builds a pending level beneath the current one, and
 * UpdateZoomLevel later promotes it to current. Each replaced presentation is hidden with a
 * callback that clears it and removes its canvas, and UpdateVisualization redraws tiles, overlay
 * and the current level's objects at Position.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using CALTADEX.Data;
using System.Windows;
using CALTADEX.GUI;

namespace CALTADEX.Maps
{
    public partial class MapControl : UserControl
    {
        public void UpdateVisualization()
        {
            if (CurrentZoomLevelPresentation == null) return;
            CurrentZoomLevelPresentation.Refresh(Position);
            CurrentZoomLevelPresentation.RefreshOverlay();

            // Only the current level's objects presenter is made visible.
            var Index = CurrentZoomLevelPresentation.ZoomLevel.Index;
            for (int i = 0; i < MapRenderService.Service.ZoomLevelsCount; i++)
            {
                ZoomLevelsObjectsPresenters[i].IsVisible = i == Index;
            }
            if (ObjectsPresentationInvalidated)
            {
                ObjectsPresentationInvalidated = false;
                UpdateObjectsPresentation(ZoomLevelsObjectsPresenters[Index]);
            }
            ZoomLevelsObjectsPresenters[Index].Refresh(Position);
        }

        /// <summary>
        /// Used for the pending level, which is drawn at its own offset rather than at Position.
        /// </summary>
        private void UpdateVisualization(ZoomLevelPresentation ZoomLevelPresentation)
        {
            if (ZoomLevelPresentation == null) return;
            ZoomLevelPresentation.Refresh(NewZoomLevelPosition);
        }

        private void SetZoomLevel(int Index)
        {
            // Does nothing until a rendering service is set.
            if (MapRenderService == null) return;
            if (CurrentZoomLevelPresentation != null)
            {
                CurrentZoomLevelPresentation.Hide(Presentation =>
                {
                    Presentation.Clear();
                    Panel.Children.Remove(Presentation.MapCanvas);
                }
                );
            }

            var ZoomLevel = MapRenderService.Service.GetZoomLevel(Index);
            CurrentZoomLevelPresentation = new ZoomLevelPresentation(ZoomLevel, MapRenderService);
            CurrentZoomLevelPresentation.MapControl = this;
            CurrentProjection = MapProjection.Create(MapRenderService.Service.Projection, ZoomLevel);

            #region ------------------------- Установка отображения уровня увеличения
            CurrentZoomLevelPresentation.MapCanvas.BasicZoomLevel = Index;
            Zoom.Set(CurrentZoomLevelPresentation.MapCanvas, Index);
            // The new canvas is made visible at opacity 0 before Show is called. It sits at
            // z-index 50, above a pending canvas at 0 and below ObjectsPanel at 100.
            CurrentZoomLevelPresentation.MapCanvas.Opacity = 0;
            CurrentZoomLevelPresentation.MapCanvas.Visibility = Visibility.Visible;
            
            Panel.Children.Add(CurrentZoomLevelPresentation.MapCanvas);
            #endregion
            Canvas.SetZIndex(CurrentZoomLevelPresentation.MapCanvas, 50);

            #region ------------------------- Отображение и обновление
            CurrentZoomLevelPresentation.Show(null);
            UpdateObjectsPresentation(ZoomLevelsObjectsPresenters[CurrentZoomLevelPresentation.ZoomLevel.Index]);
            CurrentZoomLevelPresentation.Refresh(Position);
            #endregion
            // Keeps ZoomLevelIndex in step for the wheel handler.
            ZoomLevelIndex = Index;
        }

        private void UpdateZoomLevel()
        {
            // Only promotes a level prepared by PrepareZoomLevel; the projection was already
            // switched there.
            if (NewZoomLevelPresentation == null) return;
            #region ------------------------- Установка будущего презентейшна
            if (CurrentZoomLevelPresentation != null)
            {
                CurrentZoomLevelPresentation.Hide(Presentation =>
                {
                    Presentation.Clear();
                    Panel.Children.Remove(Presentation.MapCanvas);
                }
                );
            }
            CurrentZoomLevelPresentation = NewZoomLevelPresentation;
            Canvas.SetZIndex(CurrentZoomLevelPresentation.MapCanvas, 50);
            CurrentZoomLevelPresentation.MapCanvas.Opacity = 0;
            CurrentZoomLevelPresentation.MapCanvas.Visibility = Visibility.Visible;
            CurrentZoomLevelPresentation.Show(null);
            NewZoomLevelPresentation = null;
            #endregion

        }

        private void PrepareZoomLevel(int Index)
        {
            // A pending level left from an earlier notch is discarded first.
            if (NewZoomLevelPresentation != null)
            {
                NewZoomLevelPresentation.Clear();
                Panel.Children.Remove(NewZoomLevelPresentation.MapCanvas);
            }

            var ZoomLevel = MapRenderService.Service.GetZoomLevel(Index);
            NewZoomLevelPresentation = new ZoomLevelPresentation(ZoomLevel, MapRenderService);
            NewZoomLevelPresentation.MapControl = this;
            // CurrentProjection moves to the pending level here, before that level is shown.
            // StopZoom relies on this when it projects the wheel point again.
            CurrentProjection = MapProjection.Create(MapRenderService.Service.Projection, ZoomLevel);

            NewZoomLevelPresentation.MapCanvas.BasicZoomLevel = Index;
            Zoom.Set(NewZoomLevelPresentation.MapCanvas, Index);

            UpdateObjectsPresentation(ZoomLevelsObjectsPresenters[NewZoomLevelPresentation.ZoomLevel.Index]);

            Panel.Children.Add(NewZoomLevelPresentation.MapCanvas);
            Canvas.SetZIndex(NewZoomLevelPresentation.MapCanvas, 0);

            // The pending level is offset so that the wheel point lies under the cursor, just as
            // StopZoom later does for Position.
            var p = CurrentProjection.GeoToScreen(WheelCoordinates);
            NewZoomLevelPosition.X = (int)(p.X - MouseWheelPosition.X);
            NewZoomLevelPosition.Y = (int)(p.Y - MouseWheelPosition.Y);

            if (CurrentZoomLevelPresentation != null)
            {
                // The current presentation is told the target level.
                CurrentZoomLevelPresentation.UpdateZoom(Index);
            }
        }

    }
}
