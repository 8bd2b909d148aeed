using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CALTADEX.Maps
{
	/// <summary>
	/// Этот класс нужен, чтобы ускорять вывод объектов Particles.
	/// Частицы раскладываются по квадратам 64*64 пиксела, и на карту выводятся
	/// только те квадраты, которые попадают в видимую область
	/// </summary>
	public class ParticlesGrid
	{
		/// <summary>
		/// Masking clears the low 6 bits, rounding a coordinate down to a 64 px cell start, e.g.
		/// 130 becomes 128.
		/// </summary>
		private const ulong GridCellMask = ~(ulong)0x3F;	// 0x3f = 64-1 (= grid size - 1)
		private const int GridCellSize = 64;
		public MapControl Map;

		public Canvas Panel = new Canvas();
		private Dictionary<ulong, Cell> Grid = new Dictionary<ulong, Cell>();

		private ulong GetGridCellKey(Point Position)
		{
			unchecked
			{ 
				// Y goes in the high 32 bits and X in the low; negative coordinates wrap in
				// unchecked conversion and fall into cells that DoForCurrentCells will not visit.
				return ((ulong)Position.Y & GridCellMask) << 32 | ((ulong)Position.X & GridCellMask);
			}
		}

		public void ДобавитьЧастицу(Particle NewParticle)
		{
			ulong Key = GetGridCellKey(NewParticle.Position);
			Cell CurrentCell = null;
			if (!Grid.TryGetValue(Key, out CurrentCell))
			{
				CurrentCell = new Cell();
				Grid.Add(Key, CurrentCell);
			}
			CurrentCell.AddParticle(NewParticle);
		}

		// Нарисовать объекты в видимой области карты
		public void Refresh(Point Position, Size Size)
		{
			// A zero-sized viewport would still visit one cell row, so it is skipped outright.
			if (Size.Width == 0) return;
			if (Size.Height == 0) return;

			DoForCurrentCells(Position, Size, delegate(Cell Cell)
			{
				// Each cell is drawn once and never removed; later refreshes only add newly
				// visible cells.
				if (!Cell.AddedOnMap)
				{
					Cell.Отобразить(Panel);
				}
			});
		}

		// Выполнить действие для квадратов экранной области x .. x + dX, y .. y + dY
		private void DoForCurrentCells(Point Position, Size Size, System.Action<Cell> Action)
		{
			ulong X = (ulong)Position.X & GridCellMask;
			ulong dX = (ulong)(Position.X + Size.Width) & GridCellMask;
			ulong y = (ulong)Position.Y & GridCellMask;
			ulong dy = (ulong)(Position.Y + Size.Height) & GridCellMask;
			// Both ends are inclusive, so a viewport edge that falls exactly on a cell boundary
			// also pulls in that cell.
			for (ulong Y = y; Y <= dy; Y += GridCellSize)
			{
				for (ulong x = X; x <= dX; x += GridCellSize)
				{
					ulong Key = (Y << 32) | x;
					Cell Element = null;
					if (Grid.TryGetValue(Key, out Element))
					{
						Action.Invoke(Element);
					}
				}
			}
		}

		public class Cell
		{
			public bool AddedOnMap;

			// Частицы, попавшие в этот квадрат
			public List<Particle> Content = new List<Particle>();

			public void Отобразить(Canvas Panel)
			{
				AddedOnMap = true;
				foreach (Particle p in Content)
				{
					FrameworkElement Presentation = p.GetPresentation();
					Presentation.CacheMode = new BitmapCache();
					Panel.Children.Add(Presentation);
					Canvas.SetLeft(Presentation, p.Position.X);
					Canvas.SetTop(Presentation, p.Position.Y);
				}
			}

			public void AddParticle(Particle NewParticle)
			{
				Content.Add(NewParticle);
			}
		}
	}
}
