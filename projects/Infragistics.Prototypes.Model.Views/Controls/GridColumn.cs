using Infragistics.Models.Injection;



using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;

using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class GridColumn : Control
    {
        public Grid Grid
        {
            get { return this.ParentElement as Grid; }
        }

        public int Index
        {
            get
            {
                Grid g = this.Grid;
                if (g == null)
                {
                    return -1;
                }
                else
                {
                    return g.Columns.IndexOf(this);
                }
            }
        }



        #region Overrides

        protected override void SetParent(Infragistics.Models.Data.DataObject parent, Infragistics.Models.Data.DataProperty property)
        {
            base.SetParent(parent, property);

            if (this.Grid != null)
            {
                this.PropertyChanged += this.OnPropertyChanged;
            }
        }

        protected override void UnsetParent(Infragistics.Models.Data.DataObject parent)
        {
            this.PropertyChanged -= this.OnPropertyChanged;

            base.UnsetParent(parent);
        }

        private void OnPropertyChanged(object sender, Infragistics.Models.Data.DataPropertyChangedEventArgs e)
        {
            if (e.Property == GridColumn.CellDataProperty)
            {
                GridCellData cellData = (GridCellData)e.NewValue;
                if (cellData != null)
                {
                    GridCell cell = this.Grid.HeaderRow.GetCell(this.ColumnId);
                    if (cell != null)
                    {
                        cell.UpdatePropertyValues(cellData);
                    }
                }
                else
                {
                    GridCell cell = this.Grid.HeaderRow.GetCell(this.ColumnId);
                    if (cell != null)
                    {
                        cell.ResetPropertValues();
                    }
                }
            }
        }

        #endregion  // Overrides

        #region Events

        private void OnInitialized()
        {
            this.ColumnId = ViewElement.NewId();
            this.CellData = new GridCellData()
            {
                ColumnId = this.ColumnId,
            };
        }

        #endregion // Events

        #region Members

        public static readonly Infragistics.Models.Data.DataType DataTypeInstance;
        public static readonly Infragistics.Models.Data.DataProperty ColumnIdProperty;
        public static readonly Infragistics.Models.Data.DataProperty HeaderProperty;
        public static readonly Infragistics.Models.Data.DataProperty TypeProperty;
        public static readonly Infragistics.Models.Data.DataProperty WidthProperty;
        public static readonly Infragistics.Models.Data.DataProperty AllowSortingProperty;
        public static readonly Infragistics.Models.Data.DataProperty AllowEditingProperty;
        public static readonly Infragistics.Models.Data.DataProperty IsFilterableProperty;
        public static readonly Infragistics.Models.Data.DataProperty HeaderVerticalAlignmentProperty;
        public static readonly Infragistics.Models.Data.DataProperty HeaderHorizontalAlignmentProperty;
        public static readonly Infragistics.Models.Data.DataProperty VerticalAlignmentProperty;
        public static readonly Infragistics.Models.Data.DataProperty HorizontalAlignmentProperty;
        public static readonly Infragistics.Models.Data.DataProperty CellDataProperty;
        private string _columnId;
        private Infragistics.Models.Data.DataPropertyReadWriteExpression<GridColumn, string> _header;
        private GridColumnType _type;
        private int _width;
        private bool _allowSorting;
        private bool _allowEditing;
        private bool _isFilterable;
        private System.Windows.VerticalAlignment _headerVerticalAlignment;
        private System.Windows.HorizontalAlignment _headerHorizontalAlignment;
        private System.Windows.VerticalAlignment _verticalAlignment;
        private System.Windows.HorizontalAlignment _horizontalAlignment;
        private GridCellData _cellData;

        #endregion // Members

        #region Constructors

        static GridColumn()
        {
            DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "GridColumn", Infragistics.Models.Data.DataTypeKind.Instance, typeof(GridColumn), typeof(Control), null, t => new GridColumn(), LoadTypeMembers, null);
            ColumnIdProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "ColumnId", typeof(string), string.Empty, Infragistics.Models.Data.DataPropertyFlags.Default);
            HeaderProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Header", typeof(string), string.Empty, Infragistics.Models.Data.DataPropertyFlags.Calculated | Infragistics.Models.Data.DataPropertyFlags.ReadWrite | Infragistics.Models.Data.DataPropertyFlags.None);
            TypeProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Type", GridColumnTypeDataType.Instance, 0, Infragistics.Models.Data.DataPropertyFlags.Default);
            WidthProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Width", typeof(int), 0, Infragistics.Models.Data.DataPropertyFlags.Default);
            AllowSortingProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "AllowSorting", typeof(bool), true, Infragistics.Models.Data.DataPropertyFlags.Default);
            AllowEditingProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "AllowEditing", typeof(bool), false, Infragistics.Models.Data.DataPropertyFlags.Default);
            IsFilterableProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "IsFilterable", typeof(bool), true, Infragistics.Models.Data.DataPropertyFlags.Default);
            HeaderVerticalAlignmentProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "HeaderVerticalAlignment", Infragistics.Prototypes.Model.Views.Primitives.VerticalAlignmentDataType.Instance, VerticalAlignment.Center, Infragistics.Models.Data.DataPropertyFlags.Default);
            HeaderHorizontalAlignmentProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "HeaderHorizontalAlignment", Infragistics.Prototypes.Model.Views.Primitives.HorizontalAlignmentDataType.Instance, HorizontalAlignment.Left, Infragistics.Models.Data.DataPropertyFlags.Default);
            VerticalAlignmentProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "VerticalAlignment", Infragistics.Prototypes.Model.Views.Primitives.VerticalAlignmentDataType.Instance, VerticalAlignment.Center, Infragistics.Models.Data.DataPropertyFlags.Default);
            HorizontalAlignmentProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "HorizontalAlignment", Infragistics.Prototypes.Model.Views.Primitives.HorizontalAlignmentDataType.Instance, HorizontalAlignment.Left, Infragistics.Models.Data.DataPropertyFlags.Default);
            CellDataProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "CellData", typeof(GridCellData), null, Infragistics.Models.Data.DataPropertyFlags.Default);

            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            Infragistics.Prototypes.Model.Design.DesignMetadata __designMetadata__ = new Infragistics.Prototypes.Model.Design.DesignMetadata();
            __designMetadata__.DisplayInToolbox = false;
            __designMetadata__.IsSelectable = false;
            __designMetadata__.ControlName = SR.GridColumnControlName;
            __designMetadata__.IsSubSelectable = true;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, __designMetadata__);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(HeaderHorizontalAlignmentProperty, 1);
            Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata __propertyDesignMetadata__ = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            __propertyDesignMetadata__.Description = SR.HeaderHorizontalAlignment;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(HeaderHorizontalAlignmentProperty, __propertyDesignMetadata__);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(HorizontalAlignmentProperty, 1);
            Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata __propertyDesignMetadata__1 = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            __propertyDesignMetadata__1.Description = SR.HorizontalAlignment;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(HorizontalAlignmentProperty, __propertyDesignMetadata__1);
        }

        public GridColumn()
            : base()
        {
            this.Initialize();

            this.OnInitialized();
        }

        // <summary>
        // Defines the properties on this type.
        // </summary>
        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 12;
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

        #endregion // Constructors

        #region Methods

        // <summary>
        // Returns the data type intance for this object.
        // </summary>
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }

        // <summary>
        // Writes values for this instance using the specifieid writer.
        // </summary>
        // <param name="writer">The writer instance.</param>
        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteString(ColumnIdProperty, this._columnId);
            writer.WriteEnum(TypeProperty, this._type, GridColumnTypeDataType.Instance.Flags);
            writer.WriteInt(WidthProperty, this._width);
            writer.WriteBool(AllowSortingProperty, this._allowSorting);
            writer.WriteBool(AllowEditingProperty, this._allowEditing);
            writer.WriteBool(IsFilterableProperty, this._isFilterable);
            writer.WriteObject(HeaderVerticalAlignmentProperty, this._headerVerticalAlignment);
            writer.WriteObject(HeaderHorizontalAlignmentProperty, this._headerHorizontalAlignment);
            writer.WriteObject(VerticalAlignmentProperty, this._verticalAlignment);
            writer.WriteObject(HorizontalAlignmentProperty, this._horizontalAlignment);
            writer.WriteDataObject(CellDataProperty, this._cellData);
            base.WriteValues(writer);
        }

        // <summary>
        // Gets the value of the specified property.
        // </summary>
        protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            int __memberLength__ = prop.Name.Length;
            switch (__memberLength__)
            {
                case 4:
                    if (prop == GridColumn.TypeProperty)
                    {
                        return this.Type;
                    }
                    break;
                case 5:
                    if (prop == GridColumn.WidthProperty)
                    {
                        return this.Width;
                    }
                    break;
                case 6:
                    if (prop == GridColumn.HeaderProperty)
                    {
                        return this.Header;
                    }
                    break;
                case 8:
                    if (prop == GridColumn.ColumnIdProperty)
                    {
                        return this.ColumnId;
                    }
                    else if (prop == GridColumn.CellDataProperty)
                    {
                        return this.CellData;
                    }
                    break;
                case 12:
                    if (prop == GridColumn.AllowSortingProperty)
                    {
                        return this.AllowSorting;
                    }
                    else if (prop == GridColumn.AllowEditingProperty)
                    {
                        return this.AllowEditing;
                    }
                    else if (prop == GridColumn.IsFilterableProperty)
                    {
                        return this.IsFilterable;
                    }
                    break;
                case 17:
                    if (prop == GridColumn.VerticalAlignmentProperty)
                    {
                        return this.VerticalAlignment;
                    }
                    break;
                case 19:
                    if (prop == GridColumn.HorizontalAlignmentProperty)
                    {
                        return this.HorizontalAlignment;
                    }
                    break;
                case 23:
                    if (prop == GridColumn.HeaderVerticalAlignmentProperty)
                    {
                        return this.HeaderVerticalAlignment;
                    }
                    break;
                case 25:
                    if (prop == GridColumn.HeaderHorizontalAlignmentProperty)
                    {
                        return this.HeaderHorizontalAlignment;
                    }
                    break;
            }//end switch
            return base.GetValue(prop, createDefaultInstance);
        }

        // <summary>
        // Method which actually sets the value on the object instance. This can be used by derived types to override the behavior of the object.
        // </summary>
        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
        {
            int __memberLength__ = prop.Name.Length;
            switch (__memberLength__)
            {
                case 4:
                    if (prop == GridColumn.TypeProperty)
                    {
                        this.Type = (GridColumnType)value;
                        return;
                    }
                    break;
                case 5:
                    if (prop == GridColumn.WidthProperty)
                    {
                        this.Width = (int)value;
                        return;
                    }
                    break;
                case 6:
                    if (prop == GridColumn.HeaderProperty)
                    {
                        this.Header = (string)value;
                        return;
                    }
                    break;
                case 8:
                    if (prop == GridColumn.ColumnIdProperty)
                    {
                        this.ColumnId = (string)value;
                        return;
                    }
                    else if (prop == GridColumn.CellDataProperty)
                    {
                        this.CellData = (GridCellData)value;
                        return;
                    }
                    break;
                case 12:
                    if (prop == GridColumn.AllowSortingProperty)
                    {
                        this.AllowSorting = (bool)value;
                        return;
                    }
                    else if (prop == GridColumn.AllowEditingProperty)
                    {
                        this.AllowEditing = (bool)value;
                        return;
                    }
                    else if (prop == GridColumn.IsFilterableProperty)
                    {
                        this.IsFilterable = (bool)value;
                        return;
                    }
                    break;
                case 17:
                    if (prop == GridColumn.VerticalAlignmentProperty)
                    {
                        this.VerticalAlignment = (System.Windows.VerticalAlignment)value;
                        return;
                    }
                    break;
                case 19:
                    if (prop == GridColumn.HorizontalAlignmentProperty)
                    {
                        this.HorizontalAlignment = (System.Windows.HorizontalAlignment)value;
                        return;
                    }
                    break;
                case 23:
                    if (prop == GridColumn.HeaderVerticalAlignmentProperty)
                    {
                        this.HeaderVerticalAlignment = (System.Windows.VerticalAlignment)value;
                        return;
                    }
                    break;
                case 25:
                    if (prop == GridColumn.HeaderHorizontalAlignmentProperty)
                    {
                        this.HeaderHorizontalAlignment = (System.Windows.HorizontalAlignment)value;
                        return;
                    }
                    break;
            }//end switch
            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            #region ColumnIdProperty

            this.ColumnId = string.Empty;
            #endregion //ColumnIdProperty

            #region HeaderProperty

            this._header = new Infragistics.Models.Data.DataPropertyReadWriteExpression<GridColumn, string>(
                this,
                HeaderProperty,
                (o, e) => e.Validate(o != null && e.RegisterDependency(o, "CellData").CellData != null, o, (o2, e2) => e2.RegisterDependency(o2.CellData, "Value").Value),
                (o, v) => { o.CellData.Value = v; });
            #endregion //HeaderProperty

            #region TypeProperty
            #endregion //TypeProperty

            #region WidthProperty
            #endregion //WidthProperty

            #region AllowSortingProperty

            this.AllowSorting = true;
            #endregion //AllowSortingProperty

            #region AllowEditingProperty
            #endregion //AllowEditingProperty

            #region IsFilterableProperty

            this.IsFilterable = true;
            #endregion //IsFilterableProperty

            #region HeaderVerticalAlignmentProperty

            this.HeaderVerticalAlignment = System.Windows.VerticalAlignment.Center;
            #endregion //HeaderVerticalAlignmentProperty

            #region HeaderHorizontalAlignmentProperty

            this.HeaderHorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            #endregion //HeaderHorizontalAlignmentProperty

            #region VerticalAlignmentProperty

            this.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            #endregion //VerticalAlignmentProperty

            #region HorizontalAlignmentProperty

            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            #endregion //HorizontalAlignmentProperty

            #region CellDataProperty
            #endregion //CellDataProperty


        }
        #endregion // Methods

        #region Properties

        [Infragistics.Models.Data.DataPropertyMetadata()]

        public string ColumnId
        {
            get
            {
                return this._columnId;
            }

            set
            {
                if (this._columnId != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.ValidateStringValue(value, "ColumnId");
                    Infragistics.Models.Data.DataObjectImpl.SetValue<string>(this, ColumnIdProperty, value, null, ref this._columnId);

                }
            }
        }

        [Infragistics.Models.Data.DataPropertyMetadata()]

        public string Header
        {
            get
            {
                return this._header.Evaluate();
            }

            set
            {
                this._header.SetValue(value);
            }
        }

        [Infragistics.Models.Data.DataPropertyMetadata()]

        public GridColumnType Type
        {
            get
            {
                return this._type;
            }

            set
            {
                if (this._type != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue<GridColumnType>(this, TypeProperty, value, null, ref this._type);

                }
            }
        }

        [Infragistics.Models.Data.DataPropertyMetadata()]

        public int Width
        {
            get
            {
                return this._width;
            }

            set
            {
                if (this._width != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue<int>(this, WidthProperty, value, null, ref this._width);

                }
            }
        }

        [Infragistics.Models.Data.DataPropertyMetadata()]

        public bool AllowSorting
        {
            get
            {
                return this._allowSorting;
            }

            set
            {
                if (this._allowSorting != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue<bool>(this, AllowSortingProperty, value, null, ref this._allowSorting);

                }
            }
        }

        [Infragistics.Models.Data.DataPropertyMetadata()]

        public bool AllowEditing
        {
            get
            {
                return this._allowEditing;
            }

            set
            {
                if (this._allowEditing != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue<bool>(this, AllowEditingProperty, value, null, ref this._allowEditing);

                }
            }
        }

        [Infragistics.Models.Data.DataPropertyMetadata()]

        public bool IsFilterable
        {
            get
            {
                return this._isFilterable;
            }

            set
            {
                if (this._isFilterable != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue<bool>(this, IsFilterableProperty, value, null, ref this._isFilterable);

                }
            }
        }

        [Infragistics.Models.Data.DataPropertyMetadata()]

        public System.Windows.VerticalAlignment HeaderVerticalAlignment
        {
            get
            {
                return this._headerVerticalAlignment;
            }

            set
            {
                if (this._headerVerticalAlignment != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue<System.Windows.VerticalAlignment>(this, HeaderVerticalAlignmentProperty, value, null, ref this._headerVerticalAlignment);

                }
            }
        }

        [Infragistics.Models.Data.DataPropertyMetadata()]

        public System.Windows.HorizontalAlignment HeaderHorizontalAlignment
        {
            get
            {
                return this._headerHorizontalAlignment;
            }

            set
            {
                if (this._headerHorizontalAlignment != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue<System.Windows.HorizontalAlignment>(this, HeaderHorizontalAlignmentProperty, value, null, ref this._headerHorizontalAlignment);

                }
            }
        }

        [Infragistics.Models.Data.DataPropertyMetadata()]

        public System.Windows.VerticalAlignment VerticalAlignment
        {
            get
            {
                return this._verticalAlignment;
            }

            set
            {
                if (this._verticalAlignment != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue<System.Windows.VerticalAlignment>(this, VerticalAlignmentProperty, value, null, ref this._verticalAlignment);

                }
            }
        }

        [Infragistics.Models.Data.DataPropertyMetadata()]

        public System.Windows.HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return this._horizontalAlignment;
            }

            set
            {
                if (this._horizontalAlignment != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue<System.Windows.HorizontalAlignment>(this, HorizontalAlignmentProperty, value, null, ref this._horizontalAlignment);

                }
            }
        }

        [Infragistics.Models.Data.DataPropertyMetadata()]

        public GridCellData CellData
        {
            get
            {
                return this._cellData;
            }

            set
            {
                if (this._cellData != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue<GridCellData>(this, CellDataProperty, value, null, ref this._cellData);

                }
            }
        }
        #endregion // Properties
    }
}
