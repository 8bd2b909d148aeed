using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// Represents a popover control.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Popover : Infragistics.Prototypes.Model.Views.Control, IContainer, Infragistics.Prototypes.Model.Views.IEditableContainer
	{
		#region Explicit Interface Implementations

		#region Infragistics.Prototypes.Model.Views.IContainer

		Infragistics.Prototypes.Model.Views.Control Infragistics.Prototypes.Model.Views.IContainer.Owner
		{
			get
			{
				return this;
			}
		}

		Infragistics.Prototypes.Model.Views.Control Infragistics.Prototypes.Model.Views.IContainer.Control
		{
			get
			{
				return this.Content;
			}
		}

		Infragistics.Models.Data.IDataCollection Infragistics.Prototypes.Model.Views.IContainer.Children
		{
			get
			{
				return ((Panel)this.Content).Children;
			}
		}

		double Infragistics.Prototypes.Model.Views.IContainer.OffsetX
		{
			get
			{
				return Viewbox.GetHorizontalOffset(this);
			}
		}

		double Infragistics.Prototypes.Model.Views.IContainer.OffsetY
		{
			get
			{
				return Viewbox.GetVerticalOffset(this);
			}
		}

		bool Infragistics.Prototypes.Model.Views.IContainer.ClipsChildren
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets the count in the collection.
		/// </summary>
		public int Count
		{
			get
			{
				return ((Panel)this.Content).Count;
			}
		}

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		public void Clear()
		{
			((Panel)this.Content).Children.Clear();
		}

		/// <summary>
		/// Returns a value indicating whether an item is in the collection.
		/// </summary>
		/// <param name="control">The item to be located in the collection.</param>
		public bool Contains(Control control)
		{
			return ((Panel)this.Content).Contains(control);
		}

		/// <summary>
		/// Adds an item to the collection.
		/// </summary>
		/// <param name="control">The item to be added.</param>
		public void Add(Control control)
		{
			((Panel)this.Content).Add(control);
		}

		/// <summary>
		/// Removes an item from the collection.
		/// </summary>
		/// <param name="control">The item to be removed.</param>
		public bool Remove(Control control)
		{
			return ((Panel)this.Content).Remove(control);
		}

		Infragistics.Prototypes.Model.Views.Control Infragistics.Prototypes.Model.Views.IContainer.ControlAt(int index)
		{
			return ((IContainer)this.Content).ControlAt(index);
		}

		void Infragistics.Prototypes.Model.Views.IContainer.Insert(int index, Infragistics.Prototypes.Model.Views.Control control)
		{
			((IContainer)this.Content).Insert(index, control);
		}

		void Infragistics.Prototypes.Model.Views.IContainer.RemoveAt(int index)
		{
			((IContainer)this.Content).RemoveAt(index);
		}

		int Infragistics.Prototypes.Model.Views.IContainer.IndexOf(Infragistics.Prototypes.Model.Views.Control control)
		{
			return ((IContainer)this.Content).IndexOf(control);
		}
		#endregion Infragistics.Prototypes.Model.Views.IContainer

		#region Infragistics.Prototypes.Model.Views.IEditableContainer

		Infragistics.Prototypes.Model.Views.Control Infragistics.Prototypes.Model.Views.IEditableContainer.Owner
		{
			get
			{
				return this;
			}
		}

		Infragistics.Prototypes.Model.Views.IContainer Infragistics.Prototypes.Model.Views.IEditableContainer.EditableContent
		{
			get
			{
				return this.Content;
			}
		}
		#endregion Infragistics.Prototypes.Model.Views.IEditableContainer
		#endregion Explicit Interface Implementations

		#region Data Members and Metadata

		/// <summary>
		/// Identifies the <see cref="DataType"/> instance for the <see cref="Popover"/> type.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType(
			"Infragistics.Prototypes.IOS.Model",
			"Popover",
			Infragistics.Models.Data.DataTypeKind.Object,
			typeof(Popover),
			typeof(Infragistics.Prototypes.Model.Views.Control),
			null,
			delegate(Infragistics.Models.Data.DataType t)
			{
				return new Popover();
			},
			LoadTypeMembers,
			null
		);

		/// <summary>
		/// Identifies the data member that represents a property.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty BackgroundProperty = Infragistics.Models.Data.DataProperty.Create<Popover, System.Windows.Media.Color>(
			DataTypeInstance,
			"Background",
			Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance,
			delegate(Popover obj)
			{
				return GetDefaultBackgroundFor(obj);
			});

		/// <summary>
		/// The background of the control.
		/// </summary>
		public System.Windows.Media.Color Background
		{
			get
			{
				return this._background;
			}
			set
			{
				var oldValue = this._background;
				if (oldValue != value)
					Infragistics.Models.Data.DataObjectImpl.SetValue<System.Windows.Media.Color>(
						this,
						BackgroundProperty,
						value,
						null,
						ref this._background);
			}
		}

		private System.Windows.Media.Color _background;

		/// <summary>
		/// Identifies the data member that represents a property.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty ArrowPositionProperty = Infragistics.Models.Data.DataProperty.Create(
			DataTypeInstance,
			"ArrowPosition",
			typeof(double),
			50d);

		/// <summary>
		/// Gets/sets a value that determines the positioning of the arrow in the popup.
		/// </summary>
		public double ArrowPosition
		{
			get
			{
				return this._arrowPosition;
			}
			set
			{
				var oldValue = this._arrowPosition;
				if (oldValue != value)
					Infragistics.Models.Data.DataObjectImpl.SetValue<double>(
						this,
						ArrowPositionProperty,
						value,
						null,
						ref this._arrowPosition);
			}
		}

		private double _arrowPosition;

		/// <summary>
		/// Identifies the data member that represents a property.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty ArrowPlacementProperty = Infragistics.Models.Data.DataProperty.Create(
			DataTypeInstance,
			"ArrowPlacement",
			PopoverArrowPlacementDataType.Instance,
			PopoverArrowPlacement.Top);

		public PopoverArrowPlacement ArrowPlacement
		{
			get
			{
				return this._arrowPlacement;
			}
			set
			{
				var oldValue = this._arrowPlacement;
				if (oldValue != value)
					Infragistics.Models.Data.DataObjectImpl.SetValue<PopoverArrowPlacement>(
						this,
						ArrowPlacementProperty,
						value,
						null,
						ref this._arrowPlacement);
			}
		}

		private PopoverArrowPlacement _arrowPlacement;

		/// <summary>
		/// Identifies the data member that represents a child in the document.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty ContentProperty = Infragistics.Models.Data.DataProperty.Create(
			DataTypeInstance,
			"Content",
			typeof(Infragistics.Prototypes.Model.Views.Container),
			CreateContentPropertyDefaultValue());

		/// <summary>
		/// The contents of the popover.
		/// </summary>
		public Infragistics.Prototypes.Model.Views.Container Content
		{
			get
			{
				return this._content;
			}
			set
			{
				var oldValue = this._content;
				if (oldValue != value)
					Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue<Infragistics.Prototypes.Model.Views.Container>(
						this,
						ContentProperty,
						value,
						null,
						ref this._content);
			}
		}

		private Infragistics.Prototypes.Model.Views.Container _content;

		/// <summary>
		/// Identifies the data member that represents a property.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty GradientTypeProperty = Infragistics.Models.Data.DataProperty.Create(
			DataTypeInstance,
			"GradientType",
			GradientTypeDataType.Instance,
			Infragistics.Prototypes.IOS.Model.GradientType.Smooth);

		/// <summary>
		/// The type of gradient used to populate the background.
		/// </summary>
		public GradientType GradientType
		{
			get
			{
				return this._gradientType;
			}
			set
			{
				var oldValue = this._gradientType;
				if (oldValue != value)
					Infragistics.Models.Data.DataObjectImpl.SetValue<GradientType>(
						this,
						GradientTypeProperty,
						value,
						null,
						ref this._gradientType);
			}
		}

		private GradientType _gradientType;


		private static string GetSetDescription(Infragistics.Models.Data.DataProperty property, object value)
		{
			if (property == ArrowPlacementProperty)
			{
				if (value is PopoverArrowPlacement || value is int)
				{
					var arrowPosition = (PopoverArrowPlacement)value;
					switch (arrowPosition)
					{
						case PopoverArrowPlacement.Bottom:
							return SR.SetPopoverArrowPlacementBottom;
						case PopoverArrowPlacement.Top:
							return SR.SetPopoverArrowPlacementTop;
						default:
							break;
					}
				}
			}

			return null;
		}

		static Popover()
		{
			// Identify the metadata.
			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(Popover.DataTypeInstance, 1);

			// Create the design metadata.
			var dm = new Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata();
			dm.Width = 322d;
			dm.Height = 300d;
			dm.MinWidth = 70;
			dm.MinHeight = 50;
			dm.Category = default(ControlCategory);
			dm.ResizeDirection = ResizeDirections.HorizontalAndVertical;
			dm.Index = 4;
			dm.SearchTerms.Capacity = 3;
			dm.SearchTerms.Add("View");
			dm.SearchTerms.Add("Container");
			dm.SearchTerms.Add("Menu");
			dm.ControlName = SR.Popover;
			dm.ImageResource = "IOSPopoverImage";
			dm.Scrollable = true;
			dm.HideEnableDisableAllIteractionsAction = true;

			// Add the metadata.
			Infragistics.Models.Data.DataObjectImpl.AddMetadata(Popover.DataTypeInstance, dm);
			
			// Set the capacity of the metadata collection.
			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(Popover.ArrowPositionProperty, 1);
			
			// Add the metadata to the metadata collection.
			var dm_ArrowPositionProperty = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
			dm_ArrowPositionProperty.Description = SR.ArrowPosition;
				Infragistics.Models.Data.DataObjectImpl.AddMetadata(Popover.ArrowPositionProperty, dm_ArrowPositionProperty);
			
			// Set the capacity of the metadata collection.
			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(Popover.ArrowPlacementProperty, 1);
			
			// Add the metadata to the metadata collection.
			var dm_ArrowPlacementProperty = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
			dm_ArrowPlacementProperty.SetDescription = GetSetDescription;
			Infragistics.Models.Data.DataObjectImpl.AddMetadata(Popover.ArrowPlacementProperty, dm_ArrowPlacementProperty);

			// Set the capacity of the metadata collection.
			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(Popover.GradientTypeProperty, 1);
			
			// Add the metadata to the metadata collection.
			var dm_GradientTypeProperty = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
			dm_GradientTypeProperty.Description = SR.Gradient;
			Infragistics.Models.Data.DataObjectImpl.AddMetadata(Popover.GradientTypeProperty, dm_GradientTypeProperty);
		}

		#endregion Data Members and Metadata

		/// <summary>
		/// Creates a new instance of the <see cref="Popover"/> class.
		/// </summary>
		public Popover()
		{
			this.Initialize();
		}
		
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 5;
			collection.Add(BackgroundProperty);
			collection.Add(ArrowPositionProperty);
			collection.Add(ArrowPlacementProperty);
			collection.Add(ContentProperty);
			collection.Add(GradientTypeProperty);
		}

		#region Data Accessor Methods

		/// <summary>
		/// Gets the <see cref="DataType"/> that describes the capabilities and properties of a type.
		/// </summary>
		public override Infragistics.Models.Data.DataType GetDataType()
		{
			return DataTypeInstance;
		}

		#region Writing Values

		/// <summary>
		/// Writes the values from the <see cref="Popover"/> to the specified writer.
		/// </summary>
		protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
		{
			writer.WriteObject(BackgroundProperty, this._background);
			writer.WriteDouble(ArrowPositionProperty, this._arrowPosition);
			writer.WriteObject(ArrowPlacementProperty, this._arrowPlacement);
			writer.WriteDataObject(ContentProperty, this._content);
			writer.WriteEnum(GradientTypeProperty, this._gradientType, GradientTypeDataType.Instance.Flags);
			base.WriteValues(writer);
		}

		#endregion Writing Values

		/// <summary>
		/// Gets the value of a specific property.
		/// </summary>
		/// <param name="prop">The instance of <see cref="DataMember"/> that represents the property.</param>
		/// <param name="createDefaultInstance">A value indicating whether to create an instance if the value is <c>null</c>.</param> 
		protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
		{
			if (prop == ContentProperty)
				return this.Content;
			if (prop == BackgroundProperty)
				return this.Background;
			if (prop == GradientTypeProperty)
				return this.GradientType;
			if (prop == ArrowPositionProperty)
				return this.ArrowPosition;
			if (prop == ArrowPlacementProperty)
				return this.ArrowPlacement;
			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Sets the value of a specific property.
		/// </summary>
		/// <param name="prop">The instance of <see cref="DataMember"/> that represents the property.</param>
		/// <param name="value">The value to set.</param>
		protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
		{
			if (prop == ContentProperty)
			{
				this.Content = (Infragistics.Prototypes.Model.Views.Container)value;
				return;
			}
			if (prop == BackgroundProperty)
			{
				this.Background = (System.Windows.Media.Color)value;
				return;
			}
			if (prop == GradientTypeProperty)
			{
				this.GradientType = (GradientType)value;
				return;
			}
			if (prop == ArrowPositionProperty)
			{
				this.ArrowPosition = (double)value;
				return;
			}
			if (prop == ArrowPlacementProperty)
			{
				this.ArrowPlacement = (PopoverArrowPlacement)value;
				return;
			}
			base.SetValue(prop, value);
		}
		#endregion Data Accessor Methods

		#region Custom Logic

		private static System.Windows.Media.Color GetDefaultBackgroundFor(Popover obj)
		{
			return obj.GetDefaultBackground();
		}

		#region Methods

		/// <summary>
		/// Gets the default background from an instance of this object.
		/// </summary>
		protected virtual System.Windows.Media.Color GetDefaultBackground()
		{
			return System.Windows.Media.Color.FromArgb(255, 8, 21, 48);
		}
		#endregion Methods

		#region Constructors

		#endregion Constructors

		#region Properties

		#endregion Properties

		private void Initialize()
		{
			Infragistics.Prototypes.Model.Views.Container content = new Infragistics.Prototypes.Model.Views.Container();
			content.ClipToContainer = true;
			this.Background = this.GetDefaultBackground();
			this.ArrowPosition = 50d;
			this.ArrowPlacement = PopoverArrowPlacement.Top;
			this.Content = content;
			this.GradientType = Infragistics.Prototypes.IOS.Model.GradientType.Smooth;
		}

		private static Infragistics.Prototypes.Model.Views.Container CreateContentPropertyDefaultValue()
		{
			return new Infragistics.Prototypes.Model.Views.Container() { ClipToContainer = true };
		}

		#endregion Custom Logic
	}
}

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	/// <summary>
	/// Represents a popover control that conforms to the IOS7 design.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Popover : Infragistics.Prototypes.IOS.Model.Popover
	{
		#region Data Members and Metadata

		/// <summary>
		/// Identifies the <see cref="DataType"/> instance for the <see cref="Popover"/> type.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType(
			"Infragistics.Prototypes.IOS.Model.IOS7",
			"Popover",
			Infragistics.Models.Data.DataTypeKind.Object,
			typeof(Popover),
			typeof(Infragistics.Prototypes.IOS.Model.Popover),
			null,
			delegate(Infragistics.Models.Data.DataType t)
			{
				return new Popover();
			},
			null,
			null
		);
		
		
		protected override System.Windows.Media.Color GetDefaultBackground()
		{
			return System.Windows.Media.Color.FromArgb(255, 248, 248, 248);
		}

		static Popover()
		{
			// Identify the metadata.
			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(Popover.DataTypeInstance, 1);

			// Create the design metadata.
			var dm = new Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata();
			dm.Width = 322d;
			dm.Height = 300d;
			dm.MinWidth = 70;
			dm.MinHeight = 50;
			dm.Category = default(Infragistics.Prototypes.Model.Views.Design.ControlCategory);
			dm.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.HorizontalAndVertical;
			dm.Index = 4;
			dm.SearchTerms.Capacity = 3;
			dm.SearchTerms.Add("View");
			dm.SearchTerms.Add("Container");
			dm.SearchTerms.Add("Menu");
			dm.ControlName = SR.Popover;
			dm.ImageResource = "IOS7PopoverImage";
			dm.Scrollable = true;
			dm.HideEnableDisableAllIteractionsAction = true;

			// Add the metadata.
			Infragistics.Models.Data.DataObjectImpl.AddMetadata(Popover.DataTypeInstance, dm);
		}

		#endregion Data Members and Metadata

		#region Data Accessor Methods

		/// <summary>
		/// Gets the <see cref="DataType"/> that describes the capabilities and properties of a type.
		/// </summary>
		public override Infragistics.Models.Data.DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion Data Accessor Methods

		#region Custom Logic
		#region Methods

		#endregion Methods

		#region Constructors

		#endregion Constructors

		#region Properties

		#endregion Properties
		#endregion Custom Logic
	}
}

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	/// <summary>
	/// Represents a header control that conforms to the IOS7 design.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Header : Infragistics.Prototypes.IOS.Model.Header
	{
		#region Data Members and Metadata

		/// <summary>
		/// Identifies the <see cref="DataType"/> instance for the <see cref="Header"/> type.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType(
			"Infragistics.Prototypes.IOS.Model.IOS7",
			"Header",
			Infragistics.Models.Data.DataTypeKind.Object,
			typeof(Header),
			typeof(Infragistics.Prototypes.IOS.Model.Header),
			null,
			delegate(Infragistics.Models.Data.DataType t)
			{
				return new Header();
			},
			null,
			null
		);
		
		
		protected override System.Windows.Media.Color GetDefaultBackground()
		{
			return System.Windows.Media.Color.FromArgb(255, 246, 246, 247);
		}

		protected override System.Windows.Media.Color GetDefaultForeground()
		{
			return System.Windows.Media.Colors.Black;
		}

		protected override double GetDefaultFontSize()
		{
			return 16d;
		}

		static Header()
		{
			// Identify the metadata.
			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(Header.DataTypeInstance, 1);

			// Create the design metadata.
			var dm = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
			dm.Height = 45d;
			dm.MinHeight = 20;
			dm.Width = 320d;
			dm.Index = 0;
			dm.Category = default(Infragistics.Prototypes.Model.Views.Design.ControlCategory);
			dm.SearchTerms.Capacity = 2;
			dm.SearchTerms.Add("Section");
			dm.SearchTerms.Add("Title");
			dm.ControlName = SR.Header;
			dm.ImageResource = "IOS7HeaderImage";
			dm.TextProperty = Infragistics.Prototypes.IOS.Model.Header.TextProperty;
			dm.LoadDefault = Infragistics.Prototypes.IOS.Model.Header.LoadDefault;
			dm.HideEnableDisableAllIteractionsAction = true;

			// Add the metadata.
			Infragistics.Models.Data.DataObjectImpl.AddMetadata(Header.DataTypeInstance, dm);
		}

		#endregion Data Members and Metadata

		#region Data Accessor Methods

		/// <summary>
		/// Gets the <see cref="DataType"/> that describes the capabilities and properties of a type.
		/// </summary>
		public override Infragistics.Models.Data.DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion Data Accessor Methods

		#region Custom Logic
		#region Methods

		#endregion Methods

		#region Constructors

		#endregion Constructors

		#region Properties

		#endregion Properties
		#endregion Custom Logic
	}
}
