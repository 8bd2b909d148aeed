using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Model.Views
{
    /// <summary>
    /// Modeling class used to define a collection of guides.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class GuidesInfo : ViewElement
    {
        /// <summary>
        /// Gets the type instance of the <see cref="GuidesInfo"/> class.
        /// </summary>
        public static readonly DataType DataTypeInstance =
            new DataType
            (@"Infragistics.Prototypes.Model.Views", @"GuidesInfo", DataTypeKind.DataObject, typeof(GuidesInfo),
                typeof(ViewElement), null,
                t => new GuidesInfo(), 
                LoadTypeMembers
            );

        /// <summary>
        /// Gets a definition of the <c>Guides</c> property.
        /// </summary>
        public static readonly DataProperty GuidesProperty =
            DataProperty.Create(DataTypeInstance, @"Guides", typeof(DataCollection<Guide>), null);

        #region Fields

        DataCollection<Guide> _guides;

        #endregion
    }

    public partial class GuidesInfo
    {
        #region Constructors

        static GuidesInfo()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            DataObjectImpl.AddMetadata(DataTypeInstance, new ControlDesignMetadata
            {
                IsSelectable = false,
            });
        }

        #endregion

        #region Type Construction

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;

            collection.Add(GuidesProperty);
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
            writer.WriteCollection(GuidesProperty, Guides);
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
                case 6:
                {
					if (prop == GuidesProperty)
						return this.Guides;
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
                case 6:
                {
					if (prop == GuidesProperty)
						DataObjectImpl.ThrowCannotSetCollectionProperty("Guides");
					else
						break;
					return;
				}
            }
            base.SetValue(prop, value);
        }
        #endregion
        #endregion
        #endregion

        #region Properties

        #region Guides

        /// <summary>
        /// Gets a collection of guides here.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The <see cref="Guides"/> property is of type <see cref="DataCollection&lt;T&gt;"/>&lt;<see cref="Guide"/>&gt;.
        /// </para>
        /// <para class="body">
        /// This property supports containment semantics where the object's parent may be implicitly changed without notification among
        /// other <see cref="DataObject"/> properties.
        /// </para>
        /// <para class="body">
        /// The <see cref="Guides"/> property is represented by the member <see cref="GuidesProperty"/>, which is of type <see cref="DataProperty"/> and
        /// provides type-specific information about the property.
        /// </para>
        /// <para class="body">
        /// All properties can be accessed by their names using the <see cref="O:DataObject.GetValue"/> and <see cref="O:DataObject.SetValue"/>
        /// methods.
        /// </para>
        /// </remarks>
        public DataCollection<Guide> Guides
		{
			get
            {
                if (_guides == null)
                {
                    _guides = new DataCollection<Guide>(this, GuidesProperty);
                }
                return _guides;
            }
		}
        #endregion // Guides
        #endregion // Properties

    }
}
