using System.CodeDom.Compiler;
using System.Linq;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Model.Views
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Viewbox : Control
    {
        #region DataType Descriptors

        /// <summary>
        /// Represents the Viewbox data type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views",
            "Viewbox",
            DataTypeKind.Concrete,
            typeof(Viewbox),
            typeof(Control),
            null,
            (t) => { return new Viewbox(); }, LoadTypeMembers, null);

        /// <summary>
        /// Describes the Viewbox.Offset property.
        /// </summary>
        public static readonly DataProperty OffsetProperty = DataProperty.Create(DataTypeInstance, "Offset", PositionDataType.Instance, default(Position), DataPropertyFlags.None);
        
        /// <summary>
        /// Describes the Viewbox.Size property.
        /// </summary>
        public static readonly DataProperty SizeProperty = DataProperty.Create(DataTypeInstance, "Size", OptionalDimensionsDataType.Instance, OptionalDimensions.Empty, DataPropertyFlags.None);

        /// <summary>
        /// Describes the Viewbox.Scroll property.
        /// </summary>
        public static readonly DataProperty ScrollProperty = DataProperty.Create(DataTypeInstance, "Scroll", ScrollDataType.Instance, Scroll.Both, DataPropertyFlags.None);

        /// <summary>
        /// Represents the HorizontalOffset information for <see cref="Viewbox"/> data type.
        /// </summary>
        public static readonly DataProperty HorizontalOffsetExtensionProperty = DataProperty.Create(DataTypeInstance, "HorizontalOffset", typeof(double), 0d, DataPropertyFlags.Extension);

        /// <summary>
        /// Represents the VerticalOffset information for <see cref="Viewbox"/> data type.
        /// </summary>
        public static readonly DataProperty VerticalOffsetExtensionProperty = DataProperty.Create(DataTypeInstance, "VerticalOffset", typeof(double), 0d, DataPropertyFlags.Extension);

        /// <summary>
        /// Represents the ContentWidth information for <see cref="Viewbox"/> data type.
        /// </summary>
        public static readonly DataProperty ContentWidthExtensionProperty = DataProperty.Create(DataTypeInstance, "ContentWidth", typeof(double), double.NaN, DataPropertyFlags.Extension);

        /// <summary>
        /// Represents the ContentHeight information for <see cref="Viewbox"/> data type.
        /// </summary>
        public static readonly DataProperty ContentHeightExtensionProperty = DataProperty.Create(DataTypeInstance, "ContentHeight", typeof(double), double.NaN, DataPropertyFlags.Extension);

        static Viewbox()
        {
            var _dtCapacity = 1;
            DataTypeInstance.SetMetadataCapacity(_dtCapacity);

            var metadata0 = new ControlDesignMetadata();
            metadata0.ControlName = "Viewport";
            DataTypeInstance.AddMetadata(metadata0);

            var _dpCapacity = 1;
            OffsetProperty.SetMetadataCapacity(_dpCapacity);

            var _dpMetadata = new PropertyDesignMetadata();
            _dpMetadata.Description = SR.Move;
            _dpMetadata.ShowOnlyDescriptionInTimeline = true;
            OffsetProperty.AddMetadata(_dpMetadata);

            HorizontalOffsetExtensionProperty.SetMetadataCapacity(_dpCapacity);

            var _dpMetadata1 = new PropertyDesignMetadata();
            _dpMetadata1.CanDefineAnimationDuration = true;
            _dpMetadata1.Description = SR.ScrollOperationDescription;
            _dpMetadata1.ShowOnlyDescriptionInTimeline = true;
            HorizontalOffsetExtensionProperty.AddMetadata(_dpMetadata1);

            VerticalOffsetExtensionProperty.SetMetadataCapacity(_dpCapacity);

            var _dpMetadata2 = new PropertyDesignMetadata();
            _dpMetadata2.CanDefineAnimationDuration = true;
            _dpMetadata2.Description = SR.ScrollOperationDescription;
            _dpMetadata2.ShowOnlyDescriptionInTimeline = true;
            VerticalOffsetExtensionProperty.AddMetadata(_dpMetadata2);

            ContentWidthExtensionProperty.SetMetadataCapacity(_dpCapacity);

            var _dpMetadata3 = new PropertyDesignMetadata();
            _dpMetadata3.CanDefineAnimationDuration = false;
            _dpMetadata3.Description = SR.ContentResizeOperationDescription;
            _dpMetadata3.ShowOnlyDescriptionInTimeline = true;
            ContentWidthExtensionProperty.AddMetadata(_dpMetadata3);

            ContentHeightExtensionProperty.SetMetadataCapacity(_dpCapacity);

            var _dpMetadata4 = new PropertyDesignMetadata();
            _dpMetadata4.CanDefineAnimationDuration = false;
            _dpMetadata4.Description = SR.ContentResizeOperationDescription;
            _dpMetadata4.ShowOnlyDescriptionInTimeline = true;
            ContentHeightExtensionProperty.AddMetadata(_dpMetadata4);

        }

        #endregion // DataType Descriptors

        #region Member Variables

        private Position _offset;
        private OptionalDimensions _size;
        private Scroll _scroll;

        #endregion // Member Variables

        #region Constructor

        public Viewbox()
        {
            Initialize();
        }

        #endregion // Constructor

        #region Properties

        public Position Offset
        {
            get { return _offset; }
            set
            {
                if (_offset != value)
                    DataObjectImpl.SetValue<Position>(this, OffsetProperty, value, null, ref _offset);
            }
        }

        public OptionalDimensions Size
        {
            get { return _size; }
            set
            {
                if (_size != value)
                    DataObjectImpl.SetValue<OptionalDimensions>(this, SizeProperty, value, OnSizePropertyChanged, ref _size);
            }
        }

        public Scroll Scroll
        {
            get { return _scroll; }
            set
            {
                if (_scroll != value)
                    DataObjectImpl.SetValue<Scroll>(this, ScrollProperty, value, null, ref _scroll);
            }
        }

        public Dimensions ActualSize
        {
            get
            {
                if (Size.HasValue)
                    return Size.Value;

                if (ParentControl != null)
                {
                    var parentBounds = ParentControl.GetBounds(false);
                    if (parentBounds != null)
                        return parentBounds.Size;
                }

                var content = ParentElement as Content;
                if (content != null)
                    return new Dimensions(content.Width, content.Height);

                return Dimensions.Zero;
            }
        }

        public bool FitsToContent
        {
            get { return FitWidth && FitHeight; }
        }

        public bool FitWidth
        {
            get
            {
                var content = ParentElement as Content;
                if (content != null)
                    return ActualSize.Width == content.Width && Offset.X == 0;

                return false;
            }
        }

        public bool FitHeight
        {
            get
            {
                var content = ParentElement as Content;
                if (content != null)
                    return ActualSize.Height == content.Height && Offset.Y == 0;

                return false;
            }
        }

        #endregion // Properties

        #region Extensions

        /// <summary>
        /// Gets the value of the <see cref="HorizontalOffsetExtensionProperty"/> extension property.
        /// </summary>		
        /// <param name="obj">The object instance from which to retrieve the property value.</param>
        /// <returns>The value of the <see cref="HorizontalOffsetExtensionProperty"/> extension property.</returns>
        public static double GetHorizontalOffset(DataObject obj)
        {
            return (double)HorizontalOffsetExtensionProperty.GetValue(obj);
        }

        /// <summary>
        /// Sets the value of the <see cref="HorizontalOffsetExtensionProperty"/> extension property.
        /// </summary>		
        /// <param name="obj">The object instance on which to set the property value.</param>
        /// <param name="value">The value to set.</param>
        public static void SetHorizontalOffset(DataObject obj, double value)
        {
            HorizontalOffsetExtensionProperty.SetValue(obj, value);
        }

        /// <summary>
        /// Gets the value of the <see cref="VerticalOffsetExtensionProperty"/> extension property.
        /// </summary>		
        /// <param name="obj">The object instance from which to retrieve the property value.</param>
        /// <returns>The value of the <see cref="VerticalOffsetExtensionProperty"/> extension property.</returns>
        public static double GetVerticalOffset(DataObject obj)
        {
            return (double)VerticalOffsetExtensionProperty.GetValue(obj);
        }

        /// <summary>
        /// Sets the value of the <see cref="VerticalOffsetExtensionProperty"/> extension property.
        /// </summary>		
        /// <param name="obj">The object instance on which to set the property value.</param>
        /// <param name="value">The value to set.</param>
        public static void SetVerticalOffset(DataObject obj, double value)
        {
            VerticalOffsetExtensionProperty.SetValue(obj, value);
        }

        /// <summary>
        /// Gets the value of the <see cref="ContentWidthExtensionProperty"/> extension property.
        /// </summary>		
        /// <param name="obj">The object instance from which to retrieve the property value.</param>
        /// <returns>The value of the <see cref="ContentWidthExtensionProperty"/> extension property.</returns>
        public static double GetContentWidth(DataObject obj)
        {
            return (double)ContentWidthExtensionProperty.GetValue(obj);
        }

        /// <summary>
        /// Sets the value of the <see cref="ContentWidthExtensionProperty"/> extension property.
        /// </summary>		
        /// <param name="obj">The object instance on which to set the property value.</param>
        /// <param name="value">The value to set.</param>
        public static void SetContentWidth(DataObject obj, double value)
        {
            ContentWidthExtensionProperty.SetValue(obj, value);
        }

        /// <summary>
        /// Gets the value of the <see cref="ContentHeightExtensionProperty"/> extension property.
        /// </summary>		
        /// <param name="obj">The object instance from which to retrieve the property value.</param>
        /// <returns>The value of the <see cref="ContentHeightExtensionProperty"/> extension property.</returns>
        public static double GetContentHeight(DataObject obj)
        {
            return (double)ContentHeightExtensionProperty.GetValue(obj);
        }

        /// <summary>
        /// Sets the value of the <see cref="ContentHeightExtensionProperty"/> extension property.
        /// </summary>		
        /// <param name="obj">The object instance on which to set the property value.</param>
        /// <param name="value">The value to set.</param>
        public static void SetContentHeight(DataObject obj, double value)
        {
            ContentHeightExtensionProperty.SetValue(obj, value);
        }

        #endregion // Extensions

        #region Private Methods

        private void Initialize()
        {
            Size = OptionalDimensions.Empty;
            this.Scroll = Scroll.Both;
        }

        private void OnSizePropertyChanged(OptionalDimensions oldValue, OptionalDimensions newValue)
        {
            UpdateDependencies("ActualSize");
            UpdateDependencies("FitsToContent");
        }

        #endregion // Private Methods

        #region DataType Implementation

        #region LoadTypeMembers
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            const int capacity = 7;

            collection.Capacity = capacity;
            collection.Add(OffsetProperty);
            collection.Add(SizeProperty);
            collection.Add(ScrollProperty);
            collection.Add(HorizontalOffsetExtensionProperty);
            collection.Add(VerticalOffsetExtensionProperty);
            collection.Add(ContentWidthExtensionProperty);
            collection.Add(ContentHeightExtensionProperty);
        }
        #endregion // LoadTypeMembers

        #region GetDataType
        /// <summary>
        /// Returns the DataType descriptor for this object instance.
        /// </summary>
        /// <returns>A DataType instance.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        #endregion // GetDataType

        #region WriteValues
        /// <summary>
        /// Serializes member values for this object.
        /// </summary>
        /// <param name="writer">The object used to write the values.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(OffsetProperty, _offset);
            writer.WriteObject(SizeProperty, _size);
            writer.WriteObject(ScrollProperty, _scroll);

            base.WriteValues(writer);
        }
        #endregion // WriteValues

        #region GetValue
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == SizeProperty)
                        return this.Size;
                    break;
                case 6:
                    if (prop == OffsetProperty)
                        return this.Offset;
                    else if (prop == ScrollProperty)
                        return this.Scroll;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }
        #endregion // GetValue

        #region SetValue
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == SizeProperty)
                    {
                        this.Size = (OptionalDimensions)value;
                        return;
                    }
                    break;
                case 6:
                    if (prop == OffsetProperty)
                    {
                        this.Offset = (Position)value;
                        return;
                    }
                    else if (prop == ScrollProperty)
                    {
                        this.Scroll = (Scroll)value;
                        return;
                    }
                    break;
            }

            base.SetValue(prop, value);
        }
        #endregion // SetValue

        #endregion // DataType Implementation
    }
}
