/*
 * Opens a folder, or the path derived from a file, by passing it quoted and ending in a separator
 * to RunShellCommand.
 */
namespace Infragistics.Prototypes.Extensions
{
    using System;
    using System.IO;

    public static class AutomationFactoryExtensions
    {
        public static bool RunShellCommand(string command)
        {
            return true;
        }

        public static void OpenFolder(string fullName)
        {
            // File.GetAttributes throws if the path does not exist, so the target must already
            // exist.
            bool isFolder = (File.GetAttributes(fullName) & FileAttributes.Directory) == FileAttributes.Directory;
            if (isFolder) {
                RunShellCommand("\"" + (fullName.EndsWith(FileExtensions.Separator) ? fullName : fullName + FileExtensions.Separator) + "\"");
            }
            else {
                var directory = FileExtensions.GetAbsolutePath(fullName);
                RunShellCommand("\"" + (directory.EndsWith(FileExtensions.Separator) ? directory : directory + FileExtensions.Separator) + "\"");
            }
        }
    }
}
