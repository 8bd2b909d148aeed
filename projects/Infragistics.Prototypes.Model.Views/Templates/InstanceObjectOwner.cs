using System.ComponentModel;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views.Templates;

namespace Infragistics.Prototypes.Model.Views.Templates
{
	/// <summary>
	/// Represents a holder for instance objects.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	internal class InstanceObjectOwner : DataObject
	{
	    #region DataType Definition
		/// <summary>
		/// DataType definition for Infragistics.Prototypes.Model.Views.Templates.InstanceObjectOwner class.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Templates", 
			"InstanceObjectOwner", 
			DataTypeKind.Class, 
			typeof(InstanceObjectOwner), 
			typeof(Infragistics.Models.Data.DataObject), 
			null, 
			t => new InstanceObjectOwner(), 
			LoadTypeMembers,
			null);
		
		/// <summary>
		/// DataProperty for Source.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty SourceProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, 
			"Source", 
			typeof(DataObject), 
			null, 
			(DataPropertyFlags)2304);
		
		/// <summary>
		/// DataProperty for Root.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty RootProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, 
			"Root", 
			typeof(SharedControl), 
			null, 
			(DataPropertyFlags)2304);
		
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 2;
			collection.Add(SourceProperty);
			collection.Add(RootProperty);
		}
		#endregion // DataType Definition

		private DataObject _source;

		private SharedControl _root;

		/// <summary>
		/// Initializes a new instance of the <see cref="InstanceObjectOwner"/> class.
		/// </summary>
		public InstanceObjectOwner(SharedControl root, DataObject source)
		{
			this.Root = root;
			this.Source = source;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="InstanceObjectOwner"/> class.
        /// </summary>
        public InstanceObjectOwner()
        {
           
        }

		/// <summary>
		/// Returns the DataType associated with this instance.\
		/// </summary>
		/// <returns>The DataType associated with this instance.</returns>
		public override Infragistics.Models.Data.DataType GetDataType()
		{
			return DataTypeInstance;
		}
        
        /// <summary>
        /// Writes out the state of the specified <see cref="DataObject"/>
        /// </summary>
        /// <param name="writer">The <see cref="IDataPropertyWriter"/> where the state is going to be saved.</param>
        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            base.WriteValues(writer);
        }

		/// <summary>
		/// Returns the value of the specified property.
		/// </summary>
		/// <param name="prop">The property for which to get the value.</param>
		/// <param name="createDefaultInstance">Indicates if a default created instance should be returned on first reference. If false and thevalue is not set, null will be returned.</param>
		/// <returns>The value of the specified property.</returns>
		protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
		{
            switch (prop.Name.Length)
            {
                case 4:
				 	if ((object)prop == (object)RootProperty)
				 	{
				 		return this.Root;
				 	}
				 	break;
                case 6:
				 	if ((object)prop == (object)SourceProperty)
				 	{
				 		return this.Source;
				 	}
				 	break;
            }
			return base.GetValue(prop, createDefaultInstance);
		}
        
        /// <summary>
        /// Sets value of the specified property.
        /// </summary>
        /// <param name="prop">The <see cref="DataProperty" /> for which to set the value.</param>
        /// <param name="value">The value to set the property to.</param>
        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
        {
		    switch (prop.Name.Length)
            {
                case 4:
				 	if ((object)prop == (object)RootProperty)
				 	{
				 		this.Root = (SharedControl)value;
				 		return;
				 	}
				 	break;
                case 6:
				 	if ((object)prop == (object)SourceProperty)
				 	{
				 		this.Source = (DataObject)value;
				 		return;
				 	}
				 	break;
            }
        	 	base.SetValue(prop, value);
        }
        /// <summary>
        /// Gets/sets the value for the Source property for this <see cref="InstanceObjectOwner"/>.
        /// </summary>
        public DataObject Source
		{
			get
			{
				return _source;
			}
			set
			{
			    if ((object)_source != (object)value)
                {
				    DataObjectImpl.SetDataObjectValue<DataObject>(this, SourceProperty, value, null, ref _source);
                }
			}
		}

        /// <summary>
        /// Gets/sets the value for the Root property for this <see cref="InstanceObjectOwner"/>.
        /// </summary>
        public SharedControl Root
		{
			get
			{
				return _root;
			}
			set
			{
			    if ((object)_root != (object)value)
                {
				    DataObjectImpl.SetDataObjectValue<SharedControl>(this, RootProperty, value, null, ref _root);
                }
			}
		}
    }
}
