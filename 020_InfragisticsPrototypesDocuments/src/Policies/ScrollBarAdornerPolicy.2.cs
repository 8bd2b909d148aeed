/*
 * An explicit policy that adds no behavior to its base class.
 */
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Tasks;

namespace Infragistics.Prototypes.Documents.Policies {
	public class ScrollBarAdornerPolicy : ExplicitPolicy {
		public ScrollBarAdornerPolicy() { }
	}
}
