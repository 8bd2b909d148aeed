/*
 * Lets the user pick a folder and reports the result through the callback as either Ok with a path
 * or Cancel. Test runs skip the UI and return the requested folder, creating it if needed. On Mac,
 * or when forced, out-of-browser use opens the custom Mac dialog, which calls the callback itself,
 * and in-browser hosting uses the PickFolder extension. Windows out-of-browser or XP uses a cached
 * native browse dialog, and other hosted cases use PickFolder. A chosen path that no longer exists
 * raises a FolderNoLongerExistsEvent and is reported as Cancel, and any exception is also reported
 * as Cancel.
 */
using System;
using System.IO;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Extensions.Native.Events;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;

namespace Infragistics.Prototypes.Shell.Controls.FolderPicker
{
    public class FolderPickerDialog : IFolderPickerDialog
    {
        public void Show(string title, string folder, IEventAggregator eventAggregator, Action<FolderPickerResultEventArgs> callback, bool forceCustom = false)
        {
            try
            {
                // In a test run the callback gets Ok with the given folder at once, and the main
                // window is not refocused.
                if (AppConfig.TestRun)
                {
                    if (!folder.Exists(true))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    callback(FolderPickerResultEventArgs.Ok(folder));
                    return;
                }

                string path = null;
                // forceCustom sends control into the Mac branch even on Windows. There it always
                // opens the custom dialog, because it also satisfies the inner condition.
                if (EnvironmentHelper.IsMac || forceCustom)
                {
                    if (EnvironmentHelper.IsOutOfBrowser || forceCustom)
                    {
                        // ignore native API for picking folder with OSX OOB since always provides home directory
                        FolderPickerMacDialog.Show(title, folder, callback);
                        return;
                    }
                    if (EnvironmentHelper.IsHosted)
                    {
                        // else in browser we need to use same native API as standard Windows
                        path = folder.PickFolder();
                    }
                }
                else if (EnvironmentHelper.IsOutOfBrowser || EnvironmentHelper.IsWinXp)
                {
                    // A static instance is reused across calls; only InitialPath is refreshed each
                    // time, and Title is set only when the instance is created.
                    if (_NativeBrowseFolderDialog == null)
                    {
                        _NativeBrowseFolderDialog = new NativeBrowseFolderDialog {Title = title};
                    }
                    _NativeBrowseFolderDialog.InitialPath = FolderPickerHelper.GetVerifiedFolder(folder);
                    path = _NativeBrowseFolderDialog.SelectFolder(AppConfig.MainWindowHandle);
                }
                else if (EnvironmentHelper.IsHosted)
                {
                    path = FolderPickerHelper.GetVerifiedFolder(folder).PickFolder();
                }

                // notify the user that the picked folder no longer exists
                if (!String.IsNullOrEmpty(path) && !path.Exists(true))
                {
                    // The event is published only when an aggregator was supplied, but the
                    // callback receives Cancel either way.
                    if (eventAggregator != null)
                    {
                        eventAggregator.GetEvent<FolderNoLongerExistsEvent>().Publish(new FolderNoLongerExistsEventArgs(path));
                    }

                    // cancel if the folder doesn't exist
                    callback(FolderPickerResultEventArgs.Cancel);
                }
                else
                {
                    // A null path, for example from a platform branch that did not run or a
                    // dismissed native dialog, becomes Cancel.
                    callback(String.IsNullOrEmpty(path) ? FolderPickerResultEventArgs.Cancel : FolderPickerResultEventArgs.Ok(path));
                }

                // focus the main window after using the dialog otherwise shortcuts will not work after closing the dialog
                NativeExtensions.FocusMainWindow();
            }
            catch (Exception)
            {
                // Any exception thrown above is reported as Cancel, and the main window is not
                // refocused.
                callback(FolderPickerResultEventArgs.Cancel);
            }
        }

        /// <summary>
        /// Shared by all FolderPickerDialog instances so the native dialog is created only once.
        /// </summary>
        private static NativeBrowseFolderDialog _NativeBrowseFolderDialog;
    }
}
