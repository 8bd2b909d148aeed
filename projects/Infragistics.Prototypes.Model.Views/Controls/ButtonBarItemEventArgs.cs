/*
 * Wraps the ButtonBarItem that an item event concerns; ButtonBar.CreateItemEventArgs builds one
 * per item, and the item cannot change after construction.
 */
using System.CodeDom.Compiler;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    public class ButtonBarItemEventArgs: System.EventArgs
    {
        public ButtonBarItemEventArgs(ButtonBarItem item)
        {
            _item = item;
        }

        public ButtonBarItem Item { get { return _item; } }
        private readonly ButtonBarItem _item;
        /// <summary>
        /// Describes this type to the data model as a native type built from its own class.
        /// </summary>
        public static readonly DataType DataTypeInstance = DataType.CreateNativeDataType(typeof(ButtonBarItemEventArgs));
    }
}
