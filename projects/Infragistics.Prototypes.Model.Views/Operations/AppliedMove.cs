/*
 * Records the outcome of an executed Move: the source and destination collections with their
 * indexes, the bounds before and after, and the sibling elements that followed the target at each
 * position. Move.Execute uses the ten-argument constructor, which derives both siblings and chains
 * to the full constructor. The immediate-position path in Move passes nulls and zero indexes
 * directly.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Animations;
namespace Infragistics.Prototypes.Model.Views.Operations
{
    public sealed class AppliedMove : AppliedOperation<Move>, IAppliedChangeProperty<Move>
    {
        private readonly IDataCollection _sourcePanel;
        private readonly IDataCollection _destinationPanel;
        private readonly int _sourceIndex;
        private readonly int _destinationIndex;
        private readonly Bounds _oldBounds;
        private readonly Bounds _newBounds;
        private readonly ViewElement _oldBeforeControl;
        private readonly ViewElement _newBeforeControl;
        /// <summary>
        /// Both before-elements are derived from the collections and indexes as they stand when
        /// this constructor runs, since the static helpers are evaluated before chaining.
        /// </summary>
        public AppliedMove(Move move, ViewElement target, RollbackAction rollbackAction, IAnimationInstance animation, IDataCollection sourcePanel, int sourceIndex, IDataCollection destinationPanel, int destinationIndex, Bounds oldBounds, Bounds newBounds)
            : this(move, target, rollbackAction, animation, sourcePanel, sourceIndex, GetOldBeforeControl(sourcePanel, destinationPanel, sourceIndex, destinationIndex), destinationPanel, destinationIndex, GetNewBeforeControl(destinationPanel, destinationIndex), oldBounds, newBounds) 
        {
        }
        public AppliedMove(Move move, ViewElement target, RollbackAction rollbackAction, IAnimationInstance animation, IDataCollection sourcePanel, int sourceIndex, ViewElement oldBeforeControl, IDataCollection destinationPanel, int destinationIndex, ViewElement newBeforeControl, Bounds oldBounds, Bounds newBounds)
            : base(move, target, rollbackAction, animation)
        {
            _sourcePanel = sourcePanel;
            _sourceIndex = sourceIndex;
            _destinationIndex = destinationIndex;
            _destinationPanel = destinationPanel;
            _oldBeforeControl = oldBeforeControl;
            _newBeforeControl = newBeforeControl;
            _oldBounds = oldBounds;
            _newBounds = newBounds;
        }
        public IDataCollection SourcePanel
        {
            get { return _sourcePanel; }
        }
        public int SourceIndex
        {
            get { return _sourceIndex; }
        }
        public ViewElement OldBeforeControl
        {
            get { return _oldBeforeControl; }
        }
        public IDataCollection DestinationPanel
        {
            get { return _destinationPanel; }
        }
        public int DestinationIndex
        {
            get { return _destinationIndex; }
        }
        public ViewElement NewBeforeControl
        {
            get { return _newBeforeControl; }
        }
        public Bounds OldBounds
        {
            get { return _oldBounds; }
        }
        public Bounds NewBounds
        {
            get { return _newBounds; }
        }
        /// <summary>
        /// These explicit members expose the move as a bounds change, so code reading
        /// IAppliedChangeProperty sees Panel.BoundsExtensionProperty going from OldBounds to
        /// NewBounds, as it does for AppliedResize.
        /// </summary>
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
        /// <summary>
        /// Returns the element just after newIndex, or null when the container is null or newIndex
        /// is the last index or beyond. With four items, newIndex 1 gives the item at index 2, and
        /// newIndex 3 gives null.
        /// </summary>
        private static ViewElement GetNewBeforeControl(IDataCollection newContainer, int newIndex)
        {
            if (newContainer == null) return null;
            if (newIndex < newContainer.Count - 1) return (ViewElement)newContainer[newIndex + 1];
            return null;
        }
        /// <summary>
        /// When the containers differ, the item now at oldIndex is returned, and an oldIndex equal
        /// to the count yields null. Within one container the result depends on direction: with
        /// five items, oldIndex 3 and newIndex 1 give the item at index 4, oldIndex 1 and newIndex
        /// 3 give the item at index 1, and oldIndex 4 gives null.
        /// </summary>
        private static ViewElement GetOldBeforeControl(IDataCollection oldContainer, IDataCollection newContainer, int oldIndex, int newIndex)
        {
            if (oldContainer != newContainer)
            {
                if (oldIndex == oldContainer.Count) return null;
                return (ViewElement)oldContainer[oldIndex];
            }
            if (oldContainer == null) return null;
            if (oldIndex == oldContainer.Count - 1) return null;
            if (oldIndex >= newIndex) return (ViewElement)oldContainer[oldIndex + 1];
            return (ViewElement)oldContainer[oldIndex];
        }
    }
}
