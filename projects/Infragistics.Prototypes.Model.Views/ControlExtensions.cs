using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views
{
	/// <summary>
    /// Declares a <see cref="DataObject"/> that represents extension properties for the <see cref="ViewHost"/> type.
	/// </summary>
	public class ControlExtensions : DataObject
	{
		/// <summary>
		/// Gets the value of the <see cref="DesignTimeParent"/> extension property for the specified <see cref="DataObject"/>.
		/// </summary>
		/// <param name="obj">The <see cref="DataObject"/> from which to read the property value.</param>
		/// <returns>The value of the <see cref="DesignTimeParent"/> extension property for the specified <see cref="DataObject"/>.</returns>
		/// <seealso cref="SetDesignTimeParent"/>
		public static ViewElement GetDesignTimeParent(DataObject obj)
		{
			// The cast assumes the stored value is a ViewElement or null, which the property's
			// declared type and null default imply.
			return (ViewElement)DesignTimeParentExtensionProperty.GetValue(obj);
		}

		/// <summary>
		/// Sets the value of the <see cref="DesignTimeParent"/> extension property for the specified <see cref="DataObject"/>.
		/// </summary>
		/// <param name="obj">The <see cref="DataObject"/> on which to set the property value.</param>
		/// <param name="value">The new value for the property.</param>
		/// <seealso cref="GetDesignTimeParent"/>
		public static void SetDesignTimeParent(DataObject obj, ViewElement value)
		{
			// The value is stored on the given object through the extension property, not on a
			// ControlExtensions instance.
			DesignTimeParentExtensionProperty.SetValue(obj, value);
		}

		/// <summary>
		/// Gets the value of the <see cref="Locked"/> extension property for the specified <see cref="DataObject"/>.
		/// </summary>
		/// <param name="obj">The <see cref="DataObject"/> from which to read the property value.</param>
		/// <returns>The value of the <see cref="Locked"/> extension property for the specified <see cref="DataObject"/>.</returns>
		/// <seealso cref="SetLocked"/>
		public static Boolean GetLocked(DataObject obj)
		{
			// Unboxing relies on the property's default of false, so an object that never had the
			// value set still reads false.
			return (Boolean)LockedExtensionProperty.GetValue(obj);
		}

		/// <summary>
		/// Sets the value of the <see cref="Locked"/> extension property for the specified <see cref="DataObject"/>.
		/// </summary>
		/// <param name="obj">The <see cref="DataObject"/> on which to set the property value.</param>
		/// <param name="value">The new value for the property.</param>
		/// <seealso cref="GetLocked"/>
		public static void SetLocked(DataObject obj, Boolean value)
		{
			LockedExtensionProperty.SetValue(obj, value);
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			// The capacity matches the two extension properties added below.
			collection.Capacity = 2;
			collection.Add(DesignTimeParentExtensionProperty);
			collection.Add(LockedExtensionProperty);
		}

		/// <summary>
		/// Returns the definition of the type
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <summary>
		/// Defines the <see cref="DataType"/> for the class.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "ControlExtensions", DataTypeKind.Class, 
			typeof(ControlExtensions), typeof(DataObject), null, t => new ControlExtensions(), LoadTypeMembers, null);

		/// <summary>
		/// Gets the property definition for the <see cref="DesignTimeParent"/> property extender.
		/// </summary>
        public static readonly DataProperty DesignTimeParentExtensionProperty = DataProperty.Create(DataTypeInstance, "DesignTimeParent", typeof(ViewElement), null, DataPropertyFlags.Extension | DataPropertyFlags.NotPersistent | DataPropertyFlags.NotSetParent | DataPropertyFlags.Hidden);
		/// <summary>
		/// Gets the property definition for the <see cref="Locked"/> property extender.
		/// </summary>
        public static readonly DataProperty LockedExtensionProperty = DataProperty.Create(DataTypeInstance, "Locked", typeof(Boolean), false, DataPropertyFlags.Extension);
	}
}
