using System;

using Infragistics.Models.Data;

namespace Infragistics.Prototypes.IOS.Model
{
    /// <summary>
    /// Represents an event data with the sender of the event and other parameters.
    /// </summary>
    public class ButtonBarItemEventArgs : EventArgs
    {
        /// <summary>
        /// Set only in the constructor, so Item never changes for the lifetime of this event data.
        /// </summary>
        private readonly ButtonBarItem _item;

        /// <summary>
        /// Creates a new instance of the <see cref="ButtonBarItemEventArgs"/>.
        /// </summary>
        public ButtonBarItemEventArgs(ButtonBarItem item)
        {
            // Stored as given with no null check, so Item can be null.
            _item = item;
        }

        /// <summary>
        /// The related item of the button bar onto which the event occurred.
        /// </summary>
        public ButtonBarItem Item
        {
            get
            {
                return _item;
            }
        }

        /// <summary>
        /// Represents the <see cref="DataType"/> instance for the <see cref="ButtonBarItemEventArgs"/> class.
        /// </summary>  
        public static readonly DataType DataTypeInstance = 
            DataType.CreateNativeDataType(typeof(ButtonBarItemEventArgs));
    }
}
