using System;

namespace Infragistics.Prototypes.Extensions.Events
{
	/// <summary>
	/// To inform cancellable commands of their results.
	/// </summary>
	public class YesNoResultEventArgs : EventArgs
	{
		#region Private fields

		/// <summary>
		/// Exactly two instances exist, and the private constructor prevents more. Identity alone
		/// gives the meaning.
		/// </summary>
		private static readonly YesNoResultEventArgs _Yes = new YesNoResultEventArgs();
		private static readonly YesNoResultEventArgs _No = new YesNoResultEventArgs();

		#endregion //Private fields

		#region Constructor

		private YesNoResultEventArgs()
		{}

		#endregion //Constructor

		#region Public methods and properties

		/// <summary>
		/// Represents a result of true, and that the action should continue.
		/// </summary>
		public static YesNoResultEventArgs Yes
		{
			get { return _Yes; }
		}

		/// <summary>
		/// Represents a result of false, and that the action should be canceled.
		/// </summary>
		public static YesNoResultEventArgs No
		{
			get { return _No; }
		}

		public bool IsYes
		{
			// This compares by reference, so only the shared Yes instance reports true.
			get { return ReferenceEquals(this, _Yes); }
		}

		public bool IsNo
		{
			get { return ReferenceEquals(this, _No); }
		}

		#endregion //Public methods and properties
	}
}
