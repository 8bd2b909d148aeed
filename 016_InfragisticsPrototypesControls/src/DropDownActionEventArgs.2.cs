using System;

namespace Infragistics.Prototypes.Controls
{
	/// <summary>
	/// Contains data for all the Actions events.
	/// </summary>
	public class DropDownActionEventArgs : EventArgs
	{
		/// <summary>
		/// Fixed at construction. Null is accepted and returned unchanged by Action.
		/// </summary>
		private readonly DropDownAction _action;

		/// <summary>
		/// Initializes a new instance of the <see cref="DropDownActionEventArgs"/> class.
		/// </summary>
		/// <param name="action">The action that this instance will hold.</param>
		public DropDownActionEventArgs(DropDownAction action)
		{
			this._action = action;
		}

		/// <summary>
		/// Gets the Action for this instance.
		/// </summary>
		public DropDownAction Action
		{
			get { return this._action; }
		}
	}
}
