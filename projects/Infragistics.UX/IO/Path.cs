using Infragistics.UX;
using Infragistics.UX.Logging;
using System;

namespace Infragistics.UX.IO
{
	/// <summary>
	/// Static gateway to the host's path backend; every member throws until Configure has been
	/// called.
	/// </summary>
	public static class Path
	{
		private static IPath _Path;

		/// <summary>
		/// Gets a platform-specific separator character used to separate path strings in environment variables.
		/// </summary>
		public static Char Separator 
		{
			// Comes straight from the configured backend, so the character depends on the platform
			// implementation.
			get 
			{
				RequirePath();
				return _Path.Separator; 
			}
		}
		
		/// <summary>
		/// Concatenates two strings into a path.
		/// </summary>
		/// <param name="path1">First path</param>
		/// <param name="path2">Second path</param>
		/// <returns>The two paths concatenated</returns>
		public static String Combine(String path1, String path2)
		{
			// Separator insertion and rooted-path handling are decided by the configured backend,
			// not here.
			RequirePath();
			return _Path.Combine(path1,path2);
		}

		/// <summary>
		/// Concatenates three strings into a path.
		/// </summary>
		/// <param name="path1">First path</param>
		/// <param name="path2">Second path</param>
		/// <param name="path3">Third path</param>
		/// <returns>The three paths concatenated</returns>
		public static String Combine(String path1, String path2, String path3)
		{
			RequirePath();
			return _Path.Combine(path1, path2, path3);
		}

		/// <summary>
		/// Concatenates four strings into a path.
		/// </summary>
		/// <param name="path1">First path</param>
		/// <param name="path2">Second path</param>
		/// <param name="path3">Third path</param>
		/// <param name="path4">Fourth path</param>
		public static String Combine(String path1, String path2, String path3, String path4)
		{
			RequirePath();
			return _Path.Combine(path1, path2, path3, path4);
		}

		/// <summary>
		/// Returns the extension of the file specified in a path string.
		/// </summary>
		/// <param name="path">Path string to check</param>
		/// <returns>The extension of the specified path.</returns>
		public static String GetExtension(String path)
		{
			RequirePath();
			return _Path.GetExtension(path);
		}

		/// <summary>
		/// Returns the file name and extension of the file specified in a path string.
		/// </summary>
		/// <param name="path">The path to check</param>
		/// <returns>A string that contains the file name and extension of the file path.</returns>
		public static String GetFileName(String path)
		{
			RequirePath();
			return _Path.GetFileName(path);
		}

		/// <summary>
		/// Returns a file name without extension.
		/// </summary>
		/// <param name="path">File name with extension that wants to get name only.</param>
		/// <returns>A sting with the file name without the extension.</returns>
		public static String GetFileNameWithoutExtension(String path)
		{
			RequirePath();
			return _Path.GetFileNameWithoutExtension(path);
		}

		/// <summary>
		/// Returns the root portion of the specified path.
		/// </summary>
		/// <param name="path">The path to retrieve the information from.</param>
		/// <returns>A string with the inforation about the root directory or volume.</returns>
		public static String GetPathRoot(String path)
		{
			RequirePath();
			return _Path.GetPathRoot(path);
		}

		/// <summary>
		/// Returns the directory portion of a file path.
		/// </summary>
		/// <param name="path">The path to retrieve information from.</param>
		/// <returns>A string with information about the directory.</returns>
		public static String GetDirectoryName(String path)
		{
			RequirePath();
			return _Path.GetDirectoryName(path);
		}

		/// <summary>
		/// Configures the the static class with the <see cref="IPath"/> implementation.
		/// </summary>
		public static void Configure(IPath path)
		{
			if (path == null)
			{
				throw new ArgumentNullException("path");
			}
			// Passing the already configured instance again is accepted; only a different instance
			// throws ArgumentException.
			if (_Path != null && !Object.ReferenceEquals(path, _Path))
			{
				throw new ArgumentException("Cannot change path implementation");
			}
			_Path = path;
		}

		/// <summary>
		/// Guard shared by every member so an unconfigured use fails with a clear
		/// InvalidOperationException instead of a null reference.
		/// </summary>
		private static void RequirePath()
		{
			if (_Path == null)
			{
				throw new InvalidOperationException("Path implementation has not been configured");
			}
		}
	}
}
