namespace Infragistics.Prototypes.Model.Views.Controls
{
	using System;
	using Infragistics.Models.Data;
	using Infragistics.Prototypes.Model.Primitives;

	/// <summary>
	/// Encapsulates event data about a single <see cref="Item"/> element.
	/// </summary>
	public class ItemEventArgs : EventArgs
	{
		/// <summary>
		/// Held read-only so the event data cannot be swapped once handlers receive it. The
		/// constructor stores the item as given, so Item may be null if a caller passes null.
		/// </summary>
		private readonly Item _item;

		/// <summary>
		/// Initializes a new <see cref="ItemEventArgs"/>.
		/// </summary>
		/// <param name="item">The <see cref="Item"/> on which the event occurs.</param>
		public ItemEventArgs(Item item)
		{
			this._item = item;
		}

		/// <summary>
		/// Gets the <see cref="Item"/> on which the event occurs.
		/// </summary>
		public Item Item { get { return this._item; } }

		#region DataTypeInstance
		/// <summary>
		/// The <see cref="DataType"/> metadata instance for the data object type.
		/// </summary>
		public static readonly DataType DataTypeInstance = DataType.CreateNativeDataType(typeof(ItemEventArgs));	
		#endregion // DataTypeInstance
	}
}
