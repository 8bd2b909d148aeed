/*
 * Immutable record of a detected error: a kind from ErrorKind and a message, both set at
 * construction and exposed read-only. FixReport stores these in its error lists.
 */
namespace Infragistics.Prototypes.Model.Views.Recovery
{
    public class ErrorDescription
    {
        #region Fields

        private readonly ErrorKind _errorKind;
        private readonly string _message;

        #endregion Fields

        #region Constructors

        public ErrorDescription(ErrorKind errorKind, string message)
        {
            this._errorKind = errorKind;
            this._message = message;
        }

        #endregion Constructors

        #region Properties

        public string Message
        {
            get { return this._message; }
        }

        public ErrorKind Kind
        {
            get { return this._errorKind; }
        }
        #endregion Properties
    }
}
