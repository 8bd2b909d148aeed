using System;

namespace Infragistics.Prototypes.Model.Views.Controls.Shapes
{
    /// <summary>
    /// Base class for shapes
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public abstract class Shape : Control
    {
        #region Data Members
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance;

        /// <summary>
        /// The property reference for the <see cref="Shape.Color"/> property.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataProperty ColorProperty;

        /// <summary>
        /// The property reference for the <see cref="Shape.Background"/> property.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataProperty BackgroundProperty;
        #endregion
        private System.Windows.Media.Color _color;
        private System.Windows.Media.Color _background;
        #region <INITIALIZEDEFAULTS>
        #region Initialization methods for properties with default values initialized via attributes.
        private void Initialize()
        {
            this.Color = System.Windows.Media.Color.FromArgb(255, 102, 102, 102);
            this.Background = this.GetDefaultBackground();
        }
        #endregion Initialization methods for properties with default values initialized via attributes.
        #region Familly Methods for properties with default values initialized via attributes.
        private static System.Windows.Media.Color GetDefaultBackgroundFor(Shape obj)
        {
            return obj.GetDefaultBackground();
        }
        #endregion Familly Methods for properties with default values initialized via attributes.
        #endregion </INITIALIZEDEFAULTS>
        #region <ADDITIONALMEMBERS>
        protected virtual System.Windows.Media.Color GetDefaultBackground()
        {
            return System.Windows.Media.Colors.White;
        }
        #endregion
        /// <summary>
        /// Static initializer for type-wide members.
        /// </summary>
        static Shape()
        {
            DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls.Shapes", "Shape", Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(Shape), typeof(Control), null, Infragistics.Models.Data.DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers);
            ColorProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Color", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, System.Windows.Media.Color.FromArgb(255, 102, 102, 102), Infragistics.Models.Data.DataPropertyFlags.None);
            BackgroundProperty = Infragistics.Models.Data.DataProperty.Create<Shape, System.Windows.Media.Color>(DataTypeInstance, "Background", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, (Shape obj) => GetDefaultBackgroundFor(obj), Infragistics.Models.Data.DataPropertyFlags.None);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(ColorProperty, 1);
            var propertyMetadata1 = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            propertyMetadata1.Description = Infragistics.Prototypes.Model.Views.SR.BorderColor;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(ColorProperty, propertyMetadata1);
        }
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Shape()
        {
            this.Initialize();
        }	/// <summary>
        /// This method is used to specify the data members that belong to this type.
        /// </summary>
        /// <remarks>
        /// This method is given to be the <see cref="Action{T}"/> used to populate the list binding collection for the 'object' prototype type lazily when needed.
        /// </remarks>
        private static void LoadTypeMembers( Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(ColorProperty);
            collection.Add(BackgroundProperty);
        }

        #region Implementation of DataObject
        /// <summary>
        /// Returns the interface object containing the metadata for this object.
        /// </summary>
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }
        /// <summary>
        /// Called by the base class in order to write the values for the data members on this object
        /// </summary>
        /// <param name="writer">The object providing implementation for writing the properties and collections</param>
        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteObject(ColorProperty, _color);
            writer.WriteObject(BackgroundProperty, _background);
            base.WriteValues(writer);
        }
        /// <summary>
        /// Returns the value that is associated with the specified property for this instance.
        /// </summary>
        protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            switch(prop.Name.Length)
            {
                case 5:
                    if (prop == ColorProperty) return this.Color;
                    break;
                case 10:
                    if (prop == BackgroundProperty) return this.Background;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        /// <summary>
        /// Assigns the specified value to the property for this instance.
        /// </summary>
        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
        {
            switch(prop.Name.Length)
            {
                case 5:
                    if (prop == ColorProperty)
                    {
                        this.Color = ((System.Windows.Media.Color)(value));
                        return;
                    }
                    break;
                case 10:
                    if (prop == BackgroundProperty)
                    {
                        this.Background = ((System.Windows.Media.Color)(value));
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }
		#endregion // Implementation of DataObject

        #region <PROPERTIES>
        #region Color

        /// <summary>
        /// Gets/sets the Color value.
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
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, ColorProperty, value, null, ref _color);
                }
            }
        }


        #endregion Color
        #region Background

        /// <summary>
        /// Gets/sets the Background value.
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
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref _background);
                }
            }
        }


        #endregion Background
		#endregion // PROPERTIES
    }
}
