namespace Infragistics.Prototypes.Model.Views.Controls
{
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using Infragistics.Models.Presentation;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;

	// <summary>
	// Drag object.
	// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Drag : Control
    {
		#region Type Definition

        #region public static readonly DataType DataTypeInstance = new DataType(...);
        /// <summary>
        /// <see cref="DataType"/> definition for the <see cref="Drag"/> class.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Controls", // ns
            "Drag", // name
            DataTypeKind.Object, // kind
            typeof(Drag), // clrType
            typeof(Control), // extendedType
            null, // typeParameters
            delegate(DataType t) { return new Drag(); }, // factory
            LoadTypeMembers); // loadMembers
        #endregion // DataTypeInstance

        #region private static void LoadTypeMembers(...)
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(TargetsProperty);
        }
        #endregion // LoadTypeMembers

        #region public override DataType GetDataType()
        /// <summary>
        /// Returns the <see cref="DataType"/> instance for this object.
        /// </summary>
        /// <returns>The <see cref="DataType"/> instance for this object or null.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        #endregion // GetDataType

		#region protected override void WriteValues(...)
        /// <summary>
        /// Implements logic to write object values.
        /// </summary>
        /// <param name="writer">The <see cref="IDataPropertyWriter"/> instance to write to.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteCollection(TargetsProperty, _targets);

            base.WriteValues(writer);
        }
        #endregion // WriteValues

        #endregion // Type Definition

        #region IDictionary

        #region protected override object GetValue(...)
        /// <summary>
        /// Returns the property value.
        /// </summary>
        /// <param name="prop">The property definition.</param>
        /// <param name="createDefaultInstance"><strong>True</strong> to return a default instance of the property value; otherwise, <strong>false</strong>.</param>
        /// <returns>The property value.</returns>
        /// <remarks>
        /// <para>An exception is thrown if the property does not belong to this type.</para>
        /// </remarks>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if (prop == TargetsProperty)
                        return this.Targets;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        #endregion // GetValue

        #region protected override void SetValue(...)
        /// <summary>
        /// Sets the property value.
        /// </summary>
        /// <param name="prop">The property definition.</param>
        /// <param name="value">The property value.</param>
        /// <remarks>
        /// <para>An exception is thrown if the property does not belong to this type.</para>
        /// <para>An exception is thrown if the property cannot be written.</para>
        /// <para>An exception is thrown if the value is not valid for the property value type.</para>
        /// </remarks>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 7:
                if (prop == TargetsProperty) 
                    DataObjectImpl.ThrowCannotSetCollectionProperty("Targets"); break;
            }
            base.SetValue(prop, value);
        }
        #endregion // SetValue

        #endregion // IDictionary
    
        #region Instance

        #region Members

		#region Collections

		#region public DataCollection<DropTarget> Targets { get; }
        /// <summary>
        /// Gets targets list.
        /// </summary>
        public DataCollection<DropTarget> Targets 
		{ 
		    get 
		    { 
		        if (_targets == null) 
		        { 
		            _targets = new DataCollection<DropTarget>(this, TargetsProperty); 
		            DataObjectImpl.NotifyCollectionCreated(this, TargetsProperty, _targets); 
		        } 

                return _targets; 
                
		    } 
        }
		#endregion // Targets

		#endregion // Collections

        #endregion // Members

        #region Fields

        private DataCollection<DropTarget> _targets;

        #endregion // Fields

		#region Static Fields
		/// <summary>
		/// <see cref="DataProperty"/> definition for <see cref="Drag.Targets"/> property.
		/// </summary>
		public static readonly DataProperty TargetsProperty = DataProperty.Create(
			Drag.DataTypeInstance, 
			"Targets", 
			typeof(DataCollection<DropTarget>), 
			null, 
			DataPropertyFlags.None);

        static Drag()
        {
            // Metadata
            #region Drag
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

            {
                #region SerializationMetadata : DataType
                var metadata = new SerializationMetadata();

                metadata.Content = TargetsProperty;

                DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
                #endregion // SerializationMetadata
            }
            #endregion // Drag
        }

		#endregion // Static Fields

        #endregion // Instance

    }
}
