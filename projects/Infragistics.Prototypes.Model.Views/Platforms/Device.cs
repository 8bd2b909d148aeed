using System;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using System.ComponentModel;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Platforms;

namespace Infragistics.Prototypes.Model.Views.Platforms
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Device : Infragistics.Models.Data.DataObject
	{
		public struct OrientationAgnosticDimension
		{
			private readonly int _dimension1;
			private readonly int _dimension2;

			public OrientationAgnosticDimension(int dimension1, int dimension2)
			{
				_dimension1 = dimension1;
				_dimension2 = dimension2;
			}

			public static bool operator ==(OrientationAgnosticDimension a, OrientationAgnosticDimension b)
			{
				return a._dimension1 == b._dimension1 && a._dimension2 == b._dimension2 ||
					a._dimension1 == b._dimension2 && a._dimension2 == b._dimension1;
			}

			public static bool operator !=(OrientationAgnosticDimension a, OrientationAgnosticDimension b)
			{
				return !(a == b);
			}

			public override bool Equals(object obj)
			{
				return (obj is OrientationAgnosticDimension) && this == (OrientationAgnosticDimension)obj;
			}

			public override int GetHashCode()
			{
				if (_dimension1 < _dimension2)
					return (_dimension1 << 8) + _dimension2;
				else return (_dimension2 << 8) + _dimension1;
			}
		}

		public struct Description
		{
			private readonly string _os;
			private readonly string _name;
			private readonly double _devicePixelRatio;

			public Description(
				string name,
				string os,
				double devicePixelRatio = 1.0)
			{
				_name = name;
				_os = os;
				_devicePixelRatio = devicePixelRatio;
			}

			public double DevicePixelRatio
			{
				get { return _devicePixelRatio; }
			}

			public string Name
			{
				get { return _name; }
			}

			public string OS
			{
				get { return _os; }
			}
		}

		private Dictionary<OrientationAgnosticDimension, Description> _descriptions;

		public Dictionary<OrientationAgnosticDimension, Description> Descriptions {
			get {
				return _descriptions ?? (_descriptions = new Dictionary<OrientationAgnosticDimension, Description>());
			}
		}

		/// <summary>
		/// The device pixel ratio of the device model with this viewport, or DefaultDevicePixelRatio.
		/// </summary>
		public double GetDevicePixelRatioForViewport(Infragistics.Prototypes.Model.Primitives.Dimensions viewportDimension)
		{
			Description description;
			if (this.Descriptions.TryGetValue(new OrientationAgnosticDimension(viewportDimension.Width, viewportDimension.Height), out description))
			{
				return description.DevicePixelRatio;
			}

			return DefaultDevicePixelRatio;
		}

		/// <summary>
		/// The name of the device model with this viewport (for example one phone of a family), or the device's name.
		/// </summary>
		public string GetDeviceDescriptionForViewport(Infragistics.Prototypes.Model.Primitives.Dimensions viewportDimension)
		{
			Description description;
			if (this.Descriptions.TryGetValue(new OrientationAgnosticDimension(viewportDimension.Width, viewportDimension.Height), out description))
			{
				return description.Name;
			}

			return Name;
		}

		public string DisplayName
		{
			get
			{
				if (!string.IsNullOrEmpty(ShortName))
					return ShortName;
				return Name;
			}
		}

		// Constructor
		public Device()
		{
			this.Initialize();
		}

		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Views.Platforms",
			"Device",
			DataTypeKind.Object,
			typeof(Device),
			typeof(DataObject),
			null,
			(t) =>
			{
				return new Device();
			},
		LoadTypeMembers, null);
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 28;

			collection.Add(IdProperty);
			collection.Add(NameProperty);
			collection.Add(ShortNameProperty);
			collection.Add(DefaultFolderNameProperty);
			collection.Add(TargetProperty);
			collection.Add(KindProperty);
			collection.Add(DeviceFamilyProperty);
			collection.Add(ViewportsProperty);
			collection.Add(PortaitViewportsProperty);
			collection.Add(LandscapeViewportsProperty);
			collection.Add(CanvasSizesProperty);
			collection.Add(DefaultViewportProperty);
			collection.Add(SupportsCustomViewportProperty);
			collection.Add(SupportsOrientationProperty);
			collection.Add(DefaultOrientationProperty);
			collection.Add(ChromeIdProperty);
			collection.Add(ChromePropertiesOffsetTopProperty);
			collection.Add(ChromePropertiesOffsetLeftProperty);
			collection.Add(DefaultGridLayoutColumnsProperty);
			collection.Add(ShowGridLayoutByDefaultProperty);
			collection.Add(FitCanvasToViewportWidthProperty);
			collection.Add(FitCanvasToViewportHeightProperty);
			collection.Add(MinChromeWidthProperty);
			collection.Add(MinChromeHeightProperty);
			collection.Add(CanvasAutoHeightProperty);
			collection.Add(CanvasAutoWidthProperty);
			collection.Add(StatusBarHeightProperty);
			collection.Add(DefaultDevicePixelRatioProperty);
			collection.Add(IsHiddenProperty);
		}

		public override Infragistics.Models.Data.DataType GetDataType() { return DataTypeInstance; }

		protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
		{
			writer.WriteString(IdProperty, _id);
			writer.WriteString(NameProperty, _name);
			writer.WriteString(ShortNameProperty, _shortName);
			writer.WriteString(DefaultFolderNameProperty, _defaultFolderName);
			writer.WriteDataObject(TargetProperty, _target);
			writer.WriteObject(KindProperty, _kind);
			writer.WriteObject(DeviceFamilyProperty, _deviceFamily);
			writer.WriteCollection(ViewportsProperty, _viewports);
			writer.WriteCollection(PortaitViewportsProperty, _portaitViewports);
			writer.WriteCollection(LandscapeViewportsProperty, _landscapeViewports);
			writer.WriteCollection(CanvasSizesProperty, _canvasSizes);
			writer.WriteObject(DefaultViewportProperty, _defaultViewport);
			writer.WriteBool(SupportsCustomViewportProperty, _supportsCustomViewport);
			writer.WriteBool(SupportsOrientationProperty, _supportsOrientation);
			writer.WriteEnum(DefaultOrientationProperty, _defaultOrientation, DeviceOrientationDataType.Instance.Flags);
			writer.WriteString(ChromeIdProperty, _chromeId);
			writer.WriteInt(ChromePropertiesOffsetTopProperty, _chromePropertiesOffsetTop);
			writer.WriteInt(ChromePropertiesOffsetLeftProperty, _chromePropertiesOffsetLeft);
			writer.WriteInt(DefaultGridLayoutColumnsProperty, _defaultGridLayoutColumns);
			writer.WriteBool(ShowGridLayoutByDefaultProperty, _showGridLayoutByDefault);
			writer.WriteBool(FitCanvasToViewportWidthProperty, _fitCanvasToViewportWidth);
			writer.WriteBool(FitCanvasToViewportHeightProperty, _fitCanvasToViewportHeight);
			writer.WriteInt(MinChromeWidthProperty, _minChromeWidth);
			writer.WriteInt(MinChromeHeightProperty, _minChromeHeight);
			writer.WriteBool(CanvasAutoHeightProperty, _canvasAutoHeight);
			writer.WriteBool(CanvasAutoWidthProperty, _canvasAutoWidth);
			writer.WriteDouble(StatusBarHeightProperty, _statusBarHeight);
			writer.WriteDouble(DefaultDevicePixelRatioProperty, _defaultDevicePixelRatio);
			writer.WriteBool(IsHiddenProperty, _isHidden);
			base.WriteValues(writer);
		}

		protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
		{
			if (prop == DeviceFamilyProperty) return this.DeviceFamily;
			if (prop == DefaultGridLayoutColumnsProperty) return this.DefaultGridLayoutColumns;
			if (prop == ShowGridLayoutByDefaultProperty) return this.ShowGridLayoutByDefault;
			if (prop == FitCanvasToViewportWidthProperty) return this.FitCanvasToViewportWidth;
			if (prop == FitCanvasToViewportHeightProperty) return this.FitCanvasToViewportHeight;
			if (prop == MinChromeWidthProperty) return this.MinChromeWidth;
			if (prop == MinChromeHeightProperty) return this.MinChromeHeight;
			if (prop == CanvasAutoHeightProperty) return this.CanvasAutoHeight;
			if (prop == CanvasAutoWidthProperty) return this.CanvasAutoWidth;
			if (prop == StatusBarHeightProperty) return this.StatusBarHeight;
			if (prop == DefaultDevicePixelRatioProperty) return this.DefaultDevicePixelRatio;
			if (prop == IsHiddenProperty) return this.IsHidden;
			switch (prop.Name.Length)
			{
				case 2:
					if (prop == IdProperty) return this.Id;
					break;
				case 4:
					if (prop == NameProperty) return this.Name;
					if (prop == KindProperty) return this.Kind;
					break;
				case 6:
					if (prop == TargetProperty) return this.Target;
					break;
				case 8:
					if (prop == ChromeIdProperty) return this.ChromeId;
					break;
				case 9:
					if (prop == ShortNameProperty) return this.ShortName;
					if (prop == ViewportsProperty) return this.Viewports;
					break;
				case 11:
					if (prop == CanvasSizesProperty) return this.CanvasSizes;
					break;
				case 15:
					if (prop == DefaultViewportProperty) return this.DefaultViewport;
					break;
				case 16:
					if (prop == PortaitViewportsProperty) return this.PortaitViewports;
					break;
				case 17:
					if (prop == DefaultFolderNameProperty) return this.DefaultFolderName;
					break;
				case 18:
					if (prop == LandscapeViewportsProperty) return this.LandscapeViewports;
					if (prop == DefaultOrientationProperty) return this.DefaultOrientation;
					break;
				case 19:
					if (prop == SupportsOrientationProperty) return this.SupportsOrientation;
					break;
				case 22:
					if (prop == SupportsCustomViewportProperty) return this.SupportsCustomViewport;
					break;
				case 25:
					if (prop == ChromePropertiesOffsetTopProperty) return this.ChromePropertiesOffsetTop;
					break;
				case 26:
					if (prop == ChromePropertiesOffsetLeftProperty) return this.ChromePropertiesOffsetLeft;
					break;
			}
			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
		{
			if (prop == DeviceFamilyProperty) { this.DeviceFamily = (DeviceFamily)value; return; }
			if (prop == DefaultGridLayoutColumnsProperty) { this.DefaultGridLayoutColumns = (int)value; return; }
			if (prop == ShowGridLayoutByDefaultProperty) { this.ShowGridLayoutByDefault = (bool)value; return; }
			if (prop == FitCanvasToViewportWidthProperty) { this.FitCanvasToViewportWidth = (bool)value; return; }
			if (prop == FitCanvasToViewportHeightProperty) { this.FitCanvasToViewportHeight = (bool)value; return; }
			if (prop == MinChromeWidthProperty) { this.MinChromeWidth = (int)value; return; }
			if (prop == MinChromeHeightProperty) { this.MinChromeHeight = (int)value; return; }
			if (prop == CanvasAutoHeightProperty) { this.CanvasAutoHeight = (bool)value; return; }
			if (prop == CanvasAutoWidthProperty) { this.CanvasAutoWidth = (bool)value; return; }
			if (prop == StatusBarHeightProperty) { this.StatusBarHeight = (double)value; return; }
			if (prop == DefaultDevicePixelRatioProperty) { this.DefaultDevicePixelRatio = (double)value; return; }
			if (prop == IsHiddenProperty) { this.IsHidden = (bool)value; return; }
			switch (prop.Name.Length)
			{
				case 2:
					if (prop == IdProperty) { this.Id = (string)value; return; }
					break;
				case 4:
					if (prop == NameProperty) { this.Name = (string)value; return; }
					if (prop == KindProperty) { this.Kind = (DeviceKind)value; return; }
					break;
				case 6:
					if (prop == TargetProperty) { this.Target = (Target)value; return; }
					break;
				case 8:
					if (prop == ChromeIdProperty) { this.ChromeId = (string)value; return; }
					break;
				case 9:
					if (prop == ShortNameProperty) { this.ShortName = (string)value; return; }
					if (prop == ViewportsProperty) DataObjectImpl.ThrowCannotSetCollectionProperty("Viewports");
					break;
				case 11:
					if (prop == CanvasSizesProperty) DataObjectImpl.ThrowCannotSetCollectionProperty("CanvasSizes");
					break;
				case 15:
					if (prop == DefaultViewportProperty) { this.DefaultViewport = (Dimensions)value; return; }
					break;
				case 16:
					if (prop == PortaitViewportsProperty) DataObjectImpl.ThrowCannotSetCollectionProperty("PortaitViewports");
					break;
				case 17:
					if (prop == DefaultFolderNameProperty) { this.DefaultFolderName = (string)value; return; }
					break;
				case 18:
					if (prop == LandscapeViewportsProperty) DataObjectImpl.ThrowCannotSetCollectionProperty("LandscapeViewports");
					if (prop == DefaultOrientationProperty) { this.DefaultOrientation = (DeviceOrientation)value; return; }
					break;
				case 19:
					if (prop == SupportsOrientationProperty) { this.SupportsOrientation = (bool)value; return; }
					break;
				case 22:
					if (prop == SupportsCustomViewportProperty) { this.SupportsCustomViewport = (bool)value; return; }
					break;
				case 25:
					if (prop == ChromePropertiesOffsetTopProperty) { this.ChromePropertiesOffsetTop = (int)value; return; }
					break;
				case 26:
					if (prop == ChromePropertiesOffsetLeftProperty) { this.ChromePropertiesOffsetLeft = (int)value; return; }
					break;
			}
			base.SetValue(prop, value);
		}

		private void Initialize()
		{
			Id = string.Empty;
			Name = string.Empty;
			ShortName = string.Empty;
			DefaultFolderName = string.Empty;
			ChromeId = string.Empty;
		}

		private string _id;
		public static readonly DataProperty IdProperty = DataProperty.Create(DataTypeInstance, "Id", typeof(string), string.Empty, 0);
		public string Id
		{
			get
			{
				return _id;
			}
			set
			{
				if (_id != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Id");
					DataObjectImpl.SetValue<string>(this, IdProperty, value, null, ref _id);
				}
			}
		}

		private string _name;
		public static readonly DataProperty NameProperty = DataProperty.Create(DataTypeInstance, "Name", typeof(string), string.Empty, 0);
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if (_name != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Name");
					DataObjectImpl.SetValue<string>(this, NameProperty, value, null, ref _name);
				}
			}
		}

		private string _shortName;
		public static readonly DataProperty ShortNameProperty = DataProperty.Create(DataTypeInstance, "ShortName", typeof(string), string.Empty, 0);
		public string ShortName
		{
			get
			{
				return _shortName;
			}
			set
			{
				if (_shortName != value)
				{
					DataObjectImpl.ValidateStringValue(value, "ShortName");
					DataObjectImpl.SetValue<string>(this, ShortNameProperty, value, null, ref _shortName);
				}
			}
		}

		private string _defaultFolderName;
		public static readonly DataProperty DefaultFolderNameProperty = DataProperty.Create(DataTypeInstance, "DefaultFolderName", typeof(string), string.Empty, 0);
		public string DefaultFolderName
		{
			get
			{
				return _defaultFolderName;
			}
			set
			{
				if (_defaultFolderName != value)
				{
					DataObjectImpl.ValidateStringValue(value, "DefaultFolderName");
					DataObjectImpl.SetValue<string>(this, DefaultFolderNameProperty, value, null, ref _defaultFolderName);
				}
			}
		}

		private Target _target;
		public static readonly DataProperty TargetProperty = DataProperty.Create(Infragistics.Prototypes.Model.Views.Platforms.Device.DataTypeInstance, "Target", typeof(Target), null, 0);
		public Target Target
		{
			get
			{
				return _target;
			}
			set
			{
				if (_target != value)
				{
					Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue(this, TargetProperty, value, null, ref _target);
				}
			}
		}

		private DeviceKind _kind;
		public static readonly DataProperty KindProperty = DataProperty.Create(DataTypeInstance, "Kind", DeviceKindDataType.Instance, DeviceKind.Desktop, 0);
		public DeviceKind Kind
		{
			get
			{
				return _kind;
			}
			set
			{
				if (_kind != value)
				{
					DataObjectImpl.SetValue<DeviceKind>(this, KindProperty, value, null, ref _kind);
				}
			}
		}

		private DeviceFamily _deviceFamily;
		public static readonly DataProperty DeviceFamilyProperty = DataProperty.Create(DataTypeInstance, "DeviceFamily", DeviceFamilyDataType.Instance, DeviceFamily.None, 0);
		public DeviceFamily DeviceFamily
		{
			get
			{
				return _deviceFamily;
			}
			set
			{
				if (_deviceFamily != value)
				{
					DataObjectImpl.SetValue<DeviceFamily>(this, DeviceFamilyProperty, value, null, ref _deviceFamily);
				}
			}
		}

		private DataCollection<Infragistics.Prototypes.Model.Primitives.Dimensions> _viewports;
		public static readonly DataProperty ViewportsProperty = DataProperty.Create(DataTypeInstance, "Viewports", typeof(DataCollection<Infragistics.Prototypes.Model.Primitives.Dimensions>), null, 0);
		public DataCollection<Infragistics.Prototypes.Model.Primitives.Dimensions> Viewports
		{
			get
			{
				if (_viewports == null)
				{
					_viewports = new DataCollection<Infragistics.Prototypes.Model.Primitives.Dimensions>(this, ViewportsProperty);
					Infragistics.Models.Data.DataObjectImpl.NotifyCollectionCreated(this, ViewportsProperty, _viewports);
				}
				return _viewports;
			}
		}

		private DataCollection<Infragistics.Prototypes.Model.Primitives.Dimensions> _portaitViewports;
		public static readonly DataProperty PortaitViewportsProperty = DataProperty.Create(DataTypeInstance, "PortaitViewports", typeof(DataCollection<Infragistics.Prototypes.Model.Primitives.Dimensions>), null, 0);
		public DataCollection<Infragistics.Prototypes.Model.Primitives.Dimensions> PortaitViewports
		{
			get
			{
				if (_portaitViewports == null)
				{
					_portaitViewports = new DataCollection<Infragistics.Prototypes.Model.Primitives.Dimensions>(this, PortaitViewportsProperty);
					Infragistics.Models.Data.DataObjectImpl.NotifyCollectionCreated(this, PortaitViewportsProperty, _portaitViewports);
				}
				return _portaitViewports;
			}
		}

		private DataCollection<Infragistics.Prototypes.Model.Primitives.Dimensions> _landscapeViewports;
		public static readonly DataProperty LandscapeViewportsProperty = DataProperty.Create(DataTypeInstance, "LandscapeViewports", typeof(DataCollection<Infragistics.Prototypes.Model.Primitives.Dimensions>), null, 0);
		public DataCollection<Infragistics.Prototypes.Model.Primitives.Dimensions> LandscapeViewports
		{
			get
			{
				if (_landscapeViewports == null)
				{
					_landscapeViewports = new DataCollection<Infragistics.Prototypes.Model.Primitives.Dimensions>(this, LandscapeViewportsProperty);
					Infragistics.Models.Data.DataObjectImpl.NotifyCollectionCreated(this, LandscapeViewportsProperty, _landscapeViewports);
				}
				return _landscapeViewports;
			}
		}

		private DataCollection<Infragistics.Prototypes.Model.Primitives.Dimensions> _canvasSizes;
		public static readonly DataProperty CanvasSizesProperty = DataProperty.Create(DataTypeInstance, "CanvasSizes", typeof(DataCollection<Infragistics.Prototypes.Model.Primitives.Dimensions>), null, 0);
		public DataCollection<Infragistics.Prototypes.Model.Primitives.Dimensions> CanvasSizes
		{
			get
			{
				if (_canvasSizes == null)
				{
					_canvasSizes = new DataCollection<Infragistics.Prototypes.Model.Primitives.Dimensions>(this, CanvasSizesProperty);
					Infragistics.Models.Data.DataObjectImpl.NotifyCollectionCreated(this, CanvasSizesProperty, _canvasSizes);
				}
				return _canvasSizes;
			}
		}

		private Dimensions _defaultViewport;
		public static readonly DataProperty DefaultViewportProperty = DataProperty.Create(DataTypeInstance, "DefaultViewport", Infragistics.Prototypes.Model.Primitives.DimensionsDataType.Instance, default(Infragistics.Prototypes.Model.Primitives.Dimensions), 0);
		public Dimensions DefaultViewport
		{
			get
			{
				return _defaultViewport;
			}
			set
			{
				if (_defaultViewport != value)
				{
					DataObjectImpl.SetValue<Dimensions>(this, DefaultViewportProperty, value, null, ref _defaultViewport);
				}
			}
		}

		private bool _supportsCustomViewport;
		public static readonly DataProperty SupportsCustomViewportProperty = DataProperty.Create(DataTypeInstance, "SupportsCustomViewport", typeof(bool), false, 0);
		public bool SupportsCustomViewport
		{
			get
			{
				return _supportsCustomViewport;
			}
			set
			{
				if (_supportsCustomViewport != value)
				{
					DataObjectImpl.SetValue<bool>(this, SupportsCustomViewportProperty, value, null, ref _supportsCustomViewport);
				}
			}
		}

		private bool _supportsOrientation;
		public static readonly DataProperty SupportsOrientationProperty = DataProperty.Create(DataTypeInstance, "SupportsOrientation", typeof(bool), false, 0);
		public bool SupportsOrientation
		{
			get
			{
				return _supportsOrientation;
			}
			set
			{
				if (_supportsOrientation != value)
				{
					DataObjectImpl.SetValue<bool>(this, SupportsOrientationProperty, value, null, ref _supportsOrientation);
				}
			}
		}

		private DeviceOrientation _defaultOrientation;
		public static readonly DataProperty DefaultOrientationProperty = DataProperty.Create(DataTypeInstance, "DefaultOrientation", Infragistics.Prototypes.Model.Platforms.DeviceOrientationDataType.Instance, 0, 0);
		public DeviceOrientation DefaultOrientation
		{
			get
			{
				return _defaultOrientation;
			}
			set
			{
				if (_defaultOrientation != value)
				{
					DataObjectImpl.SetValue<DeviceOrientation>(this, DefaultOrientationProperty, value, null, ref _defaultOrientation);
				}
			}
		}

		private string _chromeId;
		public static readonly DataProperty ChromeIdProperty = DataProperty.Create(DataTypeInstance, "ChromeId", typeof(string), string.Empty, 0);
		public string ChromeId
		{
			get
			{
				return _chromeId;
			}
			set
			{
				if (_chromeId != value)
				{
					DataObjectImpl.ValidateStringValue(value, "ChromeId");
					DataObjectImpl.SetValue<string>(this, ChromeIdProperty, value, null, ref _chromeId);
				}
			}
		}

		private int _chromePropertiesOffsetTop;
		public static readonly DataProperty ChromePropertiesOffsetTopProperty = DataProperty.Create(DataTypeInstance, "ChromePropertiesOffsetTop", typeof(int), 0, 0);
		public int ChromePropertiesOffsetTop
		{
			get
			{
				return _chromePropertiesOffsetTop;
			}
			set
			{
				if (_chromePropertiesOffsetTop != value)
				{
					DataObjectImpl.SetValue<int>(this, ChromePropertiesOffsetTopProperty, value, null, ref _chromePropertiesOffsetTop);
				}
			}
		}

		private int _chromePropertiesOffsetLeft;
		public static readonly DataProperty ChromePropertiesOffsetLeftProperty = DataProperty.Create(DataTypeInstance, "ChromePropertiesOffsetLeft", typeof(int), 0, 0);
		public int ChromePropertiesOffsetLeft
		{
			get
			{
				return _chromePropertiesOffsetLeft;
			}
			set
			{
				if (_chromePropertiesOffsetLeft != value)
				{
					DataObjectImpl.SetValue<int>(this, ChromePropertiesOffsetLeftProperty, value, null, ref _chromePropertiesOffsetLeft);
				}
			}
		}

		// The chrome, grid and canvas defaults of the device
		private int _defaultGridLayoutColumns;
		public static readonly DataProperty DefaultGridLayoutColumnsProperty = DataProperty.Create(DataTypeInstance, "DefaultGridLayoutColumns", typeof(int), 0, DataPropertyFlags.None);
		public int DefaultGridLayoutColumns
		{
			get { return _defaultGridLayoutColumns; }
			set
			{
				if (_defaultGridLayoutColumns != value)
					DataObjectImpl.SetValue<int>(this, DefaultGridLayoutColumnsProperty, value, null, ref _defaultGridLayoutColumns);
			}
		}
		private bool _showGridLayoutByDefault;
		public static readonly DataProperty ShowGridLayoutByDefaultProperty = DataProperty.Create(DataTypeInstance, "ShowGridLayoutByDefault", typeof(bool), false, DataPropertyFlags.None);
		public bool ShowGridLayoutByDefault
		{
			get { return _showGridLayoutByDefault; }
			set
			{
				if (_showGridLayoutByDefault != value)
					DataObjectImpl.SetValue<bool>(this, ShowGridLayoutByDefaultProperty, value, null, ref _showGridLayoutByDefault);
			}
		}
		private bool _fitCanvasToViewportWidth;
		public static readonly DataProperty FitCanvasToViewportWidthProperty = DataProperty.Create(DataTypeInstance, "FitCanvasToViewportWidth", typeof(bool), false, DataPropertyFlags.None);
		public bool FitCanvasToViewportWidth
		{
			get { return _fitCanvasToViewportWidth; }
			set
			{
				if (_fitCanvasToViewportWidth != value)
					DataObjectImpl.SetValue<bool>(this, FitCanvasToViewportWidthProperty, value, null, ref _fitCanvasToViewportWidth);
			}
		}
		private bool _fitCanvasToViewportHeight;
		public static readonly DataProperty FitCanvasToViewportHeightProperty = DataProperty.Create(DataTypeInstance, "FitCanvasToViewportHeight", typeof(bool), false, DataPropertyFlags.None);
		public bool FitCanvasToViewportHeight
		{
			get { return _fitCanvasToViewportHeight; }
			set
			{
				if (_fitCanvasToViewportHeight != value)
					DataObjectImpl.SetValue<bool>(this, FitCanvasToViewportHeightProperty, value, null, ref _fitCanvasToViewportHeight);
			}
		}
		private int _minChromeWidth;
		public static readonly DataProperty MinChromeWidthProperty = DataProperty.Create(DataTypeInstance, "MinChromeWidth", typeof(int), 0, DataPropertyFlags.None);
		public int MinChromeWidth
		{
			get { return _minChromeWidth; }
			set
			{
				if (_minChromeWidth != value)
					DataObjectImpl.SetValue<int>(this, MinChromeWidthProperty, value, null, ref _minChromeWidth);
			}
		}
		private int _minChromeHeight;
		public static readonly DataProperty MinChromeHeightProperty = DataProperty.Create(DataTypeInstance, "MinChromeHeight", typeof(int), 0, DataPropertyFlags.None);
		public int MinChromeHeight
		{
			get { return _minChromeHeight; }
			set
			{
				if (_minChromeHeight != value)
					DataObjectImpl.SetValue<int>(this, MinChromeHeightProperty, value, null, ref _minChromeHeight);
			}
		}
		private bool _canvasAutoHeight;
		public static readonly DataProperty CanvasAutoHeightProperty = DataProperty.Create(DataTypeInstance, "CanvasAutoHeight", typeof(bool), false, DataPropertyFlags.None);
		public bool CanvasAutoHeight
		{
			get { return _canvasAutoHeight; }
			set
			{
				if (_canvasAutoHeight != value)
					DataObjectImpl.SetValue<bool>(this, CanvasAutoHeightProperty, value, null, ref _canvasAutoHeight);
			}
		}
		private bool _canvasAutoWidth;
		public static readonly DataProperty CanvasAutoWidthProperty = DataProperty.Create(DataTypeInstance, "CanvasAutoWidth", typeof(bool), false, DataPropertyFlags.None);
		public bool CanvasAutoWidth
		{
			get { return _canvasAutoWidth; }
			set
			{
				if (_canvasAutoWidth != value)
					DataObjectImpl.SetValue<bool>(this, CanvasAutoWidthProperty, value, null, ref _canvasAutoWidth);
			}
		}
		private double _statusBarHeight;
		public static readonly DataProperty StatusBarHeightProperty = DataProperty.Create(DataTypeInstance, "StatusBarHeight", typeof(double), (double)0, DataPropertyFlags.None);
		public double StatusBarHeight
		{
			get { return _statusBarHeight; }
			set
			{
				if (_statusBarHeight != value)
					DataObjectImpl.SetValue<double>(this, StatusBarHeightProperty, value, null, ref _statusBarHeight);
			}
		}
		private double _defaultDevicePixelRatio = 1;
		public static readonly DataProperty DefaultDevicePixelRatioProperty = DataProperty.Create(DataTypeInstance, "DefaultDevicePixelRatio", typeof(double), (double)1, DataPropertyFlags.None);
		/// <summary>
		/// The device pixel ratio of viewports that have no description of their own.
		/// </summary>
		public double DefaultDevicePixelRatio
		{
			get { return _defaultDevicePixelRatio; }
			set
			{
				if (_defaultDevicePixelRatio != value)
					DataObjectImpl.SetValue<double>(this, DefaultDevicePixelRatioProperty, value, null, ref _defaultDevicePixelRatio);
			}
		}
		private bool _isHidden;
		public static readonly DataProperty IsHiddenProperty = DataProperty.Create(DataTypeInstance, "IsHidden", typeof(bool), false, DataPropertyFlags.None);
		/// <summary>
		/// A device kept in the catalogue for existing documents but not offered for new ones.
		/// </summary>
		public bool IsHidden
		{
			get { return _isHidden; }
			set
			{
				if (_isHidden != value)
					DataObjectImpl.SetValue<bool>(this, IsHiddenProperty, value, null, ref _isHidden);
			}
		}
	}
}
