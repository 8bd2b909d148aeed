using System;
using System.CodeDom.Compiler;

namespace Infragistics.Models.Data
{
	/// <summary>
	/// A descriptor for a unique identifier of a data object.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class DataId
	{
		#region Uuid methods

		/// <summary>
		/// Generates a unique identifier for the specified <see cref="DataObject"/>.
		/// </summary>
		/// <param name="obj">The object to generate the identifier for.</param>
		/// <returns>A unique identifier for the object.</returns>
		public static Guid GenerateUuid(DataObject obj)
		{
			Boolean newId;
			return GenerateUuid(obj, out newId);
		}

		/// <summary>
		/// Generates a unique identifier for the specified <see cref="DataObject"/>.
		/// </summary>
		/// <param name="obj">The object to generate the identifier for.</param>
		/// <param name="newId">True if it was necessary to generate a new unique identifier. False if the object already had an identifier.</param>
		/// <returns>A unique identifier for the object.</returns>
		public static Guid GenerateUuid(DataObject obj, out Boolean newId)
		{
			Guid value = GetUuid(obj);
			if (value != Guid.Empty)
			{
				newId = false;
			}
			else
			{
				value = Guid.NewGuid();
				SetUuid(obj, value);
				newId = true;
			}
			return value;
		}

		/// <summary>
		/// Gets the unique identifier of the specified <see cref="DataObject"/>.
		/// </summary>
		/// <param name="obj">The object to get the identifier from.</param>
		/// <returns>The unique identifier of the object if it has one, otherwise <see cref="Guid.Empty"/>.</returns>
		public static Guid GetUuid(DataObject obj)
		{
			return (Guid) UuidExtensionProperty.GetValue(obj);
		}

		/// <summary>
		/// Sets the unique identifier of the specified <see cref="DataObject"/>.
		/// </summary>
		/// <param name="obj">The object to set the identifier on.</param>
		/// <param name="value">The value of the identifier.</param>
		public static void SetUuid(DataObject obj, Guid value)
		{
			UuidExtensionProperty.SetValue(obj, value);
		}

		#endregion // Uuid methods

		#region DataType instance

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 1;

			collection.Add(UuidExtensionProperty);
		}

		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Models.Data", "DataId", DataTypeKind.CompositeType,
			typeof(DataId), typeof(DataObject), null,
			DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);

		#endregion // DataType instance

		#region DataProperty instances

		public static readonly DataProperty UuidExtensionProperty = DataProperty.Create(
			DataTypeInstance, "Uuid", typeof(Guid), Guid.Empty,
			DataPropertyFlags.Extension | DataPropertyFlags.NotCloneable);

		#endregion // DataProperty instances
	}
}
