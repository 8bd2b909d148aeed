/*
 * A plain data holder for a pasted item: its file name, owning project and checksum.
 */
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Shell.Services

{
    public class ShellPastedItem
    {
        public string FileName { get; set; }

        public Project Project { get; set; }

        public string Checksum { get; set; }
    }
}
