using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.UX;

namespace Infragistics.Prototypes.Documents.Policies
{
    /// <summary>
    /// An <see cref="ExplicitPolicy"/> used as the base for adorner policies.
    /// </summary>
    /// <seealso cref="PolicyItems"/>
    public class EditorCanvasAdornerPolicy : ExplicitPolicy
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="EditorCanvasAdornerPolicy"/> class.
        /// </summary>
        public EditorCanvasAdornerPolicy()
        {
        }
        #endregion Constructors
    }
}
