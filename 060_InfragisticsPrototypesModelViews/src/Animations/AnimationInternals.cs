using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Animations;
using System.ComponentModel;
using Infragistics.Prototypes.Shared;


namespace Infragistics.Prototypes.Model.Views.Animations
{
	/// <summary>
	/// Defines the data type for the AnimationInternals type.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	internal static class AnimationInternals
	{
		/// <summary>
		/// The type instance for the AnimationInternals.
		/// </summary>
		public static readonly DataType DataTypeInstance;
		/// <summary>
		/// AnimationManagerExtensionProperty data member for the AnimationInternals type.
		/// </summary>
		public static readonly DataProperty AnimationManagerExtensionProperty;

		/// <summary>
		/// Gets the AnimationManager value on the specified object.
		/// </summary>
		public static object GetAnimationManager(DataObject obj)
		{
			return AnimationInternals.AnimationManagerExtensionProperty.GetValue(obj);
		}

		/// <summary>
		/// Sets the AnimationManager value on the specified object.
		/// </summary>
		public static void SetAnimationManager(DataObject obj, object value)
		{
			AnimationInternals.AnimationManagerExtensionProperty.SetValue(obj, value);
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			// Infragistics.Prototypes.Model.Views.Animations.AnimationInternals.AnimationManagerExtension (property)
			collection.Capacity = 1;
			collection.Add(AnimationInternals.AnimationManagerExtensionProperty);
		}

		/// <summary>
		/// The data type is created first because the property is registered against it.
		/// LoadTypeMembers then lists that property as the only member.
		/// </summary>
		static AnimationInternals()
		{
			AnimationInternals.DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Animations", "AnimationInternals", DataTypeKind.CompositeType, typeof(Infragistics.Prototypes.Model.Views.Animations.AnimationInternals), typeof(Infragistics.Models.Data.DataObject), null, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);
			// Typed as object, so any manager value can be stored. The flags mark it as an
			// extension property that is not logged.
			AnimationInternals.AnimationManagerExtensionProperty = DataProperty.Create(AnimationInternals.DataTypeInstance, "AnimationManager", typeof(object), null, DataPropertyFlags.ExtensionProperty | DataPropertyFlags.None);
		}
	}
}
