using System;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Markup;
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
/// Represents a header row of a grid.
///		
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class GridHeaderRow : GridRow
	{
		#region Fields
		/// <summary>
		/// Identifies the DataType object that describes this type. This field is read-only.
		/// </summary>
		public static readonly DataType DataTypeInstance = 
			new DataType(
				typeof(GridHeaderRow).Namespace, 
				"GridHeaderRow", 
				DataTypeKind.CompositeType, 
				typeof(GridHeaderRow), 
				typeof(GridRow), 
				null, 
				_ => new GridHeaderRow(), 
				LoadTypeMembers, 
				null);
		
		/// <summary>
		/// Identifies the <see cref="Foreground"/> data property. This field is read-only.
		/// </summary>
		public static readonly DataProperty ForegroundProperty =
			DataProperty.Create(
				DataTypeInstance,
				"Foreground",
				ColorDataType.Instance,
				default(Color),
				DataPropertyFlags.None);
		
		/// <summary>
		/// Identifies the <see cref="FontSize"/> data property. This field is read-only.
		/// </summary>
		public static readonly DataProperty FontSizeProperty =
			DataProperty.Create(
				DataTypeInstance,
				"FontSize",
				typeof(double),
				0.0,
				DataPropertyFlags.None);
		
		/// <summary>
		/// Identifies the <see cref="FontFamily"/> data property. This field is read-only.
		/// </summary>
		public static readonly DataProperty FontFamilyProperty =
			DataProperty.Create(
				DataTypeInstance,
				"FontFamily",
				typeof(string),
				"Open Sans",
				DataPropertyFlags.None);
		
		/// <summary>
		/// Identifies the <see cref="FontStyle"/> data property. This field is read-only.
		/// </summary>
		public static readonly DataProperty FontStyleProperty =
			DataProperty.Create(
				DataTypeInstance,
				"FontStyle",
				FontStyleDataType.Instance,
				default(FontStyle),
				DataPropertyFlags.None);
		
		/// <summary>
		/// Identifies the <see cref="TextAlignment"/> data property. This field is read-only.
		/// </summary>
		public static readonly DataProperty TextAlignmentProperty =
			DataProperty.Create(
				DataTypeInstance,
				"TextAlignment",
				TextAlignmentDataType.Instance,
				TextAlignment.Left,
				DataPropertyFlags.None);
		
		private Color _foreground = default(Color);
		private double _fontSize = 0.0;
		private string _fontFamily;
		private FontStyle _fontStyle;
		private TextAlignment _textAlignment;
		
		static GridHeaderRow()
		{
			DataTypeInstance.SetMetadataCapacity(1);
			var designMetadata_13 = new DesignMetadata();
			designMetadata_13.DisplayInToolbox = false;
			designMetadata_13.IsSelectable = false;
			designMetadata_13.ControlName = SR.GridHeaderRowControlName;
			designMetadata_13.IsCollapsable = false;
			designMetadata_13.IsSubSelectable = true;
			designMetadata_13.ResizeDirection = ResizeDirections.Bottom | ResizeDirections.BottomLeft;
			DataTypeInstance.AddMetadata(designMetadata_13);
			ForegroundProperty.SetMetadataCapacity(1);
			var propertyDesignMetadata_49 = new PropertyDesignMetadata();
			propertyDesignMetadata_49.Description = SR.Foreground;
			ForegroundProperty.AddMetadata(propertyDesignMetadata_49);
			FontSizeProperty.SetMetadataCapacity(1);
			var propertyDesignMetadata_50 = new PropertyDesignMetadata();
			propertyDesignMetadata_50.Description = SR.Size;
			FontSizeProperty.AddMetadata(propertyDesignMetadata_50);
			FontFamilyProperty.SetMetadataCapacity(1);
			var propertyDesignMetadata_51 = new PropertyDesignMetadata();
			propertyDesignMetadata_51.Description = SR.Font;
			propertyDesignMetadata_51.InitsWithDefaultProjectFontValue = true;
			FontFamilyProperty.AddMetadata(propertyDesignMetadata_51);
			FontStyleProperty.SetMetadataCapacity(1);
			var propertyDesignMetadata_52 = new PropertyDesignMetadata();
			propertyDesignMetadata_52.Description = SR.Formatting;
			FontStyleProperty.AddMetadata(propertyDesignMetadata_52);
		}		
		
        ///
        /// Constructs an instance of <see cref="GridHeaderRow"/> .
        ///		
		public GridHeaderRow()
		{
			Initialize();
		}
		#endregion //Constructors
    
		private static void LoadTypeMembers(DataType type, Infragistics.Models.Data.DataCollection<DataMember> collection) 
        {
            collection.Capacity = 5;
            
            collection.Add(ForegroundProperty);

            collection.Add(FontSizeProperty);

            collection.Add(FontFamilyProperty);

            collection.Add(FontStyleProperty);

            collection.Add(TextAlignmentProperty);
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
			writer.WriteObject(ForegroundProperty, _foreground);		
			writer.WriteDouble(FontSizeProperty, _fontSize);		
			writer.WriteString(FontFamilyProperty, _fontFamily);		
			writer.WriteEnum(FontStyleProperty, _fontStyle, FontStyleDataType.Instance.Flags);		
			writer.WriteObject(TextAlignmentProperty, _textAlignment);
			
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
			
			case 8:
				if (prop == FontSizeProperty)
				return FontSize;
							
			break;
			
			case 9:
				if (prop == FontStyleProperty)
				return FontStyle;
							
			break;
			
			case 10:
				if (prop == ForegroundProperty)
				return Foreground;
				else
				if (prop == FontFamilyProperty)
				return FontFamily;
							
			break;
			
			case 13:
				if (prop == TextAlignmentProperty)
				return TextAlignment;
							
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
			
			case 8:
				if (prop == FontSizeProperty)
				{
				FontSize = (double)value;
				return;
				}
				break;
				
			case 9:
				if (prop == FontStyleProperty)
				{
				FontStyle = (FontStyle)value;
				return;
				}
				break;
				
			case 10:
				if (prop == ForegroundProperty)
				{
				Foreground = (Color)value;
				return;
				}
				if (prop == FontFamilyProperty)
				{
				FontFamily = (string)value;
				return;
				}
				break;
				
			case 13:
				if (prop == TextAlignmentProperty)
				{
				TextAlignment = (TextAlignment)value;
				return;
				}
				break;
			}
			
			base.SetValue(prop, value);
		}
		
        /// <summary>
        /// GridHeaderRow class overrides this method since headers have slightly different look.
        /// </summary>
        protected override Color GetDefaultBackground()
        {
            return Colors.LightGray;
        }

        /// <summary>
        /// GridHeaderRow class overrides this method since header cells have a more specific internal data structure. 
        /// </summary>
        protected override GridCell CreateGridCell(GridColumn column)
        {
            return new GridHeaderCell() { Column = column };
        }

        /// <summary>
        /// GridHeaderRow class overrides this method since header cells have a more specific internal data structure. 
        /// </summary>
        public override GridCellData GetData(string columnId, bool createIfNotExists, out bool created)
        {
            created = false;
            var grid = this.Grid;
            if (grid != null)
            {
                var headerColumn = grid.Columns.FirstOrDefault(c => c.ColumnId == columnId);
                if (headerColumn != null)
        {
                    return headerColumn.CellData;
        }
            }

            return null;
        }
		
        ///
        /// Initializes the instance.
        ///		
		private void Initialize()
		{FontFamily = "Open Sans";
			TextAlignment = TextAlignment.Left;
		}        
    
		/// <summary>
		/// Gets or sets the value of the <see cref="Foreground"/> property.
		/// </summary>
		public Color Foreground
		{
			get
			{
				return _foreground;
			}
			set
			{
				if (_foreground != value)
				{
					DataObjectImpl.SetValue(this, ForegroundProperty, value, null, ref _foreground);	
				}
			}		
		}
		
		/// <summary>
		/// Gets or sets the value of the <see cref="FontSize"/> property.
		/// </summary>
		public double FontSize
		{
			get
			{
				return _fontSize;
			}
			set
			{
				if (_fontSize != value)
				{
					DataObjectImpl.SetValue(this, FontSizeProperty, value, null, ref _fontSize);	
				}
			}		
		}
		
		/// <summary>
		/// Gets or sets the value of the <see cref="FontFamily"/> property.
		/// </summary>
		public string FontFamily
		{
			get
			{
				return _fontFamily;
			}
			set
			{
				if (_fontFamily != value)
				{
					DataObjectImpl.ValidateStringValue(value, nameof(FontFamily));
					DataObjectImpl.SetValue(this, FontFamilyProperty, value, null, ref _fontFamily);	
				}
			}		
		}
		
		/// <summary>
		/// Gets or sets the value of the <see cref="FontStyle"/> property.
		/// </summary>
		public FontStyle FontStyle
		{
			get
			{
				return _fontStyle;
			}
			set
			{
				if (_fontStyle != value)
				{
					DataObjectImpl.SetValue(this, FontStyleProperty, value, null, ref _fontStyle);	
				}
			}		
		}
		
		/// <summary>
		/// Gets or sets the value of the <see cref="TextAlignment"/> property.
		/// </summary>
		public TextAlignment TextAlignment
		{
			get
			{
				return _textAlignment;
			}
			set
			{
				if (_textAlignment != value)
				{
					DataObjectImpl.SetValue(this, TextAlignmentProperty, value, null, ref _textAlignment);	
				}
			}		
		}
		#endregion //Methods
}
}
