/*
 * Concrete ExplicitPolicy with no added behavior; EditorCanvasAdornerProvider requests it.
 */
using Infragistics.Designers;

namespace Infragistics.Prototypes.Documents.Policies
{
    public class EditorCanvasAdornerPolicy : ExplicitPolicy
    {
        public EditorCanvasAdornerPolicy()
        {
           
        }
    }
}
