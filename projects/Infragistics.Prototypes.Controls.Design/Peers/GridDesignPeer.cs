/*
 * Supplies designer extras for a grid model: sample rows for previews and two editor actions that
 * append a column or a row. AddSampleData copies cell data from randomly chosen existing rows when
 * there are any, and otherwise generates one value per column from the column's type. Both editor
 * actions run their change inside a helper transaction and refuse to load for models the helper
 * does not report as selectable.
 */
using System;
using System.Collections.Generic;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
	public class GridDesignPeer : ISampleDataBuilderPeer, IPropertyEditorPeer
	{
		#region Fields

		private readonly IDesignManagerHelper _helper;
		private readonly Grid _grid;

		#endregion Fields

		#region Constructor

		public GridDesignPeer(Grid grid, IDesignManagerHelper helper)
		{
			this._grid = grid;
			this._helper = helper;
		}

		#endregion Constructor

		#region Methods

		#region Implementation of ISampleDataBuilderPeer

		void ISampleDataBuilderPeer.AddSampleData(int samples)
		{
			// Nothing is added to a grid without columns; a samples value of 0 appends an empty
			// range, and a negative value makes the array allocation throw.
			if (this._grid.Columns.Count > 0)
			{
				var generatedRows = new GridRow[samples];
				if (this._grid.Rows.Count > 0)
				{
					var randomizer = new Random(Environment.TickCount);
					int rowCount = this._grid.Rows.Count;
					for (int i = 0; i < samples; i++)
					{
						// Next(0, rowCount) returns 0 to rowCount - 1, so any existing row can be
						// picked: with 2 rows and 3 samples, each new row copies row 0 or row 1.
						var row = this._grid.Rows[randomizer.Next(0, rowCount)];
						var newRow = new GridRow { Height = this._grid.RowHeight };
						foreach (GridCellData item in row.Data)
						{
							// Cell data is cloned item by item into the new row, in the source
							// row's order.
							newRow.Data.Add(item.Clone<GridCellData>(new MappingCloneWriter()));
						}

						generatedRows[i] = newRow;
					}
				}
				else
				{
					var generator = new SampledDataGenerator(Environment.TickCount);
					for (int i = 0; i < samples; i++)
					{
						var newRow = new GridRow { Height = this._grid.RowHeight };
						foreach (GridColumn column in this._grid.Columns)
						{
							// One value per column, tagged with that column's ColumnId, in column
							// order.
							newRow.Data.Add(new GridCellData { ColumnId = column.ColumnId, Value = generator.GetValue(column.Type) });
						}

						generatedRows[i] = newRow;
					}
				}

				// All generated rows are added together in one AddRange call.
				this._grid.Rows.AddRange(generatedRows);
			}
		}

		#endregion Implementation of ISampleDataBuilderPeer

		#region Implementation of IPropertyEditorPeer

		IList<IEditorAction> IPropertyEditorPeer.GetEditorActions()
		{
			// The column action is listed before the row action.
			return new List<IEditorAction>
                           {
                               new AddColumnEditorAction(this._helper),
                               new AddRowEditorAction(this._helper)
                           };
		}

		/// <summary>
		/// No editable properties are offered; the method returns null rather than an empty
		/// sequence.
		/// </summary>
		IEnumerable<Infragistics.Models.PropertyEditor.IEditableProperty> IPropertyEditorPeer.GetEditableProperties() { return null; }

		#endregion Implementation of IPropertyEditorPeer

		#endregion Methods

		#region Nested classes

		private class AddRowEditorAction : EditorAction<Grid>
		{
			#region Constructor

			public AddRowEditorAction(IDesignManagerHelper helper)
				: base(helper)
			{
				this.Description = SR.GridAddRowDescription;
				this.Tooltip = SR.GridAddRowToolTip;
			}

			#endregion Constructor

			#region Methods

			#region Overrides of EditorAction

			public override void Execute(bool insideTransaction)
			{
				this.Helper.ExecuteTransaction(SR.TransactionAddRow, () =>
				{
					// Inserting at Rows.Count appends after the last row.
					this.Model.InsertRow(this.Model.Rows.Count);
				});
			}

			protected override bool Load(Infragistics.Models.Data.DataObject model, Action<EditorAction> reloadActionCallback = null)
			{
				// Unselectable models are rejected before the base load runs.
				if (!this.Helper.IsSelectable(model))
					return false;

				return base.Load(model, reloadActionCallback);
			}

			#endregion Overrides of EditorAction

			#endregion Methods
		}

		private class AddColumnEditorAction : EditorAction<Grid>
		{
			#region Constructor

			public AddColumnEditorAction(IDesignManagerHelper helper)
				: base(helper)
			{
				this.Description = SR.GridAddColumnDescription;
				this.Tooltip = SR.GridAddColumnToolTip;
			}

			#endregion Constructor

			#region Methods

			#region Overrides of EditorAction

			public override void Execute(bool insideTransaction)
			{
				this.Helper.ExecuteTransaction(SR.TransactionAddColumn, () =>
				{
					// Inserting at Columns.Count appends after the last column.
					this.Model.InsertColumn(this.Model.Columns.Count);
				});
			}

			protected override bool Load(Infragistics.Models.Data.DataObject model, Action<EditorAction> reloadActionCallback = null)
			{
				if (!this.Helper.IsSelectable(model))
					return false;

				return base.Load(model, reloadActionCallback);
			}

			#endregion Overrides of EditorAction

			#endregion Methods
		}

		private class SampledDataGenerator
		{
			readonly SampleTextGenerator _textGenerator;

			public SampledDataGenerator(int seed)
			{
				this._textGenerator = new SampleTextGenerator(seed);
			}

			/// <summary>
			/// Text gives three words, Date the current date as a long date string, Bool an empty
			/// string, and any other type null.
			/// </summary>
			public string GetValue(GridColumnType type)
			{
				switch (type)
				{
					case GridColumnType.Text:
						return this._textGenerator.GetWords(3);
					case GridColumnType.Date:
						return DateTime.Now.ToLongDateString();
					case GridColumnType.Bool:
						return String.Empty;
					default:
						return null;
				}
			}
		}

		#endregion Nested classes
	}
}
