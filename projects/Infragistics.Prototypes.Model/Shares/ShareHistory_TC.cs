using Infragistics.Models.Data;
using System;
using Infragistics.Models.Data.Serialization;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Model.Shares
{
	public partial class ShareHistory
	{
		#region Type And Member Loading
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
            // Capacity matches the single member added below; keep the two in step when adding
            // properties.
            collection.Capacity = 1;
			collection.Add(ShareHistory.HistoriesProperty);
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Returns the <see cref="DataType"/> associated with this <see cref="DataObject"/>
		/// </summary>
		public override DataType GetDataType()
		{
			return ShareHistory.DataTypeInstance;
		}
		#endregion //Overriden Methods

		#region Serialization
		/// <summary>
		/// Writes the property values to the specified writer.
		/// </summary>
		/// <param name="writer">The writer to which to write properties.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			// Reading through the property, not the field, creates an empty collection if none
			// existed yet.
			writer.WriteCollection(ShareHistory.HistoriesProperty, this.Histories);

			// The base values are written after this type's own.
			base.WriteValues(writer);
		}
		#endregion //Serialization

		#region IDataCollection Accessors
		/// <summary>
		/// Returns the value of the specified property.
		/// </summary>
		/// <param name="prop">The property to retrieve.</param>
		/// <param name="createDefaultInstance">True to create an instance of a <see cref="DataObject" />-based collection if the specified property is not <see cref="DataType.IsReadOnly">read-only</see> but the internal reference to the collection is null. Otherwise null or possibly an enumerable object may be returned for null references. False to return the actual value of the property.</param>
		/// <returns>The value of the specified property.</returns>
		/// <remarks>
		/// <para class="body">If the property returns a <b>DataCollection</b> the return value can be cast to an IList&lt;<see cref="ShareHistory"/>&gt;<br/></para>
		/// </remarks>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			string propName = prop.Name;
			// The length check narrows candidates before the reference comparison; a new property
			// needs a case for its name length.
			switch (propName.Length)
			{
				// 9 is the length of "Histories".
				case 9:
					if (prop == ShareHistory.HistoriesProperty) return this.Histories;
					break;
			}

			// Properties not handled here fall through to the base implementation.
			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Sets the value of the specified property.
		/// </summary>
		/// <param name="prop">The property to set.</param>
		/// <param name="value">The value to assign.</param>

		protected override void SetValue(DataProperty prop, object value)
		{
			string propName = prop.Name;
			switch (propName.Length)
			{
				case 9:
					// The collection cannot be replaced; change it through its own members
					// instead.
					if (prop == ShareHistory.HistoriesProperty) // "Histories"
						DataObjectImpl.ThrowCannotSetCollectionProperty("Histories");
					break;
			}

			base.SetValue(prop, value);
		}
		#endregion //IDataCollection
    }
}
