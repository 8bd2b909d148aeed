using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;


namespace Infragistics.Prototypes.Model.Shares
{
	/// <summary>
	/// Represents a shared document within a <see cref="SharedProject"/>.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class SharedDocument : DataObject
    {
		#region Constructor
		/// <summary>
		/// Initializes a new <see cref="SharedDocument"/> instance.
		/// </summary>
		public SharedDocument()
		{
			this.Initialize();
		}
		#endregion //Constructor

		#region Type And Member Loading
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 2;
			collection.Add(SharedDocument.TitleProperty);
			collection.Add(SharedDocument.PathProperty);
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Returns the <see cref="DataType"/> associated with this <see cref="DataObject"/>
		/// </summary>
		public override DataType GetDataType()
		{
			return SharedDocument.DataTypeInstance;
		}
		#endregion //Overriden Methods

		#region Serialization
		/// <summary>
		/// Writes the property values to the specified writer.
		/// </summary>
		/// <param name="writer">The writer to which to write properties.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(SharedDocument.TitleProperty, _title);
			writer.WriteObject(SharedDocument.PathProperty, _path);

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
		/// <para class="body">If the property returns a <b>DataCollection</b> the return value can be cast to an IList&lt;<see cref="SharedDocument"/>&gt;<br/></para>
		/// </remarks>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			string propName = prop.Name;
			switch (propName.Length)
			{
				case 4:
					if (prop == SharedDocument.PathProperty) return this.Path;
					break;
				case 5:
					if (prop == SharedDocument.TitleProperty) return this.Title;
					break;
			}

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
				case 4:
					if (prop == SharedDocument.PathProperty)
					{
						this.Path = (DocRef)value;
						return;
					}
					break;
				case 5:
					if (prop == SharedDocument.TitleProperty)
					{
						this.Title = (string)value;
						return;
					}
					break;
			}

			base.SetValue(prop, value);
		}
		#endregion //IDataCollection
    }
}
