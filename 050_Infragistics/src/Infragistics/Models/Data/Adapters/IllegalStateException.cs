/*
 * Thrown in strict mode when a lookup or registration meets the wrong frozen state.
 */
using System;

namespace Infragistics.Models.Data.Adapters
{
    public class IllegalStateException : Exception
    {
        internal IllegalStateException(string message) : base(message)
        {
        }
    }
}
