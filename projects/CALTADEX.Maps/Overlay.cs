/*
 * Keeps sprites for the map's tile levels, grouped per tile, and paints them onto tile overlay
 * bitmaps. A sprite given by geographic position is projected at every zoom level and centred on
 * that point. It is filed under the tile holding its top-left corner, and also under right, lower
 * and diagonal neighbours it reaches. Draw looks up the tile's list and paints each sprite
 * relative to the tile's top-left pixel.
 */
using System.Collections.Generic;
using System.Windows;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Maps
{
	public class Overlay
	{
		private MapControl Map;

		private class ProjectedSprite
		{
			public Point Position;
			public Sprite Sprite;

			public ProjectedSprite(Point Position, Sprite Sprite)
			{
				this.Position = Position;
				this.Sprite = Sprite;
			}
		}

		// Спрайты, сгруппированные по тайлам (ключ - уровень масштаба, столбец и строка тайла)
		private Dictionary<ulong, List<ProjectedSprite>> Sprites = new Dictionary<ulong, List<ProjectedSprite>>();

		public Overlay(MapControl Map)
		{
			this.Map = Map;
		}

		public void Clear()
		{
			Sprites.Clear();
		}

		public ulong GetKey(int ZoomLevel, int Col, int Row)
		{
			// Level goes in the top 8 bits, column in bits 32–55 and row in the low 32 bits. Level
			// 3, column 5, row 7 gives 0x0300000500000007.
			return ((ulong)ZoomLevel << 56) | ((ulong)Col << 32) | ((uint)Row);
		}

		// Нарисовать в этой позиции
		public void AddSprite(GeoPoint Position, Sprite Sprite)
		{
			int ЦумСоздатель = Map.MapRenderService.Service.ZoomLevelsCount;
			for (int i = 0; i < ЦумСоздатель; i++)
			{
				Point p = Map.ZoomLevelsObjectsPresenters[i].MapProjection.GeoToScreen(Position);
				// Shifting by half the size puts the sprite's centre, not its corner, on the
				// point.
				p.X = p.X - (int)Sprite.Size.Width / 2;
				p.Y = p.Y - (int)Sprite.Size.Height / 2;
				AddSprite(i, p, Sprite);
			}
		}

		// Нарисовать в этом тайле
		public void AddSprite(int ZoomLevel, int Col, int Row, Point Position, Sprite Sprite)
		{
			ulong Key = GetKey(ZoomLevel, Col, Row);
			List<ProjectedSprite> Value = null;
			if (!Sprites.TryGetValue(Key, out Value))
			{
				Value = new List<ProjectedSprite>();
				Sprites.Add(Key, Value);
			}
			Value.Add(new ProjectedSprite(Position, Sprite));
		}

		// Нарисовать в этой позиции
		public void AddSprite(int ZoomLevel, Point ScrPos, Sprite Sprite)
		{
			ZoomLevel ВнутренийДиапазон = Map.MapRenderService.Service.GetZoomLevel(ZoomLevel);
			// With tile width 256, X 250 and sprite width 16, the column is 0, and 256 − 250 = 6 <
			// 16 also files the sprite under column 1.
			int Col = (int)ScrPos.X / ВнутренийДиапазон.TileWidth;
			int Row = (int)ScrPos.Y / ВнутренийДиапазон.TileHeight;
			AddSprite(ZoomLevel, Col, Row, ScrPos, Sprite);

			// Спрайт может заходить на соседние тайлы
			bool NextCol = (Col + 1) * ВнутренийДиапазон.TileWidth - (int)ScrPos.X < (int)Sprite.Size.Width;
			bool NextRow = (Row + 1) * ВнутренийДиапазон.TileHeight - (int)ScrPos.Y < (int)Sprite.Size.Height;
			if (NextCol)
			{
				AddSprite(ZoomLevel, Col + 1, Row, ScrPos, Sprite);
			}
			if (NextRow)
			{
				AddSprite(ZoomLevel, Col, Row + 1, ScrPos, Sprite);
			}
			// The diagonal tile is needed only when the sprite crosses both edges.
			if (NextCol && NextRow)
			{
				AddSprite(ZoomLevel, Col + 1, Row + 1, ScrPos, Sprite);
			}
		}

		// Нарисовать спрайты на тайле
		public void Draw(TilePresentation Tile)
		{
			// Clearing first keeps sprites removed by Clear from staying on a redrawn tile.
			Tile.Overlay.Clear();

			ulong Key = GetKey(Tile.Level.Index, Tile.Col, Tile.Row);
			// Tile origin in level pixels, subtracted so sprites draw in tile-local coordinates.
			int X = Tile.Level.TileWidth * Tile.Col;
			int Y = Tile.Level.TileHeight * Tile.Row;
			List<ProjectedSprite> Value = null;
			if (Sprites.TryGetValue(Key, out Value))
			{
				foreach (ProjectedSprite sprite in Value)
				{
					sprite.Sprite.Draw(Tile.Overlay.MapImage, new Point(sprite.Position.X - X, sprite.Position.Y - Y));
				}
			}

			// The cleared and drawn pixels show once the bitmap is redrawn.
			Tile.Overlay.MapImage.Invalidate();

		}

	}
}
