using Infragistics.Models.Data;
using System.CodeDom.Compiler;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Documents.Services
{
	/// <summary>
	/// Class which represents the type: CopyPasteProcessorsInternals.
	/// </summary>
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class CopyPasteProcessorsInternals
	{
		/// <summary>
		/// Gets the value of the attached property: Source.
		/// </summary>
		public static string GetSource(DataObject obj)
		{
			return (string)SourceExtensionProperty.GetValue(obj);
		}

		/// <summary>
		/// Sets the value of the attached property: Source.
		/// </summary>
		public static void SetSource(DataObject obj, string value)
		{
			SourceExtensionProperty.SetValue(obj, value);
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(SourceExtensionProperty);
		}

		#region Public DataType Implementation
		/// <summary>
		/// Declaration of the DataType for the value: CopyPasteProcessorsInternals.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Documents.Services", "CopyPasteProcessorsInternals", DataTypeKind.Struct, 
			typeof(CopyPasteProcessorsInternals), typeof(DataObject),
			baseTypes: null, 
			createInstanceHandler: DataObjectImpl.ThrowCreateInstanceNotSupported, 
			loadTypeMembersHandler: LoadTypeMembers,
			valueSerializer: null);
		#endregion //Public DataType Implementation

		#region Public Fields

		

		#region SourceExtensionProperty
		/// <summary>
		/// Declaration of the attached DataProperty called: '@Source'.
		/// </summary>
		public static readonly DataProperty SourceExtensionProperty = DataProperty.Create(DataTypeInstance, "Source", typeof(string), string.Empty, DataPropertyFlags.DefaultFlags);
		#endregion //SourceExtensionProperty

		#endregion //Public Fields
	}
}
