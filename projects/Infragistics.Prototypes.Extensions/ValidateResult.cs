/*
 * Result of a validation: one shared success instance, and a new instance with a message for each
 * failure. IsOk compares by reference, so even Fail(string.Empty) is not ok.
 */
namespace Infragistics.Prototypes.Extensions
{
    public class ValidateResult
    {
        private static readonly ValidateResult _Ok = new ValidateResult(string.Empty);

        private readonly string _message;

        private ValidateResult(string message)
        {
            _message = message;
        }

        public string Message
        {
            get { return _message; }
        }

        public bool IsOk
        {
            get { return _Ok == this; }
        }

        public static ValidateResult Ok()
        {
            return _Ok;
        }

        public static ValidateResult Fail( string message)
        {
            return new ValidateResult(message);
        }
    }
}
