/*
 * Represents a message result as one of four shared instances, Ok, Yes, No and Cancel. The private
 * constructor means these are the only instances, so a result is identified by reference: each Is
 * property compares this against its instance, and callers can also compare against the static
 * properties. The instances carry no data and are reused by every message.
 */
using System;

namespace Infragistics.Prototypes.Controls
{
    public class PopupMessageResultEventArgs : EventArgs
    {
        private static readonly PopupMessageResultEventArgs _Ok = new PopupMessageResultEventArgs();
        private static readonly PopupMessageResultEventArgs _Yes = new PopupMessageResultEventArgs();
        private static readonly PopupMessageResultEventArgs _No = new PopupMessageResultEventArgs();
        private static readonly PopupMessageResultEventArgs _Cancel = new PopupMessageResultEventArgs();

        /// <summary>
        /// Private so no fifth instance can exist, which the reference checks below depend on.
        /// </summary>
        private PopupMessageResultEventArgs()
        {
        }

        public static PopupMessageResultEventArgs Ok { get { return PopupMessageResultEventArgs._Ok; } }
        public static PopupMessageResultEventArgs Yes { get { return PopupMessageResultEventArgs._Yes; } }
        public static PopupMessageResultEventArgs No { get { return PopupMessageResultEventArgs._No; } }
        public static PopupMessageResultEventArgs Cancel { get { return PopupMessageResultEventArgs._Cancel; } }

        /// <summary>
        /// Exactly one of the four Is properties is true for any instance.
        /// </summary>
        public Boolean IsOk { get { return Object.ReferenceEquals( this, PopupMessageResultEventArgs._Ok ); } }
        public Boolean IsCancel { get { return Object.ReferenceEquals( this, PopupMessageResultEventArgs._Cancel ); } }
        public Boolean IsYes { get { return Object.ReferenceEquals( this, PopupMessageResultEventArgs._Yes ); } }
        public Boolean IsNo { get { return Object.ReferenceEquals( this, PopupMessageResultEventArgs._No ); } }
    }
}
