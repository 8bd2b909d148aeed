/*
 * Immutable record of an applied fix: a FixKind and a message, both set at construction.
 * Subclasses such as ElementRemovedFix add data about the fix.
 */
namespace Infragistics.Prototypes.Model.Views.Recovery
{
    public class FixDescription
    {
        #region Fields

        private readonly FixKind _fixKind;
        private readonly string _message;

        #endregion Fields

        #region Constructors

        public FixDescription(FixKind fixKind, string message)
        {
            this._fixKind = fixKind;
            this._message = message;
        }

        #endregion Constructors

        #region Properties

        public string Message
        {
            get { return this._message; }
        }

        public FixKind Kind
        {
            get { return this._fixKind; }
        }
        #endregion Properties
    }
}
