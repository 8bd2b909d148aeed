/*
 * A single-element policy that accepts only Move operations as valid.
 */
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Policies {
	public class MovePolicy : InteractiveOperationOnSingleElementPolicy {
		public MovePolicy(DesignerServices services) : base(services) { }

		protected override bool IsValidOperation(InteractiveOperationHelper helper) {
			return helper.OperationType == InteractiveOperation.Move;
		}
	}
}
