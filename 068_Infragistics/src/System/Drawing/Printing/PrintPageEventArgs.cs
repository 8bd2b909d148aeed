namespace System.Drawing.Printing
{
	/// <summary>
	/// This class is never instanced inside the product but required for a silverlight only interface.
	///</summary>
	internal class PrintPageEventArgs : EventArgs
	{
		#region PageSettings

		/// <summary>
		/// Null until assigned; handlers must allow for a missing PageSettings.
		/// </summary>
		private PageSettings _pageSettings;

		/// <summary>
		/// Gets and sets the PageSettings.
		///</summary>
		public System.Drawing.Printing.PageSettings PageSettings { get { return this._pageSettings; } set { this._pageSettings = value; } } 

		#endregion // PageSettings
	}
}
