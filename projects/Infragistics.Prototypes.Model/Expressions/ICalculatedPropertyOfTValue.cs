/*
 * Typed live property: Get and PropertyValueChanged add TValue typing to the untyped base
 * interface.
 */
using System;

namespace Infragistics.Prototypes.Model.Expressions
{
    public interface ICalculatedProperty<TValue> : IDisposable, ICalculatedProperty
    {
        TValue Get();

        event EventHandler<CalculatedPropertyChangedEventArgs<TValue>> PropertyValueChanged;
    }
}
