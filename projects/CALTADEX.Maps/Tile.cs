using System;
using CALTADEX.Data;

namespace CALTADEX.Maps {
	/// <summary> Класс, представляющий один тайл карты. </summary>
	public class Tile {
		/// <summary> Индекс уровня карты (полного охвата карты земли). </summary>
		public int ZoomLevelIndex;
		/// <summary> Индекс строки. </summary>
		public int Row;
		/// <summary> Индекс колонки. </summary>
		public int Col;
		/// <summary> Уникальный числовой ключ тайла. </summary>
		public long Key;
		/// <summary> Сжатое изображение тайла. </summary>
		public byte[] Data;
		public Action OnLoadingComplete;
		public Tile() {
		}
		public static long GetKey(int ZoomLevelIndex, int Col, int Row) {
			// Packs zoom, row and column into one number. Zoom 3, row 7, col 12 gives 30000700012.
			// Keys stay unique only while Row and Col are below 100000.
			return (long)ZoomLevelIndex * 100000 * 100000 + (long)Row * 100000 + Col;
		}
		/// <summary>
		/// Tiles are stored as zoom/column/row.png, so one folder holds one column of a zoom level.
		/// </summary>
		public string GetStoragePath() {
			return ZoomLevelIndex.ToString() + "/" + Col.ToString();
		}
		public string GetStorageFileName() {
			return Row.ToString() + ".png";
		}
	}

}
