using System;

namespace Infragistics.Prototypes.Documents
{
    /// <summary>
    /// Attribute to indicate that the designer item will deactivate itself when an interactive operation is
    /// in progress. Usually because the item itself needs to react to the interactive operation.
    /// </summary>
    public class DeactivateWhenInteractiveOperationInProgressAttribute : Attribute
    {
        public DeactivateWhenInteractiveOperationInProgressAttribute()
        {
            
        }
    }
}
