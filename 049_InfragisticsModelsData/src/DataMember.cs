using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data {
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public abstract class DataMember : DataObject {
		private readonly DataType _ownerDataType;
		private readonly string _name;




		#region Constructors

		/// <summary>
		/// Prevents a default instance of the <see cref="DataMember"/> class from being created.
		/// </summary>
		protected DataMember(DataType ownerDataType, string name) {
			DataContract.NotNull(ownerDataType, "ownerDataType");
			DataContract.NotNull(name, "name");
			_ownerDataType = ownerDataType;
			_name = name;
		}
		#endregion
		#region Data Type

		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Models.Data", "DataMember", DataTypeKind.CompositeType, typeof(DataMember), typeof(DataObject), null, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);
		public static readonly DataProperty MetadataProperty = DataProperty.Create(DataTypeInstance, "Metadata", typeof(DataCollection<object>), null, DataPropertyFlags.Hidden);
		private DataCollection<object> _metadata;

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection) {
			collection.Capacity = 1;
			collection.Add(MetadataProperty);
		}
		#endregion
		#region Public Properties

		public DataType OwnerDataType { get { return _ownerDataType; } }

		public string Name { get { return _name; } }

		public abstract DataMemberType MemberType { get; }
		#endregion
		#region Internal Properties

		internal bool HasMetadata { get { return _metadata != null && _metadata.Count > 0; } }
		#endregion
		#region Public Methods

		public IEnumerable<object> GetMetadata() {
			if (_metadata == null) {
				return EmptyDataObjects;
			}
			return _metadata;
		}

		public T GetMetadata<T>() {
			T result;
			MetadataManager.GetMetadata(_metadata, out result);
			return result;
		}

		public TResult GetMetadata<T, TResult>(Func<T, TResult> selector, TResult defaultValue = default(TResult)) {
			return MetadataManager.GetMetadata<T, TResult>(_metadata, selector, defaultValue);
		}
		#endregion
		#region Overridden Methods

		/// <summary>
		/// Gets the data type of the current <see cref="T:Infragistics.Models.Data.DataObject"/> instance.
		/// </summary>
		/// <returns>The data type of the current <see cref="T:Infragistics.Models.Data.DataObject"/> instance.</returns>
		public override DataType GetDataType() {
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer) {
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance) {
			var len = prop.Name.Length;
			if (len == 8 && prop == MetadataProperty) {
				return Metadata;
			}
			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value) {
			var len = prop.Name.Length;
			if (len == 8 && prop == MetadataProperty) {
				DataObjectImpl.ThrowCannotSetCollectionProperty("Metadata");
			}
			base.SetValue(prop, value);
		}
		#endregion

		internal DataCollection<object> Metadata {
			get {
				if (_metadata == null) {
					_metadata = new DataCollection<object>(this, MetadataProperty);
				}
				return _metadata;
			}
		}
	}
}
