/*
 * Event data carrying the DataObject items affected by a model change; only this assembly creates
 * it.
 */
using System;
using System.Collections.Generic;
using Infragistics.Models.Data;

namespace Infragistics.Designers
{   
    public sealed class ModelChangeEventArgs : EventArgs
    {
        internal ModelChangeEventArgs(IList<DataObject> items)
        {
            Items = items;
        }

        public IList<DataObject> Items { get; private set; }
    }
}
