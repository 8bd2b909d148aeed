using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Passed as the parameter of events that occur on <see cref="ListItem"/>
	/// </summary>
	public class ListItemEventArgs : EventArgs
	{
		#region Member Variables

		/// <summary>
		/// Readonly and assigned only in the constructor, so every handler that receives the same
		/// event arguments sees the same item.
		/// </summary>
		private readonly ListItem	_item;

		#endregion // Member Variables

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="item"></param>
		public ListItemEventArgs(ListItem item)
		{ 
			// The item is stored as given, with no null check, so a null argument makes Item
			// return null.
			_item = item;
		}
		#endregion // Constructor

		#region Properties Public

		/// <summary>
		/// Returns the item involved in the event.
		/// </summary>
		/// <value>
		/// <see cref="ListItem"/> that the event refers to.
		/// </value>
		/// <remarks>
		/// <para class="body">
		/// The <see cref="Item"/> property provides access to the <see cref="ListItem"/> involved in
		/// the event.
		/// </para>
		/// </remarks>
		public ListItem Item
		{
			get 
			{ 
				// Returns the reference passed to the constructor, so changes made through it
				// reach that item.
				return _item; 
			}
		}

		#endregion // Properties Public

		#region DataType

		/// <summary>
		/// Creates a DataType object to represent the type.
		/// </summary>
		/// <returns>DataType object that represents this type.</returns>
		public static readonly DataType DataTypeInstance = DataType.CreateNativeDataType(typeof(ListItemEventArgs));

		#endregion // DataType
    } //ListItemEventArgs
} //Infragistics.Prototypes.Model.Views.Controls
