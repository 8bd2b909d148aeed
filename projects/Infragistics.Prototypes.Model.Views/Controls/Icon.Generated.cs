#pragma warning disable 1591 // warning CS1591: Missing XML comment for publicly visible type or member 'Type_or_Member'

namespace Infragistics.Prototypes.Model.Views.Controls
{
	using System;
	
	using System.Windows.Media;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;
	using Infragistics.Prototypes.Model.Primitives;
	using System.Windows;
	using DataObject = Infragistics.Models.Data.DataObject;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Icon : Infragistics.Prototypes.Model.Views.Control
	{
		
		#region Static DataObject type accessor

		/// <summary>
		/// The <see cref="DataType"/> metadata instance for the data object type.
		/// </summary>
		public static readonly DataType DataTypeInstance;

		#endregion // Static DataObject type accessor

		#region Constructors

		#region static constructor
		/// <summary>
		/// Initializes static data for the <see cref="Icon"/> class.
		/// </summary>
		static Icon()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "Icon", DataTypeKind.Class, typeof(Icon), typeof(Infragistics.Prototypes.Model.Views.Control), null,
				(t) => new Icon(), LoadTypeMembers);
			
			PathProperty = DataProperty.Create(DataTypeInstance,
				"Path", typeof(string), string.Empty);
			
			IsSelectedProperty = DataProperty.Create(DataTypeInstance,
				"IsSelected", typeof(bool), false);
			
			ColorProperty = DataProperty.Create(DataTypeInstance,
				"Color", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, Color.FromArgb(0xff, 0x66, 0x66, 0x66));
			
			CatalogIdProperty = DataProperty.Create(DataTypeInstance,
				"CatalogId", typeof(string), string.Empty);
			
			DataObjectImpl.SetMetadataCapacity(Icon.DataTypeInstance, 2);
			Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata typeControlDesignMD = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata() 
				{ Width = 32
				  , Height = 32
				  , Index = 15
				  , Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.CommonContent};
			
			DataCollection<string> col = typeControlDesignMD.SearchTerms;
			col.Capacity = 3;
			col.Add("Image");
			col.Add("Graphic");
			col.Add("Logo");
			
			typeControlDesignMD.ResizeKeepsProportions = true;
			typeControlDesignMD.TextProperty = CatalogIdProperty;
			typeControlDesignMD.TextPropertyValue = (Func<DataObject, string>)GetTextValue;
			typeControlDesignMD.LoadDefault = LoadDefault;
			DataObjectImpl.AddMetadata(Icon.DataTypeInstance, typeControlDesignMD);
		
			Infragistics.Prototypes.Model.Views.Design.DesignFileViewerMetadata typeDesignFileViewerMD = new Infragistics.Prototypes.Model.Views.Design.DesignFileViewerMetadata() 
				{ SupportBrowseFile = false};
			
			DataObjectImpl.AddMetadata(Icon.DataTypeInstance, typeDesignFileViewerMD);
		
			DataObjectImpl.SetMetadataCapacity(Icon.PathProperty, 1);
			Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata PathPropertyPropertyMD = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata() 
				{ SetOperationDisplaysInTimeline = false };
			
			DataObjectImpl.AddMetadata(Icon.PathProperty, PathPropertyPropertyMD);
		
			DataObjectImpl.SetMetadataCapacity(Icon.IsSelectedProperty, 1);
			Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata IsSelectedPropertyPropertyMD = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
			IsSelectedPropertyPropertyMD.SetDescription = (Func<DataProperty, object, string>)GetSetDescription;
			DataObjectImpl.AddMetadata(Icon.IsSelectedProperty, IsSelectedPropertyPropertyMD);
		
			DataObjectImpl.SetMetadataCapacity(Icon.CatalogIdProperty, 1);
			Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata CatalogIdPropertyPropertyMD = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata() 
				{ Description = SR.Icon };
			
