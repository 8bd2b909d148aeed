using System;
using System.IO;
using System.Runtime.InteropServices.Automation;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Extension methods for using COM automation.
    /// </summary>
    public static class AutomationFactoryExtensions
    {
        /// <summary>
        /// Runs a shell command.
        /// </summary>
        /// <param name="command">The command to run.</param>
        /// <returns>True if the command was run sucessfully, otherwise false.</returns>
        public static bool RunShellCommand(string command)
        {
            // CreateObject sits outside the try, so failures creating the shell propagate instead
            // of returning false. COM automation needs elevated trust.
            dynamic shell = AutomationFactory.CreateObject("WScript.Shell");
            using (shell)
            {
                try
                {
                    // Only exceptions thrown by Run itself turn into a false result.
                    shell.Run(command);
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Opens a folder.
        /// </summary>
        /// <param name="fullName">The folder to open.</param>
        public static void OpenFolder(this string fullName)
        {
            // The path must exist, or GetAttributes throws.
            var isFolder = (File.GetAttributes(fullName) & FileAttributes.Directory) == FileAttributes.Directory;
            
            if (isFolder)
            {
                // Quoting keeps a path with spaces as one shell argument. The separator is
                // appended only when it is missing.
                RunShellCommand("\"" + (fullName.EndsWith(FileExtensions.Separator) ? fullName : fullName + FileExtensions.Separator) + "\"");
            }
            else
            {
                // For a non-folder path, the command is built the same way from GetAbsolutePath's
                // result.
                var absolutePath = FileExtensions.GetAbsolutePath(fullName); 
                RunShellCommand("\"" + (absolutePath.EndsWith(FileExtensions.Separator) ? absolutePath : absolutePath + FileExtensions.Separator) + "\"");
            }
        }
    }
}
