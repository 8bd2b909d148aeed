namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using System.CodeDom.Compiler;
    using System.Linq;

    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;

    /// <summary>Provides info about Grid</summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Grid : Control
    {
        /// <summary>Gets a readonly instance of <see cref="DataType"/> that holds info about the object's type.</summary>
        public static readonly DataType DataTypeInstance = new DataType(
            /* ns */ "Infragistics.Prototypes.Model.Views.Controls" /* name */,
            "Grid",
            DataTypeKind.Object /* kind */,
            typeof(Grid) /* clrType */,
            typeof(Control) /* baseType */,
            /* interfaces */ null,
            /* generator */ t => new Grid(),
            /* typeMemberLoader */ LoadTypeMembers,
            serializer: null);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the Color property</summary>
        public static readonly DataProperty ColorProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "Color" /* name */,
            ColorDataType.Instance /* dataType */,
            defaultValue: Colors.White,
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the HeaderRow property</summary>
        public static readonly DataProperty HeaderRowProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "HeaderRow" /* name */,
            typeof(GridHeaderRow) /* dataType */,
            defaultValue: null,
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the Columns property</summary>
        public static readonly DataProperty ColumnsProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "Columns" /* name */,
            typeof(DataCollection<GridColumn>) /* dataType */,
            defaultValue: null,
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the Rows property</summary>
        public static readonly DataProperty RowsProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "Rows" /* name */,
            typeof(DataCollection<GridRow>) /* dataType */,
            defaultValue: null,
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the RowHeight property</summary>
        public static readonly DataProperty RowHeightProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "RowHeight" /* name */,
            typeof(int) /* dataType */,
            defaultValue: 32,
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the PageSize property</summary>
        public static readonly DataProperty PageSizeProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "PageSize" /* name */,
            typeof(int) /* dataType */,
            defaultValue: 50,
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the PagingLocation property</summary>
        public static readonly DataProperty PagingLocationProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "PagingLocation" /* name */,
            PagingLocationDataType.Instance /* dataType */,
            defaultValue: PagingLocation.None,
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the AllowEditing property</summary>
        public static readonly DataProperty AllowEditingProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "AllowEditing" /* name */,
            typeof(bool) /* dataType */,
            defaultValue: false,
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the AllowFiltering property</summary>
        public static readonly DataProperty AllowFilteringProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "AllowFiltering" /* name */,
            FilterTypeDataType.Instance /* dataType */,
            defaultValue: FilterType.None,
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the IsAlternateRowsEnabled property</summary>
        public static readonly DataProperty IsAlternateRowsEnabledProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "IsAlternateRowsEnabled" /* name */,
            typeof(bool) /* dataType */,
            defaultValue: false,
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the AlternateRowColor property</summary>
        public static readonly DataProperty AlternateRowColorProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "AlternateRowColor" /* name */,
            ColorDataType.Instance /* dataType */,
            defaultValue: Color.FromArgb(8, 0, 0, 0),
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the VerticalGridLinesVisible property</summary>
        public static readonly DataProperty VerticalGridLinesVisibleProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "VerticalGridLinesVisible" /* name */,
            typeof(bool) /* dataType */,
            defaultValue: true,
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the HorizontalGridLinesVisible property</summary>
        public static readonly DataProperty HorizontalGridLinesVisibleProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "HorizontalGridLinesVisible" /* name */,
            typeof(bool) /* dataType */,
            defaultValue: true,
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the Foreground property</summary>
        public static readonly DataProperty ForegroundProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "Foreground" /* name */,
            ColorDataType.Instance /* dataType */,
            defaultValue: Color.FromArgb(255, 40, 40, 40),
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the FontSize property</summary>
        public static readonly DataProperty FontSizeProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "FontSize" /* name */,
            typeof(double) /* dataType */,
            defaultValue: 13,
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the FontFamily property</summary>
        public static readonly DataProperty FontFamilyProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "FontFamily" /* name */,
            typeof(string) /* dataType */,
            defaultValue: "Open Sans",
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the FontStyle property</summary>
        public static readonly DataProperty FontStyleProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "FontStyle" /* name */,
            FontStyleDataType.Instance /* dataType */,
            defaultValue: FontStyle.Normal,
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the IsHeaderVisible property</summary>
        public static readonly DataProperty IsHeaderVisibleProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "IsHeaderVisible" /* name */,
            typeof(bool) /* dataType */,
            defaultValue: true,
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the HeaderForeground property</summary>
        public static readonly DataProperty HeaderForegroundProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "HeaderForeground" /* name */,
            ColorDataType.Instance /* dataType */,
            defaultValue: Color.FromArgb(255, 40, 40, 40),
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the HeaderFontSize property</summary>
        public static readonly DataProperty HeaderFontSizeProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "HeaderFontSize" /* name */,
            typeof(double) /* dataType */,
            defaultValue: 13,
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the HeaderFontFamily property</summary>
        public static readonly DataProperty HeaderFontFamilyProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "HeaderFontFamily" /* name */,
            typeof(string) /* dataType */,
            defaultValue: "Open Sans",
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the HeaderFontStyle property</summary>
        public static readonly DataProperty HeaderFontStyleProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "HeaderFontStyle" /* name */,
            FontStyleDataType.Instance /* dataType */,
            defaultValue: FontStyle.Normal,
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the HeaderBackground property</summary>
        public static readonly DataProperty HeaderBackgroundProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "HeaderBackground" /* name */,
            ColorDataType.Instance /* dataType */,
            defaultValue: Color.FromArgb(255, 226, 226, 226),
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the Background property</summary>
        public static readonly DataProperty BackgroundProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "Background" /* name */,
            ColorDataType.Instance /* dataType */,
            defaultValue: Color.FromArgb(255, 255, 255, 255),
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the BorderColor property</summary>
        public static readonly DataProperty BorderColorProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "BorderColor" /* name */,
            ColorDataType.Instance /* dataType */,
            defaultValue: Color.FromArgb(255, 185, 185, 185),
            flags: 0 /*flags*/);

        /// <summary>Gets the <see cref="DataProperty"/> that holds info about the BorderThickness property</summary>
        public static readonly DataProperty BorderThicknessProperty = DataProperty.Create(
            DataTypeInstance /* type */,
            "BorderThickness" /* name */,
            ThicknessDataType.Instance /* dataType */,
            defaultValue: CreateBorderThicknessPropertyDefaultValue(),
            flags: 0 /*flags*/);

        private Color _color;
        private GridHeaderRow _headerRow;
        private DataCollection<GridColumn> _columns;
        private DataCollection<GridRow> _rows;
        private int _rowHeight;
        private int _pageSize;
        private PagingLocation _pagingLocation;
        private bool _allowEditing;
        private FilterType _allowFiltering;
        private bool _isAlternateRowsEnabled;
        private Color _alternateRowColor;
        private bool _verticalGridLinesVisible;
        private bool _horizontalGridLinesVisible;
        private Color _foreground;
        private double _fontSize;
        private string _fontFamily;
        private FontStyle _fontStyle;
        private bool _isHeaderVisible;
        private Color _headerForeground;
        private double _headerFontSize;
        private string _headerFontFamily;
        private FontStyle _headerFontStyle;
        private Color _headerBackground;
        private Color _background;
        private Color _borderColor;
        private Thickness _borderThickness;

        /// <summary>Gets the control that is being type described.</summary>
        public Control Control
        {
            get { return this; }
        }

        /// <summary>Gets the rows of the grid.</summary>
        public IDataCollection Children
        {
            get { return Rows; }
        }

        /// <summary>Gets the number of rows in the grid.</summary>
        public int Count
        {
            get { return Rows.Count; }
        }

        /// <summary>Gets the column with the given id, or null if there is none.</summary>
        public GridColumn GetColumn(string id)
        {
            return this.Columns
                .FirstOrDefault(c => c.ColumnId == id);
        }

        /// <summary>
        /// Loads the default values of the object
        /// </summary>
        /// <param name="obj">DataObject that contains data</param>
        private static void LoadDefault(DataObject obj)
        {
            var grid = (Grid)obj;
            grid.Columns.Add(new GridColumn
            {
                Header = SR.GridSampleColumnName(1),
                Type = GridColumnType.Text,
                Width = 166,
            });

            grid.Columns.Add(new GridColumn
            {
                Header = SR.GridSampleColumnName(2),
                Type = GridColumnType.Text,
                Width = 166,
            });

            grid.Columns.Add(new GridColumn
            {
                Header = SR.GridSampleColumnName(3),
                Type = GridColumnType.Text,
                Width = 166,
            });
        }

        /// <summary>
        /// Initializes non-serialized state of the object after the object is deserialized.
        /// </summary>
        /// <remarks>Called after the object is deserialized.</remarks>
        private void OnInitialized()
        {
            this.HeaderRow = new GridHeaderRow() { Height = this.RowHeight };
        }

        static Grid()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var metadata = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata { DisplayInToolbox = true, Width = double.NaN, Height = double.NaN, Index = 14, Category = ControlCategory.ListsPickers, ControlName = SR.GridControlName };
            var searchTerms = metadata.SearchTerms;
            searchTerms.Capacity = 3;
            searchTerms.Add(@"Table");
            searchTerms.Add(@"Data Grid");
            searchTerms.Add(@"Grid");
            metadata.HasHorizontalAutoSize = true;
            metadata.HasVerticalAutoSize = true;
            metadata.LoadDefault = LoadDefault;
            metadata.BlocksSelectionBehind = true;
            metadata.HideEnableDisableAllIteractionsAction = true;
            var fontStylePropertyNames = metadata.FontStylePropertyNames;
            fontStylePropertyNames.Capacity = 1;
            fontStylePropertyNames.Add(@"HeaderFontStyle");
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);

            DataObjectImpl.SetMetadataCapacity(AlternateRowColorProperty, 1);
            var alternateRowColorPropertyMetadata = new PropertyDesignMetadata();
            alternateRowColorPropertyMetadata.Description = SR.AlternateRowColor;
            DataObjectImpl.AddMetadata(AlternateRowColorProperty, alternateRowColorPropertyMetadata);

            DataObjectImpl.SetMetadataCapacity(VerticalGridLinesVisibleProperty, 1);
            var verticalGridLinesVisiblePropertyMetadata = new PropertyDesignMetadata();
            verticalGridLinesVisiblePropertyMetadata.Description = SR.VerticalGridLinesVisible;
            DataObjectImpl.AddMetadata(VerticalGridLinesVisibleProperty, verticalGridLinesVisiblePropertyMetadata);

            DataObjectImpl.SetMetadataCapacity(HorizontalGridLinesVisibleProperty, 1);
            var horizontalGridLinesVisiblePropertyMetadata = new PropertyDesignMetadata();
            horizontalGridLinesVisiblePropertyMetadata.Description = SR.HorizontalGridLinesVisible;
            DataObjectImpl.AddMetadata(HorizontalGridLinesVisibleProperty, horizontalGridLinesVisiblePropertyMetadata);

            DataObjectImpl.SetMetadataCapacity(ForegroundProperty, 1);
            var foregroundPropertyMetadata = new PropertyDesignMetadata();
            foregroundPropertyMetadata.Description = SR.Foreground;
            DataObjectImpl.AddMetadata(ForegroundProperty, foregroundPropertyMetadata);

            DataObjectImpl.SetMetadataCapacity(FontSizeProperty, 1);
            var fontSizePropertyMetadata = new PropertyDesignMetadata();
            fontSizePropertyMetadata.Description = SR.Size;
            DataObjectImpl.AddMetadata(FontSizeProperty, fontSizePropertyMetadata);

            DataObjectImpl.SetMetadataCapacity(FontFamilyProperty, 1);
            var fontFamilyPropertyMetadata = new PropertyDesignMetadata();
            fontFamilyPropertyMetadata.Description = SR.Font;
            fontFamilyPropertyMetadata.InitsWithDefaultProjectFontValue = true;
            DataObjectImpl.AddMetadata(FontFamilyProperty, fontFamilyPropertyMetadata);

            DataObjectImpl.SetMetadataCapacity(FontStyleProperty, 1);
            var fontStylePropertyMetadata = new PropertyDesignMetadata();
            fontStylePropertyMetadata.Description = SR.Formatting;
            DataObjectImpl.AddMetadata(FontStyleProperty, fontStylePropertyMetadata);

            DataObjectImpl.SetMetadataCapacity(IsHeaderVisibleProperty, 1);
            var isHeaderVisiblePropertyMetadata = new PropertyDesignMetadata();
            isHeaderVisiblePropertyMetadata.Description = SR.IsHeaderVisible;
            DataObjectImpl.AddMetadata(IsHeaderVisibleProperty, isHeaderVisiblePropertyMetadata);

            DataObjectImpl.SetMetadataCapacity(HeaderForegroundProperty, 1);
            var headerForegroundPropertyMetadata = new PropertyDesignMetadata();
            headerForegroundPropertyMetadata.Description = SR.Foreground;
            DataObjectImpl.AddMetadata(HeaderForegroundProperty, headerForegroundPropertyMetadata);

            DataObjectImpl.SetMetadataCapacity(HeaderFontSizeProperty, 1);
            var headerFontSizePropertyMetadata = new PropertyDesignMetadata();
            headerFontSizePropertyMetadata.Description = SR.Size;
            DataObjectImpl.AddMetadata(HeaderFontSizeProperty, headerFontSizePropertyMetadata);

            DataObjectImpl.SetMetadataCapacity(HeaderFontFamilyProperty, 1);
            var headerFontFamilyPropertyMetadata = new PropertyDesignMetadata();
            headerFontFamilyPropertyMetadata.Description = SR.Font;
            headerFontFamilyPropertyMetadata.InitsWithDefaultProjectFontValue = true;
            DataObjectImpl.AddMetadata(HeaderFontFamilyProperty, headerFontFamilyPropertyMetadata);

            DataObjectImpl.SetMetadataCapacity(HeaderFontStyleProperty, 1);
            var headerFontStylePropertyMetadata = new PropertyDesignMetadata();
            headerFontStylePropertyMetadata.Description = SR.Formatting;
            DataObjectImpl.AddMetadata(HeaderFontStyleProperty, headerFontStylePropertyMetadata);

            DataObjectImpl.SetMetadataCapacity(HeaderBackgroundProperty, 1);
            var headerBackgroundPropertyMetadata = new PropertyDesignMetadata();
            headerBackgroundPropertyMetadata.Description = SR.HeaderBackground;
            DataObjectImpl.AddMetadata(HeaderBackgroundProperty, headerBackgroundPropertyMetadata);

            DataObjectImpl.SetMetadataCapacity(BorderThicknessProperty, 1);
            var borderThicknessPropertyMetadata = new PropertyDesignMetadata();
            borderThicknessPropertyMetadata.Description = SR.BorderThickness;
            DataObjectImpl.AddMetadata(BorderThicknessProperty, borderThicknessPropertyMetadata);
        }

        /// <summary>Initializes a new instance of <see cref="Grid"/>.</summary>
        public Grid()
        {
            this.Initialize();
            this.OnInitialized();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 26;
            collection.Add(ColorProperty);
            collection.Add(HeaderRowProperty);
            collection.Add(ColumnsProperty);
            collection.Add(RowsProperty);
            collection.Add(RowHeightProperty);
            collection.Add(PageSizeProperty);
            collection.Add(PagingLocationProperty);
            collection.Add(AllowEditingProperty);
            collection.Add(AllowFilteringProperty);
            collection.Add(IsAlternateRowsEnabledProperty);
            collection.Add(AlternateRowColorProperty);
            collection.Add(VerticalGridLinesVisibleProperty);
            collection.Add(HorizontalGridLinesVisibleProperty);
            collection.Add(ForegroundProperty);
            collection.Add(FontSizeProperty);
            collection.Add(FontFamilyProperty);
            collection.Add(FontStyleProperty);
            collection.Add(IsHeaderVisibleProperty);
            collection.Add(HeaderForegroundProperty);
            collection.Add(HeaderFontSizeProperty);
            collection.Add(HeaderFontFamilyProperty);
            collection.Add(HeaderFontStyleProperty);
            collection.Add(HeaderBackgroundProperty);
            collection.Add(BackgroundProperty);
            collection.Add(BorderColorProperty);
            collection.Add(BorderThicknessProperty);
        }

        /// <inheritdoc/>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <inheritdoc/>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(ColorProperty, this._color);
            writer.WriteDataObject(HeaderRowProperty, this._headerRow);
            writer.WriteCollection(ColumnsProperty, this.Columns);
            writer.WriteCollection(RowsProperty, this.Rows);
            writer.WriteInt(RowHeightProperty, this._rowHeight);
            writer.WriteInt(PageSizeProperty, this._pageSize);
            writer.WriteEnum(PagingLocationProperty, this._pagingLocation, PagingLocationDataType.Instance.Flags);
            writer.WriteBool(AllowEditingProperty, this._allowEditing);
            writer.WriteObject(AllowFilteringProperty, this._allowFiltering);
            writer.WriteBool(IsAlternateRowsEnabledProperty, this._isAlternateRowsEnabled);
            writer.WriteObject(AlternateRowColorProperty, this._alternateRowColor);
            writer.WriteBool(VerticalGridLinesVisibleProperty, this._verticalGridLinesVisible);
            writer.WriteBool(HorizontalGridLinesVisibleProperty, this._horizontalGridLinesVisible);
            writer.WriteObject(ForegroundProperty, this._foreground);
            writer.WriteDouble(FontSizeProperty, this._fontSize);
            writer.WriteString(FontFamilyProperty, this._fontFamily);
            writer.WriteEnum(FontStyleProperty, this._fontStyle, FontStyleDataType.Instance.Flags);
            writer.WriteBool(IsHeaderVisibleProperty, this._isHeaderVisible);
            writer.WriteObject(HeaderForegroundProperty, this._headerForeground);
            writer.WriteDouble(HeaderFontSizeProperty, this._headerFontSize);
            writer.WriteString(HeaderFontFamilyProperty, this._headerFontFamily);
            writer.WriteEnum(HeaderFontStyleProperty, this._headerFontStyle, FontStyleDataType.Instance.Flags);
            writer.WriteObject(HeaderBackgroundProperty, this._headerBackground);
            writer.WriteObject(BackgroundProperty, this._background);
            writer.WriteObject(BorderColorProperty, this._borderColor);
            writer.WriteObject(BorderThicknessProperty, this._borderThickness);
            base.WriteValues(writer);
        }

        /// <inheritdoc/>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == RowsProperty)
                    {
                        return this.Rows;
                    }

                    break;
                case 5:
                    if (prop == ColorProperty)
                    {
                        return this.Color;
                    }

                    break;
                case 7:
                    if (prop == ColumnsProperty)
                    {
                        return this.Columns;
                    }

                    break;
                case 8:
                    if (prop == PageSizeProperty)
                    {
                        return this.PageSize;
                    }
                    else if (prop == FontSizeProperty)
                    {
                        return this.FontSize;
                    }

                    break;
                case 9:
                    if (prop == HeaderRowProperty)
                    {
                        return this.HeaderRow;
                    }
                    else if (prop == RowHeightProperty)
                    {
                        return this.RowHeight;
                    }
                    else if (prop == FontStyleProperty)
                    {
                        return this.FontStyle;
                    }

                    break;
                case 10:
                    if (prop == ForegroundProperty)
                    {
                        return this.Foreground;
                    }
                    else if (prop == FontFamilyProperty)
                    {
                        return this.FontFamily;
                    }
                    else if (prop == BackgroundProperty)
                    {
                        return this.Background;
                    }

                    break;
                case 11:
                    if (prop == BorderColorProperty)
                    {
                        return this.BorderColor;
                    }

                    break;
                case 12:
                    if (prop == AllowEditingProperty)
                    {
                        return this.AllowEditing;
                    }

                    break;
                case 14:
                    if (prop == PagingLocationProperty)
                    {
                        return this.PagingLocation;
                    }
                    else if (prop == AllowFilteringProperty)
                    {
                        return this.AllowFiltering;
                    }
                    else if (prop == HeaderFontSizeProperty)
                    {
                        return this.HeaderFontSize;
                    }

                    break;
                case 15:
                    if (prop == IsHeaderVisibleProperty)
                    {
                        return this.IsHeaderVisible;
                    }
                    else if (prop == HeaderFontStyleProperty)
                    {
                        return this.HeaderFontStyle;
                    }
                    else if (prop == BorderThicknessProperty)
                    {
                        return this.BorderThickness;
                    }

                    break;
                case 16:
                    if (prop == HeaderForegroundProperty)
                    {
                        return this.HeaderForeground;
                    }
                    else if (prop == HeaderFontFamilyProperty)
                    {
                        return this.HeaderFontFamily;
                    }
                    else if (prop == HeaderBackgroundProperty)
                    {
                        return this.HeaderBackground;
                    }

                    break;
                case 17:
                    if (prop == AlternateRowColorProperty)
                    {
                        return this.AlternateRowColor;
                    }

                    break;
                case 22:
                    if (prop == IsAlternateRowsEnabledProperty)
                    {
                        return this.IsAlternateRowsEnabled;
                    }

                    break;
                case 24:
                    if (prop == VerticalGridLinesVisibleProperty)
                    {
                        return this.VerticalGridLinesVisible;
                    }

                    break;
                case 26:
                    if (prop == HorizontalGridLinesVisibleProperty)
                    {
                        return this.HorizontalGridLinesVisible;
                    }

                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        /// <inheritdoc/>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == RowsProperty)
                    {
                        DataObjectImpl.ThrowCannotSetCollectionProperty("Rows");
                    }

                    break;
                case 5:
                    if (prop == ColorProperty)
                    {
                        this.Color = (Color)value;
                        return;
                    }

                    break;
                case 7:
                    if (prop == ColumnsProperty)
                    {
                        DataObjectImpl.ThrowCannotSetCollectionProperty("Columns");
                    }

                    break;
                case 8:
                    if (prop == PageSizeProperty)
                    {
                        this.PageSize = (int)value;
                        return;
                    }
                    else if (prop == FontSizeProperty)
                    {
                        this.FontSize = (double)value;
                        return;
                    }

                    break;
                case 9:
                    if (prop == HeaderRowProperty)
                    {
                        this.HeaderRow = (GridHeaderRow)value;
                        return;
                    }
                    else if (prop == RowHeightProperty)
                    {
                        this.RowHeight = (int)value;
                        return;
                    }
                    else if (prop == FontStyleProperty)
                    {
                        this.FontStyle = (FontStyle)value;
                        return;
                    }

                    break;
                case 10:
                    if (prop == ForegroundProperty)
                    {
                        this.Foreground = (Color)value;
                        return;
                    }
                    else if (prop == FontFamilyProperty)
                    {
                        this.FontFamily = (string)value;
                        return;
                    }
                    else if (prop == BackgroundProperty)
                    {
                        this.Background = (Color)value;
                        return;
                    }

                    break;
                case 11:
                    if (prop == BorderColorProperty)
                    {
                        this.BorderColor = (Color)value;
                        return;
                    }

                    break;
                case 12:
                    if (prop == AllowEditingProperty)
                    {
                        this.AllowEditing = (bool)value;
                        return;
                    }

                    break;
                case 14:
                    if (prop == PagingLocationProperty)
                    {
                        this.PagingLocation = (PagingLocation)value;
                        return;
                    }
                    else if (prop == AllowFilteringProperty)
                    {
                        this.AllowFiltering = (FilterType)value;
                        return;
                    }
                    else if (prop == HeaderFontSizeProperty)
                    {
                        this.HeaderFontSize = (double)value;
                        return;
                    }

                    break;
                case 15:
                    if (prop == IsHeaderVisibleProperty)
                    {
                        this.IsHeaderVisible = (bool)value;
                        return;
                    }
                    else if (prop == HeaderFontStyleProperty)
                    {
                        this.HeaderFontStyle = (FontStyle)value;
                        return;
                    }
                    else if (prop == BorderThicknessProperty)
                    {
                        this.BorderThickness = (Thickness)value;
                        return;
                    }

                    break;
                case 16:
                    if (prop == HeaderForegroundProperty)
                    {
                        this.HeaderForeground = (Color)value;
                        return;
                    }
                    else if (prop == HeaderFontFamilyProperty)
                    {
                        this.HeaderFontFamily = (string)value;
                        return;
                    }
                    else if (prop == HeaderBackgroundProperty)
                    {
                        this.HeaderBackground = (Color)value;
                        return;
                    }

                    break;
                case 17:
                    if (prop == AlternateRowColorProperty)
                    {
                        this.AlternateRowColor = (Color)value;
                        return;
                    }

                    break;
                case 22:
                    if (prop == IsAlternateRowsEnabledProperty)
                    {
                        this.IsAlternateRowsEnabled = (bool)value;
                        return;
                    }

                    break;
                case 24:
                    if (prop == VerticalGridLinesVisibleProperty)
                    {
                        this.VerticalGridLinesVisible = (bool)value;
                        return;
                    }

                    break;
                case 26:
                    if (prop == HorizontalGridLinesVisibleProperty)
                    {
                        this.HorizontalGridLinesVisible = (bool)value;
                        return;
                    }

                    break;
            }

            base.SetValue(prop, value);
        }

        /// <summary>Initializes member defaults.</summary>
        private void Initialize()
        {
            Thickness border = new Thickness(1);
            this.Color = Colors.White;
            this.RowHeight = 32;
            this.PageSize = 50;
            this.PagingLocation = PagingLocation.None;
            this.AlternateRowColor = Color.FromArgb(8, 0, 0, 0);
            this.VerticalGridLinesVisible = true;
            this.HorizontalGridLinesVisible = true;
            this.Foreground = Color.FromArgb(255, 40, 40, 40);
            this.FontSize = 13d;
            this.FontFamily = @"Open Sans";
            this.FontStyle = FontStyle.Normal;
            this.IsHeaderVisible = true;
            this.HeaderForeground = Color.FromArgb(255, 40, 40, 40);
            this.HeaderFontSize = 13d;
            this.HeaderFontFamily = @"Open Sans";
            this.HeaderFontStyle = FontStyle.Normal;
            this.HeaderBackground = Color.FromArgb(255, 226, 226, 226);
            this.Background = Color.FromArgb(255, 255, 255, 255);
            this.BorderColor = Color.FromArgb(255, 185, 185, 185);
            this.BorderThickness = border;
        }

        private static Thickness CreateBorderThicknessPropertyDefaultValue()
        {
            Thickness result = new Thickness(1);
            return result;
        }

        /// <summary>Gets or sets the value of the <see cref="ColorProperty"/></summary>
        public Color Color 
        {
            get 
            {
                return this._color;
            }
            
            set
            {
                if (this._color != value)
                {
                    DataObjectImpl.SetValue(this, ColorProperty, value, null, ref this._color);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="HeaderRowProperty"/></summary>
        public GridHeaderRow HeaderRow 
        {
            get 
            {
                return this._headerRow;
            }
            
            set
            {
                if (this._headerRow != value)
                {
                    DataObjectImpl.SetDataObjectValue(this, HeaderRowProperty, value, null, ref this._headerRow);
                }
            }
        }
        
        /// <summary>Gets the value of the <see cref="ColumnsProperty"/></summary>
        public DataCollection<GridColumn> Columns 
        {
            get 
            {
                if (this._columns == null)
                {
                    this._columns = new DataCollection<GridColumn>(this, ColumnsProperty);
                }
                
                return this._columns;
            }
        }
        
        /// <summary>Gets the value of the <see cref="RowsProperty"/></summary>
        public DataCollection<GridRow> Rows 
        {
            get 
            {
                if (this._rows == null)
                {
                    this._rows = new DataCollection<GridRow>(this, RowsProperty);
                }
                
                return this._rows;
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="RowHeightProperty"/></summary>
        public int RowHeight 
        {
            get 
            {
                return this._rowHeight;
            }
            
            set
            {
                if (this._rowHeight != value)
                {
                    DataObjectImpl.SetValue(this, RowHeightProperty, value, null, ref this._rowHeight);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="PageSizeProperty"/></summary>
        public int PageSize 
        {
            get 
            {
                return this._pageSize;
            }
            
            set
            {
                if (this._pageSize != value)
                {
                    DataObjectImpl.SetValue(this, PageSizeProperty, value, null, ref this._pageSize);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="PagingLocationProperty"/></summary>
        public PagingLocation PagingLocation 
        {
            get 
            {
                return this._pagingLocation;
            }
            
            set
            {
                if (this._pagingLocation != value)
                {
                    DataObjectImpl.SetValue(this, PagingLocationProperty, value, null, ref this._pagingLocation);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="AllowEditingProperty"/></summary>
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
                    DataObjectImpl.SetValue(this, AllowEditingProperty, value, null, ref this._allowEditing);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="AllowFilteringProperty"/></summary>
        public FilterType AllowFiltering 
        {
            get 
            {
                return this._allowFiltering;
            }
            
            set
            {
                if (this._allowFiltering != value)
                {
                    DataObjectImpl.SetValue(this, AllowFilteringProperty, value, null, ref this._allowFiltering);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="IsAlternateRowsEnabledProperty"/></summary>
        public bool IsAlternateRowsEnabled 
        {
            get 
            {
                return this._isAlternateRowsEnabled;
            }
            
            set
            {
                if (this._isAlternateRowsEnabled != value)
                {
                    DataObjectImpl.SetValue(this, IsAlternateRowsEnabledProperty, value, null, ref this._isAlternateRowsEnabled);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="AlternateRowColorProperty"/></summary>
        public Color AlternateRowColor 
        {
            get 
            {
                return this._alternateRowColor;
            }
            
            set
            {
                if (this._alternateRowColor != value)
                {
                    DataObjectImpl.SetValue(this, AlternateRowColorProperty, value, null, ref this._alternateRowColor);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="VerticalGridLinesVisibleProperty"/></summary>
        public bool VerticalGridLinesVisible 
        {
            get 
            {
                return this._verticalGridLinesVisible;
            }
            
            set
            {
                if (this._verticalGridLinesVisible != value)
                {
                    DataObjectImpl.SetValue(this, VerticalGridLinesVisibleProperty, value, null, ref this._verticalGridLinesVisible);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="HorizontalGridLinesVisibleProperty"/></summary>
        public bool HorizontalGridLinesVisible 
        {
            get 
            {
                return this._horizontalGridLinesVisible;
            }
            
            set
            {
                if (this._horizontalGridLinesVisible != value)
                {
                    DataObjectImpl.SetValue(this, HorizontalGridLinesVisibleProperty, value, null, ref this._horizontalGridLinesVisible);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="ForegroundProperty"/></summary>
        public Color Foreground 
        {
            get 
            {
                return this._foreground;
            }
            
            set
            {
                if (this._foreground != value)
                {
                    DataObjectImpl.SetValue(this, ForegroundProperty, value, null, ref this._foreground);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="FontSizeProperty"/></summary>
        public double FontSize 
        {
            get 
            {
                return this._fontSize;
            }
            
            set
            {
                if (this._fontSize != value)
                {
                    DataObjectImpl.SetValue(this, FontSizeProperty, value, null, ref this._fontSize);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="FontFamilyProperty"/></summary>
        public string FontFamily 
        {
            get 
            {
                return this._fontFamily;
            }
            
            set
            {
                if (this._fontFamily != value)
                {
                    DataObjectImpl.ValidateStringValue(value, @"FontFamily");
                    
                    DataObjectImpl.SetValue(this, FontFamilyProperty, value, null, ref this._fontFamily);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="FontStyleProperty"/></summary>
        public FontStyle FontStyle 
        {
            get 
            {
                return this._fontStyle;
            }
            
            set
            {
                if (this._fontStyle != value)
                {
                    DataObjectImpl.SetValue(this, FontStyleProperty, value, null, ref this._fontStyle);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="IsHeaderVisibleProperty"/></summary>
        public bool IsHeaderVisible 
        {
            get 
            {
                return this._isHeaderVisible;
            }
            
            set
            {
                if (this._isHeaderVisible != value)
                {
                    DataObjectImpl.SetValue(this, IsHeaderVisibleProperty, value, null, ref this._isHeaderVisible);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="HeaderForegroundProperty"/></summary>
        public Color HeaderForeground 
        {
            get 
            {
                return this._headerForeground;
            }
            
            set
            {
                if (this._headerForeground != value)
                {
                    DataObjectImpl.SetValue(this, HeaderForegroundProperty, value, null, ref this._headerForeground);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="HeaderFontSizeProperty"/></summary>
        public double HeaderFontSize 
        {
            get 
            {
                return this._headerFontSize;
            }
            
            set
            {
                if (this._headerFontSize != value)
                {
                    DataObjectImpl.SetValue(this, HeaderFontSizeProperty, value, null, ref this._headerFontSize);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="HeaderFontFamilyProperty"/></summary>
        public string HeaderFontFamily 
        {
            get 
            {
                return this._headerFontFamily;
            }
            
            set
            {
                if (this._headerFontFamily != value)
                {
                    DataObjectImpl.ValidateStringValue(value, @"HeaderFontFamily");
                    
                    DataObjectImpl.SetValue(this, HeaderFontFamilyProperty, value, null, ref this._headerFontFamily);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="HeaderFontStyleProperty"/></summary>
        public FontStyle HeaderFontStyle 
        {
            get 
            {
                return this._headerFontStyle;
            }
            
            set
            {
                if (this._headerFontStyle != value)
                {
                    DataObjectImpl.SetValue(this, HeaderFontStyleProperty, value, null, ref this._headerFontStyle);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="HeaderBackgroundProperty"/></summary>
        public Color HeaderBackground 
        {
            get 
            {
                return this._headerBackground;
            }
            
            set
            {
                if (this._headerBackground != value)
                {
                    DataObjectImpl.SetValue(this, HeaderBackgroundProperty, value, null, ref this._headerBackground);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="BackgroundProperty"/></summary>
        public Color Background 
        {
            get 
            {
                return this._background;
            }
            
            set
            {
                if (this._background != value)
                {
                    DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref this._background);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="BorderColorProperty"/></summary>
        public Color BorderColor 
        {
            get 
            {
                return this._borderColor;
            }
            
            set
            {
                if (this._borderColor != value)
                {
                    DataObjectImpl.SetValue(this, BorderColorProperty, value, null, ref this._borderColor);
                }
            }
        }
        
        /// <summary>Gets or sets the value of the <see cref="BorderThicknessProperty"/></summary>
        public Thickness BorderThickness 
        {
            get 
            {
                return this._borderThickness;
            }
            
            set
            {
                if (this._borderThickness != value)
                {
                    DataObjectImpl.SetValue(this, BorderThicknessProperty, value, null, ref this._borderThickness);
                }
            }
        }
    }
}
