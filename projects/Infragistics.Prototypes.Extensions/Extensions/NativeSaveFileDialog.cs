/*
 * Shows the native Win32 save-file dialog through GetSaveFileName, filling an OPENFILENAME
 * structure from the DefaultExt, Filter, FileName and InitialFolder properties. After OK, the
 * chosen path is written back into FileName. A cancel returns Cancel, and a dialog error throws.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Infragistics.Prototypes.Extensions
{
    public class NativeSaveFileDialog
    {
        public string DefaultExt { get; set; }
        public string Filter { get; set; }
        public string FileName { get; set; }
        public string InitialFolder { get; set; }

        [AllowReversePInvokeCalls]
        public DialogResult ShowDialog(IntPtr handle)
        {
            var of = default(OPENFILENAME);
            of.lStructSize = Marshal.SizeOf(of);
            // Pipes become null characters and one more is appended, so "Text|*.txt|All|*.*"
            // becomes "Text\0*.txt\0All\0*.*\0".
            of.lpstrFilter = !string.IsNullOrEmpty(this.Filter) ? this.Filter.Replace('|', '\0') + '\0' : string.Empty;
            // The 512 spaces of padding give the dialog room to write the chosen path, and
            // nMaxFile reports that full length.
            of.lpstrFile = (!string.IsNullOrEmpty(this.FileName) ? this.FileName : string.Empty) + new string(' ', 512);
            of.nMaxFile = of.lpstrFile.Length;
            of.lpstrFileTitle = Path.GetFileName(this.FileName) + new string(' ', 512);
            of.nMaxFileTitle = of.lpstrFileTitle.Length;
            of.lpstrTitle = "Save file as";
            of.lpstrDefExt = this.DefaultExt;
            of.lpstrInitialDir = this.InitialFolder;
            of.hwndOwner = handle;
            of.Flags = 0x00090826;

            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                of.lStructSize -= 12;

            bool result = NativeMethods.GetSaveFileName(ref of);
            // A false result with an extended error of zero means the user cancelled; any other
            // code is reported in the exception.
            if (!result)
            {
                int err = NativeMethods.CommDlgExtendedError();
                if (err != 0)
                {
                    throw new InvalidOperationException("Couldn't show file save dialog - " + err);
                }
                return DialogResult.Cancel;
            }

            this.FileName = of.lpstrFile;
            return DialogResult.OK;
        }
    }
}
