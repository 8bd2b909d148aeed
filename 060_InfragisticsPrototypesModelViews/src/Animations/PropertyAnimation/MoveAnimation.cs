/*
 * Moves a view element to a new position and, when needed, into another data collection. At start
 * it re-reads where the element really is: its parent collection, its index, the element that
 * follows it, and its location. Each frame places the element on a straight line from that start
 * location toward the destination. When the containers differ, the destination is converted into
 * the source container's coordinates and refreshed if either container moves. When the animation
 * completes, the element is removed from the source, inserted into the destination, and its
 * location is set exactly to the destination position. Rollback starts a mirrored move with source
 * and destination swapped and reversed easing.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.UX.Interfaces;

namespace Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation
{
	internal class MoveAnimation : ActiveAnimation
	{
		#region Private Members

		private readonly ViewElement _target;
		/// <summary>
		/// The element the target should be placed in front of in the destination; it lets the
		/// insertion index be found again if the destination collection changed meanwhile.
		/// </summary>
		private readonly ViewElement _before;
		private readonly IDataCollection _destination;
		private readonly int _destinationIndex;
		private readonly Position? _destinationPosition;
		private IDataCollection _originalSource;
		private Position? _originalSourcePosition;
		/// <summary>
		/// The element that followed the target in its source; rollback uses it as the insertion
		/// anchor when moving the target back.
		/// </summary>
		private ViewElement _originalSourceBefore;
		private int _originalSourceIndex;
		/// <summary>
		/// Cached destination expressed in source-container coordinates. The flag below says
		/// whether the cache is valid, and it is cleared when either container's position changes.
		/// </summary>
		private Position _destinationInSourceCoordinates;
		private bool _destinationInSourceCoordinatesLoaded;
		/// <summary>
		/// Container positions seen on the previous frame, used to detect that a container has
		/// moved between frames.
		/// </summary>
		private Position _oldSourcePanelPosition;
		private Position _oldDestinationPanelPosition;

		#endregion Private Members

		#region Constructor

		public MoveAnimation(AnimationOptions options, ViewElement target, ViewElement before, IDataCollection source, int sourceIndex, Position? sourcePosition, IDataCollection destination, int destinationIndex, Position? destinationPosition)
			: base(options)
		{
			DataContract.NotNull(target, "target");
			DataContract.NotNull(source, "source");
			DataContract.NotNull(destination, "destination");
			DataContract.Requires(sourceIndex >= 0, "sourceIndex >= 0");
			DataContract.Requires(destinationIndex >= 0, "destinationIndex >= 0");

			_target = target;
			_before = before;
			_destination = destination;
			_destinationIndex = destinationIndex;
			_destinationPosition = destinationPosition;

			_originalSource = source;
			_originalSourceIndex = sourceIndex;
			_originalSourcePosition = sourcePosition;
			// The element after the target, or null when the target is last. For example, with
			// Count 3 and sourceIndex 2, the test 2 < 2 fails, so the anchor is null.
			_originalSourceBefore = (sourceIndex < source.Count - 1 ? source[sourceIndex + 1] : null) as ViewElement;
		}

		#endregion Constructor

		#region Public Members

		public Position? DestinationPosition
		{
			get { return _destinationPosition; }
		}

		#endregion Public Members

		private bool IsMoveToDifferentContainer
		{
			// Collections are compared by reference, so two distinct collection objects count as
			// different containers.
			get { return _destination != null && _originalSource != null && _destination != _originalSource; }
		}

		#region Protected Members

		public static Position? GetValue(ViewElement obj)
		{
			Bounds bounds = BoundsHelper.GetBounds(obj, false);
			// Null when the element has no bounds.
			return bounds != null ? (Position?) bounds.Location : default(Position?);
		}

		public static void SetValue(ViewElement obj, Position? value)
		{
			// A null value leaves the element's bounds untouched.
			if (value.HasValue)
			{
				Bounds bounds = BoundsHelper.GetBounds(obj);
				BoundsHelper.SetBounds(obj, bounds.MoveTo(value.Value));
			}
		}

		public static bool GetAnimationTo(ActiveAnimation animation, out Position? value)
		{
			MoveAnimation propertyAnimation = animation as MoveAnimation;
			if (propertyAnimation != null)
			{
				value = propertyAnimation._destinationPosition;
				return true;
			}
			// For an animation that is not a move, this returns false and sets the out value to a
			// default Position, not null.
			value = new Position?(default(Position));
			return false;
		}

		#endregion

		#region Rollback

		public override void Rollback(RollbackContext context)
		{
			ReverseEasingFunction reverse = new ReverseEasingFunction(Easing);

			// While still running, the reverse move starts from the element's current location
			// instead of the destination. This animation is then stopped after the reverse has
			// been registered.
			if (context.ApplyTransitions && !this.IsCompleted && !this.IsCanceled)
			{
				long durationTicks = (long) (context.SpeedUp * this.DurationTicks);

				// Arguments are swapped relative to the forward move: the destination collection
				// and index act as the source, and the original source collection, index and
				// location act as the target.
				IAnimationInstance animation = this.AnimationManager.StartMoveAnimation(_target, 
					_originalSourceBefore, 
					_destination, 
					_destinationIndex, 
					GetValue(_target), 
					_originalSource, 
					_originalSourceIndex, 
					_originalSourcePosition, 
					durationTicks, 
					context.BeginTicks, 
					new Easing("Reverse", reverse), 
					context.NotifyEnded, 
					this.Source);

				reverse.Animation = animation;
				context.AnimationPending(animation);
				this.AnimationManager.StopAnimation(this);
				return;
			}

			// When the move is completed or canceled, or transitions are off, the reverse starts
			// from the destination position. Without transitions it also has zero duration and no
			// delay.
			long durationTicks2 = context.ApplyTransitions ? (long) (context.SpeedUp * this.DurationTicks) : 0;
			long beginTicks = context.ApplyTransitions ? context.BeginTicks : 0;
			IAnimationInstance animation2 = this.AnimationManager.StartMoveAnimation(_target, 
				_originalSourceBefore, 
				_destination, 
				_destinationIndex, 
				this._destinationPosition, 
				_originalSource, 
				_originalSourceIndex, 
				_originalSourcePosition, 
				durationTicks2, 
				beginTicks, 
				new Easing("Reverse", reverse), 
				context.NotifyEnded, 
				this.Source);

			reverse.Animation = animation2;
			context.AnimationPending(animation2);
		}

		#endregion Rollback

		#region Public Members

		public override bool IsEqual(object target, object key)
		{
			// The key is the MoveAnimation type, so any two moves of the same element count as
			// equal.
			return _target == target && typeof(MoveAnimation) == key as Type;
		}

		#endregion

		protected override void OnAnimationStarted()
		{
			// Source details are re-read at start because the element may have changed place since
			// construction. Without a parent element, the collection given to the constructor is
			// kept.
			if (_target.ParentElement != null)
			{
				_originalSource = (IDataCollection) _target.ParentProperty.GetValue(_target.ParentElement);
			}
			_originalSourcePosition = GetValue(_target);
			_originalSourceIndex = this.GetSourceIndex();
			// An index of -1, or an element that is last, leaves no following element, so the
			// anchor becomes null.
			_originalSourceBefore = (_originalSourceIndex != -1 && _originalSourceIndex < _originalSource.Count - 1 ? _originalSource[_originalSourceIndex + 1] : null) as ViewElement;
		}

		protected override void SetValue(double normalizedTime)
		{
			if (_destinationPosition != null && _originalSourcePosition != null)
			{
				// check if there is a nescesity to update the position calculation caused by the source or destination control 
				// beeing moved with panning
				if (IsMoveToDifferentContainer && normalizedTime != 1.0)
				{
					var viewHost = ViewHost.GetViewHost(_target);
					if (viewHost != null)
					{
						try
						{
							// get the positions of the source and destination controls that contain the source and destination 
							// collections (i.e. DataTileList...)
							var listPosition = ((IVisualContext) viewHost.ViewContext).GetPosition((ViewElement) _originalSource.OwnerObject, null);
							var sourcePanelPosition = listPosition.ToPosition();
							var destinationPosition = ((IVisualContext) viewHost.ViewContext).GetPosition((ViewElement) _destination.OwnerObject, null);
							var destinationPanelPosition = destinationPosition.ToPosition();

							// clear the cache for destination position calculation if any of the source or destination positions has change 
							// otherwise the cached values will be used
							if (sourcePanelPosition != _oldSourcePanelPosition || destinationPanelPosition != _oldDestinationPanelPosition)
							{
								_destinationInSourceCoordinatesLoaded = false;
							}
							_oldSourcePanelPosition = sourcePanelPosition;
							_oldDestinationPanelPosition = destinationPanelPosition;
						}
						catch (ArgumentException)
						{
						}
					}
				}

				Position targetDestPosition = _destinationPosition.Value;
				if (!_destinationInSourceCoordinatesLoaded)
				{
					if (IsMoveToDifferentContainer && normalizedTime != 1.0)
					{
						var viewHost = ViewHost.GetViewHost(_target);
						if (viewHost != null)
						{
							try
							{
								// get the transformation between the source and the destination control and 
								// calculate the target position based on moving source and destination controls
								var transform = viewHost.ViewContext.GetTransform((ViewElement) _destination.OwnerObject, (ViewElement) _originalSource.OwnerObject);
								// Transforming the origin gives the destination container's offset
								// within the source container. For example, an offset of (300, 50)
								// and a destination of (10, 20) give (310, 70).
								var point = transform.Transform(new Point(0, 0)).ToPosition();
								_destinationInSourceCoordinates = new Position(targetDestPosition.X + point.X, targetDestPosition.Y + point.Y);

								_destinationInSourceCoordinatesLoaded = true;
							}
							catch (ArgumentException)
							{
							}
						}
					}
					
					// For a same-container move, on the final frame, or when the transform failed,
					// the raw destination is used. The flag is set either way, so this fallback is
					// cached as well.
					if (!_destinationInSourceCoordinatesLoaded)
					{
						_destinationInSourceCoordinates = new Position(targetDestPosition.X, targetDestPosition.Y);
					}
					_destinationInSourceCoordinatesLoaded = true;
				}

				Position sourceSourcePosition = _originalSourcePosition.Value;
				Bounds currentBounds = BoundsHelper.GetBounds(_target);
				// Linear interpolation per axis, truncated to int. For example, from (0, 0) toward
				// (310, 70) at time 0.5 the element is placed at (155, 35).
				Bounds newBounds = currentBounds.MoveTo((int) (sourceSourcePosition.X + (_destinationInSourceCoordinates.X - sourceSourcePosition.X) * normalizedTime), (int) (sourceSourcePosition.Y + (_destinationInSourceCoordinates.Y - sourceSourcePosition.Y) * normalizedTime));
				BoundsHelper.SetBounds(_target, newBounds);
			}
		}

		protected override void OnEnded()
		{
			// Only a completed move changes the collections; otherwise OnEnded does nothing.
			if (this.IsCompleted)
			{
				// Collection changes are skipped when both the collection and the index are
				// unchanged.
				if (_originalSource != _destination || _originalSourceIndex != _destinationIndex)
				{
					if (_originalSource != null)
					{
						int sourceIndex = this.GetSourceIndex();
						if (sourceIndex != -1)
						{
							_originalSource.RemoveAt(sourceIndex);
						}
					}
					// The destination index is computed after the removal, so it reflects the
					// collection as it is at this point.
					_destination.Insert(this.GetDestinationIndex(), _target);
				}

				if (_destinationPosition != null)
				{
					Position position = _destinationPosition.Value;
					// An element without bounds starts from Bounds.Zero, so it still receives the
					// destination location.
					Bounds newBounds = BoundsHelper.GetBounds(_target) ?? Bounds.Zero;
					newBounds = newBounds.MoveTo(position.X, position.Y);
					BoundsHelper.SetBounds(_target, newBounds);
				}
			}
		}

		#region Helper methods

		private int GetSourceIndex()
		{
			// The stored index is trusted only while it is in range and still holds the target;
			// otherwise the target is searched for, and the search returns -1 if it is gone. A
			// stored -1 is returned as is.
			if ((_originalSourceIndex != -1) && (_originalSourceIndex >= _originalSource.Count || _originalSource[_originalSourceIndex] != _target))
			{
				return _originalSource.IndexOf(_target);
			}
			return _originalSourceIndex;
		}

		private int GetDestinationIndex()
		{
			// With an anchor, the anchor's current index is used, or the end of the collection if
			// the anchor is gone. Without an anchor, cross-container moves append, and a
			// same-container index past the end is clamped to Count.
			if (_before != null)
			{
				if (_destinationIndex >= _destination.Count || _destination[_destinationIndex] != _before)
				{
					int index = _destination.IndexOf(_before);
					if (index == -1)
					{
						return _destination.Count;
					}
					return index;
				}
				return _destinationIndex;
			}

			if (IsMoveToDifferentContainer)
			{
				return _destination.Count;
			}

			if (_originalSourceIndex != _destinationIndex && _destinationIndex >= _destination.Count)
			{
				return _destination.Count;
			}

			return _destinationIndex;
		}

		#endregion Helper methods
	}
}
