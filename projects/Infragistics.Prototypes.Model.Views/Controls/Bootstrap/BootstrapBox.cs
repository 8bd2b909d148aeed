using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Model.Views.Controls.Bootstrap
{
	/// <summary>
	/// Defines a rectangular shape which can be filled and also contain children.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class BootstrapBox : Control, IItemsControl<Row>, IContainer
	{
		/// <summary>
		/// Returns a data type encompassing <see cref="BootstrapBox"/>.
		/// </summary>
		/// <seealso cref="DataObject.GetDataType()"/>
		public static readonly DataType DataTypeInstance;

		/// <summary>
		/// Backing instance for <see cref="P:BootstrapBox.Color"/>.
		/// </summary>
		public static readonly DataProperty ColorProperty;

		/// <summary>
		/// Backing instance for <see cref="P:BootstrapBox.Background"/>.
		/// </summary>
		public static readonly DataProperty BackgroundProperty;

		/// <summary>
		/// Backing instance for <see cref="P:BootstrapBox.Thickness"/>.
		/// </summary>
		public static readonly DataProperty ThicknessProperty;

		/// <summary>
		/// Backing instance for <see cref="P:BootstrapBox.CornerRadius"/>.
		/// </summary>
		public static readonly DataProperty CornerRadiusProperty;

		/// <summary>
		/// Backing instance for <see cref="P:BootstrapBox.Content"/>.
		/// </summary>
		public static readonly DataProperty ContentProperty;

		/// <summary>
		/// Backing instance for <see cref="P:BootstrapBox.Padding"/>.
		/// </summary>
		public static readonly DataProperty PaddingProperty;

		private System.Windows.Media.Color _color;

		private System.Windows.Media.Color _background;

		private System.Windows.Thickness _thickness;

		private System.Windows.CornerRadius _cornerRadius;

		private BootstrapContainer _content;

		private System.Windows.Thickness _padding;



		/// <summary>
		/// Gets/sets the color of the border.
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
					DataObjectImpl.SetValue(this, ColorProperty, value, null, ref _color);
			}
		}

		/// <summary>
		/// Gets/sets the color of the background.
		/// </summary>
		public System.Windows.Media.Color Background
		{
			get
			{
				return _background;
			}
			set
			{
				if (_background != value)
					DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref _background);
			}
		}

		/// <summary>
		/// Gets/sets the thickness of the border.
		/// </summary>
		public System.Windows.Thickness Thickness
		{
			get
			{
				return _thickness;
			}
			set
			{
				if (_thickness != value)
					DataObjectImpl.SetValue(this, ThicknessProperty, value, null, ref _thickness);
			}
		}

		/// <summary>
		/// Gets/sets the radius values of the corner rounding effects.
		/// </summary>
		public System.Windows.CornerRadius CornerRadius
		{
			get
			{
				return _cornerRadius;
			}
			set
			{
				if (_cornerRadius != value)
					DataObjectImpl.SetValue(this, CornerRadiusProperty, value, null, ref _cornerRadius);
			}
		}

		/// <summary>
		/// Gets/sets a container that represents the content of the structure.
		/// </summary>
		public BootstrapContainer Content
		{
			get
			{
				return _content;
			}
			set
			{
				if ((object)_content != (object)value)
					DataObjectImpl.SetDataObjectValue(this, ContentProperty, value, null, ref _content);
			}
		}

		/// <summary>
		/// Gets/sets the thickness values of the padding effect inside of the border.
		/// </summary>
		public System.Windows.Thickness Padding
		{
			get
			{
				return _padding;
			}
			set
			{
				if (_padding != value)
					DataObjectImpl.SetValue(this, PaddingProperty, value, null, ref _padding);
			}
		}
		Control IContainer.Owner
		{
			get { return this; }
		}

		Control IContainer.Control
		{
			get { return this.Content; }
		}

		IDataCollection IContainer.Children
		{
			get
			{
				return this.Content.Children;
			}
		}
		double IContainer.OffsetX
		{
			get { return 0; }
		}

		double IContainer.OffsetY
		{
			get { return 0; }
		}

		int IContainer.Count
		{
			get { return this.Content.Children.Count; }
		}

		bool IContainer.ClipsChildren
		{
			get { return false; }
		}

		bool IContainer.Remove(Control control)
		{
			return this.Content.Children.Remove(control);
		}

		void IContainer.Insert(int index, Control control)
		{
			this.Content.Children.Insert(index, control);
		}

		void IContainer.RemoveAt(int index)
		{
			this.Content.Children.RemoveAt(index);
		}

		int IContainer.IndexOf(Control control)
		{
			return this.Content.Children.IndexOf(control);
		}

		Control IContainer.ControlAt(int index)
		{
			return this.Content.Children[index];
		}

		bool IItemsControl.AcceptsChild(Infragistics.Models.Data.DataObject child)
		{
			return child is Row;
		}

		void IItemsControl.UpdateDependenciesForSelected()
		{
		}

		/// <summary>
		/// Sets up the layout and the content container after the defaults are initialized.
		/// </summary>
		private void OnInitialized ()
		{
			Panel.SetLayout( this, Layout.Stretch );
			this.Content = new BootstrapContainer();
		}


		/// <summary>
		/// Static constructor of class
		/// </summary>
		static BootstrapBox()
		{
			DataTypeInstance = new DataType(
				"Infragistics.Prototypes.Model.Views.Controls.Bootstrap", "BootstrapBox",
				DataTypeKind.CompositeType, typeof(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapBox),
				typeof(Control), null, t => new BootstrapBox(), LoadTypeMembers, null );

			ColorProperty = DataProperty.Create(DataTypeInstance, "Color",
				Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance,
				System.Windows.Media.Color.FromArgb(255, 102, 102, 102), DataPropertyFlags.None );

			BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background",
				Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance,
				System.Windows.Media.Colors.Transparent, DataPropertyFlags.None );

			ThicknessProperty = DataProperty.Create(DataTypeInstance, "Thickness",
				Infragistics.Prototypes.Model.Views.Primitives.ThicknessDataType.Instance,
				CreateThicknessPropertyDefaultValue(), DataPropertyFlags.None );

			CornerRadiusProperty = DataProperty.Create(DataTypeInstance, "CornerRadius",
				Infragistics.Prototypes.Model.Views.Primitives.CornerRadiusDataType.Instance,
				CreateCornerRadiusPropertyDefaultValue(), DataPropertyFlags.None );

			ContentProperty = DataProperty.Create(DataTypeInstance, "Content",
				typeof(BootstrapContainer),
				null, DataPropertyFlags.None );

			PaddingProperty = DataProperty.Create(DataTypeInstance, "Padding",
				Infragistics.Prototypes.Model.Views.Primitives.ThicknessDataType.Instance,
				CreatePaddingPropertyDefaultValue(), DataPropertyFlags.None );

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 2);

			// set Serialization metadata
			SerializationMetadata _bootstrapBox_metadata = new SerializationMetadata();
			{
				_bootstrapBox_metadata.Content = ContentProperty;
			}

			DataObjectImpl.AddMetadata(DataTypeInstance, _bootstrapBox_metadata);

			// set DesignerServices metadata
			Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata _controlMetadata = new Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata();
			{
				_controlMetadata.Width = double.NaN;
				_controlMetadata.Height = double.NaN;
				_controlMetadata.Index = 6;
				_controlMetadata.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Layout;
				_controlMetadata.ControlName = "Bootstrap Container";
				DataCollection<string> _searchTerms = _controlMetadata.SearchTerms;
				_searchTerms.Capacity = 3;
				_searchTerms.Add( "Bootstrap Box" );
				_searchTerms.Add( "Flexible" );
				_searchTerms.Add( "Responsive" );
				_controlMetadata.IsDropSupported = false;
				_controlMetadata.IsCopyable = false;
				_controlMetadata.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.None;
				_controlMetadata.IsMovable = false;
				_controlMetadata.CanBeGrouped = false;
				_controlMetadata.CanBeAddedToScreenpart = false;
				_controlMetadata.CanDropInAnotherParentInElementsAndLayers = false;
				_controlMetadata.CanDragInElementsAndLayers = false;
				_controlMetadata.DisplayInToolbox = false;
				_controlMetadata.BlocksSelectionBehind = false;
				_controlMetadata.HasHorizontalAutoSize = true;
				_controlMetadata.HasVerticalAutoSize = true;
				_controlMetadata.Scrollable = false;
			}

			DataObjectImpl.AddMetadata(DataTypeInstance, _controlMetadata);

			// set PropertyDesignerServices metadata
			DataObjectImpl.SetMetadataCapacity(ColorProperty, 1);
			Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata _colorMetadata = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
			{
				_colorMetadata.Description = SR.BorderColor;
			}
			DataObjectImpl.AddMetadata(ColorProperty, _colorMetadata);
			
			DataObjectImpl.SetMetadataCapacity(ThicknessProperty, 1);
			Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata _thicknessMetadata = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
			{
				_thicknessMetadata.Description = SR.BorderThickness;
			}
			DataObjectImpl.AddMetadata(ThicknessProperty, _thicknessMetadata);
			
			DataObjectImpl.SetMetadataCapacity(CornerRadiusProperty, 1);
			Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata _cornerRadiusMetadata = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
			{
				_cornerRadiusMetadata.Description = SR.CornerRounding;
			}
			DataObjectImpl.AddMetadata(CornerRadiusProperty, _cornerRadiusMetadata);
		}

		/// <summary>
		/// Constructor of class
		/// </summary>
		public BootstrapBox()
		{
			Initialize();
			OnInitialized();
		}

		/// <summary>
		/// Adds key member (properties, events or methods) instances associated with 
		/// <see cref="BootstrapBox"/> to the specified collection.
		/// </summary>
		/// <param name="type">Currently being prepared <see cref="DataType"/> that will encompass members.</param>
		/// <param name="collection">Collection of <see cref="DataMember"/> instances to add members to.</param>
		private static void LoadTypeMembers( DataType type, DataCollection<DataMember> collection )
		{
			collection.Capacity = 6;
			collection.Add( ColorProperty );
			collection.Add( BackgroundProperty );
			collection.Add( ThicknessProperty );
			collection.Add( CornerRadiusProperty );
			collection.Add( ContentProperty );
			collection.Add( PaddingProperty );
		}

		/// <summary>
		/// Returns the data type of this instance, which is an object that can represent metadata about the type and members of this class.
		/// </summary>
		/// <returns>An instance of <see cref="DataType"/> that can represent information about this type and its members.</returns>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <summary>
		/// Writes the key values for this instance to a serialization writer.
		/// </summary>
		/// <param name="writer">The serialization writer that will be written to.</param>
		protected override void WriteValues( IDataPropertyWriter writer )
		{
			writer.WriteObject( ColorProperty, _color );
			writer.WriteObject( BackgroundProperty, _background );
			writer.WriteObject( ThicknessProperty, _thickness );
			writer.WriteObject( CornerRadiusProperty, _cornerRadius );
			writer.WriteDataObject( ContentProperty, _content );
			writer.WriteObject( PaddingProperty, _padding );

			base.WriteValues( writer );
		}

		/// <summary>
		/// Returns the value of the specified property.
		/// </summary>
		/// <param name="prop">The property whose value is requested.</param>
		/// <param name="createDefaultInstance">Whether a default instance may be created by the base implementation.</param>
		/// <returns>The current value of the property.</returns>
		protected override object GetValue( DataProperty prop, bool createDefaultInstance )
		{
			switch (prop.Name.Length)
			{
				case 5:
					if (prop == ColorProperty)
						return this.Color;
					break;
				case 7:
					if (prop == ContentProperty)
						return this.Content;
					if (prop == PaddingProperty)
						return this.Padding;
					break;
				case 9:
					if (prop == ThicknessProperty)
						return this.Thickness;
					break;
				case 10:
					if (prop == BackgroundProperty)
						return this.Background;
					break;
				case 12:
					if (prop == CornerRadiusProperty)
						return this.CornerRadius;
					break;
				default:
					break;
			}
			return base.GetValue( prop, createDefaultInstance );
		}

		/// <summary>
		/// Sets the value of the specified property.
		/// </summary>
		/// <param name="prop">The property to set.</param>
		/// <param name="value">The new value of the property.</param>
		protected override void SetValue( DataProperty prop, object value )
		{
			switch (prop.Name.Length)
			{
				case 5:
					if (prop == ColorProperty)
					{
						this.Color = (System.Windows.Media.Color)value;
						return;
					}
					break;
				case 7:
					if (prop == ContentProperty)
					{
						this.Content = (BootstrapContainer)value;
						return;
					}
					if (prop == PaddingProperty)
					{
						this.Padding = (System.Windows.Thickness)value;
						return;
					}
					break;
				case 9:
					if (prop == ThicknessProperty)
					{
						this.Thickness = (System.Windows.Thickness)value;
						return;
					}
					break;
				case 10:
					if (prop == BackgroundProperty)
					{
						this.Background = (System.Windows.Media.Color)value;
						return;
					}
					break;
				case 12:
					if (prop == CornerRadiusProperty)
					{
						this.CornerRadius = (System.Windows.CornerRadius)value;
						return;
					}
					break;
				default:
					break;
			}
			base.SetValue( prop, value );
		}

		/// <summary>
		/// Method for initializing instance properties to their default values.
		/// </summary>
		private void Initialize()
		{
			System.Windows.Thickness _defaultThickness = new System.Windows.Thickness(0);
			System.Windows.CornerRadius _defaultRadius = new System.Windows.CornerRadius(0);
			System.Windows.Thickness _defaultPadding = new System.Windows.Thickness(0, 0, 0, 0);


			this.Color = System.Windows.Media.Color.FromArgb(255, 102, 102, 102);
			this.Background = System.Windows.Media.Colors.Transparent;
			this.Thickness = _defaultThickness;
			this.CornerRadius = _defaultRadius;
			this.Padding = _defaultPadding;
		}

		/// <summary>
		/// Initializes default value for the <see cref="P:BootstrapBox.Thickness"/> property.
		/// </summary>
		/// <returns>The default value for the <see cref="P:BootstrapBox.Thickness"/> property.</returns>
		/// <remarks>
		/// <para>Returns thickness of individual sides of a rectangle (border and/or bounding box values).</para>
		/// </remarks>
		private static System.Windows.Thickness CreateThicknessPropertyDefaultValue()
		{
			System.Windows.Thickness value = new System.Windows.Thickness(0);
			return value;
		}

		/// <summary>
		/// Initializes default value for the <see cref="P:BootstrapBox.CornerRadius"/> property.
		/// </summary>
		/// <returns>The default value for the <see cref="P:BootstrapBox.CornerRadius"/> property.</returns>
		/// <remarks>
		/// <para>Returns x and y radii of an ellipse that is used to round the corners.</para>
		/// </remarks>
		private static System.Windows.CornerRadius CreateCornerRadiusPropertyDefaultValue()
		{
			System.Windows.CornerRadius value = new System.Windows.CornerRadius(0);
			return value;
		}

		/// <summary>
		/// Initializes default value for the <see cref="P:BootstrapBox.Padding"/> property.
		/// </summary>
		/// <returns>The default value for the <see cref="P:BootstrapBox.Padding"/> property.</returns>
		/// <remarks>
		/// <para>Returns thickness values for the internal padding of the object.</para>
		/// </remarks>
		private static System.Windows.Thickness CreatePaddingPropertyDefaultValue()
		{
			System.Windows.Thickness value = new System.Windows.Thickness(0, 0, 0, 0);
			return value;
		}
	}
}
