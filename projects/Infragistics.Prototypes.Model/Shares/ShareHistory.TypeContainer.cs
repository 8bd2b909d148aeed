using System;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data;


namespace Infragistics.Prototypes.Model.Shares
{
	public partial class ShareHistory
	{
		#region Type Declaration
		/// <summary>
		/// Declares meta-information about the type.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Shares",
			"ShareHistory",
			DataTypeKind.Normal,
			typeof(ShareHistory),
			typeof(DataObject),
			null,
			dt=> new ShareHistory(),
			ShareHistory.LoadTypeMembers,
			null);

		

		
		#endregion //Type Declaration

		#region Property Declarations


		/// <summary>
		/// The DataProperty associated with <see cref="Histories"/>
		/// </summary>
		/// <seealso cref="Histories"/>
		public static readonly DataProperty HistoriesProperty = DataProperty.Create(
			ShareHistory.DataTypeInstance,
			"Histories",
			typeof(DataCollection<ShareUserHistory>),
			null,
			DataPropertyFlags.None);


		#endregion //Property Declarations

	}
}
