using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Provides data for the events of a <see cref="ButtonBar"/>.
	/// </summary>
	public class ButtonBarItemEventArgs : EventArgs
	{
		#region Constants and Fields

		private readonly ButtonBarItem _item;

		#endregion //Constants and Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonBarItemEventArgs"/> class.
		/// </summary>
		/// <param name="item">The <see cref="ButtonBarItem"/> instance.</param>
		public ButtonBarItemEventArgs(ButtonBarItem item)
			{
			// Keeps the reference exactly as passed. No null check is made, so Item may be null.
			_item = item;
			}

		#endregion //Constructors

		#region Properties

		/// <summary>
		/// Gets the <see cref="ButtonBarItem"/> instance.
		/// </summary>
		public ButtonBarItem Item
			{
			get { return _item; }
			}

		#endregion //Properties

		#region MetaData
		/// <summary>
		/// Identifies the associated native data object type.
		/// </summary>
		public static readonly DataType DataTypeInstance = DataType.CreateNativeDataType(typeof(ButtonBarItemEventArgs));
		#endregion //MetaData
		}
}
