using Infragistics.Models.Data;
using System;

namespace Infragistics.Prototypes.IOS.Model
{
    /// <summary>
    /// Event data carrying the button bar item that an event concerns; the item is fixed at
    /// construction.
    /// </summary>
    public class ButtonBarItemEventArgs : EventArgs
    {
        private readonly ButtonBarItem _item;

        public ButtonBarItemEventArgs(ButtonBarItem item)
        {
            _item = item;
        }

        /// <summary>
        /// Gets the item about which the event is being raised.
        /// </summary>
        public ButtonBarItem Item
        {
            get { return _item; }
        }
        public readonly static DataType DataTypeInstance = DataType.CreateNativeDataType(typeof(ButtonBarItemEventArgs));
    }
}
