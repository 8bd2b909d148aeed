using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Controls {
    /// <summary>
    /// A grid control.
    /// </summary>
    [GeneratedCode( "Infragistics.Models.Data.Language", "1.0.0.0" )]
    public partial class Grid : Control {

        /// <summary>
        /// Initializes the object to its default values.
        /// </summary>
        private void Initialize() {
            var thickness = new Thickness(1);

            this.Color = Colors.White;
            this.RowHeight = 32;
            this.PageSize = 50;
            this.PagingLocation = PagingLocation.None;
            this.AlternateRowColor = Color.FromArgb(8, 0, 0, 0);
            this.VerticalGridLinesVisible = true;
            this.HorizontalGridLinesVisible = true;
            this.Foreground = Color.FromArgb(255, 40, 40, 40);
            this.FontSize = 13.0;
            this.FontFamily = "Open Sans";
            this.FontStyle = FontStyle.Normal;
            this.IsHeaderVisible = true;
            this.HeaderForeground = Color.FromArgb(255, 40, 40, 40);
            this.HeaderFontSize = 13.0;
            this.HeaderFontFamily = "Open Sans";
            this.HeaderFontStyle = FontStyle.Normal;
            this.HeaderBackground = Color.FromArgb(255, 226, 226, 226);
            this.Background = Color.FromArgb(255, 255, 255, 255);
            this.BorderColor = Color.FromArgb(255, 185, 185, 185);
            this.BorderThickness = thickness;
        }

        /// <summary>
        /// Creates the default value for the <see cref="BorderThickness"/> property.
        /// </summary>
        private static Thickness CreateBorderThicknessPropertyDefaultValue() {
            Thickness value = new Thickness(1);
            return value;
        }
        #region Properties
        /// <summary>
        /// Identifies the <see cref="Color"/> property.
        /// </summary>
        public static readonly DataProperty ColorProperty;

        /// <summary>
        /// Gets or sets the color of the control.
        /// </summary>
        public global::System.Windows.Media.Color Color {
            get {
                return this._color;
            }
            set {
                global::System.Windows.Media.Color oldValue = this._color;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<global::System.Windows.Media.Color>( this, ColorProperty, value, null, ref this._color );
                }
            }
        }
        private global::System.Windows.Media.Color _color;

        /// <summary>
        /// Identifies the <see cref="HeaderRow"/> property.
        /// </summary>
        public static readonly DataProperty HeaderRowProperty;

        /// <summary>
        /// Gets or sets the header row for the control.
        /// </summary>
        public Infragistics.Prototypes.Model.Views.Controls.GridHeaderRow HeaderRow {
            get {
                return this._headerRow;
            }
            set {
                Infragistics.Prototypes.Model.Views.Controls.GridHeaderRow oldValue = this._headerRow;
                if ( oldValue != value ) {
                    DataObjectImpl.SetDataObjectValue<Infragistics.Prototypes.Model.Views.Controls.GridHeaderRow>( this, HeaderRowProperty, value, null, ref this._headerRow );
                }
            }
        }
        private Infragistics.Prototypes.Model.Views.Controls.GridHeaderRow _headerRow;

        /// <summary>
        /// Identifies the <see cref="Columns"/> property.
        /// </summary>
        public static readonly DataProperty ColumnsProperty;

        /// <summary>
        /// Gets the collection of columns for the control.
        /// </summary>
        public DataCollection<Infragistics.Prototypes.Model.Views.Controls.GridColumn> Columns {
            get {
                if ( this._columns == null ) {
                    this._columns = new DataCollection<Infragistics.Prototypes.Model.Views.Controls.GridColumn>( this, ColumnsProperty );
                    DataObjectImpl.NotifyCollectionCreated( this, ColumnsProperty, _columns );
                }
                
                return this._columns;
            }
        }
        private DataCollection<Infragistics.Prototypes.Model.Views.Controls.GridColumn> _columns;

        /// <summary>
        /// Identifies the <see cref="Rows"/> property.
        /// </summary>
        public static readonly DataProperty RowsProperty;

        /// <summary>
        /// Gets the collection of data rows for the grid.
        /// </summary>
        public DataCollection<Infragistics.Prototypes.Model.Views.Controls.GridRow> Rows {
            get {
                if ( this._rows == null ) {
                    this._rows = new DataCollection<Infragistics.Prototypes.Model.Views.Controls.GridRow>( this, RowsProperty );
                    DataObjectImpl.NotifyCollectionCreated( this, RowsProperty, _rows );
                }
                
                return this._rows;
            }
        }
        private DataCollection<Infragistics.Prototypes.Model.Views.Controls.GridRow> _rows;

        /// <summary>
        /// Identifies the <see cref="RowHeight"/> property.
        /// </summary>
        public static readonly DataProperty RowHeightProperty;

        /// <summary>
        /// Gets or sets the height of the data rows.
        /// </summary>
        public int RowHeight {
            get {
                return this._rowHeight;
            }
            set {
                int oldValue = this._rowHeight;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<int>( this, RowHeightProperty, value, null, ref this._rowHeight );
                }
            }
        }
        private int _rowHeight;

        /// <summary>
        /// Identifies the <see cref="PageSize"/> property.
        /// </summary>
        public static readonly DataProperty PageSizeProperty;

        /// <summary>
        /// Gets or sets the page size for the grid if paging is enabled.
        /// </summary>
        public int PageSize {
            get {
                return this._pageSize;
            }
            set {
                int oldValue = this._pageSize;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<int>( this, PageSizeProperty, value, null, ref this._pageSize );
                }
            }
        }
        private int _pageSize;

        /// <summary>
        /// Identifies the <see cref="PagingLocation"/> property.
        /// </summary>
        public static readonly DataProperty PagingLocationProperty;

        /// <summary>
        /// Gets or sets where the paging controls for the grid should be located.
        /// </summary>
        public Infragistics.Prototypes.Model.Views.Controls.PagingLocation PagingLocation {
            get {
                return this._pagingLocation;
            }
            set {
                Infragistics.Prototypes.Model.Views.Controls.PagingLocation oldValue = this._pagingLocation;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<Infragistics.Prototypes.Model.Views.Controls.PagingLocation>( this, PagingLocationProperty, value, null, ref this._pagingLocation );
                }
            }
        }
        private Infragistics.Prototypes.Model.Views.Controls.PagingLocation _pagingLocation;

        /// <summary>
        /// Identifies the <see cref="AllowEditing"/> property.
        /// </summary>
        public static readonly DataProperty AllowEditingProperty;

        /// <summary>
        /// Gets or sets whether end users can edit values in the grid.
        /// </summary>
        public bool AllowEditing {
            get {
                return this._allowEditing;
            }
            set {
                bool oldValue = this._allowEditing;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<bool>( this, AllowEditingProperty, value, null, ref this._allowEditing );
                }
            }
        }
        private bool _allowEditing;

        /// <summary>
        /// Identifies the <see cref="AllowFiltering"/> property.
        /// </summary>
        public static readonly DataProperty AllowFilteringProperty;

        /// <summary>
        /// Gets or sets whether end users are allowed to apply filters to data in the grid.
        /// </summary>
        public Infragistics.Prototypes.Model.Views.Controls.FilterType AllowFiltering {
            get {
                return this._allowFiltering;
            }
            set {
                Infragistics.Prototypes.Model.Views.Controls.FilterType oldValue = this._allowFiltering;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<Infragistics.Prototypes.Model.Views.Controls.FilterType>( this, AllowFilteringProperty, value, null, ref this._allowFiltering );
                }
            }
        }
        private Infragistics.Prototypes.Model.Views.Controls.FilterType _allowFiltering;

        /// <summary>
        /// Identifies the <see cref="IsAlternateRowsEnabled"/> property.
        /// </summary>
        public static readonly DataProperty IsAlternateRowsEnabledProperty;

        /// <summary>
        /// Gets or sets whether the control will render alternate rows different from normal rows.
        /// </summary>
        public bool IsAlternateRowsEnabled {
            get {
                return this._isAlternateRowsEnabled;
            }
            set {
                bool oldValue = this._isAlternateRowsEnabled;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<bool>( this, IsAlternateRowsEnabledProperty, value, null, ref this._isAlternateRowsEnabled );
                }
            }
        }
        private bool _isAlternateRowsEnabled;

        /// <summary>
        /// Identifies the <see cref="AlternateRowColor"/> property.
        /// </summary>
        public static readonly DataProperty AlternateRowColorProperty;

        /// <summary>
        /// Gets or sets the color to use for alternate rows.
        /// </summary>
        public global::System.Windows.Media.Color AlternateRowColor {
            get {
                return this._alternateRowColor;
            }
            set {
                global::System.Windows.Media.Color oldValue = this._alternateRowColor;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<global::System.Windows.Media.Color>( this, AlternateRowColorProperty, value, null, ref this._alternateRowColor );
                }
            }
        }
        private global::System.Windows.Media.Color _alternateRowColor;

        /// <summary>
        /// Identifies the <see cref="VerticalGridLinesVisible"/> property.
        /// </summary>
        public static readonly DataProperty VerticalGridLinesVisibleProperty;

        /// <summary>
        /// Gets or sets whether vertical gridlines should be visible within the grid.
        /// </summary>
        public bool VerticalGridLinesVisible {
            get {
                return this._verticalGridLinesVisible;
            }
            set {
                bool oldValue = this._verticalGridLinesVisible;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<bool>( this, VerticalGridLinesVisibleProperty, value, null, ref this._verticalGridLinesVisible );
                }
            }
        }
        private bool _verticalGridLinesVisible;

        /// <summary>
        /// Identifies the <see cref="HorizontalGridLinesVisible"/> property.
        /// </summary>
        public static readonly DataProperty HorizontalGridLinesVisibleProperty;

        /// <summary>
        /// Gets or sets whether horizontal gridlines should be visible within the grid.
        /// </summary>
        public bool HorizontalGridLinesVisible {
            get {
                return this._horizontalGridLinesVisible;
            }
            set {
                bool oldValue = this._horizontalGridLinesVisible;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<bool>( this, HorizontalGridLinesVisibleProperty, value, null, ref this._horizontalGridLinesVisible );
                }
            }
        }
        private bool _horizontalGridLinesVisible;

        /// <summary>
        /// Identifies the <see cref="Foreground"/> property.
        /// </summary>
        public static readonly DataProperty ForegroundProperty;

        /// <summary>
        /// Gets or sets the color of the foreground.
        /// </summary>
        public global::System.Windows.Media.Color Foreground {
            get {
                return this._foreground;
            }
            set {
                global::System.Windows.Media.Color oldValue = this._foreground;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<global::System.Windows.Media.Color>( this, ForegroundProperty, value, null, ref this._foreground );
                }
            }
        }
        private global::System.Windows.Media.Color _foreground;

        /// <summary>
        /// Identifies the <see cref="FontSize"/> property.
        /// </summary>
        public static readonly DataProperty FontSizeProperty;

        /// <summary>
        /// Gets or sets the size of the font.
        /// </summary>
        public double FontSize {
            get {
                return this._fontSize;
            }
            set {
                double oldValue = this._fontSize;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<double>( this, FontSizeProperty, value, null, ref this._fontSize );
                }
            }
        }
        private double _fontSize;

        /// <summary>
        /// Identifies the <see cref="FontFamily"/> property.
        /// </summary>
        public static readonly DataProperty FontFamilyProperty;

        /// <summary>
        /// Gets or sets the font family.
        /// </summary>
        public string FontFamily {
            get {
                return this._fontFamily;
            }
            set {
                string oldValue = this._fontFamily;
                if ( oldValue != value ) {
                    DataObjectImpl.ValidateStringValue( value, "FontFamily" );
                    DataObjectImpl.SetValue<string>( this, FontFamilyProperty, value, null, ref this._fontFamily );
                }
            }
        }
        private string _fontFamily;

        /// <summary>
        /// Identifies the <see cref="FontStyle"/> property.
        /// </summary>
        public static readonly DataProperty FontStyleProperty;

        /// <summary>
        /// Gets or sets the font style.
        /// </summary>
        public FontStyle FontStyle {
            get {
                return this._fontStyle;
            }
            set {
                FontStyle oldValue = this._fontStyle;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<FontStyle>( this, FontStyleProperty, value, null, ref this._fontStyle );
                }
            }
        }
        private FontStyle _fontStyle;

        /// <summary>
        /// Identifies the <see cref="IsHeaderVisible"/> property.
        /// </summary>
        public static readonly DataProperty IsHeaderVisibleProperty;

        /// <summary>
        /// Gets or sets whether the header should be visible at runtime.
        /// </summary>
        public bool IsHeaderVisible {
            get {
                return this._isHeaderVisible;
            }
            set {
                bool oldValue = this._isHeaderVisible;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<bool>( this, IsHeaderVisibleProperty, value, null, ref this._isHeaderVisible );
                }
            }
        }
        private bool _isHeaderVisible;

        /// <summary>
        /// Identifies the <see cref="HeaderForeground"/> property.
        /// </summary>
        public static readonly DataProperty HeaderForegroundProperty;

        /// <summary>
        /// Gets or sets the color of the header foreground.
        /// </summary>
        public global::System.Windows.Media.Color HeaderForeground {
            get {
                return this._headerForeground;
            }
            set {
                global::System.Windows.Media.Color oldValue = this._headerForeground;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<global::System.Windows.Media.Color>( this, HeaderForegroundProperty, value, null, ref this._headerForeground );
                }
            }
        }
        private global::System.Windows.Media.Color _headerForeground;

        /// <summary>
        /// Identifies the <see cref="HeaderFontSize"/> property.
        /// </summary>
        public static readonly DataProperty HeaderFontSizeProperty;

        /// <summary>
        /// Gets or sets the size of the font used for the header.
        /// </summary>
        public double HeaderFontSize {
            get {
                return this._headerFontSize;
            }
            set {
                double oldValue = this._headerFontSize;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<double>( this, HeaderFontSizeProperty, value, null, ref this._headerFontSize );
                }
            }
        }
        private double _headerFontSize;

        /// <summary>
        /// Identifies the <see cref="HeaderFontFamily"/> property.
        /// </summary>
        public static readonly DataProperty HeaderFontFamilyProperty;

        /// <summary>
        /// Gets or sets the font family used for the header.
        /// </summary>
        public string HeaderFontFamily {
            get {
                return this._headerFontFamily;
            }
            set {
                string oldValue = this._headerFontFamily;
                if ( oldValue != value ) {
                    DataObjectImpl.ValidateStringValue( value, "HeaderFontFamily" );
                    DataObjectImpl.SetValue<string>( this, HeaderFontFamilyProperty, value, null, ref this._headerFontFamily );
                }
            }
        }
        private string _headerFontFamily;

        /// <summary>
        /// Identifies the <see cref="HeaderFontStyle"/> property.
        /// </summary>
        public static readonly DataProperty HeaderFontStyleProperty;

        /// <summary>
        /// Gets or sets the font style used for the header.
        /// </summary>
        public FontStyle HeaderFontStyle {
            get {
                return this._headerFontStyle;
            }
            set {
                FontStyle oldValue = this._headerFontStyle;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<FontStyle>( this, HeaderFontStyleProperty, value, null, ref this._headerFontStyle );
                }
            }
        }
        private FontStyle _headerFontStyle;

        /// <summary>
        /// Identifies the <see cref="HeaderBackground"/> property.
        /// </summary>
        public static readonly DataProperty HeaderBackgroundProperty;

        /// <summary>
        /// Gets or sets the background of the header.
        /// </summary>
        public global::System.Windows.Media.Color HeaderBackground {
            get {
                return this._headerBackground;
            }
            set {
                global::System.Windows.Media.Color oldValue = this._headerBackground;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<global::System.Windows.Media.Color>( this, HeaderBackgroundProperty, value, null, ref this._headerBackground );
                }
            }
        }
        private global::System.Windows.Media.Color _headerBackground;

        /// <summary>
        /// Identifies the <see cref="Background"/> property.
        /// </summary>
        public static readonly DataProperty BackgroundProperty;

        /// <summary>
        /// Gets or sets the background of the control.
        /// </summary>
        public global::System.Windows.Media.Color Background {
            get {
                return this._background;
            }
            set {
                global::System.Windows.Media.Color oldValue = this._background;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<global::System.Windows.Media.Color>( this, BackgroundProperty, value, null, ref this._background );
                }
            }
        }
        private global::System.Windows.Media.Color _background;

        /// <summary>
        /// Identifies the <see cref="BorderColor"/> property.
        /// </summary>
        public static readonly DataProperty BorderColorProperty;

        /// <summary>
        /// Gets or sets the color of the border around the control.
        /// </summary>
        public global::System.Windows.Media.Color BorderColor {
            get {
                return this._borderColor;
            }
            set {
                global::System.Windows.Media.Color oldValue = this._borderColor;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<global::System.Windows.Media.Color>( this, BorderColorProperty, value, null, ref this._borderColor );
                }
            }
        }
        private global::System.Windows.Media.Color _borderColor;

        /// <summary>
        /// Identifies the <see cref="BorderThickness"/> property.
        /// </summary>
        public static readonly DataProperty BorderThicknessProperty;

        /// <summary>
        /// Gets or sets the thickness of the border around the control.
        /// </summary>
        public global::System.Windows.Thickness BorderThickness {
            get {
                return this._borderThickness;
            }
            set {
                global::System.Windows.Thickness oldValue = this._borderThickness;
                if ( oldValue != value ) {
                    DataObjectImpl.SetValue<global::System.Windows.Thickness>( this, BorderThicknessProperty, value, null, ref this._borderThickness );
                }
            }
        }
        private global::System.Windows.Thickness _borderThickness;
        #endregion // Properties
        #region Methods
        /// <summary>
        /// Returns a collection of child <see cref="Control"/>s.
        /// </summary>
        public IDataCollection Children {
            get {
                return this.Rows;
            }
        }
        /// <summary>
        /// Returns the number of rows in the grid.
        /// </summary>
        public int Count {
            get {
                return this.Rows.Count;
            }
        }
        /// <summary>
        /// Retrieves the corresponding column object for the given ID.
        /// </summary>
        /// <param name="id">The value to use when retrieving a column.</param>
        public GridColumn GetColumn(string id) {
            return Columns.FirstOrDefault(c => c.ColumnId == id);
        }
        /// <summary>
        /// Loads the default state for the object.
        /// </summary>
        /// <param name="obj">The object to load.</param>
        private static void LoadDefault( DataObject obj ) {
            Grid control = ( Grid )obj;
            control.Columns.Add(new GridColumn() { Header = SR.GridSampleColumnName(1), Type = GridColumnType.Text, Width = 166 });
            control.Columns.Add(new GridColumn() { Header = SR.GridSampleColumnName(2), Type = GridColumnType.Text, Width = 166 });
            control.Columns.Add(new GridColumn() { Header = SR.GridSampleColumnName(3), Type = GridColumnType.Text, Width = 166 });
        }
        /// <summary>
        /// Returns the <see cref="Control"/>, itself.
        /// </summary>
        public Control Control {
            get {
                return this;
            }
        }
        
        /// <summary>
        /// Creates the header row, using the current row height.
        /// </summary>
        private void OnInitialized() {
            this.HeaderRow = new GridHeaderRow() { Height = this.RowHeight };
        }
        #endregion // Methods
    }
}
