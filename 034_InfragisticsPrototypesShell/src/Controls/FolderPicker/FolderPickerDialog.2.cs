using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using Infragistics.Prototypes.Controls;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Native;
using Infragistics.Prototypes.Extensions.Native.Events;
using Infragistics.Prototypes.Extensions.Events;
using System.IO;

namespace Infragistics.Prototypes.Shell.Controls.FolderPicker
{
    /// <summary>
    /// Chooses between the custom folder dialog, a native browse dialog and the hosted native
    /// picker by platform and hosting mode. The result always arrives through the callback.
    /// </summary>
    public static class FolderPickerDialog
    {
        #region members

        /// <summary>
        /// Kept across calls. The title is set only when it is created, so later titles are
        /// ignored, while InitialPath is reset on every call.
        /// </summary>
        static NativeBrowseFolderDialog _NativeBrowseFolderDialog;

        #endregion

        #region methods

        public static void Show(string title, string folder, IEventAggregator eventAggregator, Action<FolderPickerResultEventArgs> callback, bool forceCustom = false)
        {
            try
            {
                // Test runs skip all UI: the folder is created if needed and returned as Ok at
                // once.
                if (AppConfig.TestRun)
                {
                    if (!folder.Exists(true))
                    {
                        System.IO.Directory.CreateDirectory(folder);
                    }

                    callback(FolderPickerResultEventArgs.Ok(folder));
                    return;
                }
                else
                {
                    string path = null;
                    // First see if we should use the mac version
                    if (EnvironmentHelper.IsMac || forceCustom)
                    {
                        // If we are online we have to use a custom dialog.
                        if (EnvironmentHelper.IsOutOfBrowser || forceCustom)
                        {
                            // The custom dialog is asynchronous and calls back on its own, so this
                            // returns early and skips FocusMainWindow.
                            FolderPickerMacDialog.Show(title, folder, callback);
                            // Get out of here during an async operation since there is no return value
                            return;
                        }
                            // We are fullscreen so we can use the native file picker
                        else if (EnvironmentHelper.IsHosted)
                        {
                            path = NativeExtensions.PickFolder(folder);
                        }
                    }
                    // We are using a Windows browser.
                    else if (EnvironmentHelper.IsOutOfBrowser || EnvironmentHelper.IsWinXp)
                    {
                        // Our out of the browser process doesn't have the user's initial folder so we are on our own for this
                        if (_NativeBrowseFolderDialog == null)
                        {
                            _NativeBrowseFolderDialog = new NativeBrowseFolderDialog
                                                            {
                                                                Title = title
                                                            };
                        }
                        // Walks up to the nearest existing ancestor so the native dialog always
                        // opens on a real folder.
                        _NativeBrowseFolderDialog.InitialPath = FolderPickerHelper.GetVerifiedFolder(folder);

                        path = _NativeBrowseFolderDialog.SelectFolder(AppConfig.MainWindowHandle);
                    }
                        // We are fullscreen so we can use the native file picker
                    else if (EnvironmentHelper.IsHosted)
                    {
                        path = NativeExtensions.PickFolder(FolderPickerHelper.GetVerifiedFolder(folder));
                    }

                    // A picked path that no longer exists is reported to the aggregator, if one is
                    // given, and returned as Cancel.
                    if (!string.IsNullOrEmpty(path) && !path.Exists(true))
                    {
                        if (eventAggregator != null)
                        {
                            eventAggregator.GetEvent<FolderNoLongerExistsEvent>().Publish(new FolderNoLongerExistsEventArgs(path));
                        }
                        callback(FolderPickerResultEventArgs.Cancel);
                    }
                    else
                    {
                        // Null or empty means the user cancelled, and also covers combinations
                        // where no branch above ran, such as Mac neither out of browser nor
                        // hosted.
                        callback(string.IsNullOrEmpty(path)
                                     ? FolderPickerResultEventArgs.Cancel
                                     : FolderPickerResultEventArgs.Ok(path));
                    }
                }
                NativeExtensions.FocusMainWindow();
                
            }
            catch (Exception)
            {
                // Any failure, including one thrown by the callback itself, is reported as Cancel,
                // so the callback may run twice.
                callback(FolderPickerResultEventArgs.Cancel);
            }
        }

        #endregion
    }

}
