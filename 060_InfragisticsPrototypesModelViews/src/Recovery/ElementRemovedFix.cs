/*
 * A fix description whose kind is always FixKind.ElementRemoved, plus a reference to the data
 * object that was removed.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Recovery
{
    public class ElementRemovedFix : FixDescription
    {
        #region Fields

        private readonly DataObject _removedElement;

        #endregion Fields

        #region Constructors

        public ElementRemovedFix(DataObject removedElement, string message)
            : base(FixKind.ElementRemoved, message)
        {
            this._removedElement = removedElement;
        }

        #endregion Constructors

        #region Properties

        public DataObject RemovedElement
        {
            get { return this._removedElement; }
        }
        #endregion Properties
    }
}
