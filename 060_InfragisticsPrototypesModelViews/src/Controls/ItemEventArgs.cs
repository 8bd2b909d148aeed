namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using Infragistics.Models.Data;

    /// <summary>
    /// Provides event data for events involving an item in a collection such as <see cref="TabItem"/> or <see cref="Item"/> in the SelectionChanged event.
    /// </summary>
    public class ItemEventArgs : EventArgs
    {
        #region Private Fields

        private readonly Item _item;
        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Constructs an instance of ItemEventArgs.
        /// </summary>
        /// <param name="item">The item associated with the event.</param>
        public ItemEventArgs(Item item)
        {
            // Stored as given, without a null check. The field is readonly, so every handler sees
            // the same item reference.
            _item = item;
        }
        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets the item associated with the event.
        /// </summary>
        public Item Item
        {
            // Returns null when the constructor received null.
            get { return _item; }
        }
        #endregion Public Properties

        /// <summary>
        /// Represents the metadata for the <see cref="Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs"/> type. Not available in the core prototype model. This data type represents objects allocated by the runtime library.
        /// </summary>
        public static readonly DataType DataTypeInstance = DataType.CreateNativeDataType(typeof(ItemEventArgs));
    }
}
