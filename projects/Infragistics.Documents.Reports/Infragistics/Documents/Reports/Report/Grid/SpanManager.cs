/*
 * Tracks one Entry per slot, each holding a skip counter, a grid cell and an area. Mark saves this
 * state and Rollback restores it. Next lowers every positive counter by one, so a counter of 2
 * reads 1 after one call and 0 after the second, then stays at 0. BreakAhead and FreshBreak are
 * flags kept for callers; nothing here reads them.
 */
namespace Infragistics.Documents.Reports.Report.Grid
{
	internal class SpanManager
	{
		private Entry[]			_buffer		= null;
		private Entry[]			_marker 	= null;
		private bool			_breakAhead	= false;
		private bool			_freshBreak	= false;



		public
		SpanManager(int capacity)
		{
			this._buffer = new Entry[capacity];
			for (var i = 0; i < capacity; i++)
			{
				this._buffer[i] = new Entry();
			}

			this._marker = new Entry[capacity];
		}



		public bool
		BreakAhead
		{
			get
			{
				return this._breakAhead;
			}

			set
			{
				this._breakAhead = value;
			}
		}

		public bool
		FreshBreak
		{
			get
			{
				return this._freshBreak;
			}

			set
			{
				this._freshBreak = value;
			}
		}

		public Entry
		this[int	index]
		{
			get
			{
				return this._buffer[index];
			}

			set
			{
				this._buffer[index] = value;
			}
		}



		public void
		Mark()
		{
			var i = 0;
			foreach (var entry_ in this._buffer)
			{
				// New Entry objects are made so that later Next calls on the buffer do not alter
				// the snapshot; the cell and area references are still shared.
				this._marker[i] = new Entry(entry_.SkipCounter, entry_.Cell, entry_.Area);
				i++;
			}
		}

		public void
		Next()
		{
			foreach (var entry_ in this._buffer)
			{
				if (entry_.SkipCounter > 0) entry_.SkipCounter--;
			}
		}

		public void
		Rollback()
		{
			var i = 0;
			foreach (var entry_ in this._marker)
			{
				// The snapshot's own entries move into the buffer, so later Next calls change them
				// too; call Mark again before relying on a second Rollback. Before any Mark the
				// snapshot holds only nulls.
				this._buffer[i] = entry_;
				i++;
			}
		}



		public class
		Entry
		{
			private int					_skipCounter;
			private GridCell			_cell		= null;
			private Projection.Area			_area		= null;



			public
			Entry()
			{
			}

			public
			Entry(	int					skipCounter,
					GridCell 			cell,
					Projection.Area			area)
			{
				this._skipCounter 	= skipCounter;
				this._cell 			= cell;
				this._area 			= area;
			}



			public Projection.Area
			Area
			{
				get
				{
					return this._area;
				}

				set
				{
					this._area = value;
				}
			}



			public GridCell
			Cell
			{
				get
				{
					return this._cell;
				}
			}



			public int
			SkipCounter
			{
				get
				{
					return this._skipCounter;
				}

				set
				{
					this._skipCounter = value;
				}
			}
		}
	}
}
