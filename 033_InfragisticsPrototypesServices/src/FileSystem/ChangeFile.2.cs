/*
 * Holds one file-system change: the file, its kind of change and an earlier name.
 */
using System.IO;

namespace Infragistics.Prototypes.Services.FileSystem
{
    public class ChangeFile
    {
        public FileInfo FileInfo { get; set; }
        public ChangeType ChangeType { get; set; }

        public string OldName { get; set; }
    }
}
