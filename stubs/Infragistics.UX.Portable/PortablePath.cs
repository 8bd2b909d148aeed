// Stands in for the portable library's path backend (Infragistics.UX.IO.IPath) that its Module configures: System.IO.Path's, with the directory separator.
using System;
using Infragistics.UX.IO;

namespace Infragistics.UX.Portable
{
    public class PortablePath : IPath
    {
        public Char Separator
        {
            get { return System.IO.Path.DirectorySeparatorChar; }
        }

        public String Combine(String path1, String path2)
        {
            return System.IO.Path.Combine(path1, path2);
        }

        public String Combine(String path1, String path2, String path3)
        {
            return System.IO.Path.Combine(path1, path2, path3);
        }

        public String Combine(String path1, String path2, String path3, String path4)
        {
            return System.IO.Path.Combine(path1, path2, path3, path4);
        }

        public String GetExtension(String path)
        {
            return System.IO.Path.GetExtension(path);
        }

        public String GetFileName(String path)
        {
            return System.IO.Path.GetFileName(path);
        }

        public String GetFileNameWithoutExtension(String path)
        {
            return System.IO.Path.GetFileNameWithoutExtension(path);
        }

        public String GetPathRoot(String path)
        {
            return System.IO.Path.GetPathRoot(path);
        }

        public String GetDirectoryName(String path)
        {
            return System.IO.Path.GetDirectoryName(path);
        }
    }
}
