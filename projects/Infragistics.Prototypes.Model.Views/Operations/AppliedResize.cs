/*
 * Records an executed Resize with the bounds before and after it, passing the operation, target,
 * rollback action and animation to the base class. The explicit IAppliedChangeProperty members
 * report the change as Panel.BoundsExtensionProperty moving from the old to the new bounds, the
 * same property AppliedMove reports, so both can be handled as one kind of property change.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Animations;
namespace Infragistics.Prototypes.Model.Views.Operations
{
    public sealed class AppliedResize : AppliedOperation<Resize>, IAppliedChangeProperty<Resize>
    {
        private readonly Bounds _oldBounds;
        private readonly Bounds _newBounds;
        public AppliedResize(Resize resize, DataObject target, RollbackAction rollbackAction, IAnimationInstance animation, Bounds oldBounds, Bounds newBounds)
            : base(resize, target, rollbackAction, animation)
        {
            _oldBounds = oldBounds;
            _newBounds = newBounds;
        }
        public Bounds OldBounds
        {
            get { return _oldBounds; }
        }
        public Bounds NewBounds
        {
            get { return _newBounds; }
        }
        DataProperty IAppliedChangeProperty.Property
        {
            get { return Panel.BoundsExtensionProperty; }
        }
        object IAppliedChangeProperty.OldValue
        {
            get { return _oldBounds; }
        }
        object IAppliedChangeProperty.NewValue
        {
            get { return _newBounds; }
        }
    }
}
