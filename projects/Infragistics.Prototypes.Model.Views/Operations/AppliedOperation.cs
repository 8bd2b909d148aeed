using System;
using System.Runtime.CompilerServices;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Animations;

namespace Infragistics.Prototypes.Model.Views.Operations
{
	/// <summary>
	/// Represents a base for applied operations.
	/// </summary>
	public class AppliedOperation<TOperation> : IAppliedOperation<TOperation> where TOperation : Operation
	{
		#region Private fields.

		private readonly TOperation _operation;
		private readonly DataObject _target;
		private readonly RollbackAction _rollbackAction;
		private readonly IAnimationInstance _animation;
		private EventHandler<EventArgs> _ended;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="AppliedOperation"/> class.
		/// </summary>
		/// <param name="operation">The operation that was applied.</param>
		/// <param name="target">The target object of the operation.</param>
		/// <param name="rollbackAction">The rollback action.</param>
		/// <param name="animation">The active animation related to the operation.</param>
		public AppliedOperation(TOperation operation, DataObject target, RollbackAction rollbackAction, IAnimationInstance animation)
		{
			_operation = operation;
			_target = target;
			_rollbackAction = rollbackAction;
			_animation = animation;
		}

		/// <summary>
		/// Describes the applied operation.
		/// </summary>
		/// <value>The definition.</value>
		public TOperation Definition
		{
			get { return _operation; }
		}

		/// <summary>
		/// Describes the applied operation.
		/// </summary>
		/// <value>The definition.</value>
		Operation IAppliedOperation.Definition
		{
			get { return this.Definition; }
		}

		/// <summary>
		/// Gets the target on which the operation is applied.
		/// </summary>
		/// <value>The target.</value>
		public DataObject Target
		{
			get { return _target; }
		}

		/// <summary>
		/// Gets the rollback action or operation if it is unrollable.
		/// </summary>
		/// <value>The rollback action.</value>
		public RollbackAction RollbackAction
		{
			get
			{
				// If the definition is not rollbackable this returns null, even when a rollback
				// action was passed in.
				if (!this.Definition.Rollbackable) return null;
				return _rollbackAction;
			}
		}

		/// <summary>
		/// Gets the time in milliseconds at which the animation of the operation starts.
		/// Each milliseconds must have 10000 ticks.
		/// </summary>
		public int StartAt
		{
			get { return this.Definition.StartTimeMilliseconds; }
		}

		/// <summary>
		/// Gets the duration in milliseconds.
		/// </summary>
		public int Duration
		{
			// Ticks are divided by 10000 to get milliseconds, so 25,000,000 ticks give 2500.
			// Without an animation the duration is 0.
			get { return _animation == null ? 0 : (int)(_animation.DurationTicks / 10000L); }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is active.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is active or pending; otherwise, <c>false</c>.
		/// </value>
		public bool IsActive
		{
			// Without an animation the operation is never active and never canceled.
			get { return _animation != null && _animation.IsActive; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is canceled.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is canceled; otherwise, <c>false</c>.
		/// </value>
		public bool IsCanceled
		{
			get { return _animation != null && _animation.IsCanceled; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is ended.
		/// </summary>
		public bool IsEnded
		{
			// Without an animation the operation counts as already ended, and Ended is never
			// raised.
			get { return _animation == null || (_animation.IsCanceled || _animation.IsCompleted); }
		}

		/// <summary>
		/// Gets a reference to the new item added to the collection.
		/// </summary>
		public virtual object NewItem
		{
			get { return null; }
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		public override string ToString()
		{
			return "Applied: " + this.Definition;
		}

		/// <summary>
		/// Cancels this instance.
		/// </summary>
		/// <remarks>
		/// This method produce the cancello of the operation even when is not the
		/// animation is cancellable.
		/// </remarks>
		public bool Cancel()
		{
			// We don't care about cancellability
			return (_animation == null || _animation.Cancel());
		}

		/// <summary>
		/// Completes this instance.
		/// </summary>
		/// <remarks>
		/// This method produce the completion of the operation even when is not the
		/// animation is completable.
		/// </remarks>
		public bool Complete()
		{
			// We don't care about completability
			return (_animation == null || _animation.Complete());
		}

		#region Ended

		private void OnAnimationEnded(object sender, EventArgs ended)
		{
			// This handler is only attached when an animation exists.
			DataContract.Assert(_animation != null, "_animation != null");
			if (_ended != null) _ended(this, EventArgs.Empty);
		}

		/// <summary>
		/// Triggered when the animation ends.
		/// </summary>
		public event EventHandler<EventArgs> Ended
		{
			add
			{
				// The animation handler is attached only for the first subscriber, so adding more
				// handlers never raises Ended twice per animation end.
				if (_ended == null && _animation != null)
					_animation.Ended += OnAnimationEnded;

				_ended += value;
			}
			remove
			{
				_ended -= value;
				// The handler is detached once the last subscriber is gone, so the animation no
				// longer keeps this instance referenced through it.
				if (_ended == null && _animation != null)
					_animation.Ended -= OnAnimationEnded;
			}
		}
		#endregion
	}

	/// <summary>
	/// AppliedAdd
	/// </summary>
	/// <seealso cref="Infragistics.Prototypes.Model.Views.Operations.AppliedOperation" />
	public sealed class AppliedAdd : AppliedOperation<Add>
	{
		private readonly IDataCollection _collection;
		private readonly object _newItem;
		private readonly int _startIndex;
		private readonly object _replacedItem;

		/// <summary>
		/// Initializes a new instance of the <see cref="AppliedAdd"/> class.
		/// </summary>
		public AppliedAdd(Add add, DataObject target, RollbackAction rollbackAction, IAnimationInstance animation, IDataCollection collection, object newItem, int startIndex)
			: this(add, target, rollbackAction, animation, collection, newItem, startIndex, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AppliedAdd"/> class.
		/// </summary>
		public AppliedAdd(Add add, DataObject target, RollbackAction rollbackAction, IAnimationInstance animation, IDataCollection collection, object newItem, int startIndex, object replacedItem)
			: base(add, target, rollbackAction, animation)
		{
			_collection = collection;
			_newItem = newItem;
			_startIndex = startIndex;
			_replacedItem = replacedItem;
		}

		/// <summary>Gets the collection in which the item was added.</summary>
		public IDataCollection Collection
		{
			get { return _collection; }
		}

		/// <summary>Gets the index in which the element was added.</summary>
		public int StartIndex
		{
			get { return _startIndex; }
		}

		/// <summary>Gets a new item added to the collection.</summary>
		public override object NewItem
		{
			get { return _newItem; }
		}

		public object Value
		{
			get { return _newItem; }
		}

		/// <summary>Gets the item that was replaced.</summary>
		public object ReplacedItem
		{
			get { return _replacedItem; }
		}
	}
}
