/*
 * Beyond what the base record holds, only three values are kept: the collection, the removed item
 * and its former index, all set once in the constructor and read back through getters.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Animations;
namespace Infragistics.Prototypes.Model.Views.Operations
{
    /// <summary>
    /// Records a removal with the item and its former index, so rollback can reinsert it at the
    /// same place.
    /// </summary>
    public sealed class AppliedRemove : AppliedOperation<Remove>
    {
        private readonly IDataCollection _collection;
        private readonly object _oldItem;
        /// <summary>
        /// Index the item had before removal; stored without any range check.
        /// </summary>
        private readonly int _oldIndex;
        /// <summary>
        /// The first four arguments go to the base record; the last three are stored as given, with
        /// no null checks.
        /// </summary>
        public AppliedRemove(Remove remove, DataObject target, RollbackAction rollbackAction, IAnimationInstance animation, IDataCollection collection, object oldItem, int oldIndex)
            : base(remove, target, rollbackAction, animation) 
        {
            _collection = collection;
            _oldItem = oldItem;
            _oldIndex = oldIndex;
        }
        public IDataCollection Collection
        {
            get { return _collection; }
        }
        public int OldIndex
        {
            get { return _oldIndex; }
        }
        public object OldItem
        {
            get { return _oldItem; }
        }
    }
}
