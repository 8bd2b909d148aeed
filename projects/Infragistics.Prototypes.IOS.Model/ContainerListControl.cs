using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// Represents a ContainerListControl control.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public abstract class ContainerListControl : CompositeControl
	{
		/// <summary>
		/// The data type instance for the <see cref="ContainerListControl"/> type.
		/// </summary>
		public static readonly DataType DataTypeInstance =
			new DataType(typeof(ContainerListControl).Namespace, "ContainerListControl", DataTypeKind.Class, typeof(ContainerListControl), typeof(CompositeControl), null, DataObjectImpl.ThrowCreateInstanceNotSupported, new Action<DataType, DataCollection<DataMember>>(LoadTypeMembers), null);

		/// <summary>
		/// Initializes a new instance of the <see cref="ContainerListControl"/> class.
		/// </summary>
		public ContainerListControl()
		{
		}

		/// <summary>
		/// Gets the value of the <see cref="ItemKeyExtensionProperty"/> <see cref="DataMemberExtension"/> on the specified <see cref="DataObject"/>.
		/// </summary>
		public static string GetItemKey(global::Infragistics.Models.Data.DataObject obj)
		{

			// The cast assumes the stored value is a string; the registered default is the empty
			// string.
			return (string)ItemKeyExtensionProperty.GetValue(obj);
		}

		/// <summary>
		/// Sets the value of the <see cref="ItemKeyExtensionProperty"/> <see cref="DataMemberExtension"/> on the specified <see cref="DataObject"/>.
		/// </summary>
		public static void SetItemKey(global::Infragistics.Models.Data.DataObject obj, string value)
		{

			// Stored as an extension value, so it can be set on any DataObject, not only on list
			// controls.
			ItemKeyExtensionProperty.SetValue(obj, value);
		}

		/// <summary>
		/// Identifies the <see cref="ItemKeyExtensionProperty"/> <see cref="DataMemberExtension"/>.
		/// </summary>
		public static readonly DataProperty ItemKeyExtensionProperty = DataProperty.Create(DataTypeInstance, "ItemKey", typeof(string), string.Empty, DataPropertyFlags.Extension);

		/// <summary>
		/// ItemKeyExtensionProperty is a field initializer declared after DataTypeInstance, so
		/// DataTypeInstance already exists when it is created.
		/// </summary>
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(ItemKeyExtensionProperty);
		}

		#region Overrides

		/// <inheritdoc />
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		#endregion // Overrides
		/// <summary>
		/// Gets the ContainerList element.
		/// </summary>
        public abstract ContainerList Container { get; }
		/// <summary>
		/// Gets the header buttons.
		/// </summary>
        public abstract IButtonBar HeaderButtons { get; }
	}
}
