using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Models.Data.Serialization;
using Infragistics.UX.Interfaces;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Model.Views
{
	/// <summary>
	/// A container.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Container : Panel
	{
		public static new readonly DataType DataTypeInstance;
		public static readonly DataProperty LayoutProperty;
		public static readonly DataProperty ClipToContainerProperty;
		public static readonly DataProperty BackgroundProperty;

		private Layout _layout;
		private bool _clipToContainer;
		private Color _background;

		static Container()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "Container", DataTypeKind.Class, typeof(Container), typeof(Panel), (Type[])null, new Func<DataType, object>(t => new Container()), new Action<DataType, DataCollection<DataMember>>(LoadTypeMembers), (DataSerializer)null);
			LayoutProperty = DataProperty.Create(DataTypeInstance, "Layout", LayoutDataType.Instance, Layout.Stretch, DataPropertyFlags.None);
			ClipToContainerProperty = DataProperty.Create(DataTypeInstance, "ClipToContainer", typeof(bool), false, DataPropertyFlags.None);
			BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", ColorDataType.Instance, default(Color), DataPropertyFlags.None);

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			DesignMetadata design = new DesignMetadata();
			design.DisplayInToolbox = false;
			design.IsCopyable = false;
			design.IsDropSupported = true;
			design.InVisualTree = false;
			design.SupportsLayering = true;
			DataObjectImpl.AddMetadata(DataTypeInstance, design);
		}

		#region Constructors 

		/// <summary>
		/// Initializes a new instance of the <see cref="Container"/> class.
		/// </summary>
		public Container()
		{
			this.Initialize();
		}
		#endregion
		
		#region Properties

		public Layout Layout
		{
			get { return _layout; }
			set
			{
				if (_layout != value)
				{
					DataObjectImpl.SetValue<Layout>(this, LayoutProperty, value, null, ref _layout);
				}
			}
		}

		public bool ClipToContainer
		{
			get { return _clipToContainer; }
			set
			{
				if (_clipToContainer != value)
				{
					DataObjectImpl.SetValue<bool>(this, ClipToContainerProperty, value, null, ref _clipToContainer);
				}
			}
		}

		public Color Background
		{
			get { return _background; }
			set
			{
				if (_background != value)
				{
					DataObjectImpl.SetValue<Color>(this, BackgroundProperty, value, null, ref _background);
				}
			}
		}

		/// <summary>
		/// The offset for the  X-coordinate of the container when its size is synchronized with a viewbox.
		/// </summary>
		public override double OffsetX
		{
			get	{ return Viewbox.GetHorizontalOffset(this.ParentElement); }
		}

		/// <summary>
		/// The offset for the Y-coordinate of the container when its size is synchronized with a viewbox.
		/// </summary>
		public override double OffsetY
		{
			get { return Viewbox.GetVerticalOffset(this.ParentElement); }
		}

		#endregion

		#region Methods

		private void Initialize()
		{
			this.Layout = Layout.Stretch;
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 3;
			collection.Add(LayoutProperty);
			collection.Add(ClipToContainerProperty);
			collection.Add(BackgroundProperty);
		}

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteObject(LayoutProperty, _layout);
			writer.WriteBool(ClipToContainerProperty, _clipToContainer);
			writer.WriteObject(BackgroundProperty, _background);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			if (prop == LayoutProperty)
			{
				return this.Layout;
			}
			if (prop == BackgroundProperty)
			{
				return this.Background;
			}
			if (prop == ClipToContainerProperty)
			{
				return this.ClipToContainer;
			}
			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			if (prop == LayoutProperty)
			{
				this.Layout = (Layout)value;
				return;
			}
			if (prop == BackgroundProperty)
			{
				this.Background = (Color)value;
				return;
			}
			if (prop == ClipToContainerProperty)
			{
				this.ClipToContainer = (bool)value;
				return;
			}
			base.SetValue(prop, value);
		}

		/// <summary>
		/// Returns the default layout value for the container. Used to initialize the layout property.
		/// </summary>
		protected virtual Layout GetDefaultLayout()
		{
			return Layout.Stretch;
		}

		/// <summary>
		/// Returns null. The bounds are not used for container controls
		/// </summary>
		protected override Infragistics.Prototypes.Model.Primitives.Bounds GetControlBounds()
		{
			// Not used with container controls
			return null;
		}

		#endregion
	}
}
