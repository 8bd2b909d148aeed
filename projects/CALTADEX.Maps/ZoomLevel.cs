using System;
using CALTADEX.Data;

namespace CALTADEX.Maps {
	/// <summary> Уровень масштаба. </summary>
	public class ZoomLevel {
		/// <summary>
		/// TopLeft is created here so that a projection built from a fresh level never reads a null
		/// corner.
		/// </summary>
		public ZoomLevel() {
			TopLeft = new GeoPoint();
		}
		/// <summary> Индекс масштаба. </summary>
		public int Index;
		/// <summary> Количество тайлов по вертикали. </summary>
		public int RowsCount;
		/// <summary> Количество тайлов по горизонтали. </summary>
		public int ColumnsCount;
		/// <summary> Ширина одного тайла. </summary>
		public int TileWidth;
		/// <summary> Высота одного тайла. </summary>
		public int TileHeight;
		/// <summary> Полная ширина уровня. </summary>
		public double TotalWidth;
		/// <summary> Полная высота уровня. </summary>
		public double TotalHeight;
		/// <summary> Географические координаты левого верхнего угла. </summary>
		public GeoPoint TopLeft;
	}
}
