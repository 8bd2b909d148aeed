using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Injection;

namespace Infragistics.Models.Data.Serialization
{
		/// <summary>
		/// Defines the root model metadata object of a serialized Models XML or XAML document. Properties of this object appear as processing instructions at the <i>prolog</i> of the document to not affect Models XML documents whose root object should always be of the same type as in the rest of the model.
		/// </summary>
		[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class RootModelMetadata : DataObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RootModelMetadata"/> class.
		/// </summary>
		public RootModelMetadata()
		{
			this.Initialize();
		}

		private void Initialize()
		{
			this.Version = string.Empty;
			this.Name = string.Empty;
		}

		#region DataTypeInstance

		#region DeclaredMembers

		/// <summary>
		/// Loads all members associated with the current type.
		/// </summary>
		/// <param name="type">The type being loaded.</param>
		/// <param name="collection">The members being loaded.</param>
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 2;
			collection.Add(VersionProperty);
			collection.Add(NameProperty);
		}

		#endregion //DeclaredMembers

		/// <summary>
		/// <see cref="DataObject.DataTypeInstance"/> override.
		/// Returns a data type that represents a model object.
		/// </summary>
		/// <seealso cref="DataObject.DataTypeInstance"/>
		public static readonly new DataType DataTypeInstance = new DataType("Infragistics.Models.Data.Serialization", "RootModelMetadata", DataTypeKind.CompositeType, typeof(RootModelMetadata), typeof(DataObject), null, (DataType t) => { return new RootModelMetadata(); }, LoadTypeMembers, null);

		/// <summary>
		/// <see cref="DataObject.GetDataType"/> override.
		/// Returns the model object type.
		/// </summary>
		/// <seealso cref="DataObject.GetDataType"/>
		public override DataType GetDataType() { return DataTypeInstance; }

		#endregion //DataTypeInstance

		#region DataProperties

		/// <summary>
		/// <see cref="Version"/> property.
		/// </summary>
		public static readonly DataProperty VersionProperty = DataProperty.Create(DataTypeInstance, "Version", typeof(string), string.Empty, DataPropertyFlags.None);
		/// <summary>
		/// <see cref="Name"/> property.
		/// </summary>
		public static readonly DataProperty NameProperty = DataProperty.Create(DataTypeInstance, "Name", typeof(string), string.Empty, DataPropertyFlags.None);

		#endregion //DataProperties

		#region Properties

		private string _version;
		/// <summary>
		/// Gets or sets the value of the Version property.
		/// </summary>
		/// <exception cref="ArgumentException">
		///		value is not valid for this property.
		/// </exception>
		public string Version
		{
			get { return this._version; }
			set { if (this._version != value) { DataObjectImpl.ValidateStringValue(value, "Version"); DataObjectImpl.SetValue<string>(this, VersionProperty, value, null, ref _version); } }
		}

		private string _name;
		/// <summary>
		/// Gets or sets the value of the Name property.
		/// </summary>
		/// <exception cref="ArgumentException">
		///		value is not valid for this property.
		/// </exception>
		public string Name
		{
			get { return this._name; }
			set { if (this._name != value) { DataObjectImpl.ValidateStringValue(value, "Name"); DataObjectImpl.SetValue<string>(this, NameProperty, value, null, ref _name); } }
		}

		#endregion //Properties

		#region WriteValues

		/// <summary>
		/// Used to serialize the properties of the object.
		/// </summary>
		/// <param name="writer">IDataPropertyWriter instance.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(VersionProperty, this._version);
			writer.WriteString(NameProperty, this._name);
			base.WriteValues(writer);
		}

		#endregion //WriteValues

		#region GetValue

		/// <summary>
		/// Abstract method. Allows access to the property value.
		/// </summary>
		/// <param name="prop">DataProperty instance.</param>
		/// <param name="createDefaultInstance">Indicates if a default instance of the object is to be created.</param>
		/// <returns>Value for the property.</returns>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			// Automagically generated code
			switch (prop.Name.Length)
			{
				case 4:
					if ((object)prop == NameProperty) return this.Name;
					break;
				case 7:
					if ((object)prop == VersionProperty) return this.Version;
					break;
			}
			return base.GetValue(prop, createDefaultInstance);
		}

		#endregion //GetValue

		#region SetValue

		/// <summary>
		/// Abstract method. Allows the object to set data value.
		/// </summary>
		/// <param name="prop">DataProperty instance.</param>
		/// <param name="value">New property value.</param>
		protected override void SetValue(DataProperty prop, object value)
		{
			// Automagically generated code
			switch (prop.Name.Length)
			{
				case 4:
					if ((object)prop == NameProperty) { this.Name = (string)value; return; }
					break;
				case 7:
					if ((object)prop == VersionProperty) { this.Version = (string)value; return; }
					break;
			}
			base.SetValue(prop, value);
		}

		#endregion //SetValue
	}
}
