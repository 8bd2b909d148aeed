namespace Infragistics.Models.Data.Serialization {
	using System;
	using System.CodeDom.Compiler;

	/// <summary>
	/// Contains serialization metadata used internally by the Data Serializer.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class SerializationMetadata : DataObject {
		/// <summary>
		/// Gets the type for this data element.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Models.Data.Serialization", "SerializationMetadata", DataTypeKind.CompositeType, typeof(SerializationMetadata), typeof(DataObject), null,
			(t) => new SerializationMetadata(),
			LoadTypeMembers, null
		);

		public static readonly DataProperty ContentProperty = DataProperty.Create(SerializationMetadata.DataTypeInstance, "Content", 
			typeof(DataProperty)
, null, DataPropertyFlags.None);

		// constructors
		public SerializationMetadata() {
		}

		/// <summary>
		/// Used internally to load type members.
		/// </summary>
		/// <param name="type"></param>
		/// <param name="collection"></param>
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection) {
			collection.Capacity = 1;
			collection.Add(ContentProperty);
		}

		/// <summary>
		/// Gets the type of the current instance.
		/// </summary>
		public override DataType GetDataType() {
			return DataTypeInstance;
		}

		/// <summary>
		/// Writes current instance.
		/// </summary>
		protected override void WriteValues(IDataPropertyWriter writer) {
			writer.WriteDataObject(ContentProperty, _content);

			base.WriteValues(writer);
		}

		protected override Object GetValue(DataProperty prop, bool createDefaultInstance) {
			int hash = prop.Name.Length;
			if (hash == 7 && Object.ReferenceEquals(prop, ContentProperty))
				return this.Content;
			else
				return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, Object value) {
			int hash = prop.Name.Length;
			if (hash == 7 && Object.ReferenceEquals(prop, ContentProperty))
				this.Content = (DataProperty)value;
			else
				base.SetValue(prop, value);
		}
		private DataProperty _content;

		/// <summary>
		/// Gets or sets the Content property.
		/// </summary>
		public DataProperty Content {
			set {
				if ((object)_content != (object)value)
					DataObjectImpl.SetDataObjectValue<DataProperty>(this, ContentProperty, value, null, ref _content);
			}
			get { return _content; }
		}
	}
}
