/*
 * Declares an empty ExplicitPolicy subtype that InteractionsContextMenuProvider names in its
 * UsesItemPolicy attribute.
 */
using System.Windows.Controls;
using Infragistics.Prototypes.Documents.Policies;

namespace Infragistics.Prototypes.Documents.Flows.Adorners.ContextMenu
{
    public class RightClickConnectorPolicy: ExplicitPolicy
    {
        public RightClickConnectorPolicy()
            : base()
        {
        }
    }
}
