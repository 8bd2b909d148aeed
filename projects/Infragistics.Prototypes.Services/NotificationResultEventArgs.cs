/*
 * Carries the result of a notification as one of four shared instances: Ok, Yes, No and Cancel.
 * Callers read a result either by comparing it with these properties or through the Is flags. Each
 * flag tests reference identity with its matching instance.
 */
using System;

namespace Infragistics.Prototypes.Services
{
    public class NotificationResultEventArgs : EventArgs
    {
        private static readonly NotificationResultEventArgs _Ok = new NotificationResultEventArgs();
        private static readonly NotificationResultEventArgs _Yes = new NotificationResultEventArgs();
        private static readonly NotificationResultEventArgs _No = new NotificationResultEventArgs();
        private static readonly NotificationResultEventArgs _Cancel = new NotificationResultEventArgs();

        /// <summary>
        /// Being private, the constructor lets only the four static instances exist, so each
        /// instance makes exactly one Is flag true.
        /// </summary>
        private NotificationResultEventArgs()
        {
        }

        public static NotificationResultEventArgs Ok
        {
            get { return _Ok; }
        }

        public static NotificationResultEventArgs Yes
        {
            get { return _Yes; }
        }

        public static NotificationResultEventArgs No
        {
            get { return _No; }
        }

        public static NotificationResultEventArgs Cancel
        {
            get { return _Cancel; }
        }

        public bool IsOk
        {
            // Reference comparison works only because no other instance can be created, so
            // equal-looking copies cannot occur.
            get { return ReferenceEquals(this, _Ok); }
        }

        public bool IsCancel
        {
            get { return ReferenceEquals(this, _Cancel); }
        }

        public bool IsYes
        {
            get { return ReferenceEquals(this, _Yes); }
        }

        public bool IsNo
        {
            get { return ReferenceEquals(this, _No); }
        }
    }
}
