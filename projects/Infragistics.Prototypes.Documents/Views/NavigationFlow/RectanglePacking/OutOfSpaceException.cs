/*
 * Exception type whose three constructors pass message and inner exception straight to Exception.
 */
using System;

namespace Infragistics.Prototypes.Documents.Views.NavigationFlow.RectanglePacking
{
    public class OutOfSpaceException : Exception
    {
        #region Constructors
        public OutOfSpaceException()
        {
        }

        public OutOfSpaceException(string message) : base(message)
        {
        }

        public OutOfSpaceException(string message, Exception inner) : base(message, inner)
        {
        }
        #endregion
    }
}
