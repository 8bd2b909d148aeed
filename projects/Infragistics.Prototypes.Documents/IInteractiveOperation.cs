using System;
using Infragistics.Prototypes.Controls.Design;

namespace Infragistics.Prototypes.Documents
{
    /// <summary>
    /// A mouse-driven operation (move, resize, pan, ...) that tells when it begins and ends, so
    /// the designer knows while one is in progress.
    /// </summary>
    public interface IInteractiveOperation
    {
        InteractiveOperation Operation { get; }

        event EventHandler OperationBegan;

        event EventHandler OperationEnded;
    }
}
