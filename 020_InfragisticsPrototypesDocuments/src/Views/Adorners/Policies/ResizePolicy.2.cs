/*
 * A single-element policy that accepts an operation only when the helper's IsResize check returns
 * true.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Tasks;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies {
	public class ResizePolicy : InteractiveOperationOnSingleElementPolicy {
		public ResizePolicy(DesignerServices services)
			: base(services) { }

		protected override bool IsValidOperation(InteractiveOperationHelper helper) {
			return helper.IsResize();
		}
	}
}
