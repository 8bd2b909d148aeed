/*
 * Exception type that carries only a message string and adds no further data or behaviour.
 */
using System;

namespace Infragistics.Models.Data.Serialization
{
    public class UnresolvedReferenceException : Exception
    {
        public UnresolvedReferenceException(String message)
            : base(message)
        {
        }
    }
}
