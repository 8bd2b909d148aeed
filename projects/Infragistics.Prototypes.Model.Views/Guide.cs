using Infragistics.Prototypes.Model.Views.Controls;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views
{
    /// <summary>
    /// Modeling class to represent directional lines on top of the designer
    /// surface, that are used to help arrange elements with respect to each
    /// other.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class Guide : ViewElement
    {
        /// <summary>
        /// Gets the type instance of the <see cref="Guide"/> class.
        /// </summary>
        public static readonly DataType DataTypeInstance =
            new DataType
            (@"Infragistics.Prototypes.Model.Views", @"Guide", DataTypeKind.DataObject, typeof(Guide),
                typeof(ViewElement), null,
                t => new Guide(), 
                LoadTypeMembers
            );

        /// <summary>
        /// Gets a definition of the <c>Show</c> property.
        /// </summary>
        public static readonly DataProperty ShowProperty =
            DataProperty.Create(DataTypeInstance, @"Show", typeof(bool), true);

        /// <summary>
        /// Gets a definition of the <c>Position</c> property.
        /// </summary>
        public static readonly DataProperty PositionProperty =
            DataProperty.Create(DataTypeInstance, @"Position", typeof(int), 0);

        /// <summary>
        /// Gets a definition of the <c>Orientation</c> property.
        /// </summary>
        public static readonly DataProperty OrientationProperty =
            DataProperty.Create(DataTypeInstance, @"Orientation", OrientationDataType.Instance, Orientation.Vertical);

        #region Fields

        private bool _show;
        private int _position;
        private Orientation _orientation;

        #endregion
    }

    public partial class Guide
    {
        #region Constructors

        static Guide()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            DataObjectImpl.AddMetadata(DataTypeInstance, new ControlDesignMetadata
            {
                IsSelectable = false,
                MinWidth = 1,
                MinHeight = 1,
            });
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Guide"/> class.
        /// </summary>
        public Guide()
        {
            this.Initialize();
        }

        #endregion

        #region Type Construction

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 3;

            collection.Add(ShowProperty);
            collection.Add(PositionProperty);
            collection.Add(OrientationProperty);
        }
        #endregion

        #region Methods

        #region Public

        #region GetType

        /// <summary>
        /// Returns the <see cref="DataType"/> for this instance.
        /// </summary>
        /// <returns>The <see cref="DataType"/> for this instance.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        #endregion
        #endregion

        #region Protected

        #region WriteValues

        /// <summary>
        /// Virtual method supporting serialization of model data through an <see cref="IDataPropertyWriter"/>.
        /// </summary>
        /// <param name="writer">The writer object that can be used to record DataObject properties.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteBool(ShowProperty, _show);
            writer.WriteInt(PositionProperty, _position);
            writer.WriteObject(OrientationProperty, _orientation);
            base.WriteValues(writer);
        }
        #endregion

        #region GetValue
        /// <summary>
        /// Gets the value of a specific data property.
        /// </summary>
        /// <param name="prop">The property definition to be located.</param>
        /// <param name="createDefaultInstance"><c>true</c> if a default 'DataValue' object should be created if no value 
        /// is currently stored in the specified property, or <c>false</c> if no default 'DataValue' should be automatically created.</param>
        /// <returns>The value of a specific data property.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 4:
                {
					if (prop == ShowProperty)
						return this.Show;
					break;
				}
                case 8:
                {
					if (prop == PositionProperty)
						return this.Position;
					break;
				}
                case 11:
                {
					if (prop == OrientationProperty)
						return this.Orientation;
					break;
				}
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        #endregion

        #region SetValue
        /// <summary>
        /// Sets the value of a specific data property.
        /// </summary>
        /// <param name="prop">The property definition to be set.</param>
        /// <param name="value">The new value to set, which is verified to reference the appropriate type.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 4:
                {
					if (prop == ShowProperty)
						this.Show = (bool)value;
					else
						break;
					return;
				}
                case 8:
                {
					if (prop == PositionProperty)
						this.Position = (int)value;
					else
						break;
					return;
				}
                case 11:
                {
					if (prop == OrientationProperty)
						this.Orientation = (Orientation)value;
					else
						break;
					return;
				}
            }
            base.SetValue(prop, value);
        }
        #endregion
        #endregion

        #region Private

        private void Initialize()
        {
            this.Show = true;
        }
        #endregion
        #endregion

        #region Properties

        #region Show

        /// <summary>
        /// Gets or sets a value indicating whether to show the guide.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The <see cref="Show"/> property is of type <see cref="bool"/>.
        /// </para>
        /// <para class="body">
        /// The <see cref="Show"/> property is represented by the member <see cref="ShowProperty"/>, which is of type <see cref="DataProperty"/> and
        /// provides type-specific information about the property.
        /// </para>
        /// <para class="body">
        /// All properties can be accessed by their names using the <see cref="O:DataObject.GetValue"/> and <see cref="O:DataObject.SetValue"/>
        /// methods.
        /// </para>
        /// </remarks>
        public bool Show
		{
			get { return _show; }
			set
            {
                if (_show != value)
                {
                    DataObjectImpl.SetValue(this, ShowProperty, value, ref _show);
                }
            }
		}
        #endregion // Show

        #region Position

        /// <summary>
        /// Gets or sets the position along the minor axis of the guide.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The <see cref="Position"/> property is of type <see cref="int"/>.
        /// </para>
        /// <para class="body">
        /// The <see cref="Position"/> property is represented by the member <see cref="PositionProperty"/>, which is of type <see cref="DataProperty"/> and
        /// provides type-specific information about the property.
        /// </para>
        /// <para class="body">
        /// All properties can be accessed by their names using the <see cref="O:DataObject.GetValue"/> and <see cref="O:DataObject.SetValue"/>
        /// methods.
        /// </para>
        /// </remarks>
        public int Position
		{
			get { return _position; }
			set
            {
                if (_position != value)
                {
                    DataObjectImpl.SetValue(this, PositionProperty, value, ref _position);
                }
            }
		}
        #endregion // Position

        #region Orientation

        /// <summary>
        /// Gets or sets the orientation of the guide, which will determine
        /// the axis that the guide is parallel to and the axis that it measures
        /// distance from.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The <see cref="Orientation"/> property is of type <see cref="Orientation"/>.
        /// </para>
        /// <para class="body">
        /// The <see cref="Orientation"/> property is represented by the member <see cref="OrientationProperty"/>, which is of type <see cref="DataProperty"/> and
        /// provides type-specific information about the property.
        /// </para>
        /// <para class="body">
        /// All properties can be accessed by their names using the <see cref="O:DataObject.GetValue"/> and <see cref="O:DataObject.SetValue"/>
        /// methods.
        /// </para>
        /// </remarks>
        public Orientation Orientation
		{
			get { return _orientation; }
			set
            {
                if (_orientation != value)
                {
                    DataObjectImpl.SetValue(this, OrientationProperty, value, ref _orientation);
                }
            }
		}
        #endregion // Orientation
        #endregion // Properties

    }
}
