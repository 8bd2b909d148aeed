/*
 * Records an executed Invoke operation with its target, rollback action and animation, passing all
 * four to the base constructor and adding no members of its own.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Animations;
namespace Infragistics.Prototypes.Model.Views.Operations
{
    public class AppliedInvoke : AppliedOperation<Invoke>
    {
        public AppliedInvoke(Invoke operation, DataObject target, RollbackAction rollbackAction, IAnimationInstance animation)
            : base(operation, target, rollbackAction, animation)
        {
        }
    }
}
