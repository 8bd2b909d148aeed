using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    public class TreeItemEventArgs : EventArgs
    {
        #region Public
        #region Static
        public static readonly DataType DataTypeInstance = DataType.CreateNativeDataType(typeof(TreeItemEventArgs));
        #endregion //Static
        #region Instance
        // CTOR
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public TreeItemEventArgs(TreeItem item)
        {
            this._item = item;
        }
        #region Read-Only
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public TreeItem Item
        {
            get
            {
                return this._item;
            }
        }
        #endregion //Read-Only
        #endregion //Instance
        #endregion //Public
        #region Private
        #region Instance
        #region Fields
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        private readonly TreeItem _item;
        #endregion //Fields
        #endregion //Instance
        #endregion //Private
    }
}
