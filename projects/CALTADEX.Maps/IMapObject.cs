namespace CALTADEX.Maps
{
    using System.Windows;
    using CALTADEX.Data;

    public interface IMapObject
    {
        /// <summary>Проекция на карту</summary>
        ProjectionOnMap MakeProjectionOnMap(MapProjection MapProjection);
        void AdjustOptimalZoomFrame(GeoFrame OptimalZoomFrame);

        void OnRemovingFromMap();
        void SetMap(MapControl Map);
        //Свойства, задающие порядок перекрытия значков на карте
        int ZIndex { get; set; }
        bool AlwaysVisible { get; set; }
        bool Visible { get; }
        void OpenEditForm();
    }

    // Представление точек на карте. Конкретная проекция когда границы карты заданы
    public class ProjectionOnMap
    {
        public UIElement Element;
        /// <summary>
        /// This is the screen point the map uses for selection. Markers set it to their anchor
        /// point.
        /// </summary>
        public Point SelectionPosition;
        public ParticlesGrid Particles;

        public ProjectionOnMap()
        {
        }

        public ProjectionOnMap(UIElement Element)
        {
            this.Element = Element;
        }

        public virtual void BeginAnimation() { }
        public virtual void EndAnimation() { }
    }
}
