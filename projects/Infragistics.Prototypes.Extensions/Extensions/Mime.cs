namespace Infragistics.Prototypes.Extensions
{
	/// <summary>
	/// Mime helper methods.
	/// </summary>
	public static class Mime
	{
		/// <summary>
		/// Used to get a mime-type from an extension.
		/// </summary>
		/// <param name="extension">Extension as string.</param>
		/// <returns>Mime-type or text/plain.</returns>
		public static string GetMimeTypeByExtension( string extension )
		{
			// Comparison is exact and case-sensitive. ".PNG", an extension without the dot, null
			// and empty input all fall through to text/plain.
			if ( extension == ".xap" )
				return "application/xap";
			if ( extension == ".html" )
				return "text/html";
			if ( extension == ".js" )
				return "text/javascript";
			if ( extension == ".css" )
				return "text/css";
			if ( extension == ".woff" )
				return "application/font-woff";
			if ( extension == ".gif" )
				return "image/gif";
			if ( extension == ".png" )
				return "image/png";
			if ( extension == ".jpg" )
				return "image/jpg";
			if ( extension == ".jpeg" )
				return "image/jpeg";
			if ( extension == ".svg" )
				return "image/svg+xml";

			return "text/plain";
		}
	}
}
