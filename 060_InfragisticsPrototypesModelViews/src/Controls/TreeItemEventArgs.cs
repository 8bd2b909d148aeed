using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>
    /// Event arguments for item based events.
    /// </summary>
    public class TreeItemEventArgs : EventArgs
    {
        /// <summary>
        /// Set once here and never changed, so every handler reading these args sees the same item.
        /// </summary>
        readonly TreeItem _item;

        /// <summary>
        /// Initializes a new instance of the model.
        /// </summary>
        /// <param name="item">The item for which the event was raised</param>
        public TreeItemEventArgs(TreeItem item)
        {
            // No null check is made: a null item is stored as given and Item then returns null.
            _item = item;
        }

        /// <summary>
        /// Identifies the <see cref="DataType"/> defining this custom model object.
        /// </summary>
        public static readonly DataType DataTypeInstance =  DataType.CreateNativeDataType(typeof(TreeItemEventArgs));

        /// <summary>
        /// Gets the item for which the event arguments are for.
        /// </summary>
        public TreeItem Item { get { return _item; } }
    }
}
