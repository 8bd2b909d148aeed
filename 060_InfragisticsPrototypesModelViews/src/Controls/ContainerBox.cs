namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.CodeDom.Compiler;
    
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;
    using Infragistics.Prototypes.Model.Views.Design;
    
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ContainerBox: Control, IContainer, IEditableContainer
    {
        #region Type Definition
        
        #region DataTypeInstance
        /// <summary>
        /// Represents the contract implementation for the attribute
        /// </summary>
        /// <remarks>
        /// Used for registering metadata for properties and methods, commands.
        /// </remarks>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Controls", 
            @"ContainerBox",
            DataTypeKind.Object,
            typeof(ContainerBox), 
            typeof(Control), 
            null, 
            t => new ContainerBox(), 
            LoadTypeMembers);
        #endregion DataTypeInstance

        #region PROPERTIES
        /// <summary>
        /// Property descriptor
        /// </summary>
        public static readonly DataProperty ColorProperty = DataProperty.Create(
            DataTypeInstance,
            @"Color",
            ColorDataType.Instance,
            Color.FromArgb(255, 102, 102, 102),  // Gray
            DataPropertyFlags.None);
        /// <summary>
        /// Property descriptor
        /// </summary>
        public static readonly DataProperty BackgroundProperty = DataProperty.Create<ContainerBox, Color>(
            DataTypeInstance,
            @"Background",
            ColorDataType.Instance,
            obj => GetDefaultBackgroundFor(obj),
            DataPropertyFlags.None);
        /// <summary>
        /// Property descriptor
        /// </summary>
        public static readonly DataProperty ThicknessProperty = DataProperty.Create(
            DataTypeInstance,
            @"Thickness",
            ThicknessDataType.Instance,
            CreateThicknessPropertyDefaultValue(),  // new Thickness(1.0)
            DataPropertyFlags.None);
        /// <summary>
        /// Property descriptor
        /// </summary>
        public static readonly DataProperty PaddingProperty = DataProperty.Create<ContainerBox, Thickness>(
            DataTypeInstance,
            @"Padding",
            ThicknessDataType.Instance,
            obj => GetDefaultPaddingFor(obj),
            DataPropertyFlags.None);
        /// <summary>
        /// Property descriptor
        /// </summary>
        public static readonly DataProperty CornerRadiusProperty = DataProperty.Create(
            DataTypeInstance,
            @"CornerRadius",
            CornerRadiusDataType.Instance,
            CreateCornerRadiusPropertyDefaultValue(),  // new CornerRadius(0.0)
            DataPropertyFlags.None);
        /// <summary>
        /// Property descriptor
        /// </summary>
        public static readonly DataProperty ContentProperty = DataProperty.Create<ContainerBox, Panel>(
            DataTypeInstance,
            @"Content",
            obj => GetDefaultContentFor(obj),
            DataPropertyFlags.None);
        #endregion PROPERTIES
        
        #region METADATA
        
        static ContainerBox()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 2);
            SerializationMetadata serializationMetadata = new SerializationMetadata();
            serializationMetadata.Content = ContentProperty;
            DataObjectImpl.AddMetadata(DataTypeInstance, serializationMetadata);
            ContainerDesignMetadata designMetadata = new ContainerDesignMetadata();
            designMetadata.Width = 300.0;
            designMetadata.Height = 350.0;
            designMetadata.Index = 6;
            designMetadata.Category = ControlCategory.Layout;
            designMetadata.ControlName = "Container Box";
            DataCollection<string> searchTerms = designMetadata.SearchTerms;
            searchTerms.Capacity = 2;
            searchTerms.Add("Group Box");
            searchTerms.Add("Dialog");
            designMetadata.IsDropSupported = false;
            designMetadata.BlocksSelectionBehind = true;
            designMetadata.Scrollable = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, designMetadata);

            DataObjectImpl.SetMetadataCapacity(ColorProperty, 1);
            DataObjectImpl.AddMetadata(ColorProperty, new PropertyDesignMetadata() { Description = SR.BorderColor });
            DataObjectImpl.SetMetadataCapacity(ThicknessProperty, 1);
            DataObjectImpl.AddMetadata(ThicknessProperty, new PropertyDesignMetadata() { Description = SR.BorderThickness });
            DataObjectImpl.SetMetadataCapacity(PaddingProperty, 1);
            DataObjectImpl.AddMetadata(PaddingProperty, new PropertyDesignMetadata() { Description = SR.Padding });
            DataObjectImpl.SetMetadataCapacity(CornerRadiusProperty, 1);
            DataObjectImpl.AddMetadata(CornerRadiusProperty, new PropertyDesignMetadata() { Description = SR.CornerRounding });
        }
        
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 6;
            collection.Add(ColorProperty);
            collection.Add(BackgroundProperty);
            collection.Add(ThicknessProperty);
            collection.Add(PaddingProperty);
            collection.Add(CornerRadiusProperty);
            collection.Add(ContentProperty);
        }
        #endregion METADATA

        #endregion Type Definition
        
        #region Constructors
        
        public ContainerBox()
        {
            Initialize();
        }
        #endregion Constructors
        
        #region Public implementation
        
        /// <summary>
        /// Provides support for writing values when serializing through <see cref="Infragistics.Models.Data.Serialization.DataSerializer"/> infrastructure.
        /// </summary>
        /// <param name="writer">A writer to write the values to.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(ColorProperty, _color);
            writer.WriteObject(BackgroundProperty, _background);
            writer.WriteObject(ThicknessProperty, _thickness);
            writer.WriteObject(PaddingProperty, _padding);
            writer.WriteObject(CornerRadiusProperty, _cornerRadius);
            writer.WriteDataObject(ContentProperty, _content);
            base.WriteValues(writer);
        }
        
        #region DataObject Implementation
        
        /// <summary>
        /// Gets the type of the current data object.
        /// </summary>
        /// <returns>The type of the current data object.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        
        #endregion DataObject Implementation
        #endregion Public implementation
        
        #region Generic implementation
        
        #region DataObject Implementation
        
        /// <summary>
        /// Gets a property value of the current member.
        /// </summary>
        /// <param name="prop">The property to get the value for.</param>
        /// <param name="createDefaultInstance">Indicates whether to create a default value using "Factory" method and to return it if the value was not set on the object.</param>
        /// <returns>The value of the property.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 5: // Color
                    if (object.ReferenceEquals(prop, ColorProperty)) { 
                        return Color;
                    }
                    break;
                case 7: // Padding Content
                    if (object.ReferenceEquals(prop, PaddingProperty)) { 
                        return Padding;
                    }
                    if (object.ReferenceEquals(prop, ContentProperty)) { 
                        return Content;
                    }
                    break;
                case 9: // Thickness
                    if (object.ReferenceEquals(prop, ThicknessProperty)) { 
                        return Thickness;
                    }
                    break;
                case 10: // Background
                    if (object.ReferenceEquals(prop, BackgroundProperty)) { 
                        return Background;
                    }
                    break;
                case 12: // CornerRadius
                    if (object.ReferenceEquals(prop, CornerRadiusProperty)) { 
                        return CornerRadius;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        /// <summary>
        /// Sets a property value of the current member.
        /// </summary>
        /// <param name="prop">The property to set the value for.</param>
        /// <param name="value">The value to be set for the property.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 5: // Color
                    if (object.ReferenceEquals(prop, ColorProperty)) { 
                        Color = (Color)value;
                        return;
                    }
                    break;
                case 7: // Padding Content
                    if (object.ReferenceEquals(prop, PaddingProperty)) { 
                        Padding = (Thickness)value;
                        return;
                    }
                    if (object.ReferenceEquals(prop, ContentProperty)) { 
                        Content = (Panel)value;
                        return;
                    }
                    break;
                case 9: // Thickness
                    if (object.ReferenceEquals(prop, ThicknessProperty)) { 
                        Thickness = (Thickness)value;
                        return;
                    }
                    break;
                case 10: // Background
                    if (object.ReferenceEquals(prop, BackgroundProperty)) { 
                        Background = (Color)value;
                        return;
                    }
                    break;
                case 12: // CornerRadius
                    if (object.ReferenceEquals(prop, CornerRadiusProperty)) { 
                        CornerRadius = (CornerRadius)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }
        #endregion DataObject Implementation

        private static Color GetDefaultBackgroundFor(ContainerBox obj)
        {
            return obj.GetDefaultBackground();
        }
        private static Thickness GetDefaultPaddingFor(ContainerBox obj)
        {
            return obj.GetDefaultPadding();
        }
        private static Panel GetDefaultContentFor(ContainerBox obj)
        {
            return obj.GetDefaultContent();
        }
        
        #region Utility implementation
        
        /// <summary>
        /// Used by constructor to initialize state
        /// </summary>
        private void Initialize()
        {
            Thickness thickness1 = new Thickness(1.0);
            CornerRadius cornerRadius1 = new CornerRadius(0.0);
            Color = Color.FromArgb(255, 102, 102, 102);
            Background = GetDefaultBackground();
            Thickness = thickness1;
            Padding = GetDefaultPadding();
            CornerRadius = cornerRadius1;
            Content = GetDefaultContent();
        }
        /// <summary>
        /// Create a new instance of the indicated property value type.
        /// </summary>
        private static Thickness CreateThicknessPropertyDefaultValue()
        {
            Thickness result = new Thickness(1.0);
            return result;
        }
        /// <summary>
        /// Create a new instance of the indicated property value type.
        /// </summary>
        private static CornerRadius CreateCornerRadiusPropertyDefaultValue()
        {
            CornerRadius result = new CornerRadius(0.0);
            return result;
        }
        #endregion Utility implementation
        #endregion Generic implementation

        #region Property Support
        
        private Color _color;
        private Color _background;
        private Thickness _thickness;
        private Thickness _padding;
        private CornerRadius _cornerRadius;
        private Panel _content;
        
        #region Public Properties
        
        public Color Color { 
            get { return _color; } 
            set {
                if (_color != value)
                {
                    DataObjectImpl.SetValue(this, ColorProperty, value, null, ref _color);
                }
            }
        }
        public Color Background { 
            get { return _background; } 
            set {
                if (_background != value)
                {
                    DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref _background);
                }
            }
        }
        public Thickness Thickness { 
            get { return _thickness; } 
            set {
                if (_thickness != value)
                {
                    DataObjectImpl.SetValue(this, ThicknessProperty, value, null, ref _thickness);
                }
            }
        }
        public Thickness Padding { 
            get { return _padding; } 
            set {
                if (_padding != value)
                {
                    DataObjectImpl.SetValue(this, PaddingProperty, value, null, ref _padding);
                }
            }
        }
        public CornerRadius CornerRadius { 
            get { return _cornerRadius; } 
            set {
                if (_cornerRadius != value)
                {
                    DataObjectImpl.SetValue(this, CornerRadiusProperty, value, null, ref _cornerRadius);
                }
            }
        }
        public Panel Content { 
            get { return _content; } 
            set {
                if ((object)_content != (object)value)
                {
                    DataObjectImpl.SetDataObjectValue(this, ContentProperty, value, null, ref _content);
                }
            }
        }
        #endregion Public Properties
        #endregion Property Support
        #region Container Support
        
        #region Public Methods
        
        public void Clear()
        {
            Content.Children.Clear();
        }
        public bool Contains(Control control)
        {
            return Content.Contains(control);
        }
        public new void Add(Control control)
        {
            Content.Add(control);
        }
        public bool Remove(Control control)
        {
            return Content.Remove(control);
        }
        #endregion Public Methods
        #region Interface Implementation
        
        #region IContainer Explicit Implementation
        
        Control IContainer.Owner
        {
            get {
                return this;
            }
        }
        
        Control IContainer.Control
        {
            get {
                return Content;
            }
        }
        
        Control IEditableContainer.Owner
        {
            get {
                return this;
            }
        }
        
        IContainer IEditableContainer.EditableContent
        {
            get {
                return Content;
            }
        }
        
        IDataCollection IContainer.Children
        {
            get
            {
                return Content.Children;
            }
        }
        double IContainer.OffsetX
        {
            get
            {
                return Viewbox.GetHorizontalOffset(this);
            }
        }
        double IContainer.OffsetY
        {
            get
            {
                return Viewbox.GetVerticalOffset(this);
            }
        }
        bool IContainer.ClipsChildren
        {
            get
            {
                return true;
            }
        }
        
        Control IContainer.ControlAt(int index)
        {
            return (Content as IContainer).ControlAt(index);
        }
        
        void IContainer.Insert(int index, Control control)
        {
            (Content as IContainer).Insert(index, control);
        }
        
        void IContainer.RemoveAt(int index)
        {
            (Content as IContainer).RemoveAt(index);
        }
        
        int IContainer.IndexOf(Control control)
        {
            return (Content as IContainer).IndexOf(control);
        }
        
        #endregion IContainer Explicit Implementation
        #endregion Interface Implementation
        #region Collection Support
        
        public int Count
        {
            get
            {
                return Content.Count;
            }
        }
        #endregion Collection Support
        #endregion Container Support
        #region Extensibility Methods
        
        protected virtual Color GetDefaultBackground()
        {
            return Colors.White;
        }
        
        protected virtual Thickness GetDefaultPadding()
        {
            return new Thickness(0.0);
        }
        
        protected virtual Panel GetDefaultContent()
        {
            return new Container() {
                ClipToContainer = true
            }
            ;
        }
        #endregion Extensibility Methods
    } // Infragistics.Prototypes.Model.Views.Controls.ContainerBox
}
