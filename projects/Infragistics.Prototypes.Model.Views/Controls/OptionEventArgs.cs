/*
 * Carries one Option as event data: the constructor stores it in a readonly field, the Option
 * property returns it, and a static field registers the class as a native data type.
 */
using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    public class OptionEventArgs : System.EventArgs
    {
        private readonly Infragistics.Prototypes.Model.Views.Controls.Option _option;

        public OptionEventArgs(Infragistics.Prototypes.Model.Views.Controls.Option item)
        {
            // A null item is not rejected; it is stored and later returned as is.
            this._option = item;
        }

        public Infragistics.Prototypes.Model.Views.Controls.Option Option
        {
            get
            {
                return this._option;
            }
        }

        public static readonly Infragistics.Models.Data.DataType DataTypeInstance = Infragistics.Models.Data.DataType.CreateNativeDataType(typeof(OptionEventArgs));
    }
}
