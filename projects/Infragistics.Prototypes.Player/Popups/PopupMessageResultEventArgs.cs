using System;

namespace Infragistics.Prototypes.Player.Popups
{
    /// <summary>
    /// Message popup result event arguments
    /// </summary>
    public class PopupMessageResultEventArgs : EventArgs
    {
        /// <summary>
        /// Only the four static instances exist, so results are compared by reference.
        /// </summary>
        private PopupMessageResultEventArgs()
        {
        }

        #region Properties
        private static readonly PopupMessageResultEventArgs _Ok = new PopupMessageResultEventArgs();
        /// <summary>
        /// Gets a result with ok
        /// </summary>
        public static PopupMessageResultEventArgs Ok
        {
            get
            {
                return _Ok;
            }
        }

        private static readonly PopupMessageResultEventArgs _Yes = new PopupMessageResultEventArgs();
        /// <summary>
        /// Gets a result with yes
        /// </summary>
        public static PopupMessageResultEventArgs Yes
        {
            get
            {
                return _Yes;
            }
        }

        private static readonly PopupMessageResultEventArgs _No = new PopupMessageResultEventArgs();
        /// <summary>
        /// Gets a result with no
        /// </summary>
        public static PopupMessageResultEventArgs No
        {
            get
            {
                return _No;
            }
        }

        private static readonly PopupMessageResultEventArgs _Cancel = new PopupMessageResultEventArgs();
        /// <summary>
        /// Gets a result with cancel (closing ChildWindow is regarded as cancel)
        /// </summary>
        public static PopupMessageResultEventArgs Cancel
        {
            get
            {
                return _Cancel;
            }
        }

        /// <summary>
        /// Gets if result is Ok
        /// </summary>
        public bool IsOk
        {
            get
            {
                // Reference equality is enough because the constructor is private.
                return object.ReferenceEquals(this, _Ok);
            }
        }

        /// <summary>
        /// Gets if result is Cancel
        /// </summary>
        public bool IsCancel
        {
            get
            {
                return object.ReferenceEquals(this, _Cancel);
            }
        }

        /// <summary>
        /// Gets if result is Yes
        /// </summary>
        public bool IsYes
        {
            get
            {
                return object.ReferenceEquals(this, _Yes);
            }
        }

        /// <summary>
        /// Gets if result is No
        /// </summary>
        public bool IsNo
        {
            get
            {
                return object.ReferenceEquals(this, _No);
            }
        }
        #endregion
    }
}
