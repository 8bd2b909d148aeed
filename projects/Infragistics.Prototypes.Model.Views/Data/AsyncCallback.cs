/*
 * Delegate that receives the result of an asynchronous operation as an untyped object.
 */
using System;

namespace Infragistics.Prototypes.Model.Views.Data
{
    public delegate void AsyncCallback(object result);
}
