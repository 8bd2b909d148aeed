/*
 * AdapterRegistry.Require catches this and rethrows it as NoAvailableAdapterException.
 */
using System;

namespace Infragistics.Models.Data.Adapters
{
    public class InvalidAdapterTypeException : Exception
    {
        internal InvalidAdapterTypeException(string message) : base(message)
        {
        }
    }
}
