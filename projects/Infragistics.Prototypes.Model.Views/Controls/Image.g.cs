namespace Infragistics.Prototypes.Model.Views.Controls
{
	using System;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Bindings;
	using Infragistics.Models.Data.Bindings.Evaluation;
	using Infragistics.Models.Data.Serialization;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Design;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class Image : Control, IImageSource, IFileViewerControl
	{
		private ResourceFile _sourceFile;
		private DocRef _sourcePath;
		private DataPropertyExpression<Image, string> _nameWithoutExtension;
		private string _uri;
		private double _devicePixelRatio;

		/// <summary>
		/// Represents the metadata for the <see cref="Image"/> data type.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "Image", DataTypeKind.Object, typeof(Image), typeof(Control), null, t => new Image(), Image.LoadTypeMembers, null);

		/// <summary>
		/// Represents the metadata for the <see cref="Image.SourceFile"/> data property.
		/// </summary>
		public static readonly DataProperty SourceFileProperty = DataProperty.Create(Image.DataTypeInstance, "SourceFile", typeof(ResourceFile), null);

		/// <summary>
		/// Represents the metadata for the <see cref="Image.SourcePath"/> data property.
		/// </summary>
		public static readonly DataProperty SourcePathProperty = DataProperty.Create(Image.DataTypeInstance, "SourcePath", DocRefDataType.Instance, null);

		/// <summary>
		/// Represents the metadata for the <see cref="Image.NameWithoutExtension"/> data property.
		/// </summary>
		public static readonly DataProperty NameWithoutExtensionProperty = DataProperty.Create(Image.DataTypeInstance, "NameWithoutExtension", typeof(string), string.Empty, DataPropertyFlags.None|DataPropertyFlags.None|DataPropertyFlags.Calculated);

		/// <summary>
		/// Represents the metadata for the <see cref="Image.Uri"/> data property.
		/// </summary>
		public static readonly DataProperty UriProperty = DataProperty.Create(Image.DataTypeInstance, "Uri", typeof(string), string.Empty);

		/// <summary>
		/// Represents the metadata for the <see cref="Image.DevicePixelRatio"/> data property.
		/// </summary>
		public static readonly DataProperty DevicePixelRatioProperty = DataProperty.Create(Image.DataTypeInstance, "DevicePixelRatio", typeof(double), 1.0);

		static Image()
		{
			DataObjectImpl.SetMetadataCapacity(Image.DataTypeInstance, 2);
			Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata controlDesignMetadataInst = new ControlDesignMetadata();
			controlDesignMetadataInst.Width = Double.NaN;
			controlDesignMetadataInst.Height = Double.NaN;
			controlDesignMetadataInst.Category = ControlCategory.CommonContent;
			controlDesignMetadataInst.Index = 12;
			DataCollection<string> _Collection = controlDesignMetadataInst.SearchTerms;
			_Collection.Capacity = 4;
			_Collection.Add("Picture");
			_Collection.Add("Logo");
			_Collection.Add("Icon");
			_Collection.Add("Graphic");
			controlDesignMetadataInst.AutoHeightOnStretch = true;
			controlDesignMetadataInst.HasVerticalAutoSize = true;
			controlDesignMetadataInst.TextProperty = Image.NameWithoutExtensionProperty;
			controlDesignMetadataInst.HideEnableDisableAllIteractionsAction = true;
			controlDesignMetadataInst.SupportsResponsive = true;
			DataObjectImpl.AddMetadata(Image.DataTypeInstance, controlDesignMetadataInst);
			Infragistics.Prototypes.Model.Views.Design.DesignFileViewerMetadata designFileViewerMetadataInst = new DesignFileViewerMetadata();
			designFileViewerMetadataInst.SupportBrowseFile = true;
			DataObjectImpl.AddMetadata(Image.DataTypeInstance, designFileViewerMetadataInst);
			DataObjectImpl.SetMetadataCapacity(Image.SourcePathProperty, 1);
			Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata propertyDesignMetadataInst = new PropertyDesignMetadata();
			propertyDesignMetadataInst.Description = SR.Image;
			DataObjectImpl.AddMetadata(Image.SourcePathProperty, propertyDesignMetadataInst);
			DataObjectImpl.SetMetadataCapacity(Image.DevicePixelRatioProperty, 1);
			Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata propertyDesignMetadataInst1 = new PropertyDesignMetadata();
			propertyDesignMetadataInst1.Description = SR.DevicePixelRatioChanged;
			propertyDesignMetadataInst1.CanDefineAnimationDuration = false;
			propertyDesignMetadataInst1.ShowOnlyDescriptionInTimeline = true;
			DataObjectImpl.AddMetadata(Image.DevicePixelRatioProperty, propertyDesignMetadataInst1);
		}

        /// <summary>
        /// Initializes a new <see cref="Image"/>.
        /// </summary>
		public Image()
		{
			this.Initialize();
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 5;
			collection.Add(Image.SourceFileProperty);
			collection.Add(Image.SourcePathProperty);
			collection.Add(Image.NameWithoutExtensionProperty);
			collection.Add(Image.UriProperty);
			collection.Add(Image.DevicePixelRatioProperty);
		}

		/// <summary>
		/// Gets the metadata instance corresponding to this instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return Image.DataTypeInstance;
		}

		/// <summary>
		/// Writes out values of the current object's properties.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteDataObject(Image.SourceFileProperty, _sourceFile);
			writer.WriteObject(Image.SourcePathProperty, _sourcePath);
			writer.WriteString(Image.UriProperty, _uri);
			writer.WriteDouble(Image.DevicePixelRatioProperty, _devicePixelRatio);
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
				case 3:
				if (prop == Image.UriProperty)
				{
					return this.Uri;
				}
				break;
				case 10:
				if (prop == Image.SourceFileProperty)
				{
					return this.SourceFile;
				}
				else
				if (prop == Image.SourcePathProperty)
				{
					return this.SourcePath;
				}
				break;
				case 16:
				if (prop == Image.DevicePixelRatioProperty)
				{
					return this.DevicePixelRatio;
				}
				break;
				case 20:
				if (prop == Image.NameWithoutExtensionProperty)
				{
					return this.NameWithoutExtension;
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
				case 3:
				if (prop == Image.UriProperty)
				{
					this.Uri = (string)value;
					return;
				}
				break;
				case 10:
				if (prop == Image.SourceFileProperty)
				{
					this.SourceFile = (ResourceFile)value;
					return;
				}
				else
				if (prop == Image.SourcePathProperty)
				{
					this.SourcePath = (DocRef)value;
					return;
				}
				break;
				case 16:
				if (prop == Image.DevicePixelRatioProperty)
				{
					this.DevicePixelRatio = (double)value;
					return;
				}
				break;
				case 20:
				if (prop == Image.NameWithoutExtensionProperty)
				{
					DataObjectImpl.ThrowCannotSetCalculatedProperty("NameWithoutExtension");
				}
				break;
			}
			base.SetValue(prop, value);
		}

		private void Initialize()
		{
			this._nameWithoutExtension = new DataPropertyExpression<Image, string>(this, Image.NameWithoutExtensionProperty, (o, e) => GetNameWithoutExtension(e.RegisterDependency<Image>(o, "SourcePath").SourcePath));
			this.Uri = string.Empty;
			this.DevicePixelRatio = 1;
		}

		/// <summary>
		/// Gets or sets the SourceFile.
		/// </summary>
		public ResourceFile SourceFile
		{
			get
			{
				return _sourceFile;
			}
			set
			{
				if (!Object.ReferenceEquals(_sourceFile, value))
				{
					DataObjectImpl.SetDataObjectValue<ResourceFile>(
						this, Image.SourceFileProperty, value, 
						null, ref _sourceFile);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the SourcePath.
		/// </summary>
		public DocRef SourcePath
		{
			get
			{
				return _sourcePath;
			}
			set
			{
				if (_sourcePath != value)
				{
					DataObjectImpl.SetValue(
						this, Image.SourcePathProperty, value, 
						null, ref _sourcePath);
				}
			}
		}
		
		/// <summary>
		/// Gets the cached NameWithoutExtension.
		/// </summary>
		public string NameWithoutExtension
		{
			get
			{
				return _nameWithoutExtension.Evaluate();
			}
		}
		
		/// <summary>
		/// Gets or sets the Uri.
		/// </summary>
		public string Uri
		{
			get
			{
				return _uri;
			}
			set
			{
				if (_uri != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Uri");
					DataObjectImpl.SetValue(
						this, Image.UriProperty, value, 
						null, ref _uri);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the DevicePixelRatio.
		/// </summary>
		public double DevicePixelRatio
		{
			get
			{
				return _devicePixelRatio;
			}
			set
			{
				if (_devicePixelRatio != value)
				{
					DataObjectImpl.SetValue(
						this, Image.DevicePixelRatioProperty, value, 
						null, ref _devicePixelRatio);
				}
			}
		}
	}
}
