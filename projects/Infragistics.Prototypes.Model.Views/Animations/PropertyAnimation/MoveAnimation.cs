/*
 * Slides a ViewElement toward a destination position, and when the animation completes moves it
 * from its source collection into the destination collection. When it starts, it re-reads the
 * element's actual parent collection, location, index and next sibling, and each frame
 * interpolates from that start location. For a move between containers, the destination is
 * converted into the source container's coordinates through the ViewHost, so the element travels
 * visually across panels. That conversion is recomputed whenever either panel's position changes.
 * Only a completed animation changes the collections: OnEnded removes the element from the source,
 * inserts it into the destination and fixes its final location.
 */
using System;
using System.Windows;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation
{
    internal class MoveAnimation : ActiveAnimation
    {
        private readonly ViewElement _target;
        /// <summary>
        /// This is the element the moved item should land in front of in the destination. When it
        /// is null, the insertion index comes from _destinationIndex, or from the end of the
        /// collection for a move to another container.
        /// </summary>
        private readonly ViewElement _before;

        private readonly IDataCollection _destination;
        private readonly int _destinationIndex;
        private readonly Position? _destinationPosition;

        /// <summary>
        /// These start out as the constructor arguments. OnAnimationStarted overwrites them with
        /// the element's real parent, location, index and following sibling. Rollback uses them to
        /// send the element back.
        /// </summary>
        private IDataCollection _originalSource;
        private Position? _originalSourcePosition;
        private ViewElement _originalSourceBefore;
        private int _originalSourceIndex;

        /// <summary>
        /// Holds the destination location in source-container coordinates. It is cached until
        /// _destinationInSourceCoordinatesLoaded is cleared.
        /// </summary>
        private Point _destinationInSourceCoordinates;
        private bool _destinationInSourceCoordinatesLoaded;

        /// <summary>
        /// Holds the last absolute positions of the source and destination panels. A change in
        /// either one invalidates the cached destination.
        /// </summary>
        private Point _oldSourcePanelPosition;
        private Point _oldDestinationPanelPosition;
    
        public MoveAnimation( AnimationOptions options, ViewElement target, ViewElement before, IDataCollection source, int sourceIndex, Position? sourcePosition, IDataCollection destination, int destinationIndex, Position? destinationPosition )
            : base( options )
        {
            DataContract.NotNull( target, "target" );
            DataContract.NotNull( source, "source" );
            DataContract.NotNull( destination, "destination" );
            DataContract.Requires( sourceIndex >= 0, "sourceIndex >= 0" );
            DataContract.Requires( destinationIndex >= 0, "destinationIndex >= 0" );

            _target = target;

            _before = before;
            _destination = destination;
            _destinationIndex = destinationIndex;
            _destinationPosition = destinationPosition;

            _originalSource = source;
            _originalSourceIndex = sourceIndex;
            _originalSourcePosition = sourcePosition;
            // Records the next sibling in the source so a rollback can reinsert the element in
            // front of it. It is null when the element is last; for example, index 2 in a
            // three-item collection gives null.
            _originalSourceBefore = ( sourceIndex < source.Count - 1 ) ? source[ sourceIndex + 1 ] as ViewElement : null;
        }

        public Position? DestinationPosition
        {
            get
            {
                return _destinationPosition;
            }
        }

        /// <summary>
        /// True only when both collections are set and are different objects. Only then is a
        /// coordinate conversion between panels attempted.
        /// </summary>
        private bool IsMoveToDifferentContainer
        {
            get
            {
                return ( _destination != null ) && ( _originalSource != null ) && ( _destination != _originalSource );
            }
        }

        /// <summary>
        /// Returns the location from the element's bounds, or null when GetBounds with false yields
        /// no bounds.
        /// </summary>
        public static Position? GetValue( ViewElement obj )
        {
            Bounds bounds = BoundsHelper.GetBounds( obj, false );

            return ( bounds == null ) ? (Position?)null : bounds.Location;
        }

        public static void SetValue( ViewElement obj, Position? value )
        {
            if( value != null )
            {
                Bounds bounds = BoundsHelper.GetBounds( obj );

                BoundsHelper.SetBounds( obj, bounds.MoveTo( value.Value ) );
            }
        }

        /// <summary>
        /// When the animation is not a MoveAnimation, this returns false and sets value to a
        /// default Position rather than null.
        /// </summary>
        public static bool GetAnimationTo( ActiveAnimation animation, out Position? value )
        {
            MoveAnimation move = animation as MoveAnimation;

            if( move != null )
            {
                value = move._destinationPosition;

                return true;
            }

            value = new Position();

            return false;
        }

        public override void Rollback( RollbackContext context )
        {
            ReverseEasingFunction reverseEasing = new ReverseEasingFunction( Easing );

            // An unfinished, still-running move is reversed from where the element currently is
            // back to its original place. This animation is then stopped so the two moves do not
            // both drive the element. Otherwise, the reverse starts from the stored destination
            // position.
            if( context.ApplyTransitions && ( IsCompleted == false ) && ( IsCanceled == false ) )
            {
                long duration = (long)( context.SpeedUp * DurationTicks );

                IAnimationInstance animation = AnimationManager.StartMoveAnimation( _target, _originalSourceBefore, _destination, _destinationIndex, GetValue( _target ), _originalSource, _originalSourceIndex, _originalSourcePosition, duration, context.BeginTicks, new Easing( "Reverse", reverseEasing ), context.NotifyEnded, Source );

                reverseEasing.Animation = animation;
                context.AnimationPending( animation );

                AnimationManager.StopAnimation( this );

                return;
            }
            else
            {
                // When transitions are off, the reverse gets zero duration and zero begin, so it
                // applies at once.
                long duration = ( context.ApplyTransitions ) ? (long)( context.SpeedUp * DurationTicks ) : 0;
                long begin = ( context.ApplyTransitions ) ? context.BeginTicks : 0;

                IAnimationInstance animation = AnimationManager.StartMoveAnimation( _target, _originalSourceBefore, _destination, _destinationIndex, _destinationPosition, _originalSource, _originalSourceIndex, _originalSourcePosition, duration, begin, new Easing( "Reverse", reverseEasing ), context.NotifyEnded, Source );

                reverseEasing.Animation = animation;
                context.AnimationPending( animation );
            }
        }

        public override bool IsEqual( object target, object key )
        {
            // The key is the MoveAnimation type itself, so any move on the same element matches,
            // whatever its destination.
            return ( _target == target ) && ( typeof( MoveAnimation ) == key as Type );
        }

        protected override void OnAnimationStarted()
        {
            // The source is re-read from the parent property only when the element has a parent;
            // otherwise the constructor's source is kept.
            if( _target.ParentElement != null )
            {
                _originalSource = (IDataCollection)_target.ParentProperty.GetValue( _target.ParentElement );
            }

            Bounds bounds = BoundsHelper.GetBounds( _target, false );

            _originalSourcePosition = ( bounds == null ) ? (Position?)null : bounds.Location;
            _originalSourceIndex = GetSourceIndex();
            // An index of -1 means the element was not found, and then no following sibling is
            // recorded.
            _originalSourceBefore = ( _originalSourceIndex != -1 && ( _originalSourceIndex < _originalSource.Count - 1 ) ) ? _originalSource[ _originalSourceIndex + 1 ] as ViewElement : null;
        }

        protected override void SetValue( double normalizedTime )
        {
            // If either position is missing, the element is not moved during the frames, but
            // OnEnded still performs the collection change.
            if( _destinationPosition != null && _originalSourcePosition != null )
            {
                // The panel check is skipped at normalizedTime 1, so the final frame uses the
                // cached destination.
                if( IsMoveToDifferentContainer && ( normalizedTime != 1  ) )
                {
                    ViewHost viewHost = ViewHost.GetViewHost( _target );

                    if( ( viewHost != null ) && viewHost.IsRendered )
                    {
                        // If the host throws ArgumentException while resolving a panel position,
                        // the stored panel positions and the cache are left as they were.
                        try
                        {
                            Point sourcePanelPosition = viewHost.GetAbsolutePosition( (ViewElement)_originalSource.OwnerObject );
                            Point destinationPanelPosition = viewHost.GetAbsolutePosition( (ViewElement)_destination.OwnerObject );

                            if( sourcePanelPosition != _oldSourcePanelPosition || destinationPanelPosition != _oldDestinationPanelPosition )
                            {
                                _destinationInSourceCoordinatesLoaded = false;
                            }

                            _oldSourcePanelPosition = sourcePanelPosition;
                            _oldDestinationPanelPosition = destinationPanelPosition;
                        }
                        catch( ArgumentException )
                        {

                        }                       
                    }
                }

                Position destinationPosition = _destinationPosition.Value;

                if( _destinationInSourceCoordinatesLoaded == false )
                {
                    if( IsMoveToDifferentContainer && ( normalizedTime != 1 ) )
                    {
                        ViewHost viewHost = ViewHost.GetViewHost( _target );

                        if( ( viewHost != null ) && viewHost.IsRendered )
                        {
                            try
                            {
                                Point destinationInSourceCoordinates = viewHost.GetVector( (ViewElement)_destination.OwnerObject, (ViewElement)_originalSource.OwnerObject );

                                // Adds the vector between the two panels to the destination. For
                                // example, destination (10,20) with a vector of (100,-5) gives
                                // (110,15).
                                _destinationInSourceCoordinates = new Point( destinationPosition.X + (int)destinationInSourceCoordinates.X, destinationPosition.Y + (int)destinationInSourceCoordinates.Y );
                                _destinationInSourceCoordinatesLoaded = true;
                            }
                            catch( ArgumentException )
                            {

                            }
                        }

                    }

                    // The fallback uses the destination unchanged. This happens for moves within
                    // one container, on the last frame, or when the host is not rendered or
                    // throws.
                    if( _destinationInSourceCoordinatesLoaded == false )
                    {
                        _destinationInSourceCoordinates = new Point( destinationPosition.X, destinationPosition.Y );
                    }

                    _destinationInSourceCoordinatesLoaded = true;
                }

                Position sourcePosition = _originalSourcePosition.Value;

                Bounds bounds = BoundsHelper.GetBounds( _target );

                // Interpolates linearly and truncates to int. For example, from (0,0) to (110,15)
                // at 0.5 gives (55,7).
                Bounds adjusted = bounds.MoveTo( (int)( sourcePosition.X + ( ( _destinationInSourceCoordinates.X - sourcePosition.X ) * normalizedTime ) ),
                                                 (int)( sourcePosition.Y + ( ( _destinationInSourceCoordinates.Y - sourcePosition.Y ) * normalizedTime ) ) );

                BoundsHelper.SetBounds( _target, adjusted );
            }
        }

        protected override void OnEnded()
        {
            if( IsCompleted )
            {
                // The collections change only when the container or the index differs. The same
                // collection and the same index just fixes the location.
                if( ( _originalSource != _destination ) || ( _originalSourceIndex != _destinationIndex ) )
                {
                    if( _originalSource != null )
                    {
                        // The index is looked up again because the source may have changed since
                        // the start; -1 means the element is no longer there.
                        int moveIndex = GetSourceIndex();

                        if( moveIndex != -1 )
                        {
                            _originalSource.RemoveAt( moveIndex );
                        }
                    }

                    _destination.Insert( GetDestinationIndex(), _target );
                }

                if( _destinationPosition != null )
                {
                    Position position = (Position)_destinationPosition;
                    // Bounds.Zero stands in when the element has no bounds, so its location can
                    // still be set.
                    Bounds bounds = ( BoundsHelper.GetBounds( _target ) ?? Bounds.Zero ).MoveTo( position.X, position.Y);

                    BoundsHelper.SetBounds( _target, bounds );
                }
            }
        }

        /// <summary>
        /// Returns the stored index while the element is still at it. If it is not, the collection
        /// is searched, which can give -1. A stored -1 is returned as it is.
        /// </summary>
        private int GetSourceIndex()
        {
            if( _originalSourceIndex != -1 )
            {
                if( ( _originalSourceIndex >= _originalSource.Count ) || ( _originalSource[ _originalSourceIndex ] != _target ) )
                {
                    // Something come and change our index structure... 
                    return _originalSource.IndexOf( _target );
                }
            }
            
            return _originalSourceIndex;
        }

        /// <summary>
        /// If _before has moved, its current index is used, and the item is appended when _before
        /// is gone. A move to another container appends. Within one container, a changed index past
        /// the end also appends; for example, count 3 with index 5 gives 3.
        /// </summary>
        private int GetDestinationIndex()
        {
            if( _before != null )
            {
                if( ( _destinationIndex >= _destination.Count ) || ( _destination[ _destinationIndex ] != _before ) )
                {
                    int before = _destination.IndexOf( _before );

                    if( before == -1 )
                    {
                        return _destination.Count;
                    }

                    return before;
                }

                return _destinationIndex;
            }

            if( IsMoveToDifferentContainer )
            {
                return _destination.Count;
            }

            if( ( ( _originalSourceIndex != _destinationIndex ) && ( _destinationIndex >= _destination.Count ) ) )
            {
                return _destination.Count;
            }

            return _destinationIndex;
        }
    }
}
