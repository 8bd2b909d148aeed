using System.IO;

namespace Infragistics
{
	/// <summary>
	/// Stream helpers.
	/// </summary>
	internal static class CoreUtilities
	{
		/// <summary>
		/// Reads the stream to its end.
		/// </summary>
		internal static byte[] ReadData(Stream stream)
		{
			using (MemoryStream memory = new MemoryStream())
			{
				stream.CopyTo(memory);
				return memory.ToArray();
			}
		}
	}
}
