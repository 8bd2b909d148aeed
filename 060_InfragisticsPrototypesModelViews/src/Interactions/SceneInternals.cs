namespace Infragistics.Prototypes.Model.Views.Interactions
{
	using System;
	using System.CodeDom.Compiler;
	using System.Diagnostics.CodeAnalysis;
	using System.Diagnostics.Contracts;
		using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;
	using Infragistics.Prototypes.Model.Views.Data.Commands;
	
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	internal static class SceneInternals
	{
		/// <summary>
		/// Tye type for the member set.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Views.Interactions" /*ownerNamespace*/, 
			"SceneInternals" /*name*/, 
			DataTypeKind.Concrete /*typeKind*/, 
			typeof(SceneInternals) /*clrType*/,
			typeof(DataObject) /*baseDataType*/, 
			null /*derivedTypes*/,
			DataObjectImpl.ThrowCreateInstanceNotSupported /*create*/, 
			LoadTypeMembers /*loadMembers*/);
		
		/// <summary>
		/// Extension property of <see cref="DataObject"/> to associate it with a scene manager.
		/// </summary>
		public static readonly DataProperty SceneManagerExtensionProperty = DataProperty.Create(
			DataTypeInstance, 
			"SceneManager", 
			typeof(object), 
			null /* defaultValue */, 
			DataPropertyFlags.None | DataPropertyFlags.Extension
			);
		
		/// <summary>
		/// Returns the value of the 'SceneManager' extension for the specified owner.
		/// </summary>
		/// <param name="obj">The owner of the property.</param>
		public static object GetSceneManager(DataObject obj)
		{
			return SceneManagerExtensionProperty.GetValue(obj);
		}
		
		/// <summary>
		/// Sets the value of the 'SceneManager' extension for the specified owner.
		/// </summary>
		/// <param name="obj">The owner of the property.</param>
		/// <param name="value">The value to set.</param>
		public static void SetSceneManager(DataObject obj, object value)
		{
			SceneManagerExtensionProperty.SetValue(obj, value);
		}
		
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(SceneManagerExtensionProperty);
		}
	}
}
