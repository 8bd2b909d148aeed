using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls.Bootstrap
{
	/// <summary>
	/// Represents a single cell in a bootstrap grid.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Column : Panel, IImageSource, IEditableContainer, IItem
	{
		/// <summary>
		/// Data model type instance for <see cref="Column"/>.
		/// </summary>
		public static readonly DataType DataTypeInstance;

		/// <summary>
		/// Stores the dependency property metadata for <see cref="Background"/>.
		/// </summary>
		public static readonly DataProperty BackgroundProperty;

		/// <summary>
		/// Stores the dependency property metadata for <see cref="Gutter"/>.
		/// </summary>
		public static readonly DataProperty GutterProperty;

		/// <summary>
		/// Stores the dependency property metadata for <see cref="Columns"/>.
		/// </summary>
		public static readonly DataProperty ColumnsProperty;

		/// <summary>
		/// Stores the dependency property metadata for <see cref="BackgroundImage"/>.
		/// </summary>
		public static readonly DataProperty BackgroundImageProperty;

		/// <summary>
		/// Stores the dependency property metadata for <see cref="BackgroundImageStretch"/>.
		/// </summary>
		public static readonly DataProperty BackgroundImageStretchProperty;

		private Color _background;
		private int _gutter;
		private int _columns;
		private DocRef _backgroundImage;
		private ImageSize _backgroundImageStretch;

		Control IEditableContainer.Owner
		{
			get { return this; }
		}

		IContainer IEditableContainer.EditableContent
		{
			get { return this; }
		}

		Control IItem.Control
		{
			get { return this; }
		}

		IContainer IItem.ParentContainer
		{
			get { return ParentContainer; }
		}

		Control IItem.UnwrapChild()
		{
			return this;
		}

		DocRef IImageSource.SourcePath
		{
			get { return BackgroundImage; }
		}

		/// <summary>
		/// Informs changes to properties resulting in image source path change.
		/// </summary>
		public void UpdateImageDependencies()
		{
			UpdateDependencies("BackgroundImage", true);
		}

		static Column()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls.Bootstrap", "Column", DataTypeKind.Concrete, typeof(Column), typeof(Panel), null, (t) => new Column(), LoadTypeMembers, null);

			BackgroundProperty = DataProperty.Create(Column.DataTypeInstance, "Background", ColorDataType.Instance, Colors.Transparent);
			GutterProperty = DataProperty.Create(Column.DataTypeInstance, "Gutter", typeof(Int32), 0);
			ColumnsProperty = DataProperty.Create(Column.DataTypeInstance, "Columns", typeof(Int32), 12);
			BackgroundImageProperty = DataProperty.Create(Column.DataTypeInstance, "BackgroundImage", DocRefDataType.Instance, null);
			BackgroundImageStretchProperty = DataProperty.Create(Column.DataTypeInstance, "BackgroundImageStretch", ImageSizeDataType.Instance, ImageSize.UniformToFill);

			DataObjectImpl.SetMetadataCapacity(Column.DataTypeInstance, 1);
			ContainerDesignMetadata containerDesignMetadata = new ContainerDesignMetadata();
			containerDesignMetadata.DisplayInToolbox = false;
			containerDesignMetadata.IsDropSupported = true;
			containerDesignMetadata.InVisualTree = true;
			containerDesignMetadata.HasHorizontalAutoSize = false;
			containerDesignMetadata.HasVerticalAutoSize = true;
			containerDesignMetadata.CanTypeWidth = false;
			containerDesignMetadata.SupportsLayering = false;
			containerDesignMetadata.ControlName = "Cell";
            containerDesignMetadata.CanBeGrouped = false;
			containerDesignMetadata.IsCollapsable = false;
			containerDesignMetadata.Scrollable = false;
			containerDesignMetadata.IsMovable = false;
            containerDesignMetadata.IsCopyable = false;
			containerDesignMetadata.ResizeDirection = ResizeDirections.HorizontalInterpolate | ResizeDirections.TopMiddle | ResizeDirections.BottomMiddle;
            containerDesignMetadata.IsSelectable = false;
			containerDesignMetadata.Scrollable = false;
			containerDesignMetadata.IsSubSelectable = true;
			containerDesignMetadata.IsSelectableAcrossEditMode = true;
            containerDesignMetadata.CanBeAddedToScreenpart = false;
			DataObjectImpl.AddMetadata(Column.DataTypeInstance, containerDesignMetadata);

			DataObjectImpl.SetMetadataCapacity(Column.BackgroundImageProperty, 1);
			PropertyDesignMetadata backgroundImagePropertyDesignMetadata = new PropertyDesignMetadata();
            backgroundImagePropertyDesignMetadata.Description = SR.BackgroundImage;
			DataObjectImpl.AddMetadata(Column.BackgroundImageProperty, backgroundImagePropertyDesignMetadata);

			DataObjectImpl.SetMetadataCapacity(Column.BackgroundImageStretchProperty, 1);
			PropertyDesignMetadata backgroundImageStretchPropertyDesignMetadata = new PropertyDesignMetadata();
            backgroundImageStretchPropertyDesignMetadata.Description = SR.BackgroundImageSize;
			DataObjectImpl.AddMetadata(Column.BackgroundImageStretchProperty, backgroundImageStretchPropertyDesignMetadata);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Column"/> class.
		/// </summary>
		public Column()
		{
			this.Initialize();
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 5;
			collection.Add(BackgroundProperty);
			collection.Add(GutterProperty);
			collection.Add(ColumnsProperty);
			collection.Add(BackgroundImageProperty);
			collection.Add(BackgroundImageStretchProperty);
		}

		/// <summary>
		/// Gets static type instance describing this object at runtime.
		/// </summary>
		/// <returns>An instance of <see cref="Infragistics.Models.Data.DataType"/> that describes the type.</returns>
		public override DataType GetDataType()
		{
			return Column.DataTypeInstance;
		}

		/// <summary>
		/// Serializes property values for the object using the specified dependency property writer.
		/// </summary>
		/// <param name="writer">Dependency property writer to use for serialization output.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteObject(Column.BackgroundProperty, this._background);
			writer.WriteInt(Column.GutterProperty, this._gutter);
			writer.WriteInt(Column.ColumnsProperty, this._columns);
			writer.WriteObject(Column.BackgroundImageProperty, this._backgroundImage);
			writer.WriteEnum(Column.BackgroundImageStretchProperty, this._backgroundImageStretch, ImageSizeDataType.Instance.Flags);
			base.WriteValues(writer);
		}

		/// <summary>
		/// Retrieves a dependency property value for the object.
		/// </summary>
		/// <param name="prop">Data model of dependency property to retrieve.</param>
		/// <param name="createDefaultInstance">Indicates whether to create a default instance if needed.</param>
		/// <returns>The value of the dependency property, or the property default value.</returns>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 6:
					if (object.ReferenceEquals(prop, Column.GutterProperty))
						return this.Gutter;
					break;
				case 7:
					if (object.ReferenceEquals(prop, Column.ColumnsProperty))
						return this.Columns;
					break;
				case 10:
					if (object.ReferenceEquals(prop, Column.BackgroundProperty))
						return this.Background;
					break;
				case 15:
					if (object.ReferenceEquals(prop, Column.BackgroundImageProperty))
						return this.BackgroundImage;
					break;
				case 22:
					if (object.ReferenceEquals(prop, Column.BackgroundImageStretchProperty))
						return this.BackgroundImageStretch;
					break;
			}

			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Sets the value of a dependency property for the object.
		/// </summary>
		/// <param name="prop">Data model of dependency property to set.</param>
		/// <param name="value">The value to assign to the property.</param>
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 6:
					if (object.ReferenceEquals(prop, Column.GutterProperty))
					{
						this.Gutter = (Int32)value;
						return;
					}
					break;
				case 7:
					if (object.ReferenceEquals(prop, Column.ColumnsProperty))
					{
						this.Columns = (Int32)value;
						return;
					}
					break;
				case 10:
					if (object.ReferenceEquals(prop, Column.BackgroundProperty))
					{
						this.Background = (Color)value;
						return;
					}
					break;
				case 15:
					if (object.ReferenceEquals(prop, Column.BackgroundImageProperty))
					{
						this.BackgroundImage = (DocRef)value;
						return;
					}
					break;
				case 22:
					if (object.ReferenceEquals(prop, Column.BackgroundImageStretchProperty))
					{
						this.BackgroundImageStretch = (Prototypes.Model.Views.Controls.Bootstrap.ImageSize)value;
						return;
					}
					break;
			}

			base.SetValue(prop, value);
		}

		private void Initialize()
		{
			this.Background = Colors.Transparent;
			this.Columns = 12;
			this.BackgroundImageStretch = ImageSize.UniformToFill;
		}

		/// <summary>
		/// Gets or sets the color of the <c>Background</c> property.
		/// </summary>
		public Color Background
		{
			get { return _background; }
			set
			{
				if (this._background != value)
				{
					DataObjectImpl.SetValue(this, Column.BackgroundProperty, value, null, ref this._background);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the <c>Gutter</c> property.
		/// </summary>
		public Int32 Gutter
		{
			get { return _gutter; }
			set
			{
				if (this._gutter != value)
				{
					DataObjectImpl.SetValue(this, Column.GutterProperty, value, null, ref this._gutter);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the <c>Columns</c> property.
		/// </summary>
		public Int32 Columns
		{
			get { return _columns; }
			set
			{
				if (this._columns != value)
				{
					DataObjectImpl.SetValue(this, Column.ColumnsProperty, value, null, ref this._columns);
				}
			}
		}

		/// <summary>
		/// Gets or sets the path to the image asset that can be used to set the background of the column.
		/// </summary>
		public DocRef BackgroundImage
		{
			get { return _backgroundImage; }
			set
			{
				if (this._backgroundImage != value)
				{
					DataObjectImpl.SetValue(this, Column.BackgroundImageProperty, value, null, ref this._backgroundImage);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the <c>BackgroundImageStretch</c> property.
		/// </summary>
		public ImageSize BackgroundImageStretch
		{
			get { return _backgroundImageStretch; }
			set
			{
				if (this._backgroundImageStretch != value)
				{
					DataObjectImpl.SetValue(this, Column.BackgroundImageStretchProperty, value, null, ref this._backgroundImageStretch);
				}
			}
		}
	}
}
