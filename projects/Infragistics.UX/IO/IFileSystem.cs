/*
 * Contract behind FileSystem: checking that a path exists and reading its text.
 */
using System;

namespace Infragistics.UX.IO
{
	public interface IFileSystem
	{
		Boolean Exists(String path);

		String ReadAllText(String path);
	}
}
