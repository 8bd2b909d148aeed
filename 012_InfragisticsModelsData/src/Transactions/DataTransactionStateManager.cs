using System.Collections.Generic;

namespace Infragistics.Models.Data.Transactions
{
	/// <summary>
	/// Provides logic to help transfer state in the middle of a transaction.
	/// </summary>
	/// <typeparam name="T">The type of state to be used for state transfer.</typeparam>
	/// <remarks>
	/// This class provides logic to transfer state during the middle of a transaction. 
	/// It is intended to be used in conjunction with an <see cref="IDataUndoManager"/>.
	/// To use this class, derive from <see cref="DataTransactionStateManager&lt;T>"/>
	/// and pass the <see cref="IDataUndoManager"/> to the constructor. Next, override the 
	/// <see cref="GetState"/> and <see cref="SetState"/> methods.
	/// </remarks>
	public abstract class DataTransactionStateManager<T>
	{
		#region Private Members

		/// <summary>
		/// Its events are hooked only between Register and Unregister.
		/// </summary>
		private readonly IDataUndoManager _dataUndoManager;
		/// <summary>
		/// Each entry pairs the state taken at the start of a new transaction with the state taken
		/// at its end. Undo pops from here and pushes onto the redo stack.
		/// </summary>
		private readonly Stack<UndoState<T>> _undoState;
		private readonly Stack<UndoState<T>> _redoState;
		private T _startState;
		/// <summary>
		/// Counts undos that ended with no recorded state, so the same number of later redos are
		/// left alone. For example, two such undos followed by three redos apply only the third
		/// redo.
		/// </summary>
		private int _extraRedoCount;

		#endregion // Private Members

		#region Constructor

		/// <summary>
		/// Initializes an instance of <see cref="DataTransactionStateManager&lt;T>"/>.
		/// </summary>
		/// <param name="dataUndoManager">The data undo manager.</param>
		protected DataTransactionStateManager(IDataUndoManager dataUndoManager)
		{
			this._dataUndoManager = dataUndoManager;
			this._undoState = new Stack<UndoState<T>>();
			this._redoState = new Stack<UndoState<T>>();
		}

		#endregion // Constructor

		#region Properties

		protected T StartState
		{
			get
			{
				return this._startState;
			}
		}

		protected bool IsStarting
		{
			get;
			private set;
		}

		protected bool IsEnded
		{
			get
			{
				return !IsStarting;
			}
		}

		protected UndoableTransactionEventArgs CurrentEventArgs
		{
			get;
			set;
		}

		private int UndoCount
		{
			get
			{
				return this._undoState.Count;
			}
		}

		private int RedoCount
		{
			get
			{
				return this._redoState.Count;
			}
		}

		#endregion // Properties

		#region Methods

		/// <summary>
		/// Registers this instance of <see cref="DataTransactionStateManager&lt;T>"/> to the related <see cref="IDataUndoManager"/>.
		/// </summary>
		public void Register()
		{
			_dataUndoManager.Ended += OnEnded;
			_dataUndoManager.Starting += OnStarting;
		}

		/// <summary>
		/// Unregisters this instance of <see cref="DataTransactionStateManager&lt;T>"/> to the related <see cref="IDataUndoManager"/>.
		/// </summary>
		public void Unregister()
		{
			_dataUndoManager.Ended -= OnEnded;
			_dataUndoManager.Starting -= OnStarting;
		}

		/// <summary>
		/// Gets the state of the object being tracked for changes.
		/// </summary>
		/// <returns></returns>
		protected abstract T GetState();

		/// <summary>
		/// Sets the state on the tracked object.
		/// </summary>
		/// <param name="state"></param>
		protected abstract void SetState(T state);

		#endregion // Methods

		#region Undo events (Starting, Ended)

		private void OnStarting(object sender, UndoableTransactionEventArgs e)
		{
			// Note: A transaction is started as soon as a property has changed, regardless of the
			// underlying context defining the autocommit settings. The reason the state has not
			// transferred is because the commit did not occur.
			IsStarting = true;
			CurrentEventArgs = e;

			// A new transaction records its start state. Undo and redo put back the state at the
			// matching stack top while the transaction is still running.
			if (e.IsNew)
			{
				OnStarted(GetState());
			}
			else if (e.IsUndo)
			{
				if (UndoCount > 0)
					SetState(PeekUndoEndState());
			}
			else if (e.IsRedo)
			{
				if (RedoCount > 0)
					SetState(PeekRedoStartState());
			}
		}

		private void OnEnded(object sender, UndoableTransactionEndedEventArgs e)
		{
			IsStarting = false;
			CurrentEventArgs = e;

			// At this point, the transaction has committed. This is where we track the states.
			if (e.IsNew)
			{
				// Only transactions that reach the undo stack get an entry, so the stacks stay in
				// step with the undo manager.
				if (e.AffectsUndoRedoStack)
					OnEnded(GetState());
			}
			else if (e.IsUndo)
			{
				if (UndoCount > 0)
					SetState(PopUndoStartState());
				else
					_extraRedoCount++;
			}
			else if (e.IsRedo)
			{
				if (_extraRedoCount > 0)
					_extraRedoCount--;
				else if (RedoCount > 0)
					SetState(PopRedoEndState());
			}
			else if (e.IsRejected)
			{
				// A rejected transaction goes back to the state taken when it started.
				SetState(_startState);
			}
		}

		private T PeekUndoEndState()
		{
			return _undoState.Peek().EndState;
		}

		private T PopUndoStartState()
		{
			var uState = _undoState.Pop();
			_redoState.Push(uState);

			return uState.StartState;
		}

		private T PeekRedoStartState()
		{
			return _redoState.Peek().StartState;
		}

		private T PopRedoEndState()
		{
			var uState = _redoState.Pop();
			_undoState.Push(uState);

			return uState.EndState;
		}

		private void OnEnded(T endState)
		{
			// A new entry makes any recorded redo invalid, so the redo stack and the extra redo
			// count are both cleared.
			_undoState.Push(new UndoState<T>(_startState, endState));
			_redoState.Clear();
			_extraRedoCount = 0;

			_startState = default(T);
		}

		private void OnStarted(T startState)
		{
			_startState = startState;
		}

		#endregion // Undo events (Starting, Ended)

		#region UndoState<T> Class

		/// <summary>
		/// The generic parameter shadows the outer T; it is always created with T.
		/// </summary>
		private struct UndoState<TState>
		{
			private readonly TState _startState;
			private readonly TState _endState;

			public UndoState(TState startState, TState endState)
			{
				this._startState = startState;
				this._endState = endState;
			}

			public TState StartState
			{ 
				get 
				{
					return this._startState; 
				} 
			}

			public TState EndState 
			{ 
				get 
				{ 
					return this._endState; 
				} 
			}

			// This is helpful for debugging purposes.
			public override string ToString()
			{
				return "Start: " + this._startState + " End:" + this._endState;
			}
		}

		#endregion // UndoState<T> Class
	}
}
