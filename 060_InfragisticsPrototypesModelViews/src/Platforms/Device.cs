namespace Infragistics.Prototypes.Model.Views.Platforms
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Models.Injection;
    
    using Infragistics.Prototypes.Model.Views.Platforms;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Platforms;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Device : DataObject
    {
        #region Constants

        #endregion Constants

        #region Type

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
                // Compare both ways. We don't care about orientation
                return (a._dimension1 == b._dimension1 && a._dimension2 == b._dimension2) || (a._dimension1 == b._dimension2 && a._dimension2 == b._dimension1);
            }

            public static bool operator !=(OrientationAgnosticDimension a, OrientationAgnosticDimension b)
            {
                return !(a == b);
            }

            public override bool Equals(object obj)
            {
                return obj is OrientationAgnosticDimension && this == (OrientationAgnosticDimension)obj;
            }

            public override int GetHashCode()
            {
                if (_dimension1 < _dimension2)
                {
                    return (_dimension1 << (2 * 4)) + _dimension2;
                }
                else
                {
                    return (_dimension2 << (2 * 4)) + _dimension1;
                }
            }
        }

        public struct Description
        {
            private readonly string _os;
            private readonly string _name;
            private readonly double _devicePixelRatio;

            public Description(string name, string os, double devicePixelRatio)
            {
                _name = name;
                _os = os;
                _devicePixelRatio = devicePixelRatio;
            }

            public double DevicePixelRatio
            {
                get 
                { 
                    return _devicePixelRatio; 
                }
            }

            public string Name
            {
                get 
                { 
                    return _name; 
                }
            }

            public string OS
            {
                get 
                { 
                    return _os; 
                }
            }
        }

        #endregion Type

        #region Fields

        private Dictionary<OrientationAgnosticDimension, Description> _descriptions;

        private string _id;
        private string _name;
        private string _shortName;
        private string _defaultFolderName;
        private Target _target;
        private DeviceKind _kind;
        private DeviceFamily _deviceFamily;
        private DataCollection<Primitives.Dimensions> _viewports;
        private DataCollection<Primitives.Dimensions> _portaitViewports;
        private DataCollection<Primitives.Dimensions> _landscapeViewports;
        private DataCollection<Primitives.Dimensions> _canvasSizes;
        private Primitives.Dimensions _defaultViewport;
        private bool _supportsCustomViewport;
        private bool _supportsOrientation;
        private DeviceOrientation _defaultOrientation;
        private string _chromeId;
        private int _chromePropertiesOffsetTop;
        private int _chromePropertiesOffsetLeft;
        private int _defaultGridLayoutColumns;
        private bool _showGridLayoutByDefault;
        private double _defaultDevicePixelRatio;
        private bool _fitCanvasToViewportWidth;
        private bool _fitCanvasToViewportHeight;
        private int _minChromeWidth;
        private int _minChromeHeight;
        private bool _canvasAutoHeight;
        private bool _canvasAutoWidth;
        private double _statusBarHeight;
        private bool _isHidden;
        #endregion Fields

        #region Constructors

        public Device()
        {
            this.Initialize();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
		/// Gets the dictionary of descriptions for device by viewport size for this device.
		/// </summary>
		public Dictionary<OrientationAgnosticDimension, Description> Descriptions
		{
			get
			{
				return _descriptions ?? (_descriptions = new Dictionary<Device.OrientationAgnosticDimension, Device.Description>());
			}
		}

        #endregion Properties

        #region Methods
        #region Public

        /// <summary>
        /// Represents the type instance for the Device type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(typeof(Device).Namespace, "Device", DataTypeKind.Object, typeof(Device), typeof(DataObject), null, (t) => { return new Device(); }, LoadTypeMembers, null);

        /// <summary>
        /// Static definition of the Id property.
        /// </summary>
        public static readonly DataProperty IdProperty = DataProperty.Create(DataTypeInstance, "Id", typeof(string), string.Empty, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the Name property.
        /// </summary>
        public static readonly DataProperty NameProperty = DataProperty.Create(DataTypeInstance, "Name", typeof(string), string.Empty, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the ShortName property.
        /// </summary>
        public static readonly DataProperty ShortNameProperty = DataProperty.Create(DataTypeInstance, "ShortName", typeof(string), string.Empty, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the DefaultFolderName property.
        /// </summary>
        public static readonly DataProperty DefaultFolderNameProperty = DataProperty.Create(DataTypeInstance, "DefaultFolderName", typeof(string), string.Empty, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the Target property.
        /// </summary>
        public static readonly DataProperty TargetProperty = DataProperty.Create(DataTypeInstance, "Target", typeof(Target), null, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the Kind property.
        /// </summary>
        public static readonly DataProperty KindProperty = DataProperty.Create(DataTypeInstance, "Kind", DeviceKindDataType.Instance, DeviceKind.Desktop, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the DeviceFamily property.
        /// </summary>
        public static readonly DataProperty DeviceFamilyProperty = DataProperty.Create(DataTypeInstance, "DeviceFamily", DeviceFamilyDataType.Instance, DeviceFamily.None, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the Viewports property.
        /// </summary>
        public static readonly DataProperty ViewportsProperty = DataProperty.Create(DataTypeInstance, "Viewports", typeof(DataCollection<Primitives.Dimensions>), null, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the PortaitViewports property.
        /// </summary>
        public static readonly DataProperty PortaitViewportsProperty = DataProperty.Create(DataTypeInstance, "PortaitViewports", typeof(DataCollection<Primitives.Dimensions>), null, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the LandscapeViewports property.
        /// </summary>
        public static readonly DataProperty LandscapeViewportsProperty = DataProperty.Create(DataTypeInstance, "LandscapeViewports", typeof(DataCollection<Primitives.Dimensions>), null, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the CanvasSizes property.
        /// </summary>
        public static readonly DataProperty CanvasSizesProperty = DataProperty.Create(DataTypeInstance, "CanvasSizes", typeof(DataCollection<Primitives.Dimensions>), null, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the DefaultViewport property.
        /// </summary>
        public static readonly DataProperty DefaultViewportProperty = DataProperty.Create(DataTypeInstance, "DefaultViewport", Primitives.DimensionsDataType.Instance, default(Primitives.Dimensions), DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the SupportsCustomViewport property.
        /// </summary>
        public static readonly DataProperty SupportsCustomViewportProperty = DataProperty.Create(DataTypeInstance, "SupportsCustomViewport", typeof(bool), false, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the SupportsOrientation property.
        /// </summary>
        public static readonly DataProperty SupportsOrientationProperty = DataProperty.Create(DataTypeInstance, "SupportsOrientation", typeof(bool), false, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the DefaultOrientation property.
        /// </summary>
        public static readonly DataProperty DefaultOrientationProperty = DataProperty.Create(DataTypeInstance, "DefaultOrientation", DeviceOrientationDataType.Instance, (int)0, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the ChromeId property.
        /// </summary>
        public static readonly DataProperty ChromeIdProperty = DataProperty.Create(DataTypeInstance, "ChromeId", typeof(string), string.Empty, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the ChromePropertiesOffsetTop property.
        /// </summary>
        public static readonly DataProperty ChromePropertiesOffsetTopProperty = DataProperty.Create(DataTypeInstance, "ChromePropertiesOffsetTop", typeof(int), 0, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the ChromePropertiesOffsetLeft property.
        /// </summary>
        public static readonly DataProperty ChromePropertiesOffsetLeftProperty = DataProperty.Create(DataTypeInstance, "ChromePropertiesOffsetLeft", typeof(int), 0, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the DefaultGridLayoutColumns property.
        /// </summary>
        public static readonly DataProperty DefaultGridLayoutColumnsProperty = DataProperty.Create(DataTypeInstance, "DefaultGridLayoutColumns", typeof(int), 0, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the ShowGridLayoutByDefault property.
        /// </summary>
        public static readonly DataProperty ShowGridLayoutByDefaultProperty = DataProperty.Create(DataTypeInstance, "ShowGridLayoutByDefault", typeof(bool), false, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the DefaultDevicePixelRatio property.
        /// </summary>
        public static readonly DataProperty DefaultDevicePixelRatioProperty = DataProperty.Create(DataTypeInstance, "DefaultDevicePixelRatio", typeof(double), (double)1, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the FitCanvasToViewportWidth property.
        /// </summary>
        public static readonly DataProperty FitCanvasToViewportWidthProperty = DataProperty.Create(DataTypeInstance, "FitCanvasToViewportWidth", typeof(bool), false, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the FitCanvasToViewportHeight property.
        /// </summary>
        public static readonly DataProperty FitCanvasToViewportHeightProperty = DataProperty.Create(DataTypeInstance, "FitCanvasToViewportHeight", typeof(bool), false, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the MinChromeWidth property.
        /// </summary>
        public static readonly DataProperty MinChromeWidthProperty = DataProperty.Create(DataTypeInstance, "MinChromeWidth", typeof(int), 0, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the MinChromeHeight property.
        /// </summary>
        public static readonly DataProperty MinChromeHeightProperty = DataProperty.Create(DataTypeInstance, "MinChromeHeight", typeof(int), 0, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the CanvasAutoHeight property.
        /// </summary>
        public static readonly DataProperty CanvasAutoHeightProperty = DataProperty.Create(DataTypeInstance, "CanvasAutoHeight", typeof(bool), false, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the CanvasAutoWidth property.
        /// </summary>
        public static readonly DataProperty CanvasAutoWidthProperty = DataProperty.Create(DataTypeInstance, "CanvasAutoWidth", typeof(bool), false, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the StatusBarHeight property.
        /// </summary>
        public static readonly DataProperty StatusBarHeightProperty = DataProperty.Create(DataTypeInstance, "StatusBarHeight", typeof(double), (double)0, DataPropertyFlags.None);

        /// <summary>
        /// Static definition of the IsHidden property.
        /// </summary>
        public static readonly DataProperty IsHiddenProperty = DataProperty.Create(DataTypeInstance, "IsHidden", typeof(bool), false, DataPropertyFlags.None);

		/// <summary>
		/// Gets the displayable name for a device.
		/// </summary>
		public string DisplayName
		{
			get
			{
				if (!string.IsNullOrEmpty(ShortName))
				{
					return ShortName;
				}

				return Name;
			}
		}

		/// <summary>
		/// Gets the description of the device for the specified viewport
		/// </summary>
		/// <param name="viewportDimension"></param>
		/// <returns></returns>
		public string GetDeviceDescriptionForViewport(Primitives.Dimensions viewportDimension)
		{
			Description description;
			if (this.Descriptions.TryGetValue(new OrientationAgnosticDimension(viewportDimension.Width, viewportDimension.Height), out description))
			{
				return description.Name;
			}

			return Name;
		}

		/// <summary>
		/// Gets the device pixel ratio for a viewport
		/// </summary>
		/// <param name="viewportDimension"></param>
		/// <returns></returns>
		public double GetDevicePixelRatioForViewport(Primitives.Dimensions viewportDimension)
		{
			Description description;
			if (this.Descriptions.TryGetValue(new OrientationAgnosticDimension(viewportDimension.Width, viewportDimension.Height), out description))
			{
				return description.DevicePixelRatio;
			}

			return DefaultDevicePixelRatio;
		}

        /// <summary>
        /// Loads the instances of the members into the specified collection.
        /// </summary>
        /// <param name="type">The type that is being initialized.</param>
        /// <param name="collection">The collection of members to populate.</param>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 29;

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
            collection.Add(DefaultDevicePixelRatioProperty);
            collection.Add(FitCanvasToViewportWidthProperty);
            collection.Add(FitCanvasToViewportHeightProperty);
            collection.Add(MinChromeWidthProperty);
            collection.Add(MinChromeHeightProperty);
            collection.Add(CanvasAutoHeightProperty);
            collection.Add(CanvasAutoWidthProperty);
            collection.Add(StatusBarHeightProperty);
            collection.Add(IsHiddenProperty);
        }

        /// <summary>
        /// Gets the data type of the data object.
        /// </summary>
        /// <returns>The <see cref="Infragistics.Models.Data.DataType"/> of the data object.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Performs core work to save the data to storage.
        /// </summary>
        /// <param name="writer">An <see cref="Infragistics.Models.Data.Serialization.IDataPropertyWriter"/> which can store the data properties' values.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(IdProperty, _id);
            writer.WriteString(NameProperty, _name);
            writer.WriteString(ShortNameProperty, _shortName);
            writer.WriteString(DefaultFolderNameProperty, _defaultFolderName);
            writer.WriteDataObject(TargetProperty, _target);
            writer.WriteObject(KindProperty, _kind);
            writer.WriteObject(DeviceFamilyProperty, _deviceFamily);
            writer.WriteCollection(ViewportsProperty, this.Viewports);
            writer.WriteCollection(PortaitViewportsProperty, this.PortaitViewports);
            writer.WriteCollection(LandscapeViewportsProperty, this.LandscapeViewports);
            writer.WriteCollection(CanvasSizesProperty, this.CanvasSizes);
            writer.WriteObject(DefaultViewportProperty, _defaultViewport);
            writer.WriteBool(SupportsCustomViewportProperty, _supportsCustomViewport);
            writer.WriteBool(SupportsOrientationProperty, _supportsOrientation);
            writer.WriteEnum(DefaultOrientationProperty, (Enum)_defaultOrientation, Infragistics.Prototypes.Model.Platforms.DeviceOrientationDataType.Instance.Flags);
            writer.WriteString(ChromeIdProperty, _chromeId);
            writer.WriteInt(ChromePropertiesOffsetTopProperty, _chromePropertiesOffsetTop);
            writer.WriteInt(ChromePropertiesOffsetLeftProperty, _chromePropertiesOffsetLeft);
            writer.WriteInt(DefaultGridLayoutColumnsProperty, _defaultGridLayoutColumns);
            writer.WriteBool(ShowGridLayoutByDefaultProperty, _showGridLayoutByDefault);
            writer.WriteDouble(DefaultDevicePixelRatioProperty, _defaultDevicePixelRatio);
            writer.WriteBool(FitCanvasToViewportWidthProperty, _fitCanvasToViewportWidth);
            writer.WriteBool(FitCanvasToViewportHeightProperty, _fitCanvasToViewportHeight);
            writer.WriteInt(MinChromeWidthProperty, _minChromeWidth);
            writer.WriteInt(MinChromeHeightProperty, _minChromeHeight);
            writer.WriteBool(CanvasAutoHeightProperty, _canvasAutoHeight);
            writer.WriteBool(CanvasAutoWidthProperty, _canvasAutoWidth);
            writer.WriteDouble(StatusBarHeightProperty, _statusBarHeight);
            writer.WriteBool(IsHiddenProperty, _isHidden);

            base.WriteValues(writer);
        }

        /// <summary>
        /// Gets the value of the specified property.
        /// </summary>
        /// <param name="prop">The property whose value is being requested.</param>
        /// <param name="createDefaultInstance">Whether an instance of the property type should be created if the value of <paramref name="prop"/> is a default value.</param>
        /// <returns>The object from the property.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 2:
                    if ((object)prop == IdProperty)
                    {
                        return this.Id;
                    }
                    break;
                case 4:
                    if ((object)prop == NameProperty)
                    {
                        return this.Name;
                    }
                    if ((object)prop == KindProperty)
                    {
                        return this.Kind;
                    }
                    break;
                case 6:
                    if ((object)prop == TargetProperty)
                    {
                        return this.Target;
                    }
                    break;
                case 8:
                    if ((object)prop == ChromeIdProperty)
                    {
                        return this.ChromeId;
                    }
                    if ((object)prop == IsHiddenProperty)
                    {
                        return this.IsHidden;
                    }
                    break;
                case 9:
                    if ((object)prop == ShortNameProperty)
                    {
                        return this.ShortName;
                    }
                    if ((object)prop == ViewportsProperty)
                    {
                        return this.Viewports;
                    }
                    break;
                case 11:
                    if ((object)prop == CanvasSizesProperty)
                    {
                        return this.CanvasSizes;
                    }
                    break;
                case 12:
                    if ((object)prop == DeviceFamilyProperty)
                    {
                        return this.DeviceFamily;
                    }
                    break;
                case 14:
                    if ((object)prop == MinChromeWidthProperty)
                    {
                        return this.MinChromeWidth;
                    }
                    break;
                case 15:
                    if ((object)prop == DefaultViewportProperty)
                    {
                        return this.DefaultViewport;
                    }
                    if ((object)prop == MinChromeHeightProperty)
                    {
                        return this.MinChromeHeight;
                    }
                    if ((object)prop == CanvasAutoWidthProperty)
                    {
                        return this.CanvasAutoWidth;
                    }
                    if ((object)prop == StatusBarHeightProperty)
                    {
                        return this.StatusBarHeight;
                    }
                    break;
                case 16:
                    if ((object)prop == PortaitViewportsProperty)
                    {
                        return this.PortaitViewports;
                    }
                    if ((object)prop == CanvasAutoHeightProperty)
                    {
                        return this.CanvasAutoHeight;
                    }
                    break;
                case 17:
                    if ((object)prop == DefaultFolderNameProperty)
                    {
                        return this.DefaultFolderName;
                    }
                    break;
                case 18:
                    if ((object)prop == LandscapeViewportsProperty)
                    {
                        return this.LandscapeViewports;
                    }
                    if ((object)prop == DefaultOrientationProperty)
                    {
                        return this.DefaultOrientation;
                    }
                    break;
                case 19:
                    if ((object)prop == SupportsOrientationProperty)
                    {
                        return this.SupportsOrientation;
                    }
                    break;
                case 22:
                    if ((object)prop == SupportsCustomViewportProperty)
                    {
                        return this.SupportsCustomViewport;
                    }
                    break;
                case 23:
                    if ((object)prop == ShowGridLayoutByDefaultProperty)
                    {
                        return this.ShowGridLayoutByDefault;
                    }
                    if ((object)prop == DefaultDevicePixelRatioProperty)
                    {
                        return this.DefaultDevicePixelRatio;
                    }
                    break;
                case 24:
                    if ((object)prop == DefaultGridLayoutColumnsProperty)
                    {
                        return this.DefaultGridLayoutColumns;
                    }
                    if ((object)prop == FitCanvasToViewportWidthProperty)
                    {
                        return this.FitCanvasToViewportWidth;
                    }
                    break;
                case 25:
                    if ((object)prop == ChromePropertiesOffsetTopProperty)
                    {
                        return this.ChromePropertiesOffsetTop;
                    }
                    if ((object)prop == FitCanvasToViewportHeightProperty)
                    {
                        return this.FitCanvasToViewportHeight;
                    }
                    break;
                case 26:
                    if ((object)prop == ChromePropertiesOffsetLeftProperty)
                    {
                        return this.ChromePropertiesOffsetLeft;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets the value of a specified property.
        /// </summary>
        /// <param name="prop">The property whose value is being set.</param>
        /// <param name="value">The value to set into the property.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 2:
                    if ((object)prop == IdProperty)
                    {
                        this.Id = (string)value;
                        return;
                    }
                    break;
                case 4:
                    if ((object)prop == NameProperty)
                    {
                        this.Name = (string)value;
                        return;
                    }
                    if ((object)prop == KindProperty)
                    {
                        this.Kind = (DeviceKind)value;
                        return;
                    }
                    break;
                case 6:
                    if ((object)prop == TargetProperty)
                    {
                        this.Target = (Target)value;
                        return;
                    }
                    break;
                case 8:
                    if ((object)prop == ChromeIdProperty)
                    {
                        this.ChromeId = (string)value;
                        return;
                    }
                    if ((object)prop == IsHiddenProperty)
                    {
                        this.IsHidden = (bool)value;
                        return;
                    }
                    break;
                case 9:
                    if ((object)prop == ShortNameProperty)
                    {
                        this.ShortName = (string)value;
                        return;
                    }
                    if ((object)prop == ViewportsProperty)
                    {
                        DataObjectImpl.ThrowCannotSetCollectionProperty("Viewports");
                        return;
                    }
                    break;
                case 11:
                    if ((object)prop == CanvasSizesProperty)
                    {
                        DataObjectImpl.ThrowCannotSetCollectionProperty("CanvasSizes");
                        return;
                    }
                    break;
                case 12:
                    if ((object)prop == DeviceFamilyProperty)
                    {
                        this.DeviceFamily = (DeviceFamily)value;
                        return;
                    }
                    break;
                case 14:
                    if ((object)prop == MinChromeWidthProperty)
                    {
                        this.MinChromeWidth = (int)value;
                        return;
                    }
                    break;
                case 15:
                    if ((object)prop == DefaultViewportProperty)
                    {
                        this.DefaultViewport = (Primitives.Dimensions)value;
                        return;
                    }
                    if ((object)prop == MinChromeHeightProperty)
                    {
                        this.MinChromeHeight = (int)value;
                        return;
                    }
                    if ((object)prop == CanvasAutoWidthProperty)
                    {
                        this.CanvasAutoWidth = (bool)value;
                        return;
                    }
                    if ((object)prop == StatusBarHeightProperty)
                    {
                        this.StatusBarHeight = (double)value;
                        return;
                    }
                    break;
                case 16:
                    if ((object)prop == PortaitViewportsProperty)
                    {
                        DataObjectImpl.ThrowCannotSetCollectionProperty("PortaitViewports");
                        return;
                    }
                    if ((object)prop == CanvasAutoHeightProperty)
                    {
                        this.CanvasAutoHeight = (bool)value;
                        return;
                    }
                    break;
                case 17:
                    if ((object)prop == DefaultFolderNameProperty)
                    {
                        this.DefaultFolderName = (string)value;
                        return;
                    }
                    break;
                case 18:
                    if ((object)prop == LandscapeViewportsProperty)
                    {
                        DataObjectImpl.ThrowCannotSetCollectionProperty("LandscapeViewports");
                        return;
                    }
                    if ((object)prop == DefaultOrientationProperty)
                    {
                        this.DefaultOrientation = (DeviceOrientation)value;
                        return;
                    }
                    break;
                case 19:
                    if ((object)prop == SupportsOrientationProperty)
                    {
                        this.SupportsOrientation = (bool)value;
                        return;
                    }
                    break;
                case 22:
                    if ((object)prop == SupportsCustomViewportProperty)
                    {
                        this.SupportsCustomViewport = (bool)value;
                        return;
                    }
                    break;
                case 23:
                    if ((object)prop == ShowGridLayoutByDefaultProperty)
                    {
                        this.ShowGridLayoutByDefault = (bool)value;
                        return;
                    }
                    if ((object)prop == DefaultDevicePixelRatioProperty)
                    {
                        this.DefaultDevicePixelRatio = (double)value;
                        return;
                    }
                    break;
                case 24:
                    if ((object)prop == DefaultGridLayoutColumnsProperty)
                    {
                        this.DefaultGridLayoutColumns = (int)value;
                        return;
                    }
                    if ((object)prop == FitCanvasToViewportWidthProperty)
                    {
                        this.FitCanvasToViewportWidth = (bool)value;
                        return;
                    }
                    break;
                case 25:
                    if ((object)prop == ChromePropertiesOffsetTopProperty)
                    {
                        this.ChromePropertiesOffsetTop = (int)value;
                        return;
                    }
                    if ((object)prop == FitCanvasToViewportHeightProperty)
                    {
                        this.FitCanvasToViewportHeight = (bool)value;
                        return;
                    }
                    break;
                case 26:
                    if ((object)prop == ChromePropertiesOffsetLeftProperty)
                    {
                        this.ChromePropertiesOffsetLeft = (int)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            this.Id = string.Empty;
            this.Name = string.Empty;
            this.ShortName = string.Empty;
            this.DefaultFolderName = string.Empty;
            this.ChromeId = string.Empty;
            this.DefaultDevicePixelRatio = 1;
        }
        #endregion Public
        #region Protected
        #endregion Protected
        #region Private
        #endregion Private
        #endregion Methods

        #region IBase Members

        #endregion

        #region Implementations

        /// <summary>
        /// Gets or sets the value of the Id.
        /// </summary>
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
                    DataObjectImpl.SetValue(this, IdProperty, value, null, ref _id);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the Name.
        /// </summary>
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
                    DataObjectImpl.SetValue(this, NameProperty, value, null, ref _name);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the ShortName.
        /// </summary>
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
                    DataObjectImpl.SetValue(this, ShortNameProperty, value, null, ref _shortName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the DefaultFolderName.
        /// </summary>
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
                    DataObjectImpl.SetValue(this, DefaultFolderNameProperty, value, null, ref _defaultFolderName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the Target.
        /// </summary>
        public Target Target
        {
            get
            {
                return _target;
            }
            set
            {
                if ((object)_target != value)
                {
                    DataObjectImpl.SetDataObjectValue(this, TargetProperty, value, null, ref _target);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the Kind.
        /// </summary>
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
                    DataObjectImpl.SetValue(this, KindProperty, value, null, ref _kind);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the DeviceFamily.
        /// </summary>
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
                    DataObjectImpl.SetValue(this, DeviceFamilyProperty, value, null, ref _deviceFamily);
                }
            }
        }

        /// <summary>
        /// Gets the collection located at the Viewports.
        /// </summary>
        public DataCollection<Primitives.Dimensions> Viewports
        {
            get
            {
                if (null == _viewports)
                {
                    _viewports = new DataCollection<Primitives.Dimensions>(this, ViewportsProperty);
                }
                return _viewports;
            }
        }

        /// <summary>
        /// Gets the collection located at the PortaitViewports.
        /// </summary>
        public DataCollection<Primitives.Dimensions> PortaitViewports
        {
            get
            {
                if (null == _portaitViewports)
                {
                    _portaitViewports = new DataCollection<Primitives.Dimensions>(this, PortaitViewportsProperty);
                }
                return _portaitViewports;
            }
        }

        /// <summary>
        /// Gets the collection located at the LandscapeViewports.
        /// </summary>
        public DataCollection<Primitives.Dimensions> LandscapeViewports
        {
            get
            {
                if (null == _landscapeViewports)
                {
                    _landscapeViewports = new DataCollection<Primitives.Dimensions>(this, LandscapeViewportsProperty);
                }
                return _landscapeViewports;
            }
        }

        /// <summary>
        /// Gets the collection located at the CanvasSizes.
        /// </summary>
        public DataCollection<Primitives.Dimensions> CanvasSizes
        {
            get
            {
                if (null == _canvasSizes)
                {
                    _canvasSizes = new DataCollection<Primitives.Dimensions>(this, CanvasSizesProperty);
                }
                return _canvasSizes;
            }
        }

        /// <summary>
        /// Gets or sets the value of the DefaultViewport.
        /// </summary>
        public Primitives.Dimensions DefaultViewport
        {
            get
            {
                return _defaultViewport;
            }
            set
            {
                if (_defaultViewport != value)
                {
                    DataObjectImpl.SetValue(this, DefaultViewportProperty, value, null, ref _defaultViewport);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the SupportsCustomViewport.
        /// </summary>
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
                    DataObjectImpl.SetValue(this, SupportsCustomViewportProperty, value, null, ref _supportsCustomViewport);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the SupportsOrientation.
        /// </summary>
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
                    DataObjectImpl.SetValue(this, SupportsOrientationProperty, value, null, ref _supportsOrientation);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the DefaultOrientation.
        /// </summary>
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
                    DataObjectImpl.SetValue(this, DefaultOrientationProperty, value, null, ref _defaultOrientation);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the ChromeId.
        /// </summary>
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
                    DataObjectImpl.SetValue(this, ChromeIdProperty, value, null, ref _chromeId);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the ChromePropertiesOffsetTop.
        /// </summary>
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
                    DataObjectImpl.SetValue(this, ChromePropertiesOffsetTopProperty, value, null, ref _chromePropertiesOffsetTop);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the ChromePropertiesOffsetLeft.
        /// </summary>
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
                    DataObjectImpl.SetValue(this, ChromePropertiesOffsetLeftProperty, value, null, ref _chromePropertiesOffsetLeft);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the DefaultGridLayoutColumns.
        /// </summary>
        public int DefaultGridLayoutColumns
        {
            get
            {
                return _defaultGridLayoutColumns;
            }
            set
            {
                if (_defaultGridLayoutColumns != value)
                {
                    DataObjectImpl.SetValue(this, DefaultGridLayoutColumnsProperty, value, null, ref _defaultGridLayoutColumns);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the ShowGridLayoutByDefault.
        /// </summary>
        public bool ShowGridLayoutByDefault
        {
            get
            {
                return _showGridLayoutByDefault;
            }
            set
            {
                if (_showGridLayoutByDefault != value)
                {
                    DataObjectImpl.SetValue(this, ShowGridLayoutByDefaultProperty, value, null, ref _showGridLayoutByDefault);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the DefaultDevicePixelRatio.
        /// </summary>
        public double DefaultDevicePixelRatio
        {
            get
            {
                return _defaultDevicePixelRatio;
            }
            set
            {
                if (_defaultDevicePixelRatio != value)
                {
                    DataObjectImpl.SetValue(this, DefaultDevicePixelRatioProperty, value, null, ref _defaultDevicePixelRatio);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the FitCanvasToViewportWidth.
        /// </summary>
        public bool FitCanvasToViewportWidth
        {
            get
            {
                return _fitCanvasToViewportWidth;
            }
            set
            {
                if (_fitCanvasToViewportWidth != value)
                {
                    DataObjectImpl.SetValue(this, FitCanvasToViewportWidthProperty, value, null, ref _fitCanvasToViewportWidth);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the FitCanvasToViewportHeight.
        /// </summary>
        public bool FitCanvasToViewportHeight
        {
            get
            {
                return _fitCanvasToViewportHeight;
            }
            set
            {
                if (_fitCanvasToViewportHeight != value)
                {
                    DataObjectImpl.SetValue(this, FitCanvasToViewportHeightProperty, value, null, ref _fitCanvasToViewportHeight);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the MinChromeWidth.
        /// </summary>
        public int MinChromeWidth
        {
            get
            {
                return _minChromeWidth;
            }
            set
            {
                if (_minChromeWidth != value)
                {
                    DataObjectImpl.SetValue(this, MinChromeWidthProperty, value, null, ref _minChromeWidth);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the MinChromeHeight.
        /// </summary>
        public int MinChromeHeight
        {
            get
            {
                return _minChromeHeight;
            }
            set
            {
                if (_minChromeHeight != value)
                {
                    DataObjectImpl.SetValue(this, MinChromeHeightProperty, value, null, ref _minChromeHeight);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the CanvasAutoHeight.
        /// </summary>
        public bool CanvasAutoHeight
        {
            get
            {
                return _canvasAutoHeight;
            }
            set
            {
                if (_canvasAutoHeight != value)
                {
                    DataObjectImpl.SetValue(this, CanvasAutoHeightProperty, value, null, ref _canvasAutoHeight);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the CanvasAutoWidth.
        /// </summary>
        public bool CanvasAutoWidth
        {
            get
            {
                return _canvasAutoWidth;
            }
            set
            {
                if (_canvasAutoWidth != value)
                {
                    DataObjectImpl.SetValue(this, CanvasAutoWidthProperty, value, null, ref _canvasAutoWidth);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the StatusBarHeight.
        /// </summary>
        public double StatusBarHeight
        {
            get
            {
                return _statusBarHeight;
            }
            set
            {
                if (_statusBarHeight != value)
                {
                    DataObjectImpl.SetValue(this, StatusBarHeightProperty, value, null, ref _statusBarHeight);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the IsHidden.
        /// </summary>
        public bool IsHidden
        {
            get
            {
                return _isHidden;
            }
            set
            {
                if (_isHidden != value)
                {
                    DataObjectImpl.SetValue(this, IsHiddenProperty, value, null, ref _isHidden);
                }
            }
        }
        #endregion Implementations
    }
}
