namespace System.Drawing
{
	/// <summary>
	/// This class will alway have its values set to the default (now implemented in the font class).
	///</summary>
	internal class StringFormat
	{
		#region FormatFlags

		/// <summary>
		/// Holds whatever is assigned; nothing in this class reads the flags back to change
		/// behaviour.
		/// </summary>
		private StringFormatFlags _stringFormat;

		/// <summary>
		/// Gets and sets the StringFormat.
		///</summary>
		public StringFormatFlags FormatFlags { get { return this._stringFormat; } set { this._stringFormat = value; } } 

		#endregion // FormatFlags

		#region GenericTypographic

		/// <summary>
		/// Nothing here initialises it, so GenericTypographic is null until some caller assigns it.
		/// </summary>
		private static StringFormat _genericTypographic;

		/// <summary>
		/// This property is used to access the singleton StringFormat object.
		///</summary>
		public static StringFormat GenericTypographic { get { return StringFormat._genericTypographic; } set { StringFormat._genericTypographic = value; } } 

		#endregion // GenericTypographic

		#region LineAlignment

		private StringAlignment _lineAlignment;

		/// <summary>
		/// This member will be ignored.
		///</summary>
        public StringAlignment LineAlignment { get { return this._lineAlignment; } set { this._lineAlignment = value; } } 

		#endregion // LineAlignment

		#region Alignment

		private StringAlignment _alignment;

		/// <summary>
		/// This member will be ignored.
		///</summary>
        public StringAlignment Alignment { get { return this._alignment; } set { this._alignment = value; } } 

		#endregion // Alignment
	}
}
