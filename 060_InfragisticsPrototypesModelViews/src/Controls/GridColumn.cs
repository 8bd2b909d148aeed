using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.IO;
using System.Linq;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Bindings;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Method store that provides member evaluation, data read/write and events for the GridColumn type.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class GridColumn : Control
	{
        #region Members

        /// <summary>
        /// Instance of <see cref="DataType"/> associated with the <see cref="GridColumn"/> type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "GridColumn", DataTypeKind.Class, typeof(GridColumn), typeof(Control), null, t => new GridColumn(), LoadTypeMembers, null);

        /// <summary>
        /// <see cref="DataProperty"/> for the <see cref="GridColumn.ColumnId"/> property.
        /// </summary>
        public static readonly DataProperty ColumnIdProperty = DataProperty.Create(DataTypeInstance, "ColumnId", typeof(string), string.Empty, DataPropertyFlags.None);

        /// <summary>
        /// <see cref="DataProperty"/> for the <see cref="GridColumn.Header"/> property.
        /// </summary>
        public static readonly DataProperty HeaderProperty = DataProperty.Create(DataTypeInstance, "Header", typeof(string), string.Empty, DataPropertyFlags.ReadWrite | DataPropertyFlags.None);

        /// <summary>
        /// <see cref="DataProperty"/> for the <see cref="GridColumn.Type"/> property.
        /// </summary>
        public static readonly DataProperty TypeProperty = DataProperty.Create(DataTypeInstance, "Type", GridColumnTypeDataType.Instance, 0, DataPropertyFlags.None);

        /// <summary>
        /// <see cref="DataProperty"/> for the <see cref="GridColumn.Width"/> property.
        /// </summary>
        public static readonly DataProperty WidthProperty = DataProperty.Create(DataTypeInstance, "Width", typeof(int), 0, DataPropertyFlags.None);

        /// <summary>
        /// <see cref="DataProperty"/> for the <see cref="GridColumn.AllowSorting"/> property.
        /// </summary>
        public static readonly DataProperty AllowSortingProperty = DataProperty.Create(DataTypeInstance, "AllowSorting", typeof(bool), true, DataPropertyFlags.None);

        /// <summary>
        /// <see cref="DataProperty"/> for the <see cref="GridColumn.AllowEditing"/> property.
        /// </summary>
        public static readonly DataProperty AllowEditingProperty = DataProperty.Create(DataTypeInstance, "AllowEditing", typeof(bool), false, DataPropertyFlags.None);

        /// <summary>
        /// <see cref="DataProperty"/> for the <see cref="GridColumn.IsFilterable"/> property.
        /// </summary>
        public static readonly DataProperty IsFilterableProperty = DataProperty.Create(DataTypeInstance, "IsFilterable", typeof(bool), true, DataPropertyFlags.None);

        /// <summary>
        /// <see cref="DataProperty"/> for the <see cref="GridColumn.HeaderVerticalAlignment"/> property.
        /// </summary>
        public static readonly DataProperty HeaderVerticalAlignmentProperty = DataProperty.Create(DataTypeInstance, "HeaderVerticalAlignment", VerticalAlignmentDataType.Instance, VerticalAlignment.Center, DataPropertyFlags.None);

        /// <summary>
        /// <see cref="DataProperty"/> for the <see cref="GridColumn.HeaderHorizontalAlignment"/> property.
        /// </summary>
        public static readonly DataProperty HeaderHorizontalAlignmentProperty = DataProperty.Create(DataTypeInstance, "HeaderHorizontalAlignment", HorizontalAlignmentDataType.Instance, HorizontalAlignment.Left, DataPropertyFlags.None);

        /// <summary>
        /// <see cref="DataProperty"/> for the <see cref="GridColumn.VerticalAlignment"/> property.
        /// </summary>
        public static readonly DataProperty VerticalAlignmentProperty = DataProperty.Create(DataTypeInstance, "VerticalAlignment", VerticalAlignmentDataType.Instance, VerticalAlignment.Center, DataPropertyFlags.None);

        /// <summary>
        /// <see cref="DataProperty"/> for the <see cref="GridColumn.HorizontalAlignment"/> property.
        /// </summary>
        public static readonly DataProperty HorizontalAlignmentProperty = DataProperty.Create(DataTypeInstance, "HorizontalAlignment", HorizontalAlignmentDataType.Instance, HorizontalAlignment.Left, DataPropertyFlags.None);

        /// <summary>
        /// <see cref="DataProperty"/> for the <see cref="GridColumn.CellData"/> property.
        /// </summary>
        public static readonly DataProperty CellDataProperty = DataProperty.Create(DataTypeInstance, "CellData", typeof(GridCellData), null, DataPropertyFlags.None);

        private string _columnId;
        private DataPropertyReadWriteExpression<GridColumn, string> _header;
        private GridColumnType _type;
        private int _width;
        private bool _allowSorting;
        private bool _allowEditing;
        private bool _isFilterable;
        private VerticalAlignment _headerVerticalAlignment;
        private HorizontalAlignment _headerHorizontalAlignment;
        private VerticalAlignment _verticalAlignment;
        private HorizontalAlignment _horizontalAlignment;
        private GridCellData _cellData;

        #endregion // Members
        #region Methods

        static GridColumn()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            DataObjectImpl.AddMetadata(DataTypeInstance, new DesignMetadata() { DisplayInToolbox = false, IsSelectable = false, ControlName = SR.GridColumnControlName, IsSubSelectable = true });
            DataObjectImpl.SetMetadataCapacity(HeaderHorizontalAlignmentProperty, 1);
            DataObjectImpl.AddMetadata(HeaderHorizontalAlignmentProperty, new PropertyDesignMetadata() { Description = SR.HeaderHorizontalAlignment });
            DataObjectImpl.SetMetadataCapacity(HorizontalAlignmentProperty, 1);
            DataObjectImpl.AddMetadata(HorizontalAlignmentProperty, new PropertyDesignMetadata() { Description = SR.HorizontalAlignment });
        }

        /// <summary>
        /// Creates a new column with a new id and cell data.
        /// </summary>
        public GridColumn()
        {
            Initialize();
            OnInitialized();
        }

        /// <summary>
        /// Gets the grid that owns this column.
        /// </summary>
        public Grid Grid
        {
            get
            {
                return this.ParentElement as Grid;
            }
        }
        /// <summary>
        /// Gets the index of this column in its grid, or -1 when it has no grid.
        /// </summary>
        public int Index
        {
            get
            {
                return this.Grid != null ? this.Grid.Columns.IndexOf(this) : -1;
            }
        }
        /// <summary>
        /// Called on an object after it is added to its parent. This allows the object to connect to other objects in the setting.
        /// </summary>
        /// <param name="parent">The parent of the object.</param>
        /// <param name="property">The data property used to set the object.</param>
        protected override void SetParent(DataObject parent, DataProperty property)
        {
            base.SetParent(parent, property);
            if (this.Grid != null)
            {
                this.PropertyChanged += OnPropertyChanged;
            }
            
        }
        /// <summary>
        /// Called on an object after it is removed from its parent. This allows the object to disconnect from other objects in the setting.
        /// </summary>
        /// <param name="parent">The parent of the object.</param>
        protected override void UnsetParent(DataObject parent)
        {
            this.PropertyChanged -= OnPropertyChanged;
            base.UnsetParent(parent);
        }

        private void OnPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property == GridColumn.CellDataProperty)
            {
                GridCellData data = (GridCellData)e.NewValue;
                if (data != null)
                {
                    GridCell cell = this.Grid.HeaderRow.GetCell(this.ColumnId);
                    if (cell != null)
                        cell.UpdatePropertyValues(data);
                    
                }
                else
                {
                    GridCell cell = this.Grid.HeaderRow.GetCell(this.ColumnId);
                    if (cell != null)
                        cell.ResetPropertValues();

                }
            }
        }

        private void OnInitialized()
        {
            this.ColumnId = ViewElement.NewId();
            this.CellData = new GridCellData() { ColumnId = this.ColumnId };
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 12;
            // Order:
            // Local properties
            collection.Add(ColumnIdProperty);
            collection.Add(HeaderProperty);
            collection.Add(TypeProperty);
            collection.Add(WidthProperty);
            collection.Add(AllowSortingProperty);
            collection.Add(AllowEditingProperty);
            collection.Add(IsFilterableProperty);
            collection.Add(HeaderVerticalAlignmentProperty);
            collection.Add(HeaderHorizontalAlignmentProperty);
            collection.Add(VerticalAlignmentProperty);
            collection.Add(HorizontalAlignmentProperty);
            collection.Add(CellDataProperty);
        }
        /// <summary>
        /// Type information for this object.
        /// </summary>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        /// <summary>
        /// Serializes object to a writer.
        /// </summary>
        /// <param name="writer">Writer that captures serialized properties.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(GridColumn.ColumnIdProperty, _columnId);
            writer.WriteEnum(GridColumn.TypeProperty, _type, GridColumnTypeDataType.Instance.Flags);
            writer.WriteInt(GridColumn.WidthProperty, _width);
            writer.WriteBool(GridColumn.AllowSortingProperty, _allowSorting);
            writer.WriteBool(GridColumn.AllowEditingProperty, _allowEditing);
            writer.WriteBool(GridColumn.IsFilterableProperty, _isFilterable);
            writer.WriteObject(GridColumn.HeaderVerticalAlignmentProperty, _headerVerticalAlignment);
            writer.WriteObject(GridColumn.HeaderHorizontalAlignmentProperty, _headerHorizontalAlignment);
            writer.WriteObject(GridColumn.VerticalAlignmentProperty, _verticalAlignment);
            writer.WriteObject(GridColumn.HorizontalAlignmentProperty, _horizontalAlignment);
            writer.WriteDataObject(GridColumn.CellDataProperty, _cellData);
            base.WriteValues(writer);
        }
        /// <summary>
        /// Gets a read-only value for a <see cref="DataProperty"/> on the object.
        /// </summary>
        /// <param name="property">Property to get value for.</param>
        /// <param name="createDefaultInstance">If true, creates a new default instance of the data object if it does not exist.</param>
        /// <returns>Value of the <see cref="DataProperty"/> on this object.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
            case 4:
                if ((object)prop == GridColumn.TypeProperty) return this.Type;
                break;
            case 5:
                if ((object)prop == GridColumn.WidthProperty) return this.Width;
                break;
            case 6:
                if ((object)prop == GridColumn.HeaderProperty) return this.Header;
                break;
            case 8:
                if ((object)prop == GridColumn.ColumnIdProperty) return this.ColumnId;
                if ((object)prop == GridColumn.CellDataProperty) return this.CellData;
                break;
            case 12:
                if ((object)prop == GridColumn.AllowSortingProperty) return this.AllowSorting;
                if ((object)prop == GridColumn.AllowEditingProperty) return this.AllowEditing;
                if ((object)prop == GridColumn.IsFilterableProperty) return this.IsFilterable;
                break;
            case 17:
                if ((object)prop == GridColumn.VerticalAlignmentProperty) return this.VerticalAlignment;
                break;
            case 19:
                if ((object)prop == GridColumn.HorizontalAlignmentProperty) return this.HorizontalAlignment;
                break;
            case 23:
                if ((object)prop == GridColumn.HeaderVerticalAlignmentProperty) return this.HeaderVerticalAlignment;
                break;
            case 25:
                if ((object)prop == GridColumn.HeaderHorizontalAlignmentProperty) return this.HeaderHorizontalAlignment;
                break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }
        /// <summary>
        /// Sets the value of a <see cref="DataProperty"/> on the object.
        /// </summary>
        /// <param name="property">Property to set value for.</param>
        /// <param name="value">Value to set.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
            case 4:
                if ((object)prop == GridColumn.TypeProperty) { this.Type = (GridColumnType)value; return; }
                break;
            case 5:
                if ((object)prop == GridColumn.WidthProperty) { this.Width = (int)value; return; }
                break;
            case 6:
                if ((object)prop == GridColumn.HeaderProperty) { this.Header = (string)value; return; }
                break;
            case 8:
                if ((object)prop == GridColumn.ColumnIdProperty) { this.ColumnId = (string)value; return; }
                if ((object)prop == GridColumn.CellDataProperty) { this.CellData = (GridCellData)value; return; }
                break;
            case 12:
                if ((object)prop == GridColumn.AllowSortingProperty) { this.AllowSorting = (bool)value; return; }
                if ((object)prop == GridColumn.AllowEditingProperty) { this.AllowEditing = (bool)value; return; }
                if ((object)prop == GridColumn.IsFilterableProperty) { this.IsFilterable = (bool)value; return; }
                break;
            case 17:
                if ((object)prop == GridColumn.VerticalAlignmentProperty) { this.VerticalAlignment = (VerticalAlignment)value; return; }
                break;
            case 19:
                if ((object)prop == GridColumn.HorizontalAlignmentProperty) { this.HorizontalAlignment = (HorizontalAlignment)value; return; }
                break;
            case 23:
                if ((object)prop == GridColumn.HeaderVerticalAlignmentProperty) { this.HeaderVerticalAlignment = (VerticalAlignment)value; return; }
                break;
            case 25:
                if ((object)prop == GridColumn.HeaderHorizontalAlignmentProperty) { this.HeaderHorizontalAlignment = (HorizontalAlignment)value; return; }
                break;
            }

            base.SetValue(prop, value);
        }
        private void Initialize()
        {
            this.ColumnId = string.Empty;
            _header = new DataPropertyReadWriteExpression<GridColumn, string>(this, GridColumn.HeaderProperty, (o, e) => e.Validate(o != null && (e.RegisterDependency(o, "CellData").CellData != null), o, (o2, e2) => e2.RegisterDependency(o2.CellData, "Value").Value), (o, v) => o.CellData.Value = v);
            this.AllowSorting = true;
            this.IsFilterable = true;
            this.HeaderVerticalAlignment = VerticalAlignment.Center;
            this.HeaderHorizontalAlignment = HorizontalAlignment.Left;
            this.VerticalAlignment = VerticalAlignment.Center;
            this.HorizontalAlignment = HorizontalAlignment.Left;
        }
        /// <summary>
        /// Gets or sets the id of the column.
        /// </summary>
        public string ColumnId
        {
            get
            {
                return _columnId;
            }
            set
            {
                if (_columnId != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "ColumnId");
                    DataObjectImpl.SetValue<string>(this, GridColumn.ColumnIdProperty, value, null, ref _columnId);
                }
            }
        }
        /// <summary>
        /// Gets/sets Header property.
        /// </summary>
        public string Header
        {
            get
            {
                return _header.Evaluate();
            }
            set
            {
                _header.SetValue(value);
            }
        }
        /// <summary>
        /// Gets or sets the type of the column.
        /// </summary>
        public GridColumnType Type
        {
            get
            {
                return _type;
            }
            set
            {
                if (_type != value)
                {
                    DataObjectImpl.SetValue<GridColumnType>(this, GridColumn.TypeProperty, value, null, ref _type);
                }
            }
        }
        /// <summary>
        /// Gets or sets the width of the column.
        /// </summary>
        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                if (_width != value)
                {
                    DataObjectImpl.SetValue<int>(this, GridColumn.WidthProperty, value, null, ref _width);
                }
            }
        }
        /// <summary>
        /// Gets or sets the value for AllowSorting.
        /// </summary>
        public bool AllowSorting
        {
            get
            {
                return _allowSorting;
            }
            set
            {
                if (_allowSorting != value)
                {
                    DataObjectImpl.SetValue<bool>(this, GridColumn.AllowSortingProperty, value, null, ref _allowSorting);
                }
            }
        }
        /// <summary>
        /// Gets or sets the value for AllowEditing.
        /// </summary>
        public bool AllowEditing
        {
            get
            {
                return _allowEditing;
            }
            set
            {
                if (_allowEditing != value)
                {
                    DataObjectImpl.SetValue<bool>(this, GridColumn.AllowEditingProperty, value, null, ref _allowEditing);
                }
            }
        }
        /// <summary>
        /// Gets or sets the value for IsFilterable.
        /// </summary>
        public bool IsFilterable
        {
            get
            {
                return _isFilterable;
            }
            set
            {
                if (_isFilterable != value)
                {
                    DataObjectImpl.SetValue<bool>(this, GridColumn.IsFilterableProperty, value, null, ref _isFilterable);
                }
            }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the header.
        /// </summary>
        public HorizontalAlignment HeaderHorizontalAlignment
        {
            get
            {
                return _headerHorizontalAlignment;
            }
            set
            {
                if (_headerHorizontalAlignment != value)
                {
                    DataObjectImpl.SetValue<HorizontalAlignment>(this, GridColumn.HeaderHorizontalAlignmentProperty, value, null, ref _headerHorizontalAlignment);
                }
            }
        }

        /// <summary>
        /// Gets or sets the vertical alignment of the header.
        /// </summary>
        public VerticalAlignment HeaderVerticalAlignment
        {
            get
            {
                return _headerVerticalAlignment;
            }
            set
            {
                if (_headerVerticalAlignment != value)
                {
                    DataObjectImpl.SetValue<VerticalAlignment>(this, GridColumn.HeaderVerticalAlignmentProperty, value, null, ref _headerVerticalAlignment);
                }
            }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the cells.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return _horizontalAlignment;
            }
            set
            {
                if (_horizontalAlignment != value)
                {
                    DataObjectImpl.SetValue<HorizontalAlignment>(this, GridColumn.HorizontalAlignmentProperty, value, null, ref _horizontalAlignment);
                }
            }
        }

        /// <summary>
        /// Gets or sets the vertical alignment of the cells.
        /// </summary>
        public VerticalAlignment VerticalAlignment
        {
            get
            {
                return _verticalAlignment;
            }
            set
            {
                if (_verticalAlignment != value)
                {
                    DataObjectImpl.SetValue<VerticalAlignment>(this, GridColumn.VerticalAlignmentProperty, value, null, ref _verticalAlignment);
                }
            }
        }
        /// <summary>
        /// Gets or sets the cell data of the header.
        /// </summary>
        public GridCellData CellData
        {
            get
            {
                return _cellData;
            }
            set
            {
                if (_cellData != value)
                {
                    DataObjectImpl.SetDataObjectValue<GridCellData>(this, GridColumn.CellDataProperty, value, null, ref _cellData);
                }
            }
        }
        #endregion // Methods
    }
}
