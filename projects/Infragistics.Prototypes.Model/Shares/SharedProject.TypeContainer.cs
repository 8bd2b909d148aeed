using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;


namespace Infragistics.Prototypes.Model.Shares
{
	public partial class SharedProject
	{
		#region Type Declaration
		/// <summary>
		/// Declares meta-information about the type.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Shares",
			"SharedProject",
			DataTypeKind.Normal,
			typeof(SharedProject),
			typeof(DataObject),
			null,
			dt => new SharedProject(),
			SharedProject.LoadTypeMembers,
			null);

		

		
		#endregion //Type Declaration

		#region Property Declarations


		/// <summary>
		/// The DataProperty associated with <see cref="Name"/>
		/// </summary>
		/// <seealso cref="Name"/>
		public static readonly DataProperty NameProperty = DataProperty.Create(
			SharedProject.DataTypeInstance,
			"Name",
			typeof(string),
			string.Empty,
			DataPropertyFlags.None);

		/// <summary>
		/// The DataProperty associated with <see cref="StartScreen"/>
		/// </summary>
		/// <seealso cref="StartScreen"/>
		public static readonly DataProperty StartScreenProperty = DataProperty.Create(
			SharedProject.DataTypeInstance,
			"StartScreen",
			DocRefDataType.Instance,
			null,
			DataPropertyFlags.None);

		/// <summary>
		/// The DataProperty associated with <see cref="Version"/>
		/// </summary>
		/// <seealso cref="Version"/>
		public static readonly DataProperty VersionProperty = DataProperty.Create(
			SharedProject.DataTypeInstance,
			"Version",
			typeof(string),
			string.Empty,
			DataPropertyFlags.None);

		/// <summary>
		/// The DataProperty associated with <see cref="MajorVersion"/>
		/// </summary>
		/// <seealso cref="MajorVersion"/>
		public static readonly DataProperty MajorVersionProperty = DataProperty.Create(
			SharedProject.DataTypeInstance,
			"MajorVersion",
			typeof(string),
			string.Empty,
			DataPropertyFlags.None);

		/// <summary>
		/// The DataProperty associated with <see cref="Options"/>
		/// </summary>
		/// <seealso cref="Options"/>
		public static readonly DataProperty OptionsProperty = DataProperty.Create(
			SharedProject.DataTypeInstance,
			"Options",
			typeof(ShareOptions),
			null,
			DataPropertyFlags.None);

		/// <summary>
		/// The DataProperty associated with <see cref="Toc"/>
		/// </summary>
		/// <seealso cref="Toc"/>
		public static readonly DataProperty TocProperty = DataProperty.Create(
			SharedProject.DataTypeInstance,
			"Toc",
			typeof(Toc),
			null,
			DataPropertyFlags.None);


		#endregion //Property Declarations

	}
}
