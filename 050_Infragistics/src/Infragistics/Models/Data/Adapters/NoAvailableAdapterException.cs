/*
 * Thrown by AdapterRegistry.Require when no adapter can be found or built.
 */
using System;

namespace Infragistics.Models.Data.Adapters
{
    public class NoAvailableAdapterException : Exception
    {
        internal NoAvailableAdapterException(string message) : base(message)
        {
        }
    }
}
