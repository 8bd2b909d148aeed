/*
 * Returns folder picker outcomes as one of two shared instances, which callers check by reference
 * identity.
 */
using System;

namespace Infragistics.Prototypes.Services.Events
{
    public class FolderPickerResultEventArgs : EventArgs
    {
        private static readonly FolderPickerResultEventArgs _Ok = new FolderPickerResultEventArgs();
        private static readonly FolderPickerResultEventArgs _Cancel = new FolderPickerResultEventArgs();

        private FolderPickerResultEventArgs() { }

        public static FolderPickerResultEventArgs Cancel
        {
            get { return _Cancel; }
        }

        public string Folder { get; set; }

        public bool IsOk
        {
            get { return ReferenceEquals(this, _Ok); }
        }

        public bool IsCancel
        {
            get { return ReferenceEquals(this, _Cancel); }
        }

        /// <summary>
        /// Ok writes the folder onto the single shared Ok instance and returns it, so an earlier Ok
        /// result now shows the latest folder. Cancel's Folder stays null unless it is set.
        /// </summary>
        public static FolderPickerResultEventArgs Ok(string file)
        {
            _Ok.Folder = file;
            return _Ok;
        }
    }
}
