namespace Infragistics.Prototypes.Model.Views.Controls
{
	using System;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Bindings;
	using Infragistics.Models.Data.Bindings.Evaluation;
	using Infragistics.Models.Data.Serialization;
	using Infragistics.Models.Data.UI;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Primitives;
	using Infragistics.Prototypes.Model.Views.Design;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class Icon : Control
	{
		private string _path;
		private bool _isSelected;
		private System.Windows.Media.Color _color;
		private string _catalogId;

		/// <summary>
		/// Represents the metadata for the <see cref="Icon"/> data type.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "Icon", DataTypeKind.Object, typeof(Icon), typeof(Control), null, t => new Icon(), Icon.LoadTypeMembers, null);

		/// <summary>
		/// Represents the metadata for the <see cref="Icon.Path"/> data property.
		/// </summary>
		public static readonly DataProperty PathProperty = DataProperty.Create(Icon.DataTypeInstance, "Path", typeof(string), string.Empty);

		/// <summary>
		/// Represents the metadata for the <see cref="Icon.IsSelected"/> data property.
		/// </summary>
		public static readonly DataProperty IsSelectedProperty = DataProperty.Create(Icon.DataTypeInstance, "IsSelected", typeof(bool), false);

		/// <summary>
		/// Represents the metadata for the <see cref="Icon.Color"/> data property.
		/// </summary>
		public static readonly DataProperty ColorProperty = DataProperty.Create(Icon.DataTypeInstance, "Color", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, Color.FromArgb(255, 102, 102, 102));

		/// <summary>
		/// Represents the metadata for the <see cref="Icon.CatalogId"/> data property.
		/// </summary>
		public static readonly DataProperty CatalogIdProperty = DataProperty.Create(Icon.DataTypeInstance, "CatalogId", typeof(string), string.Empty);

		static Icon()
		{
			DataObjectImpl.SetMetadataCapacity(Icon.DataTypeInstance, 2);
			Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata controlDesignMetadataInst = new ControlDesignMetadata();
			controlDesignMetadataInst.Width = 32.0;
			controlDesignMetadataInst.Height = 32.0;
			controlDesignMetadataInst.Index = 15;
			controlDesignMetadataInst.Category = ControlCategory.CommonContent;
			DataCollection<string> _Collection = controlDesignMetadataInst.SearchTerms;
			_Collection.Capacity = 3;
			_Collection.Add("Image");
			_Collection.Add("Graphic");
			_Collection.Add("Logo");
			controlDesignMetadataInst.ResizeKeepsProportions = true;
			controlDesignMetadataInst.AutoHeightOnStretch = true;
			controlDesignMetadataInst.TextProperty = Icon.CatalogIdProperty;
			controlDesignMetadataInst.TextPropertyValue = GetTextValue;
			controlDesignMetadataInst.LoadDefault = LoadDefault;
			controlDesignMetadataInst.HideEnableDisableAllIteractionsAction = true;
			controlDesignMetadataInst.SupportsResponsive = true;
			controlDesignMetadataInst.SupportsStretchMode = false;
			DataObjectImpl.AddMetadata(Icon.DataTypeInstance, controlDesignMetadataInst);
			Infragistics.Prototypes.Model.Views.Design.DesignFileViewerMetadata designFileViewerMetadataInst = new DesignFileViewerMetadata();
			designFileViewerMetadataInst.SupportBrowseFile = false;
			DataObjectImpl.AddMetadata(Icon.DataTypeInstance, designFileViewerMetadataInst);
			DataObjectImpl.SetMetadataCapacity(Icon.PathProperty, 1);
			Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata propertyDesignMetadataInst = new PropertyDesignMetadata();
			propertyDesignMetadataInst.SetOperationDisplaysInTimeline = false;
			DataObjectImpl.AddMetadata(Icon.PathProperty, propertyDesignMetadataInst);
			DataObjectImpl.SetMetadataCapacity(Icon.IsSelectedProperty, 1);
			Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata propertyDesignMetadataInst1 = new PropertyDesignMetadata();
			propertyDesignMetadataInst1.SetDescription = GetSetDescription;
			DataObjectImpl.AddMetadata(Icon.IsSelectedProperty, propertyDesignMetadataInst1);
			DataObjectImpl.SetMetadataCapacity(Icon.CatalogIdProperty, 1);
			Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata propertyDesignMetadataInst2 = new PropertyDesignMetadata();
			propertyDesignMetadataInst2.Description = SR.Icon;
			DataObjectImpl.AddMetadata(Icon.CatalogIdProperty, propertyDesignMetadataInst2);
		}

        /// <summary>
        /// Initializes a new <see cref="Icon"/>.
        /// </summary>
		public Icon()
		{
			this.Initialize();
			this.OnInitialized();
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 4;
			collection.Add(Icon.PathProperty);
			collection.Add(Icon.IsSelectedProperty);
			collection.Add(Icon.ColorProperty);
			collection.Add(Icon.CatalogIdProperty);
		}

		/// <summary>
		/// Gets the metadata instance corresponding to this instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return Icon.DataTypeInstance;
		}

