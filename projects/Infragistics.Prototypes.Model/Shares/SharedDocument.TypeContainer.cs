using System;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;


namespace Infragistics.Prototypes.Model.Shares
{
	public partial class SharedDocument
	{
		#region Type Declaration
		/// <summary>
		/// Declares meta-information about the type.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Shares",
			"SharedDocument",
			DataTypeKind.Normal,
			typeof(SharedDocument),
			typeof(DataObject),
			null,
			dt => new SharedDocument(),
			SharedDocument.LoadTypeMembers,
			null);

		

		
		#endregion //Type Declaration

		#region Property Declarations


		/// <summary>
		/// The DataProperty associated with <see cref="Title"/>
		/// </summary>
		/// <seealso cref="Title"/>
		public static readonly DataProperty TitleProperty = DataProperty.Create(
			SharedDocument.DataTypeInstance,
			"Title",
			typeof(string),
			string.Empty,
			DataPropertyFlags.None);

		/// <summary>
		/// The DataProperty associated with <see cref="Path"/>
		/// </summary>
		/// <seealso cref="Path"/>
		public static readonly DataProperty PathProperty = DataProperty.Create(
			SharedDocument.DataTypeInstance,
			"Path",
			DocRefDataType.Instance,
			null,
			DataPropertyFlags.None);


		#endregion //Property Declarations

	}
}
