/*
 * Static file helpers that forward every call to one shared IFileSystem built on System.IO. Both
 * Write overloads create the target folder before writing. Delete removes a folder with everything
 * in it, or otherwise treats the path as a file.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;


namespace Infragistics.Prototypes.Services.Impl
{
	internal static class FileSystem
	{
		/// <summary>
		/// Created once with the class, so every call on FileSystem goes to this same instance.
		/// </summary>
		private static readonly IFileSystem _Instance = new SystemIOFileSystem( );

		public static String Read( String fullName )
		{
			return _Instance.Read( fullName );
		}

		public static Boolean FileExists( String fullName )
		{
			return _Instance.FileExists( fullName );
		}

		public static Boolean FolderExists( String folder )
		{
			return _Instance.FolderExists( folder );
		}

		public static void Write( String fullName, String content )
		{
			_Instance.Write( fullName, content );
		}

		public static void Write( string fullName, byte[] bytes )
		{
			_Instance.Write( fullName, bytes );
		}

		public static void Delete( String fullName )
		{
			_Instance.Delete( fullName );
		}

		/// <summary>
		/// Every member takes a full path; Delete accepts either a file or a folder.
		/// </summary>
		internal interface IFileSystem
		{
			String Read( String fullName );
			void Write( String fullName, String content );
		    void Write( String fullName, Byte[] bytes );
			void Delete( String fullName );
			Boolean FileExists( String fullName );
			Boolean FolderExists( String folder );
		}

		internal class SystemIOFileSystem : IFileSystem
		{
            public String Read(String fullName)
            {
                return File.ReadAllText(fullName);
            }

            /// <summary>
            /// fullName needs a folder part, because Directory.CreateDirectory rejects the empty
            /// string that Path.GetDirectoryName returns for a bare file name; an existing folder
            /// is left as it is.
            /// </summary>
            public void Write(String fullName, String content)
            {
                // Make sure the folder exists
                Directory.CreateDirectory(Path.GetDirectoryName(fullName));
                
                // Write the file
                File.WriteAllText(fullName, content);
            }

		    public void Write( String fullName, Byte[] bytes )
            {
                // Make sure the folder exists
                Directory.CreateDirectory(Path.GetDirectoryName(fullName));

                // Write the file
                File.WriteAllBytes(fullName, bytes);
		    }

            /// <summary>
            /// The folder check comes first, since a folder path must go to Directory.Delete with
            /// recursive set to true to remove its contents. Any other path goes to File.Delete,
            /// which does nothing when the file is missing.
            /// </summary>
            public void Delete(String fullName)
            {
                if (FolderExists(fullName))
                {
                    Directory.Delete(fullName, true);
                }
                else
                {
                    File.Delete(fullName);
                }
            }

            public Boolean FileExists(string fullName)
            {
                return File.Exists(fullName);
            }


		    public Boolean FolderExists(string folder)
            {
                return System.IO.Directory.Exists(folder);
            }
        }
	}
}
