namespace Infragistics.Documents.Reports.Graphics
{
	/// <summary>
	/// Provides access to predefined image compressors.
	/// </summary>
	public static class ImageCompressors
	{
		#region Member variables

		/// <summary>
		/// Created once on first use of the class and then shared; the JPEG instance uses the
		/// default quality of 75.
		/// </summary>
		private static JPEGCompressor	_jpeg = new JPEGCompressor();
		private static FlateCompressor	_flate = new FlateCompressor();

		#endregion // Member variables

		#region Properties

		/// <summary>
		/// Provides access to a predefined JPEGCompressor
		/// </summary>
		public static JPEGCompressor JPEG
		{
			get
			{
				return _jpeg;
			}
		}

		/// <summary>
		/// Provides access to a predefined FlateCompressor
		/// </summary>
		public static FlateCompressor Flate
		{
			get
			{
				return _flate;
			}
		}

		#endregion // Properties
	}
}
