/*
 * Disposable calculated property that exposes a PropertyChanged event with calculated-property
 * arguments.
 */
using System;

namespace Infragistics.Prototypes.Model.Expressions
{
    public interface ICalculatedProperty : IDisposable
    {
        event EventHandler<CalculatedPropertyChangedEventArgs> PropertyChanged;
    }
}
