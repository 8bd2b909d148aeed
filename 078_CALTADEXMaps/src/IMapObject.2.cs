using System.Windows;

namespace CALTADEX.Maps {
	/// <summary> Интерфейс объекта, помещаемого на карту. </summary>
	public interface IMapObject {

		/// <summary> Вызывается при помещении объекта на карту. </summary>
		void SetMap(MapControl Map);

		/// <summary> Создать объект проекции объекта на карту. </summary>
		ProjectionOnMap MakeProjectionOnMap(MapProjection Projection);

		/// <summary> Корректирует оптимальный вид карты с точки зрения охвата всех объектов. </summary>
		void AdjustOptimalZoomFrame(GeoFrame OptimalZoomFrame);

		/// <summary> Отображается ли объект на любом масштабе. </summary>
		bool AlwaysVisible { get; }

		/// <summary> Признак отображения объекта на карте. </summary>
		bool Visible { get; }

		/// <summary> Z-индекс объекта при отображении. </summary>
		int ZIndex { get; }

		/// <summary> Событие удаления объекта с карты. </summary>
		void OnRemovingFromMap();

		/// <summary> Вызывает форму редактирования объекта на карте. </summary>
		void OpenEditForm();
	}


}
