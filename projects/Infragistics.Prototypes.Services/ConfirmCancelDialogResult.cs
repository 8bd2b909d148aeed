/*
 * Represents the answer of a confirm-or-cancel dialog as one of two shared instances, which
 * callers compare by identity through IsConfirm and IsCancel.
 */
using System;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services
{
    public sealed class ConfirmCancelDialogResult : EventArgs
    {
        /// <summary>
        /// The private constructor makes these two the only instances, and the Is properties depend
        /// on that.
        /// </summary>
        private static readonly ConfirmCancelDialogResult _Confirm = new ConfirmCancelDialogResult();
        private static readonly ConfirmCancelDialogResult _Cancel = new ConfirmCancelDialogResult();

        private ConfirmCancelDialogResult() { }

        public static ConfirmCancelDialogResult Confirm
        {
            get { return _Confirm; }
        }

        public static ConfirmCancelDialogResult Cancel
        {
            get { return _Cancel; }
        }

        public bool IsConfirm
        {
            get { return ReferenceEquals(this, _Confirm); }
        }

        public bool IsCancel
        {
            get { return ReferenceEquals(this, _Cancel); }
        }
    }
}
