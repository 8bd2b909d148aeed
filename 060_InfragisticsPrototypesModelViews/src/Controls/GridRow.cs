using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Markup;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using Infragistics.Models.Data;
using Infragistics.Models.Data.ComponentModel;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Services;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Model.Views.Controls
{		
///
/// Represents a row in a grid.
///		
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class GridRow : Control, IContentItem, IItem
	{
		#region Fields
		/// <summary>
		/// Identifies the DataType object that describes this type. This field is read-only.
		/// </summary>
		public static readonly DataType DataTypeInstance = 
			new DataType(
				typeof(GridRow).Namespace, 
				"GridRow", 
				DataTypeKind.CompositeType, 
				typeof(GridRow), 
				typeof(Control), 
				null, 
				_ => new GridRow(), 
				LoadTypeMembers, 
				null);
		
        /// <summary>
        /// Identifies the <see cref="Cells"/> data property. This field is read-only.
        /// </summary>
        public static readonly DataProperty CellsProperty =
			DataProperty.Create(
				DataTypeInstance,
				"Cells",
				typeof(DataCollection<GridCell>),
				null,
				DataPropertyFlags.Hidden | DataPropertyFlags.None | DataPropertyFlags.ReadOnly);
		
		/// <summary>
		/// Identifies the <see cref="Height"/> data property. This field is read-only.
		/// </summary>
		public static readonly DataProperty HeightProperty =
			DataProperty.Create(
				DataTypeInstance,
				"Height",
				typeof(int),
				0,
				DataPropertyFlags.None);
		
		/// <summary>
		/// Identifies the <see cref="Background"/> data property. This field is read-only.
		/// </summary>
		public static readonly DataProperty BackgroundProperty =
			DataProperty.Create<GridRow, Color>(
				DataTypeInstance,
				"Background",
				ColorDataType.Instance,
				(obj) => GetDefaultBackgroundFor(obj),
				DataPropertyFlags.None);
		
        /// <summary>
        /// Identifies the <see cref="Data"/> data property. This field is read-only.
        /// </summary>
        public static readonly DataProperty DataProperty =
			DataProperty.Create(
				DataTypeInstance,
				"Data",
				typeof(DataCollection<GridCellData>),
				null,
				DataPropertyFlags.None);
		
		private DataCollection<GridCell> _cells;
		private int _height = 0;
		private Color _background = default(Color);
		private bool _creatingData;
		private Dictionary<GridColumn, GridCell> _gridCells;
		private DataCollection<GridCellData> _data;
		
		static GridRow()
		{
			DataTypeInstance.SetMetadataCapacity(1);
			var designMetadata_12 = new DesignMetadata();
			designMetadata_12.DisplayInToolbox = false;
			designMetadata_12.IsSelectable = false;
			designMetadata_12.ControlName = SR.GridRowControlName;
			designMetadata_12.IsSubSelectable = true;
			designMetadata_12.IsCollapsable = false;
			designMetadata_12.ResizeDirection = ResizeDirections.Bottom | ResizeDirections.BottomLeft;
			DataTypeInstance.AddMetadata(designMetadata_12);
		}		
		
        ///
        /// Constructs an instance of <see cref="GridRow"/> .
        ///		
		public GridRow()
		{
			Initialize();
			OnInitialized();
		}
		#endregion //Constructors
    
		private static void LoadTypeMembers(DataType type, Infragistics.Models.Data.DataCollection<DataMember> collection) 
        {
            collection.Capacity = 4;
            
            collection.Add(CellsProperty);

            collection.Add(HeightProperty);

            collection.Add(BackgroundProperty);

            collection.Add(DataProperty);
            	        }

        #region Methods
      
		/// <summary>
		/// Retrieves the type definition for this instance.
		/// </summary>
		/// <returns>An instance of <see cref="DataType"/> .</returns>
		public override DataType GetDataType()
		{return DataTypeInstance;}		
		
		/// <summary>
		/// Writes all object property values.
		/// </summary>
		/// <param name="writer">An instance of <see cref="IDataPropertyWriter"/> for the current property.</param>
		/// <remarks>
        /// If the provided <paramref name="writer"/> handles a specific property
        /// it will not write the value via this call but rather a subsequent call to
        /// <see cref="WriteProperty"/>.
		/// </remarks>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteCollection(CellsProperty, Cells);		
			writer.WriteInt(HeightProperty, _height);		
			writer.WriteObject(BackgroundProperty, _background);		
			writer.WriteCollection(DataProperty, this.Data);
			
			base.WriteValues(writer);
		}
		
		/// <summary>
		/// Gets the value associated with the specified property
		/// </summary>
		/// <param name="prop">The property descriptor.</param>
		/// <param name="createDefaultInstance">Indicates whether a default instance should be created if the object is not already initialized.</param>
		/// <returns>The value of the object for the specified property</returns>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
			
			case 4:
				if (prop == DataProperty)
				return this.Data;
							
			break;
			
			case 5:
				if (prop == CellsProperty)
				return Cells;
							
			break;
			
			case 6:
				if (prop == HeightProperty)
				return Height;
							
			break;
			
			case 10:
				if (prop == BackgroundProperty)
				return Background;
							
			break;
			}
			
			return base.GetValue(prop, createDefaultInstance);
		}
		
		/// <summary>
		/// Sets the value associated with the specified property
		/// </summary>
		/// <param name="prop">The property descriptor.</param>
		/// <param name="value">The new value for the property.</param>
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
			
			case 4:
				if (prop == DataProperty)
				DataObjectImpl.ThrowCannotSetCollectionProperty("Data");					
				else
				break;
				break;
				
			case 5:
				if (prop == CellsProperty)
				DataObjectImpl.ThrowCannotSetCollectionProperty("Cells");					
				else
				break;
				break;
				
			case 6:
				if (prop == HeightProperty)
				{
				Height = (int)value;
				return;
				}
				break;
				
			case 10:
				if (prop == BackgroundProperty)
				{
				Background = (Color)value;
				return;
				}
				break;
			}
			
			base.SetValue(prop, value);
		}
		
		/// <summary>
		/// Returns the default value for the <see cref="Background"/> property.
		/// </summary>
		private static Color GetDefaultBackgroundFor(GridRow obj)
		{
			return obj.GetDefaultBackground();
		}
		
		protected virtual Color GetDefaultBackground()
		{
			return Colors.Transparent;
		}
		
        ///
        /// Initializes the instance.
        ///		
		private void Initialize()
		{Background = GetDefaultBackground();
		}        
    
		/// <summary>
		/// Gets the collection of <see cref="GridCell"/> for the current instance.
		/// </summary>
		public DataCollection<GridCell> Cells
		{
			get
			{
				if (null == _cells)
				{
					_cells = new DataCollection<GridCell>(this, CellsProperty);
				}

				return _cells;
			}
		}
		
		/// <summary>
		/// Gets or sets the value of the <see cref="Height"/> property.
		/// </summary>
		public int Height
		{
			get
			{
				return _height;
			}
			set
			{
				if (_height != value)
				{
					DataObjectImpl.SetValue(this, HeightProperty, value, null, ref _height);	
				}
			}		
		}
		
		/// <summary>
		/// Gets or sets the value of the <see cref="Background"/> property.
		/// </summary>
		public Color Background
		{
			get
			{
				return _background;
			}
			set
			{
				if (_background != value)
				{
					DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref _background);	
				}
			}		
		}
		
		/// <summary>
		/// Gets the collection of <see cref="GridCellData"/> for the current instance.
		/// </summary>
		public DataCollection<GridCellData> Data
		{
			get
			{
				if (null == _data)
				{
					_data = new DataCollection<GridCellData>(this, DataProperty);
				}

				return _data;
			}
		}
		
		/// <summary>
		/// Gets the grid this row is hosted in.
		/// </summary>
		public Grid Grid { get { return ParentElement as Grid; } }

        Control IContentItem.Content
        {
            get { return this; }
        }
        
        #endregion //Public Methods
		#region Internal/Protected Methods
        
		public virtual int Index { get { return Grid != null ? Grid.Rows.IndexOf(this) : -1; } }
        
        protected override Bounds GetControlBounds()
        {
            var gridBounds = Grid.GetBounds();
            return Bounds.Create(0, 0, 
                double.IsNaN(gridBounds.Width) ? 0 : gridBounds.Width,
                double.IsNaN(Height) ? 0 : Height, 
                0, int.MaxValue, 0, int.MaxValue,
                double.IsNaN(gridBounds.Width),
                double.IsNaN(Height));
        }

		
		protected override void SetParent(DataObject parent, DataProperty property)
		{
			base.SetParent(parent, property);
			var grid = parent as Grid;
			if (grid != null)
			{
				DataContract.Assert(this.Cells.Count == 0);
				grid.Columns.CollectionChanged += OnColumnsChanged;
				this.Cells.InsertRange(0, grid.Columns.Select(CreateGridCell));
				this.Data.CollectionChanged += OnDataCollectionChanged;
			}
		}

		protected override void UnsetParent(DataObject parent)
		{
			base.UnsetParent(parent);
			var grid = parent as Grid;
			if (grid != null)
			{
				grid.Columns.CollectionChanged -= OnColumnsChanged;				
				this.Cells.Clear();
				this.Data.CollectionChanged -= OnDataCollectionChanged;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual GridCell CreateGridCell(GridColumn column)
		{
            if (null == _gridCells)
                _gridCells = new Dictionary<GridColumn, GridCell>();

			GridCell cell;
			if (false == _gridCells.TryGetValue(column, out cell))
			{
				cell = new GridCell() { Column = column };

				if (Module.EditorMode.HasFlag(EditorMode.NoCache))
				{
					cell.Id = this.Id + column.Id;
				}

				_gridCells.Add(column, cell);
			}

			return cell;
		}
		

		private void OnInitialized()
		{
			if (Module.EditorMode.HasFlag(EditorMode.NoCache))
			{
				this.PropertyChanged += OnPropertyChanged;
			}
		}


		private void OnPropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			if (e.Property == GridRow.IdProperty && _gridCells != null)
			{
				foreach (var cell in _gridCells.Values)
				{
					if (cell.Column != null)
					{
						cell.Id = this.Id + cell.Column.Id;
					}
				}
			}
		}

		private void OnColumnsChanged(object sender, DataCollectionChangedEventArgs e)
		{
			if (e.OldItems.Length > 0)
			{
				Cells.RemoveRange(e.OldStartingIndex, e.OldItems.Length);
			}

			if (e.NewItems.Length > 0)
			{
				Cells.InsertRange(e.NewStartingIndex, e.NewItems.Cast<GridColumn>().Select(CreateGridCell));
			}
		}

		private void OnDataCollectionChanged(object sender, DataCollectionChangedEventArgs e)
		{
			if (_creatingData)
				return;

			// Removed data is reset first, so a record replaced by one for the same column leaves
			// its cell with the new record's values.
			foreach (GridCellData data in e.OldItems)
			{
				GridCell cell = this.GetCell(data.ColumnId);

				if (cell != null)
				{
					cell.ResetPropertValues();
				}
			}

			foreach (GridCellData data in e.NewItems)
			{
				GridCell cell = this.GetCell(data.ColumnId);

				if (cell != null)
				{
					cell.UpdatePropertyValues(data);
				}
			}
		}

		public GridCell GetCell(string columnId)
		{
			foreach (GridCell cell in this.Cells)
			{
				if (cell.ColumnId == columnId)
				{
					return cell;
				}
			}

			return null;
		}

		/// <summary>
		/// Retrieves a <see cref="GridCellData"/> instance associated with a particular 
		/// </summary>
		/// <param name="columnId">The Column ID of the column the grid cell is associated with.</param>
		/// <param name="createIfNotExists">Indicates whether to create the cell if it does not exist.</param>
		/// <param name="created">Indicates whether the instance was created.</param>
		public virtual GridCellData GetData(string columnId, bool createIfNotExists, out bool created)
		{
			foreach (GridCellData data in this.Data)
			{
				if (data.ColumnId == columnId)
				{
					created = false;
					return data;
				}
			}

			if (createIfNotExists)
			{
				try
				{
					_creatingData = true;
					GridCellData newData = new GridCellData() { ColumnId = columnId };
					this.Data.Add(newData);
					created = true;
					return newData;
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
        
		Control IItem.Control { get { return this; } }
		
		Control IItem.UnwrapChild()
		{			
			return this;
		}
		#endregion //Non-Public Methods
}
}
