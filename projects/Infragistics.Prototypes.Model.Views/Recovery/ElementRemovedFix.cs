using Infragistics.Models.Data;
using System.Linq;

namespace Infragistics.Prototypes.Model.Views.Recovery
{
    /// <summary>
    /// Describes a fixed that caused an element to be removed from a document.
    /// </summary>
    public class ElementRemovedFix : FixDescription
    {
        /// <summary>
        /// Kind is always ElementRemoved; the removed object is kept by reference as given,
        /// alongside the message.
        /// </summary>
        private readonly DataObject _removedElement;

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementRemovedFix"/> class.
        /// </summary>
        /// <param name="removedElement">The element removed from a document.</param>
        /// <param name="message">A message to display about the fix.</param>
        public ElementRemovedFix(DataObject removedElement, string message) :
            base(FixKind.ElementRemoved, message)
        {
            _removedElement = removedElement;
        }

        /// <summary>
        /// Gets the element that was removed by the fix.
        /// </summary>
        public DataObject RemovedElement
        {
            get { return _removedElement; }
        }
    }
}
