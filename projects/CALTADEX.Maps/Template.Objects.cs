/*
 * Keeps track of the objects placed on the map and fits the view to them. MapObjects maps each
 * added object to its ObjectOnMap wrapper, and ВсегдаОтображаемыеОбъекты holds the subset whose
 * IMapObject reports AlwaysVisible. Adding or updating such an object refits the view to that
 * subset. Object visuals are drawn by the current level's presenter and removed from every level.
 * Every fit ends in SetOptimalZoomByFrame, which picks a zoom level and centers the frame, or
 * defers the fit while the panel has no size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using CALTADEX.Data;
using System.Windows;
using CALTADEX.GUI;

namespace CALTADEX.Maps
{
    public partial class MapControl : UserControl
    {
        /// <summary>
        /// -------------------------------- ПОКАЗ И СКРЫТИЕ ОБЪЕКТОВ -------------------------------- 
        /// </summary>
        #region ----------- Показ и скрытие объектов
        #region ----------- Показ и скрытие ВСЕГДА ОТОБРАЖАЕМЫХ объектов
        /// <summary>
        /// Объекты, которые нужно отображать всегда
        /// </summary>
        Dictionary<object, ObjectOnMap> ВсегдаОтображаемыеОбъекты;
        /// <summary>
        /// Показывает объекты, которые нужно отображать всегда
        /// </summary>
        void ПоказатьВсегдаОтображаемыеОбъекты()
        {
            // An empty subset leaves the view as it is.
            if (ВсегдаОтображаемыеОбъекты.Count == 0) return;
            SetOptimalZoomByObjects(ВсегдаОтображаемыеОбъекты.Keys.ToArray());
        }
        #endregion
        #region ----------- Показ и скрытие ОБЫЧНЫХ объектов
        /// <summary>
        /// Объекты, помеченные для отображения
        /// </summary>
        Dictionary<object, ObjectOnMap> MapObjects;

        public void SetOptimalZoom(object[] OptimalZoomObjects)
        {
            GeoFrame OptimalZoomFrame = new GeoFrame();
            // Objects that do not implement IMapObject are skipped. If none do, the empty frame
            // falls back to DefaultGeoFrame in SetOptimalZoomByFrame.
            foreach (var obj in OptimalZoomObjects)
            {
                if (obj is IMapObject)
                {
                    (obj as IMapObject).AdjustOptimalZoomFrame(OptimalZoomFrame);
                }
            }
            SetOptimalZoomByFrame(OptimalZoomFrame);
        }

        public void SetOptimalZoom()
        {
            GeoFrame OptimalZoomFrame = new GeoFrame();
            // The frame grows to cover every object that has an IMapObject, and then GroupFrame
            // when it exists.
            foreach (var o in MapObjects.Values)
            {
                if (o.IMapObject != null)
                {
                    o.IMapObject.AdjustOptimalZoomFrame(OptimalZoomFrame);
                }
            }
            if (GroupFrame != null)
            {
                OptimalZoomFrame.AdjustByFrame(GroupFrame);
            }
            SetOptimalZoomByFrame(OptimalZoomFrame);
        }

        public void УстановитьОптимальныйМасштабПослеЗагрузкиОбъектов()
        {
            SetOptimalZoom();
        }

        public void SetOptimalZoomByObjects(List<object> OptimalZoomObjects)
        {
            SetOptimalZoom(OptimalZoomObjects.ToArray());
        }

        public void SetOptimalZoomByObjects(object[] OptimalZoomObjects)
        {
            SetOptimalZoom(OptimalZoomObjects);
        }

        /// <summary>
        /// Выбирает необходимый для отображения набора объектов масштаб
        /// </summary>
        public void SetOptimalZoomByFrame(GeoFrame Frame)
        {
            if (CurrentZoomLevelPresentation == null) return;
            MapShiftedAfterAutoZooming = false;
            // An empty frame is replaced by DefaultGeoFrame; if that frame is empty too, the view
            // is left alone.
            if (Frame.PointsCount == 0)
                if (DefaultGeoFrame.PointsCount > 0)
                    Frame = DefaultGeoFrame;
                else return;
            Frame.ClipToBounds(80, -20, 0, 180);
            ZoomLevel ZoomLevel = null;
            var Width = (int)Panel.ActualWidth;
            var Height = (int)Panel.ActualHeight;
            // With zero size the frame is kept for the resize handler and the fit is deferred.
            if (Width == 0 || Height == 0)
            {
                // A later call made while the size is still zero replaces the kept frame. The
                // operation opened here is closed by the resize job that runs the deferred fit.
                РамкаОтложенногоОптимальногоМасштаба = Frame;
                OperationBegin();
                return;
                #region Отложенный режим
                // Если вызвать сразу же SetZoomLevel, то карта устанавливается в определенное
                // положение с неправильным Width и Height контейнера
                #endregion
            }
            Point LeftTop = new Point();
            Point RightBottom = new Point();
            #region ------- Поиск необходимого зума
            // Levels are tried from the last index down, stopping at the first level where the
            // projected frame fits the panel in both directions. If none fits, the loop ends at
            // level 0 with that level's corners.
            for (int i = MapRenderService.Service.ZoomLevelsCount - 1; i >= 0; i--)
            {
                var ZoomLevel1 = MapRenderService.Service.GetZoomLevel(i);
                ZoomLevel = ZoomLevel1;
                var Projection = MapProjection.Create(MapRenderService.Service.Projection, ZoomLevel1);
                LeftTop = Projection.GeoToScreen(new GeoPoint(Frame.TopLat, Frame.LeftLon));
                RightBottom = Projection.GeoToScreen(new GeoPoint(Frame.BottomLat, Frame.RightLon));
                if (RightBottom.X - LeftTop.X <= Width && RightBottom.Y - LeftTop.Y <= Height)
                {
                    break;
                }
            }
            #endregion
            #region ------- Установка нужного зума
            SetZoomLevel(ZoomLevel.Index);
            // Both branches center the frame. With Width 800 and a 600-pixel span, Position.X =
            // LeftTop.X - 100; with a 1000-pixel span, Position.X = LeftTop.X + 100. The cast
            // truncates the half difference.
            if (RightBottom.X - LeftTop.X <= Width)
            {
                Position.X = LeftTop.X - (int)((Width - (RightBottom.X - LeftTop.X)) / 2.0);
            }
            else
            {
                Position.X = LeftTop.X + (int)((RightBottom.X - LeftTop.X - Width) / 2.0);
            }
            if (RightBottom.Y - LeftTop.Y <= Height)
            {
                Position.Y = LeftTop.Y - (int)((Height - (RightBottom.Y - LeftTop.Y)) / 2.0);
            }
            else
            {
                Position.Y = LeftTop.Y + (int)((RightBottom.Y - LeftTop.Y - Height) / 2.0);
            }
            #endregion
            UpdateVisualization();

        }
        GeoFrame РамкаОтложенногоОптимальногоМасштаба;
        /// <summary>
        /// Добавляет объект для отображения и обновляет уже отображаемый объект
        /// (как добавление)
        /// </summary>
        public void AddObject(object Obj)
        {
            ObjectOnMap Om = null;
            // An object that is already present is handled as an update.
            if (!MapObjects.TryGetValue(Obj, out Om))
            {
                /* Новый объект, добавляем его */
                Om = new ObjectOnMap();
                Om.Obj = Obj;
                MapObjects.Add(Obj, Om);
                if (Om.IMapObject != null)
                {
                    if (Om.IMapObject.AlwaysVisible)
                    {
                        ВсегдаОтображаемыеОбъекты.Add(Obj, Om);
                    }
                    Om.IMapObject.SetMap(this);
                    // A new object is shown only by the current level's presenter. Other levels
                    // receive it through UpdateObjectsPresentation when they become current or
                    // pending.
                    var p = ZoomLevelsObjectsPresenters[CurrentZoomLevelPresentation.ZoomLevel.Index];
                    p.ShowObject(Om);
                    if (Om.IMapObject.AlwaysVisible) ПоказатьВсегдаОтображаемыеОбъекты();
                }
            }
            else
            {
                /* Старый объект */
                UpdateObject(Obj);
            }
        }
        /// <summary>
        /// Удаляет объект с карты.
        /// </summary>
        public void DeleteObject(object Obj)
        {
            ObjectOnMap Om = null;
            if (!MapObjects.TryGetValue(Obj, out Om)) return;
            // The object is told it is being removed before it leaves the dictionaries.
            if (Om.IMapObject != null) Om.IMapObject.OnRemovingFromMap();
            MapObjects.Remove(Obj);
            if (ВсегдаОтображаемыеОбъекты.ContainsKey(Obj))
            {
                ВсегдаОтображаемыеОбъекты.Remove(Obj);
            }
            if (Om.IMapObject != null)
            {
                // Visuals are removed at every level, since any level may have shown the object.
                foreach (var p in ZoomLevelsObjectsPresenters)
                {
                    p.DeleteObjectVisuals(Om);
                }
            }
        }
        /// <summary>
        /// Обновляет визуальное представление объекта на карте
        /// </summary>
        public void UpdateObject(object Obj)
        {
            ObjectOnMap Om = null;
            if (!MapObjects.TryGetValue(Obj, out Om)) return;
            if (Om.IMapObject != null)
            {
                // Membership in the always-visible subset follows the object's current
                // AlwaysVisible value.
                bool Contains = ВсегдаОтображаемыеОбъекты.ContainsKey(Obj);
                if (Om.IMapObject.AlwaysVisible)
                {
                    if (!Contains)
                    {
                        ВсегдаОтображаемыеОбъекты.Add(Obj, Om);
                    }
                }
                else
                {
                    if (Contains)
                    {
                        ВсегдаОтображаемыеОбъекты.Remove(Obj);
                    }
                }
            }
            // Visuals are dropped at every level and rebuilt only on the current one; this happens
            // even when there is no IMapObject.
            foreach (var p in ZoomLevelsObjectsPresenters)
            {
                p.DeleteObjectVisuals(Om);
            }
            ZoomLevelsObjectsPresenters[CurrentZoomLevelPresentation.ZoomLevel.Index].ShowObject(Om);
            if (Om.IMapObject != null)
            {
                if (Om.IMapObject.AlwaysVisible)
                {
                    ПоказатьВсегдаОтображаемыеОбъекты();
                }
            }
        }
        /// <summary>
        /// Удаляет все обычные объекты
        /// </summary>
        public void DeleteAllObjects()
        {
            // Keys are copied first because DeleteObject removes entries, and changing a
            // Dictionary while enumerating it throws.
            var a = MapObjects.Keys.ToArray();
            foreach (var Obj in a)
            {
                DeleteObject(Obj);
            }
        }
        #endregion
        #region Обновление отображения
        bool ObjectsPresentationInvalidated;
        /// <summary>
        /// Обновляет отображаемые объекты
        /// </summary>
        private void UpdateObjectsPresentation(ZoomLevelObjectsVisualizator Presentation)
        {
            // The work is posted to the dispatcher, so it shows whatever MapObjects holds when the
            // job runs.
            Dispatcher.BeginInvoke(() =>
            {
                foreach (var o in MapObjects.Values)
                {
                    Presentation.ShowObject(o);
                }
            }
            );
        }
        private void ОбновитьОтображениеОбъектовПриПерерисовке()
        {
            // The flag is consumed by the next UpdateVisualization, which then shows all objects
            // again on the current level.
            ObjectsPresentationInvalidated = true;
        }
        #endregion
        #endregion
    }
}
