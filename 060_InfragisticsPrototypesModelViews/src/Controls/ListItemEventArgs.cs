/*
 * Wraps one ListItem as event data and exposes it through the read-only Item property after
 * construction.
 */
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using Infragistics;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Path;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.FSM;
    using Infragistics.Prototypes.Model.Views.Input;
    using Infragistics.Prototypes.Model.Views.Interaction;
    using Infragistics.Prototypes.Model.Views.Primitives;
    using Infragistics.Prototypes.Model.Views.Resources;
    using Infragistics.Systems.Data;
    using Infragistics.Types.Collections;


    public class ListItemEventArgs : EventArgs
    {
        /// <summary>
        /// Describes this class to the data type system as a native type built from its runtime
        /// type, rather than through a hand-written member list.
        /// </summary>
        public static readonly DataType DataTypeInstance = DataType.CreateNativeDataType(typeof(ListItemEventArgs));

        private readonly ListItem _item;

        /// <summary>
        /// The item is stored without a null check, so Item returns whatever was passed in,
        /// including null.
        /// </summary>
        public ListItemEventArgs(ListItem item)
        {
            _item = item;
        }

        public ListItem Item
        {
            get { return _item; }
        }
    }
}