			DataObjectImpl.AddMetadata(Icon.CatalogIdProperty, CatalogIdPropertyPropertyMD);
		
		}
		#endregion // static constructor
		#region constructors
		private static string GetSetDescription(DataProperty property, object value)
		{
			if (property == IsSelectedProperty && value is bool)
			{
				bool boolValue = (bool)value;
				if (boolValue == false) return SR.SetIconIsSelectedFalse;
				return SR.SetIconIsSelectedTrue;
			}
			return null;
		}
		private static void LoadDefault(DataObject obj)
		{
			Icon target = (Icon)obj;
			target.CatalogId = DefaultIcon;
		}
		private static string GetTextValue(DataObject obj)
		{
			Icon icon = (Icon)obj;
			IconCatalogEntry entry;
			if (IconCatalog.GetDictionaryInstance().TryGetValue(icon.CatalogId, out entry))
			{
				if (!string.IsNullOrEmpty(entry.DisplayName)) return entry.DisplayName;
				return entry.Name;
			}
			return string.Empty;
		}
		private void OnInitialized()
		{
			
			
			this.CatalogId = string.Empty;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Icon"/> class.
		/// </summary>
		public Icon()
		{
			this.Initialize();
			this.OnInitialized();
		}
		#endregion // constructors

		#endregion // Constructors

		#region Data Properties

		#region Path

		/// <summary>
		/// The <see cref="DataProperty"/> metadata instance for the Path property.
		/// </summary>
		public static readonly DataProperty PathProperty;

		// private backing field for the Path property
		private string _path;
		#endregion // Path

		#region IsSelected

		/// <summary>
		/// The <see cref="DataProperty"/> metadata instance for the IsSelected property.
		/// </summary>
		public static readonly DataProperty IsSelectedProperty;

		// private backing field for the IsSelected property
		private bool _isSelected;
		#endregion // IsSelected

		#region Color

		/// <summary>
		/// The <see cref="DataProperty"/> metadata instance for the Color property.
		/// </summary>
		public static readonly DataProperty ColorProperty;

		// private backing field for the Color property
		private Color _color;
		#endregion // Color

		#region CatalogId

		/// <summary>
		/// The <see cref="DataProperty"/> metadata instance for the CatalogId property.
		/// </summary>
		public static readonly DataProperty CatalogIdProperty;

		// private backing field for the CatalogId property
		private string _catalogId;

		public const string DefaultIcon = "Placeholder";

		public const string UnknownIcon = "Unknown";		
		#endregion // CatalogId

		#endregion // Data Properties

		#region Methods
		public override bool HasDefaultText
		{
			get
			{
				return CatalogId == DefaultIcon;
			}
		}
		protected override void SetControlBounds(Bounds bounds)
		{
			Bounds resizedBounds = Bounds.Create(bounds.Left, bounds.Top, Math.Min(bounds.Width, bounds.Height), Math.Min(bounds.Width, bounds.Height), bounds.MinWidth, bounds.MaxWidth, bounds.MinHeight, bounds.MaxHeight, false, false);
			Panel.SetBounds(this, resizedBounds);
		}
		#region GetDataType
		/// <summary>
		/// Gets the <see cref="DataType"/> metadata instance for this data object.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion // GetDataType
		#region LoadTypeMembers
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			
			collection.Capacity = 4;
			collection.Add(PathProperty);
			collection.Add(IsSelectedProperty);
			collection.Add(ColorProperty);
			collection.Add(CatalogIdProperty);
		}
		#endregion // LoadTypeMembers
		#region WriteValues
		/// <summary>
		/// Manually write serialized values for properties of the data object.
		/// </summary>
		/// <param name="writer">An <see cref="IDataPropertyWriter"/> to write property values to.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			
			writer.WriteString(PathProperty, this._path);
			writer.WriteBool(IsSelectedProperty, this._isSelected);
			writer.WriteObject(ColorProperty, this._color);
			writer.WriteString(CatalogIdProperty, this._catalogId);

			base.WriteValues(writer);
		}
		#endregion // WriteValues
		#region GetValue
		/// <summary>
		/// Called by public member Get methods to retrieve the value of a property by its metadata.
		/// </summary>
		/// <param name="prop">A <see cref="DataProperty"/> whose value is being retrieved.</param>
		/// <param name="createDefaultInstance">If true and the type of the property value is an <see cref="Infragistics.Models.Data.DataObject"/>, a default instance of the object will be created and assigned as the property value.</param>
		/// <returns>The <see cref="PropertyValue"/> that was retrieved.</returns>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (((DataMember)prop).Name.Length)
			{
				case 4:
				{
					if (prop == Icon.PathProperty) return this.Path;
					break;
				}
				case 5:
				{
					if (prop == Icon.ColorProperty) return this.Color;
					break;
				}
				case 9:
				{
					if (prop == Icon.CatalogIdProperty) return this.CatalogId;
					break;
				}
				case 10:
				{
					if (prop == Icon.IsSelectedProperty) return this.IsSelected;
					break;
				}
			}

			return base.GetValue(prop, createDefaultInstance);
		}
		#endregion // GetValue
		#region SetValue
		/// <summary>
		/// Called by public member Set methods to set the value of a property by its metadata.
		/// </summary>
		/// <param name="prop">A <see cref="DataProperty"/> whose value is being set.</param>
		/// <param name="value">An object containing the value to set.</param>
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (((DataMember)prop).Name.Length)
			{
				case 4:
				{
					if (prop == Icon.PathProperty)
					{
						this.Path = (string)value; return;
					}
					break;
				}
				case 5:
				{
					if (prop == Icon.ColorProperty)
					{
						this.Color = (Color)value; return;
					}
					break;
				}
				case 9:
				{
					if (prop == Icon.CatalogIdProperty)
					{
						this.CatalogId = (string)value; return;
					}
					break;
				}
				case 10:
				{
					if (prop == Icon.IsSelectedProperty)
					{
						this.IsSelected = (bool)value; return;
					}
					break;
				}
			}

			base.SetValue(prop, value);
		}
		#endregion // SetValue
		#region Initialize
		private void Initialize()
		{
			
			
			this.Path = string.Empty;
			this.Color = Color.FromArgb(0xff, 0x66, 0x66, 0x66); 
			this.CatalogId = string.Empty;
		}

		#region Path

		/// <summary>
		/// Gets or sets the <see cref="_path"/>.
		/// </summary>
		public string Path
		{
			get
			{
				return this._path;
			}
			set
			{
				if (this._path != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Path");
					
					DataObjectImpl.SetValue<string>(
						this, PathProperty, value,
						null, ref this._path);
				}
			}
		}
		#endregion // Path
		#region IsSelected

		/// <summary>
		/// Gets or sets the <see cref="_isSelected"/>.
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return this._isSelected;
			}
			set
			{
				if (this._isSelected != value)
				{
					
					DataObjectImpl.SetValue<bool>(
						this, IsSelectedProperty, value,
						null, ref this._isSelected);
				}
			}
		}
		#endregion // IsSelected
		#region Color

		/// <summary>
		/// Gets or sets the <see cref="_color"/>.
		/// </summary>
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
					
					DataObjectImpl.SetValue<Color>(
						this, ColorProperty, value,
						null, ref this._color);
				}
			}
		}
		#endregion // Color
		#region CatalogId

		/// <summary>
		/// Gets or sets the <see cref="_catalogId"/>.
		/// </summary>
		public string CatalogId
		{
			get
			{
				return this._catalogId;
			}
			set
			{
				if (this._catalogId != value)
				{
					DataObjectImpl.ValidateStringValue(value, "CatalogId");
					
					DataObjectImpl.SetValue<string>(
						this, CatalogIdProperty, value,
						null, ref this._catalogId);
				}
			}
		}
		#endregion // CatalogId
		#endregion // Initialize

		#endregion // Methods

	}
}
