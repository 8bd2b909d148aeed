/*
 * Describes the Grid control to a generic data-object framework and routes its property values
 * through that framework. The static constructor builds one shared DataType descriptor, then a
 * DataProperty with a default value for each grid property, then design metadata for the type and
 * for several properties. LoadTypeMembers is handed to that DataType as the callback that lists
 * the 26 properties. GetValue and SetValue map a DataProperty to the matching public property,
 * bucketing first by name length, and pass anything unmatched to the Control base. WriteValues
 * serializes the backing fields in the same order LoadTypeMembers lists them, then the base
 * fields. The instance constructor sets defaults and then builds the header row.
 */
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
    public partial class Grid : Control {

        /// <summary>
        /// A static <see cref="DataType"/> instance that defines the data type of the <see cref="Grid"/> type.
        /// </summary>
        public static readonly DataType DataTypeInstance;

        /// <summary>
        /// This is a wrapper for the static <see cref="DataTypeInstance"/> property.
        /// </summary>
        public override DataType GetDataType() {
            // Every Grid instance returns the same static descriptor built in the static
            // constructor, so type-level lookups need no per-instance state.
            return DataTypeInstance;
        }

        /// <summary>
        /// Writes the values from this object.
        /// </summary>
        /// <param name="writer">The <see cref="IDataPropertyWriter"/> to use to write the object out.</param>
        protected override void WriteValues(IDataPropertyWriter writer) {
            // The raw backing fields are written rather than the public properties. For Columns
            // and Rows this matters: their getters lazily create the collection, while the fields
            // are still null on a grid whose collections were never touched. The writer therefore
            // receives null instead of a freshly created empty collection.
            writer.WriteObject(ColorProperty, this._color);
            writer.WriteDataObject(HeaderRowProperty, this._headerRow);
            // Columns and Rows are written as collections. HeaderRow, on the line above, goes
            // through WriteDataObject because it is a single nested data object rather than a
            // list.
            writer.WriteCollection(ColumnsProperty, this._columns);
            writer.WriteCollection(RowsProperty, this._rows);
            // RowHeight and PageSize are plain ints. Their defaults of 32 and 50 come from
            // Initialize, not from the DataProperty defaults, although the two sources hold the
            // same numbers.
            writer.WriteInt(RowHeightProperty, this._rowHeight);
            writer.WriteInt(PageSizeProperty, this._pageSize);
            // Enum values are boxed to Enum and written together with the Flags of their own
            // DataType. Here that is PagingLocationDataType, while FontStyle and HeaderFontStyle
            // below share FontStyleDataType.
            writer.WriteEnum(PagingLocationProperty, (Enum)this._pagingLocation, PagingLocationDataType.Instance.Flags);
            writer.WriteBool(AllowEditingProperty, this._allowEditing);
            writer.WriteObject(AllowFilteringProperty, this._allowFiltering);
            writer.WriteBool(IsAlternateRowsEnabledProperty, this._isAlternateRowsEnabled);
            // Color values such as AlternateRowColor go through WriteObject, as do the Thickness
            // and the FilterType fields, instead of a typed writer method.
            writer.WriteObject(AlternateRowColorProperty, this._alternateRowColor);
            writer.WriteBool(VerticalGridLinesVisibleProperty, this._verticalGridLinesVisible);
            writer.WriteBool(HorizontalGridLinesVisibleProperty, this._horizontalGridLinesVisible);
            writer.WriteObject(ForegroundProperty, this._foreground);
            // FontSize and HeaderFontSize are doubles with a default of 13.0. FontFamily and
            // HeaderFontFamily, written just after them, are strings that have passed
            // ValidateStringValue in their setters before being stored.
            writer.WriteDouble(FontSizeProperty, this._fontSize);
            writer.WriteString(FontFamilyProperty, this._fontFamily);
            writer.WriteEnum(FontStyleProperty, (Enum)this._fontStyle, FontStyleDataType.Instance.Flags);
            writer.WriteBool(IsHeaderVisibleProperty, this._isHeaderVisible);
            writer.WriteObject(HeaderForegroundProperty, this._headerForeground);
            writer.WriteDouble(HeaderFontSizeProperty, this._headerFontSize);
            writer.WriteString(HeaderFontFamilyProperty, this._headerFontFamily);
            writer.WriteEnum(HeaderFontStyleProperty, (Enum)this._headerFontStyle, FontStyleDataType.Instance.Flags);
            writer.WriteObject(HeaderBackgroundProperty, this._headerBackground);
            writer.WriteObject(BackgroundProperty, this._background);
            writer.WriteObject(BorderColorProperty, this._borderColor);
            // BorderThickness is the last field of this type. The base call that follows must stay
            // after it so the inherited Control properties are written once the Grid's own fields
            // are done.
            writer.WriteObject(BorderThicknessProperty, this._borderThickness);

            // We always call the base, as it will handle writing the base-level
            // properties even if we don't handle any properties here.
            base.WriteValues(writer);
        }

        /// <summary>
        /// Get the value for the specified property.
        /// </summary>
        /// <param name="prop">The <see cref="DataProperty"/> to lookup.</param>
        /// <param name="createDefaultInstance">Whether the object to create an instance of the property if it has not yet been intialized.</param>
        /// <returns>The value of the property.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance) {
            // Switching on the name length narrows each lookup to a few equality checks. For
            // example, FontSizeProperty has the name "FontSize", which is 8 characters long, so it
            // lands in case 8. The PageSize check fails and the FontSize check returns the value.
            // Each case label must equal the length of the name passed to DataProperty.Create in
            // the static constructor. If a property is renamed without its check being moved to
            // the matching case, the lookup falls through to base.GetValue.
            switch (prop.Name.Length) {
                case 4:
                    // Rows
                    if (prop == RowsProperty) {
                        // The Rows getter creates the collection on first access. Rows and Columns
                        // are therefore returned non-null here whatever createDefaultInstance
                        // says, because this method never reads that flag.
                        return this.Rows;
                    }
                    break;
                case 5:
                    // Color
                    if (prop == ColorProperty) {
                        // Value-type results such as Color, int, bool and double are returned
                        // boxed as object.
                        return this.Color;
                    }
                    break;
                case 7:
                    // Columns
                    if (prop == ColumnsProperty) {
                        // Columns behaves like Rows above: reading it through GetValue also
                        // creates and registers the collection if it does not exist yet.
                        return this.Columns;
                    }
                    break;
                case 8:
                    // PageSize
                    if (prop == PageSizeProperty) {
                        return this.PageSize;
                    }
                    
                    // FontSize
                    if (prop == FontSizeProperty) {
                        return this.FontSize;
                    }
                    break;
                case 9:
                    // HeaderRow
                    if (prop == HeaderRowProperty) {
                        // HeaderRow can be null here, since the field only gets a value once
                        // OnInitialized runs or a caller assigns one.
                        return this.HeaderRow;
                    }

                    // RowHeight
                    if (prop == RowHeightProperty) {
                        return this.RowHeight;
                    }

                    // FontStyle
                    if (prop == FontStyleProperty) {
                        return this.FontStyle;
                    }
                    break;
                case 10:
                    // Foreground
                    if (prop == ForegroundProperty) {
                        return this.Foreground;
                    }

                    // FontFamily
                    if (prop == FontFamilyProperty) {
                        return this.FontFamily;
                    }

                    // Background
                    if (prop == BackgroundProperty) {
                        return this.Background;
                    }
                    break;
                case 11:
                    // BorderColor
                    if (prop == BorderColorProperty) {
                        return this.BorderColor;
                    }
                    break;
                case 12:
                    // AllowEditing
                    if (prop == AllowEditingProperty) {
                        return this.AllowEditing;
                    }
                    break;
                case 14:
                    // PagingLocation
                    if (prop == PagingLocationProperty) {
                        // PagingLocation, AllowFiltering and HeaderFontSize all have 14-character
                        // names. They are checked in turn, and the first identity match wins.
                        return this.PagingLocation;
                    }

                    // AllowFiltering
                    if (prop == AllowFilteringProperty) {
                        return this.AllowFiltering;
                    }

                    // HeaderFontSize
                    if (prop == HeaderFontSizeProperty) {
                        return this.HeaderFontSize;
                    }
                    break;
                case 15:
                    // IsHeaderVisible
                    if (prop == IsHeaderVisibleProperty) {
                        return this.IsHeaderVisible;
                    }

                    // HeaderFontStyle
                    if (prop == HeaderFontStyleProperty) {
                        return this.HeaderFontStyle;
                    }

                    // BorderThickness
                    if (prop == BorderThicknessProperty) {
                        return this.BorderThickness;
                    }
                    break;
                case 16:
                    // HeaderForeground
                    if (prop == HeaderForegroundProperty) {
                        return this.HeaderForeground;
                    }

                    // HeaderFontFamily
                    if (prop == HeaderFontFamilyProperty) {
                        return this.HeaderFontFamily;
                    }

                    // HeaderBackground
                    if (prop == HeaderBackgroundProperty) {
                        return this.HeaderBackground;
                    }
                    break;
                case 17:
                    // AlternateRowColor
                    if (prop == AlternateRowColorProperty) {
                        return this.AlternateRowColor;
                    }
                    break;
                case 22:
                    // IsAlternateRowsEnabled
                    if (prop == IsAlternateRowsEnabledProperty) {
                        return this.IsAlternateRowsEnabled;
                    }
                    break;
                case 24:
                    // VerticalGridLinesVisible
                    if (prop == VerticalGridLinesVisibleProperty) {
                        return this.VerticalGridLinesVisible;
                    }
                    break;
                case 26:
                    // HorizontalGridLinesVisible
                    if (prop == HorizontalGridLinesVisibleProperty) {
                        return this.HorizontalGridLinesVisible;
                    }
                    break;
            }

            // Properties declared on Control, and any DataProperty that matched none of the checks
            // above, are resolved by the base class.
            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Set the value for the specified property.
        /// </summary>
        /// <param name="prop">The <see cref="DataProperty"/> to lookup.</param>
        /// <param name="value">The new value to set.</param>
        protected override void SetValue(DataProperty prop, object value) {
            // The same length-bucketing as GetValue is used here. Each value is cast straight to
            // the property's type, so the boxed type must match exactly. For example,
            // SetValue(FontSizeProperty, 14) boxes an int and fails the unboxing cast to double,
            // whereas 14.0 succeeds. A null value for a value-type property such as Color also
            // fails at the cast.
            switch (prop.Name.Length) {
                case 4:
                    // Rows
                    if (prop == RowsProperty) {
                        // Rows is exposed read-only, so this path calls
                        // ThrowCannotSetCollectionProperty instead of assigning a value. If that
                        // call ever returned, the break below would pass the property on to
                        // base.SetValue.
                        DataObjectImpl.ThrowCannotSetCollectionProperty("Rows");
                    }
                    break;
                case 5:
                    // Color
                    if (prop == ColorProperty) {
                        // Assigning through the public property runs its setter. When the new
                        // Color equals the current one, DataObjectImpl.SetValue is skipped, so
                        // setting an unchanged value here has no effect.
                        this.Color = (Color)value;
                        return;
                    }
                    break;
                case 7:
                    // Columns
                    if (prop == ColumnsProperty) {
                        // Columns is read-only in the same way as Rows, so setting it takes the
                        // same throwing path.
                        DataObjectImpl.ThrowCannotSetCollectionProperty("Columns");
                    }
                    break;
                case 8:
                    // PageSize
                    if (prop == PageSizeProperty) {
                        this.PageSize = (int)value;
                        return;
                    }

                    // FontSize
                    if (prop == FontSizeProperty) {
                        this.FontSize = (double)value;
                        return;
                    }
                    break;
                case 9:
                    // HeaderRow
                    if (prop == HeaderRowProperty) {
                        // The HeaderRow setter stores the value through SetDataObjectValue rather
                        // than SetValue, because the value is a nested data object. A null value
                        // passes the cast and is handed to that setter.
                        this.HeaderRow = (GridHeaderRow)value;
                        return;
                    }

                    // RowHeight
                    if (prop == RowHeightProperty) {
                        this.RowHeight = (int)value;
                        return;
                    }

                    // FontStyle
                    if (prop == FontStyleProperty) {
                        this.FontStyle = (FontStyle)value;
                        return;
                    }
                    break;
                case 10:
                    // Foreground
                    if (prop == ForegroundProperty) {
                        this.Foreground = (Color)value;
                        return;
                    }

                    // FontFamily
                    if (prop == FontFamilyProperty) {
                        // The FontFamily setter calls ValidateStringValue before storing the new
                        // value, and only when the value differs from the current one.
                        this.FontFamily = (string)value;
                        return;
                    }

                    // Background
                    if (prop == BackgroundProperty) {
                        this.Background = (Color)value;
                        return;
                    }
                    break;
                case 11:
                    // BorderColor
                    if (prop == BorderColorProperty) {
                        this.BorderColor = (Color)value;
                        return;
                    }
                    break;
                case 12:
                    // AllowEditing
                    if (prop == AllowEditingProperty) {
                        this.AllowEditing = (bool)value;
                        return;
                    }
                    break;
                case 14:
                    // PagingLocation
                    if (prop == PagingLocationProperty) {
                        this.PagingLocation = (PagingLocation)value;
                        return;
                    }

                    // AllowFiltering
                    if (prop == AllowFilteringProperty) {
                        // AllowFiltering is typed as the FilterType enum, so the boxed value must
                        // be a FilterType. A boxed bool, for instance, fails the cast.
                        this.AllowFiltering = (FilterType)value;
                        return;
                    }

                    // HeaderFontSize
                    if (prop == HeaderFontSizeProperty) {
                        this.HeaderFontSize = (double)value;
                        return;
                    }
                    break;
                case 15:
                    // IsHeaderVisible
                    if (prop == IsHeaderVisibleProperty) {
                        this.IsHeaderVisible = (bool)value;
                        return;
                    }

                    // HeaderFontStyle
                    if (prop == HeaderFontStyleProperty) {
                        this.HeaderFontStyle = (FontStyle)value;
                        return;
                    }

                    // BorderThickness
                    if (prop == BorderThicknessProperty) {
                        // Thickness is a struct, so the assignment stores a copy of the unboxed
                        // value in the backing field.
                        this.BorderThickness = (Thickness)value;
                        return;
                    }
                    break;
                case 16:
                    // HeaderForeground
                    if (prop == HeaderForegroundProperty) {
                        this.HeaderForeground = (Color)value;
                        return;
                    }

                    // HeaderFontFamily
                    if (prop == HeaderFontFamilyProperty) {
                        this.HeaderFontFamily = (string)value;
                        return;
                    }

                    // HeaderBackground
                    if (prop == HeaderBackgroundProperty) {
                        this.HeaderBackground = (Color)value;
                        return;
                    }
                    break;
                case 17:
                    // AlternateRowColor
                    if (prop == AlternateRowColorProperty) {
                        this.AlternateRowColor = (Color)value;
                        return;
                    }
                    break;
                case 22:
                    // IsAlternateRowsEnabled
                    if (prop == IsAlternateRowsEnabledProperty) {
                        this.IsAlternateRowsEnabled = (bool)value;
                        return;
                    }
                    break;
                case 24:
                    // VerticalGridLinesVisible
                    if (prop == VerticalGridLinesVisibleProperty) {
                        this.VerticalGridLinesVisible = (bool)value;
                        return;
                    }
                    break;
                case 26:
                    // HorizontalGridLinesVisible
                    if (prop == HorizontalGridLinesVisibleProperty) {
                        this.HorizontalGridLinesVisible = (bool)value;
                        return;
                    }
                    break;
            }

            // Anything not handled above, including Control's own properties, is set by the base
            // class.
            base.SetValue(prop, value);
        }

        /// <summary>
        /// Loads the type's <see cref="DataMember"/>s into the specified collection.
        /// </summary>
        /// <param name="collection">The <see cref="DataMember"/> collection to load.</param>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection) {
            // This capacity initialization should be done to ensure we don't
            // bog down while we add all of the members in one shot below.
            collection.Capacity = 26;

            // Color
            collection.Add(ColorProperty);

            // HeaderRow
            collection.Add(HeaderRowProperty);

            // Columns
            collection.Add(ColumnsProperty);

            // Rows
            collection.Add(RowsProperty);

            // RowHeight
            collection.Add(RowHeightProperty);

            // PageSize
            collection.Add(PageSizeProperty);

            // PagingLocation
            collection.Add(PagingLocationProperty);

            // AllowEditing
            collection.Add(AllowEditingProperty);

            // AllowFiltering
            collection.Add(AllowFilteringProperty);

            // IsAlternateRowsEnabled
            collection.Add(IsAlternateRowsEnabledProperty);

            // AlternateRowColor
            collection.Add(AlternateRowColorProperty);

            // VerticalGridLinesVisible
            collection.Add(VerticalGridLinesVisibleProperty);

            // HorizontalGridLinesVisible
            collection.Add(HorizontalGridLinesVisibleProperty);

            // Foreground
            collection.Add(ForegroundProperty);

            // FontSize
            collection.Add(FontSizeProperty);

            // FontFamily
            collection.Add(FontFamilyProperty);

            // FontStyle
            collection.Add(FontStyleProperty);

            // IsHeaderVisible
            collection.Add(IsHeaderVisibleProperty);

            // HeaderForeground
            collection.Add(HeaderForegroundProperty);

            // HeaderFontSize
            collection.Add(HeaderFontSizeProperty);

            // HeaderFontFamily
            collection.Add(HeaderFontFamilyProperty);

            // HeaderFontStyle
            collection.Add(HeaderFontStyleProperty);

            // HeaderBackground
            collection.Add(HeaderBackgroundProperty);

            // Background
            collection.Add(BackgroundProperty);

            // BorderColor
            collection.Add(BorderColorProperty);

            // BorderThickness
            collection.Add(BorderThicknessProperty);
        }
        #region Design Metadata

        /// <summary>
        /// A static constructor called before the first instance of this type is constructed and after the static instances of the <see cref="DataProperty"/> fields are constructed.
        /// </summary>
        static Grid() {
            // The DataType must be created first because every DataProperty.Create call below
            // passes DataTypeInstance as its owner. Its arguments name Control as the base type,
            // supply a factory that builds a Grid with the parameterless constructor, and pass
            // LoadTypeMembers as the member callback. That callback reads the static property
            // fields, so they must all be assigned before the DataType invokes it. The default
            // values given to each DataProperty here repeat those set in Initialize, such as
            // RowHeight 32, PageSize 50 and a Thickness of 1, so changing a default means changing
            // both places.
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "Grid", DataTypeKind.Class, typeof(Grid), typeof(Control), null, t => new Grid(), LoadTypeMembers, null);

            // Color
            ColorProperty = DataProperty.Create(DataTypeInstance, "Color", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, Colors.White, DataPropertyFlags.None);

            // HeaderRow
            HeaderRowProperty = DataProperty.Create(DataTypeInstance, "HeaderRow", typeof(GridHeaderRow), null, DataPropertyFlags.None);

            // Columns
            ColumnsProperty = DataProperty.Create(DataTypeInstance, "Columns", typeof(DataCollection<GridColumn>), null, DataPropertyFlags.None);

            // Rows
            RowsProperty = DataProperty.Create(DataTypeInstance, "Rows", typeof(DataCollection<GridRow>), null, DataPropertyFlags.None);

            // RowHeight
            RowHeightProperty = DataProperty.Create(DataTypeInstance, "RowHeight", typeof(int), 32, DataPropertyFlags.None);

            // PageSize
            PageSizeProperty = DataProperty.Create(DataTypeInstance, "PageSize", typeof(int), 50, DataPropertyFlags.None);

            // PagingLocation
            PagingLocationProperty = DataProperty.Create(DataTypeInstance, "PagingLocation", PagingLocationDataType.Instance, Infragistics.Prototypes.Model.Views.Controls.PagingLocation.None, DataPropertyFlags.None);

            // AllowEditing
            AllowEditingProperty = DataProperty.Create(DataTypeInstance, "AllowEditing", typeof(bool), false, DataPropertyFlags.None);

            // AllowFiltering
            AllowFilteringProperty = DataProperty.Create(DataTypeInstance, "AllowFiltering", FilterTypeDataType.Instance, Infragistics.Prototypes.Model.Views.Controls.FilterType.None, DataPropertyFlags.None);

            // IsAlternateRowsEnabled
            IsAlternateRowsEnabledProperty = DataProperty.Create(DataTypeInstance, "IsAlternateRowsEnabled", typeof(bool), false, DataPropertyFlags.None);

            // AlternateRowColor
            AlternateRowColorProperty = DataProperty.Create(DataTypeInstance, "AlternateRowColor", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, Color.FromArgb(8, 0, 0, 0), DataPropertyFlags.None);

            // VerticalGridLinesVisible
            VerticalGridLinesVisibleProperty = DataProperty.Create(DataTypeInstance, "VerticalGridLinesVisible", typeof(bool), true, DataPropertyFlags.None);

            // HorizontalGridLinesVisible
            HorizontalGridLinesVisibleProperty = DataProperty.Create(DataTypeInstance, "HorizontalGridLinesVisible", typeof(bool), true, DataPropertyFlags.None);

            // Foreground
            ForegroundProperty = DataProperty.Create(DataTypeInstance, "Foreground", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, Color.FromArgb(255, 40, 40, 40), DataPropertyFlags.None);

            // FontSize
            FontSizeProperty = DataProperty.Create(DataTypeInstance, "FontSize", typeof(double), 13.0, DataPropertyFlags.None);

            // FontFamily
            FontFamilyProperty = DataProperty.Create(DataTypeInstance, "FontFamily", typeof(string), "Open Sans", DataPropertyFlags.None);

            // FontStyle
            FontStyleProperty = DataProperty.Create(DataTypeInstance, "FontStyle", FontStyleDataType.Instance, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Normal, DataPropertyFlags.None);

            // IsHeaderVisible
            IsHeaderVisibleProperty = DataProperty.Create(DataTypeInstance, "IsHeaderVisible", typeof(bool), true, DataPropertyFlags.None);

            // HeaderForeground
            HeaderForegroundProperty = DataProperty.Create(DataTypeInstance, "HeaderForeground", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, Color.FromArgb(255, 40, 40, 40), DataPropertyFlags.None);

            // HeaderFontSize
            HeaderFontSizeProperty = DataProperty.Create(DataTypeInstance, "HeaderFontSize", typeof(double), 13.0, DataPropertyFlags.None);

            // HeaderFontFamily
            HeaderFontFamilyProperty = DataProperty.Create(DataTypeInstance, "HeaderFontFamily", typeof(string), "Open Sans", DataPropertyFlags.None);

            // HeaderFontStyle
            HeaderFontStyleProperty = DataProperty.Create(DataTypeInstance, "HeaderFontStyle", FontStyleDataType.Instance, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Normal, DataPropertyFlags.None);

            // HeaderBackground
            HeaderBackgroundProperty = DataProperty.Create(DataTypeInstance, "HeaderBackground", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, Color.FromArgb(255, 226, 226, 226), DataPropertyFlags.None);

            // Background
            BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, Color.FromArgb(255, 255, 255, 255), DataPropertyFlags.None);

            // BorderColor
            BorderColorProperty = DataProperty.Create(DataTypeInstance, "BorderColor", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, Color.FromArgb(255, 185, 185, 185), DataPropertyFlags.None);

            // BorderThickness
            BorderThicknessProperty = DataProperty.Create(DataTypeInstance, "BorderThickness", Infragistics.Prototypes.Model.Views.Primitives.ThicknessDataType.Instance, CreateBorderThicknessPropertyDefaultValue(), DataPropertyFlags.None);

            // Design Metadata
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            {
                // This block holds the type-level design metadata, with one entry matching the
                // capacity of 1 reserved just above. Width and Height are set to NaN rather than
                // fixed sizes, alongside the auto-size flags set further down.
                var _ = new ControlDesignMetadata();
                _.DisplayInToolbox = true;
                _.Width = Double.NaN;
                _.Height = Double.NaN;
                _.Index = 14;
                _.Category = ControlCategory.ListsPickers;
                _.ControlName = SR.GridControlName;

                // The capacity of 3 matches the three search terms added next.
                var searchTermsCollection = _.SearchTerms;
                searchTermsCollection.Capacity = 3;
                searchTermsCollection.Add("Table");
                searchTermsCollection.Add("Data Grid");
                searchTermsCollection.Add("Grid");

                _.HasHorizontalAutoSize = true;
                _.HasVerticalAutoSize = true;
                // LoadDefault adds three text columns, each 166 wide, to a grid passed in as a
                // DataObject. It casts that object to Grid, so it relies on being given Grid
                // instances.
                _.LoadDefault = LoadDefault;
                _.BlocksSelectionBehind = true;
                // The type metadata is registered only after all of its fields are filled in.
                DataObjectImpl.AddMetadata(DataTypeInstance, _);
            }
            // Only some properties receive a description; Color, RowHeight, PageSize,
            // AllowEditing, AllowFiltering, IsAlternateRowsEnabled, Background and BorderColor get
            // none. Each block reserves a capacity of 1 and then adds exactly one
            // PropertyDesignMetadata.
            DataObjectImpl.SetMetadataCapacity(AlternateRowColorProperty, 1);
            {
                var _ = new PropertyDesignMetadata();
                _.Description = SR.AlternateRowColor;
                DataObjectImpl.AddMetadata(AlternateRowColorProperty, _);
            }
            DataObjectImpl.SetMetadataCapacity(VerticalGridLinesVisibleProperty, 1);
            {
                var _ = new PropertyDesignMetadata();
                _.Description = SR.VerticalGridLinesVisible;
                DataObjectImpl.AddMetadata(VerticalGridLinesVisibleProperty, _);
            }
            DataObjectImpl.SetMetadataCapacity(HorizontalGridLinesVisibleProperty, 1);
            {
                var _ = new PropertyDesignMetadata();
                _.Description = SR.HorizontalGridLinesVisible;
                DataObjectImpl.AddMetadata(HorizontalGridLinesVisibleProperty, _);
            }
            DataObjectImpl.SetMetadataCapacity(ForegroundProperty, 1);
            {
                var _ = new PropertyDesignMetadata();
                _.Description = SR.Foreground;
                DataObjectImpl.AddMetadata(ForegroundProperty, _);
            }
            DataObjectImpl.SetMetadataCapacity(FontSizeProperty, 1);
            {
                var _ = new PropertyDesignMetadata();
                // FontSize and HeaderFontSize share the SR.Size text. In the same way, Foreground
                // and HeaderForeground share SR.Foreground, FontFamily and HeaderFontFamily share
                // SR.Font, and FontStyle and HeaderFontStyle share SR.Formatting.
                _.Description = SR.Size;
                DataObjectImpl.AddMetadata(FontSizeProperty, _);
            }
            DataObjectImpl.SetMetadataCapacity(FontFamilyProperty, 1);
            {
                var _ = new PropertyDesignMetadata();
                _.Description = SR.Font;
                DataObjectImpl.AddMetadata(FontFamilyProperty, _);
            }
            DataObjectImpl.SetMetadataCapacity(FontStyleProperty, 1);
            {
                var _ = new PropertyDesignMetadata();
                _.Description = SR.Formatting;
                DataObjectImpl.AddMetadata(FontStyleProperty, _);
            }
            DataObjectImpl.SetMetadataCapacity(IsHeaderVisibleProperty, 1);
            {
                var _ = new PropertyDesignMetadata();
                _.Description = SR.IsHeaderVisible;
                DataObjectImpl.AddMetadata(IsHeaderVisibleProperty, _);
            }
            DataObjectImpl.SetMetadataCapacity(HeaderForegroundProperty, 1);
            {
                var _ = new PropertyDesignMetadata();
                _.Description = SR.Foreground;
                DataObjectImpl.AddMetadata(HeaderForegroundProperty, _);
            }
            DataObjectImpl.SetMetadataCapacity(HeaderFontSizeProperty, 1);
            {
                var _ = new PropertyDesignMetadata();
                _.Description = SR.Size;
                DataObjectImpl.AddMetadata(HeaderFontSizeProperty, _);
            }
            DataObjectImpl.SetMetadataCapacity(HeaderFontFamilyProperty, 1);
            {
                var _ = new PropertyDesignMetadata();
                _.Description = SR.Font;
                DataObjectImpl.AddMetadata(HeaderFontFamilyProperty, _);
            }
            DataObjectImpl.SetMetadataCapacity(HeaderFontStyleProperty, 1);
            {
                var _ = new PropertyDesignMetadata();
                _.Description = SR.Formatting;
                DataObjectImpl.AddMetadata(HeaderFontStyleProperty, _);
            }
            DataObjectImpl.SetMetadataCapacity(HeaderBackgroundProperty, 1);
            {
                var _ = new PropertyDesignMetadata();
                _.Description = SR.HeaderBackground;
                DataObjectImpl.AddMetadata(HeaderBackgroundProperty, _);
            }
            // BorderThickness is the last property to get design metadata, which ends the static
            // setup.
            DataObjectImpl.SetMetadataCapacity(BorderThicknessProperty, 1);
            {
                var _ = new PropertyDesignMetadata();
                _.Description = SR.BorderThickness;
                DataObjectImpl.AddMetadata(BorderThicknessProperty, _);
            }
        }

        #endregion // Design Metadata

        /// <summary>
        /// Initializes a new instance of the <see cref="Grid"/> class.
        /// </summary>
        public Grid() {
            // Initialize must run before OnInitialized. OnInitialized builds the HeaderRow with
            // Height taken from RowHeight, and RowHeight only becomes 32 inside Initialize. With
            // the two calls swapped, the header row would get Height 0, the default for an int
            // field.
            this.Initialize();
            // OnInitialized assigns a new GridHeaderRow through the HeaderRow setter, so it is
            // stored through SetDataObjectValue like any other assignment.
            this.OnInitialized();
        }
    }
}
