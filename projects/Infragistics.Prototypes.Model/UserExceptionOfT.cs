/*
 * Generic form that records typeof(T) and the boxed code in the base class; ErrorCode turns the
 * stored Enum back into T through Enum.ToObject.
 */
using System;

namespace Infragistics.Prototypes.Model
{
    public class UserException<T> : UserException where T : struct
    {
        public UserException(string message, T error)
            : this(message, null, error)
        {
        }

        public UserException(string message, Exception innerException, T error)
            : base(message, innerException, typeof(T), error as Enum)
        {
        }

        public T ErrorCode
        {
            get { return (T)Enum.ToObject(typeof(T), Error); }
        }
    }
}
