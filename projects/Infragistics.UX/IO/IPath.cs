using System;

namespace Infragistics.UX.IO
{
	/// <summary>
	/// The host's path backend that <see cref="Path"/> forwards to.
	/// </summary>
	public interface IPath
	{
		Char Separator { get; }

		String Combine(String path1, String path2);

		String Combine(String path1, String path2, String path3);

		String Combine(String path1, String path2, String path3, String path4);

		String GetExtension(String path);

		String GetFileName(String path);

		String GetFileNameWithoutExtension(String path);

		String GetPathRoot(String path);

		String GetDirectoryName(String path);
	}
}
