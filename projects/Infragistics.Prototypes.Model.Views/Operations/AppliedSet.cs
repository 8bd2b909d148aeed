/*
 * Records an executed Set: the data property that changed on the target and its old and new
 * values, held as untyped objects. Its public properties serve directly as the
 * IAppliedChangeProperty members, unlike the explicit ones in AppliedMove and AppliedResize.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Animations;
namespace Infragistics.Prototypes.Model.Views.Operations
{
    public sealed class AppliedSet : AppliedOperation<Set>, IAppliedChangeProperty<Set>
    {
        private readonly DataProperty _property;
        private readonly object _oldValue;
        private readonly object _newValue;
        public AppliedSet(Set set, DataObject target, RollbackAction rollbackAction, IAnimationInstance animation, DataProperty property, object oldValue, object newValue)
            : base(set, target, rollbackAction, animation)
        {
            _property = property;
            _oldValue = oldValue;
            _newValue = newValue;
        }
        public DataProperty Property
        {
            get { return _property; }
        }
        public object OldValue
        {
            get { return _oldValue; }
        }
        public object NewValue
        {
            get { return _newValue; }
        }
        /// <summary>
        /// Reports the assigned value as the new item of this applied operation.
        /// </summary>
        public override object NewItem
        {
            get { return NewValue; }
        }
    }
}
