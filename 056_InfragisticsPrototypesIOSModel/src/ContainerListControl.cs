using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Runtime.Serialization;
using Infragistics.Models;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Text;
using Infragistics.Prototypes.Model.Text;
namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// A base container list for adding list items.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public abstract class ContainerListControl : CompositeControl
	{
		#region Fields
		/// <summary>
		/// Defines the data type instance corresponding to the type
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "ContainerListControl", DataTypeKind.Class, typeof(ContainerListControl), typeof(CompositeControl), null,
			(DataType t) => DataObjectImpl.ThrowCreateInstanceNotSupported(t),
			(DataType type, DataCollection<DataMember> collection) => LoadTypeMembers(type, collection));
		/// <summary>
		/// This is the item key extension property.
		/// </summary>
		public static readonly DataProperty ItemKeyExtensionProperty = DataProperty.Create(DataTypeInstance, "ItemKey", typeof(string), string.Empty, DataPropertyFlags.Extension);
		#endregion Fields
		#region Properties
		/// <summary>
		/// Returns the container list.
		/// </summary>
		public abstract ContainerList Container
		{
			get;
		}
		/// <summary>
		/// Returns the button list for the header.
		/// </summary>
		public abstract IButtonBar HeaderButtons
		{
			get;
		}
		#endregion Properties
		#region Methods
		#region Static Methods
		/// <summary>
		/// Returns the item key for the object.
		/// </summary>
		/// <param name="obj">A data object.</param>
		/// <returns>A string.</returns>
		public static string GetItemKey(DataObject obj)
		{
			return (string)ContainerListControl.ItemKeyExtensionProperty.GetValue(obj);
		}
		/// <summary>
		/// Sets the item key for the object.
		/// </summary>
		/// <param name="obj">A data object.</param>
		/// <param name="value">A string.</param>
		public static void SetItemKey(DataObject obj, string value)
		{
			ContainerListControl.ItemKeyExtensionProperty.SetValue(obj, value);
		}
		#endregion Static Methods
		#region Instance Methods
		/// <summary>
		/// Initializes a new instance of <see cref="ContainerListControl"/>.
		/// </summary>
		public ContainerListControl()
		{
		}
		/// <summary>
		/// Loads the member collection for the given type.
		/// </summary>
		/// <param name="type">Type being loaded.</param>
		/// <param name="collection">Collection that will contain the members.</param>
		private static new void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(ContainerListControl.ItemKeyExtensionProperty);
		}
		/// <summary>
		/// Gets the type instance describing the current instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion Instance Methods
		#endregion Methods
	}
}
