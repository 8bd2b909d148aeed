/*
 * Static gateway that forwards existence checks and whole-file text reads to one IFileSystem set
 * through Configure. Every call throws InvalidOperationException until that has happened.
 */
using System;
using Infragistics.UX;
using Infragistics.UX.Logging;

namespace Infragistics.UX.IO
{
	public static class FileSystem
	{
		private static IFileSystem _FileSystem;

		public static void Configure(IFileSystem fileSystem)
		{
			if (fileSystem == null)
			{
				throw new ArgumentNullException("fileSystem");
			}
			// Configuring again with the same instance changes nothing. A different instance
			// throws, so the implementation never changes once set.
			if (_FileSystem != null && !Object.ReferenceEquals(fileSystem, _FileSystem))
			{
				throw new ArgumentException("Cannot change fileSystem implementation");
			}
			_FileSystem = fileSystem;
		}

		public static Boolean Exists(String path)
		{
			RequirePath();
			return _FileSystem.Exists(path);
		}

		public static String ReadAllText(String path)
		{
			RequirePath();
			return _FileSystem.ReadAllText(path);
		}

		private static void RequirePath()
		{
			if (_FileSystem == null)
			{
				throw new InvalidOperationException("FileSystem implementation has not been configured");
			}
		}
	}
}
