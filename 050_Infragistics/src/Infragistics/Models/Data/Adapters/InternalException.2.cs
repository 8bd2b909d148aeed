/*
 * Exception carrying only a message, creatable only inside this assembly.
 */
using System;

namespace Infragistics.Models.Data.Adapters
{
    public class InternalException : Exception
    {
        internal InternalException(string message) : base(message)
        {
        }
    }
}
