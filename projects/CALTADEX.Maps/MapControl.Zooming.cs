/*
 * Turns mouse-wheel notches into zoom-level changes while keeping the geographic point under the
 * cursor fixed on screen. The first notch of a burst records that point and the cursor position,
 * starts ZoomTimer and sets IsZooming. Each notch moves ZoomLevelIndex, prepares a pending level
 * through PrepareZoomLevel and restarts the timer. When the timer fires with no further notch,
 * StopZoom promotes the pending level and recomputes Position from the recorded point.
 */
using System;
using Windows = System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows;
using CALTADEX.Data;
using System.Linq;

namespace CALTADEX.Maps
{
    public partial class MapControl : UserControl
    {
        /// <summary>
        /// Map-pixel offset at which the pending level is drawn during a wheel burst;
        /// PrepareZoomLevel sets it.
        /// </summary>
        Point NewZoomLevelPosition;
        /// <summary>
        /// The geographic point and the panel position are captured at the first notch of a burst
        /// and stay fixed until StopZoom, so that the point ends up under the cursor.
        /// </summary>
        GeoPoint WheelCoordinates;
        Windows.Point MouseWheelPosition;

        public void MouseWheelHandler(int Wheel, Windows.Point WheelPosition)
        {
            if (CurrentZoomLevelPresentation == null) return;
            if (IsZooming)
            {
                // ------------------------- Продолжение анимации торможения
                
            }
            else
            {
                // ------------------------- Начало анимации торможения

                ZoomTimer.Start();

                MapShiftedAfterAutoZooming = true;

                var p = WheelPosition;
                CurrentZoomLevelPresentation.MapCanvas.ZoomingCenter = new Windows.Point(p.X, p.Y);

                ZoomLevelsObjectsPresenters[ZoomLevelIndex].Panel.ZoomingCenter = new Windows.Point(p.X, p.Y);
                ZoomLevelsObjectsPresenters[ZoomLevelIndex].Panel.BasicZoomLevel = ZoomLevelIndex;
                var prev = Zoom.Get(ZoomLevelsObjectsPresenters[ZoomLevelIndex].Panel);
                Zoom.Set(ZoomLevelsObjectsPresenters[ZoomLevelIndex].Panel, ZoomLevelIndex);
                var newZoom = Zoom.Get(ZoomLevelsObjectsPresenters[ZoomLevelIndex].Panel);

                // Position is the map-pixel offset of the panel's top-left corner, so adding the
                // cursor position gives the map pixel under the cursor.
                WheelCoordinates = CurrentProjection.ScreenToGeo(new Point(Position.X + p.X, Position.Y + p.Y));
                MouseWheelPosition = p;
                ZoomLevelIndex = CurrentZoomLevelPresentation.ZoomLevel.Index;
            }
            #region ------------------------- Какой уровень увеличения устанговить?
            // One standard notch of 120 moves one level. At level 5, a Delta of 240 gives 7 and a
            // Delta of -120 gives 4. A Delta of 60 gives 0 by integer division and leaves the
            // level unchanged. The result is then clamped to the range 0 to ZoomLevelsCount-1.
            int NewZoomLevelIndex = ZoomLevelIndex + Wheel / 120;
            NewZoomLevelIndex = Math.Max(NewZoomLevelIndex, 0);
            NewZoomLevelIndex = Math.Min(NewZoomLevelIndex, MapRenderService.Service.ZoomLevelsCount - 1);
            // If the first notch is already at a limit, nothing changes: the timer just started is
            // stopped and no burst begins. During a burst the timer is still restarted below.
            if (ZoomLevelIndex == NewZoomLevelIndex)
            {
                if (!IsZooming)
                {
                    ZoomTimer.Stop();
                    IsZooming = false;
                    return;
                }
            }
            #endregion
            IsZooming = true;
            if (ZoomLevelIndex != NewZoomLevelIndex)
            {
                ZoomLevelsObjectsPresenters[ZoomLevelIndex].UpdateZoom(NewZoomLevelIndex);
                ZoomLevelIndex = NewZoomLevelIndex;
                PrepareZoomLevel(ZoomLevelIndex);
            }
            // Restarting pushes the StopZoom callback back, so it runs only after the wheel has
            // been still for one full timer interval.
            ZoomTimer.Stop();
            ZoomTimer.Start();
        }
        /// <summary>
        /// Вид анимация прекращн, нужно обновить вид карты, установить карту в новое положение
        /// </summary>
        private void StopZoom()
        {
            IsZooming = false;

            UpdateZoomLevel();

            // Example: if the recorded point projects to (5000, 3000) at the new level and the
            // cursor was at (200, 150), Position becomes (4800, 2850).
            var p = CurrentProjection.GeoToScreen(WheelCoordinates);
            Position.X = (int)(p.X - MouseWheelPosition.X);
            Position.Y = (int)(p.Y - MouseWheelPosition.Y);

            UpdateVisualization();
        }

        private bool IsZooming;

    }
}