		/// <summary>
		/// Writes out values of the current object's properties.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(Icon.PathProperty, _path);
			writer.WriteBool(Icon.IsSelectedProperty, _isSelected);
			writer.WriteObject(Icon.ColorProperty, _color);
			writer.WriteString(Icon.CatalogIdProperty, _catalogId);
			base.WriteValues(writer);
		}

		/// <summary>
		/// Gets the value of the property.
		/// </summary>
		/// <param name="prop">The property to get the value of.</param>
		/// <param name="createDefaultInstance">Specifies whether a default instance should be created for object-valued properties that doesn&apos;t have a value.</param>
		/// <returns>the new value</returns>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 4:
				if (prop == Icon.PathProperty)
				{
					return this.Path;
				}
				break;
				case 5:
				if (prop == Icon.ColorProperty)
				{
					return this.Color;
				}
				break;
				case 9:
				if (prop == Icon.CatalogIdProperty)
				{
					return this.CatalogId;
				}
				break;
				case 10:
				if (prop == Icon.IsSelectedProperty)
				{
					return this.IsSelected;
				}
				break;
			}
			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Sets the value of the property.
		/// </summary>
		/// <param name="prop">The property to set the value of.</param>
		/// <param name="value">The new value.</param>
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 4:
				if (prop == Icon.PathProperty)
				{
					this.Path = (string)value;
					return;
				}
				break;
				case 5:
				if (prop == Icon.ColorProperty)
				{
					this.Color = (Color)value;
					return;
				}
				break;
				case 9:
				if (prop == Icon.CatalogIdProperty)
				{
					this.CatalogId = (string)value;
					return;
				}
				break;
				case 10:
				if (prop == Icon.IsSelectedProperty)
				{
					this.IsSelected = (bool)value;
					return;
				}
				break;
			}
			base.SetValue(prop, value);
		}

		private void Initialize()
		{
			this.Path = string.Empty;
			this.Color = Color.FromArgb(255, 102, 102, 102);
			this.CatalogId = string.Empty;
		}

		/// <summary>
		/// Gets or sets the Path.
		/// </summary>
		public string Path
		{
			get
			{
				return _path;
			}
			set
			{
				if (_path != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Path");
					DataObjectImpl.SetValue(
						this, Icon.PathProperty, value, 
						null, ref _path);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the IsSelected.
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return _isSelected;
			}
			set
			{
				if (_isSelected != value)
				{
					DataObjectImpl.SetValue(
						this, Icon.IsSelectedProperty, value, 
						null, ref _isSelected);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the Color.
		/// </summary>
		public System.Windows.Media.Color Color
		{
			get
			{
				return _color;
			}
			set
			{
				if (_color != value)
				{
					DataObjectImpl.SetValue(
						this, Icon.ColorProperty, value, 
						null, ref _color);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the CatalogId.
		/// </summary>
		public string CatalogId
		{
			get
			{
				return _catalogId;
			}
			set
			{
				if (_catalogId != value)
				{
					DataObjectImpl.ValidateStringValue(value, "CatalogId");
					DataObjectImpl.SetValue(
						this, Icon.CatalogIdProperty, value, 
						null, ref _catalogId);
				}
			}
		}
	}
}
