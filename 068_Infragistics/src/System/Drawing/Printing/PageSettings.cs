namespace System.Drawing.Printing
{
	/// <summary>
	/// This class is never instanced inside the product but required for a silverlight only interface.
	///</summary>
	internal class PageSettings
	{
		#region PrintableArea

		/// <summary>
		/// All three start null; nothing here supplies default page values.
		/// </summary>
		private RectangleF _printableArea;

		/// <summary>
		/// Gets and sets the PrintableArea.
		///</summary>
		public System.Drawing.RectangleF PrintableArea { get { return this._printableArea; } set { this._printableArea = value; } } 

		#endregion // PrintableArea

		#region PaperSize

		private PaperSize _paperSize;

		/// <summary>
		/// Gets and sets the PaperSize.
		///</summary>
		public System.Drawing.Printing.PaperSize PaperSize { get { return this._paperSize; } set { this._paperSize = value; } } 

		#endregion // PaperSize

		#region Margins

		private Margins _margins;

		/// <summary>
		/// Gets and sets the Margins.
		///</summary>
		public System.Drawing.Printing.Margins Margins { get { return this._margins; } set { this._margins = value; } } 

		#endregion // Margins
	}
}
