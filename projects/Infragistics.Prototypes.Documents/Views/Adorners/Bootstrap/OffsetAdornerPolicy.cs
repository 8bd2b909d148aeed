/*
 * An ExplicitPolicy subtype with no members of its own, giving a distinct policy type that
 * providers can name.
 */
using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap
{
    public class OffsetAdornerPolicy : ExplicitPolicy
    { }
}
