/*
 * Keeps one GridCell per column of the parent Grid, plus a Data list of per-column GridCellData
 * records that fill those cells. SetParent builds the cells and subscribes to column and data
 * changes, and UnsetParent reverses both. Column changes insert or remove cells at the same
 * positions, and data changes reset or update the matching cell. GetData finds or adds a record
 * and sets a flag so that its own add does not reach the change handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Design;
namespace Infragistics.Prototypes.Model.Views.Controls
{
    public partial class GridRow : Control, IContentItem, IItem
    {
        #region Properties

		Control IContentItem.Content
        {
            get { return this; }
        }

        #endregion Properties

		public Grid Grid
		{
			get { return ParentElement as Grid; }
		}

		Control IItem.Control
		{
			get { return this; }
		}

		Control IItem.UnwrapChild()
		{
			return this;
		}

		public virtual int Index
		{
			get
			{
				Grid grid = this.Grid;
				// Gives -1 while the row is not inside a grid, otherwise its position in
				// grid.Rows.
				return grid == null ? -1 : grid.Rows.IndexOf(this);
			}
		}

		public GridCell GetCell(string columnId)
		{
			foreach (GridCell gridCell in this.Cells)
			{
				if (gridCell.ColumnId == columnId)
					return gridCell;
			}
			return null;
		}

		/// <summary>
		/// True only while GetData adds a new record, so OnDataCollectionChanged ignores that add;
		/// the finally block clears the flag even if Add throws.
		/// </summary>
		private bool _creatingData = false;
		/// <summary>
		/// Returns the first record whose ColumnId matches; otherwise adds a record holding only
		/// that ColumnId when createIfNotExists is set, or returns null; created reports whether a
		/// record was added.
		/// </summary>
		public virtual GridCellData GetData(string columnId, bool createIfNotExists, out bool created)
		{
			foreach (GridCellData gridCellData in this.Data)
			{
				if (gridCellData.ColumnId == columnId)
				{
					created = false;
					return gridCellData;
				}
			}

			if (createIfNotExists)
			{
				_creatingData = true;
				try
				{
					GridCellData result = new GridCellData() { ColumnId = columnId };
					this.Data.Add(result);
					created = true;
					return result;
				}
				finally
				{
					_creatingData = false;
				}
			}
			else
			{
				created = false;
				return null;
			}
		}

		protected override Infragistics.Prototypes.Model.Primitives.Bounds GetControlBounds()
		{
			// Width follows the grid and height follows the row, each replaced by 0 when NaN; the
			// last two arguments pass whether the grid width and _height are NaN.
			var gridBounds = this.Grid.GetBounds();

			Infragistics.Prototypes.Model.Primitives.Bounds bounds = Infragistics.Prototypes.Model.Primitives.Bounds.Create(0, 0,
				double.IsNaN(gridBounds.Width) ? 0 : gridBounds.Width, 
				double.IsNaN(this.Height) ? 0 : this.Height,
				0, int.MaxValue, 0, int.MaxValue, double.IsNaN(gridBounds.Width), double.IsNaN(_height));

			return bounds;
		}

		protected virtual System.Windows.Media.Color GetDefaultBackground()
		{
			return System.Windows.Media.Colors.Transparent;
		}

		protected override void SetParent(Infragistics.Models.Data.DataObject parent, Infragistics.Models.Data.DataProperty property)
		{
			base.SetParent(parent, property);

			Grid grid = parent as Grid;
			if (grid != null)
			{

				// Cells must start empty because one cell is built per column in column order;
				// cell i then belongs to column i, which OnColumnsChanged depends on.
				Infragistics.Models.Data.DataContract.Assert(this.Cells.Count == 0);
				grid.Columns.CollectionChanged += new EventHandler<DataCollectionChangedEventArgs>(OnColumnsChanged);
				this.Cells.InsertRange(0, from c in grid.Columns select CreateGridCell(c));
				this.Data.CollectionChanged += new EventHandler<DataCollectionChangedEventArgs>(OnDataCollectionChanged);
			}
		}
		protected override void UnsetParent(Infragistics.Models.Data.DataObject parent)
		{
			base.UnsetParent(parent);

			Grid grid = parent as Grid;
			if (grid != null)
			{
				// Removing a newly built delegate still detaches the handler, because delegates
				// compare equal by target and method.
				grid.Columns.CollectionChanged -= new EventHandler<DataCollectionChangedEventArgs>(OnColumnsChanged);
				this.Cells.Clear();
				this.Data.CollectionChanged -= new EventHandler<DataCollectionChangedEventArgs>(OnDataCollectionChanged);
			}
		}

		protected virtual GridCell CreateGridCell(GridColumn column)
		{
			return new GridCell() { Column = column };
		}

		
		private void OnColumnsChanged(object sender, DataCollectionChangedEventArgs e)
		{
			// The event indices work directly on Cells because Cells mirrors Columns order; for
			// example, removing one column at index 2 drops Cells[2].
			if (e.OldItems.Length > 0)
			{
				this.Cells.RemoveRange(e.OldStartingIndex, e.OldItems.Length);
			}
			
			if(e.NewItems.Length > 0)
			{
				// The typed range variable casts each new item to GridColumn before a cell is
				// built for it.
				this.Cells.InsertRange(e.NewStartingIndex, from GridColumn c in e.NewItems select this.CreateGridCell(c));
			}
		}

		private void OnDataCollectionChanged(object sender, DataCollectionChangedEventArgs e)
		{
			if (_creatingData)
				return;

			// Removed data resets the matching cell; data whose column has no cell is ignored.
			// Removal runs first, so a record replaced by one for the same column leaves its cell
			// with the new record's values.
			foreach (GridCellData gridCellData in e.OldItems)
			{
				GridCell gridCell = this.GetCell(gridCellData.ColumnId);
				if (gridCell != null)
				{
					gridCell.ResetPropertValues();
				}
			}

			foreach (GridCellData gridCellData in e.NewItems)
			{
				GridCell gridCell = this.GetCell(gridCellData.ColumnId);
				if (gridCell != null)
				{
					gridCell.UpdatePropertyValues(gridCellData);
				}
			}
		}
    }
}
