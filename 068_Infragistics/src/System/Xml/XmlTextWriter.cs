using System.IO;
using System.Text;


namespace System.Xml
{
	/// <summary>
	/// This class was added for converting to Silverlight. None of the functions do anything in Silverlight.
	///</summary>
	public class XmlTextWriter
	{
		#region .ctors

		/// <summary>
		/// .ctor. Doesn't do anything in Silverlight.
		///</summary>
		/// <param name="writer"></param>
		internal XmlTextWriter(TextWriter writer)
		{
		}

		/// <summary>
		/// .ctor. Doesn't do anything in Silverlight.
		///</summary>
		/// <param name="w"></param>
		/// <param name="encoding"></param>
		internal XmlTextWriter(Stream w, Encoding encoding)
		{
		}

		/// <summary>
		/// .ctor. Doesn't do anything in Silverlight.
		///</summary>
		/// <param name="filename"></param>
		/// <param name="encoding"></param>
		internal XmlTextWriter(string filename, Encoding encoding)
		{
		} 

		#endregion // .ctors
	}
}
