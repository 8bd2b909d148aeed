using System;

namespace Infragistics.Prototypes.Shell.Controls
{
    /// <summary>
    /// Special event args to contain the results of using the FolderPickerDialog.
    /// </summary>
    public class FolderPickerResultEventArgs : EventArgs
    {
        #region members

        /// <summary>
        /// Two shared instances: IsOk and IsCancel compare by reference, not by any field.
        /// </summary>
        static readonly FolderPickerResultEventArgs _Ok = new FolderPickerResultEventArgs();
        static readonly FolderPickerResultEventArgs _Cancel = new FolderPickerResultEventArgs();

        #endregion
        #region ctor

        /// <summary>
        ///  Not to be accessed publicly.  Use the public Ok method.
        /// </summary>
        FolderPickerResultEventArgs()
        {

        }

        #endregion

        #region properties

        public static FolderPickerResultEventArgs Cancel
        {
            get
            {
                return _Cancel;
            }
        }

        /// <summary>
        /// The folder that was selected.
        /// </summary>
        public string Folder { get; set; }

        public bool IsOk
        {
            get
            {
                // True only for the shared Ok instance.
                return ReferenceEquals(this, _Ok);
            }
        }
        public bool IsCancel
        {
            get
            {
                return ReferenceEquals(this, _Cancel);
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Mutates and returns the shared instance, so each call overwrites Folder seen by holders
        /// of earlier results.
        /// </summary>
        public static FolderPickerResultEventArgs Ok(string file)
        {
            _Ok.Folder = file;

            return _Ok;
        }

        #endregion
    }

}
