/*
 * Keeps an outside piece of state of type T in step with undo and redo by storing a (start, end)
 * snapshot pair for each recorded transaction. Register hooks the undo manager's Starting, Ended
 * and Skipped events. New transactions push pairs onto the undo stack. Undo and redo move pairs
 * between the two stacks and restore the matching snapshot through SetState, mirroring the undo
 * manager's own stacks.
 */
using System.Collections.Generic;
using Infragistics.Models.Data;

namespace Infragistics.Models.Data.Transactions
{
    public abstract class DataTransactionStateManager<T>
    {
		private struct UndoState<TState>
		{
			private readonly TState _startState;
			private readonly TState _endState;

			public UndoState( TState startState, TState endState )
			{
				_startState = startState;
				_endState = endState;
			}

			public TState StartState
			{
				get { return _startState; }
			}

			public TState EndState
			{
				get { return _endState; }
			}

			public override string ToString( )
			{
				return "Start: " + _startState + " End:" + _endState;
			}
		}

        private readonly IDataUndoManager _dataUndoManager;
        private readonly Stack<UndoState<T>> _undoState;
        private readonly Stack<UndoState<T>> _redoState;
        private T _startState;
        /// <summary>
        /// Counts undos for which no pair was held. Each later redo uses up one of these before it
        /// touches the redo stack, which keeps the stacks aligned with the undo manager.
        /// </summary>
        private int _extraRedoCount;

		protected DataTransactionStateManager(IDataUndoManager dataUndoManager)
		{
			_dataUndoManager = dataUndoManager;
			_undoState = new Stack<UndoState<T>>();
			_redoState = new Stack<UndoState<T>>();
		}

        protected T StartState
        {
            get { return _startState; }
        }

        /// <summary>
        /// True from a Starting event until the next Ended event.
        /// </summary>
        protected bool IsStarting { get; private set; }
        protected bool IsEnded { get { return !IsStarting; } }
        protected UndoableTransactionEventArgs CurrentEventArgs { get; set; }

		public void Register( )
		{
			_dataUndoManager.Ended += OnEnded;
			_dataUndoManager.Starting += OnStarting;
			_dataUndoManager.Skipped += OnSkipping;
		}

		public void Unregister()
		{
			_dataUndoManager.Ended -= OnEnded;
			_dataUndoManager.Starting -= OnStarting;
			_dataUndoManager.Skipped -= OnSkipping;
		}

        /// <summary>
        /// On undo, the state is first set to the pair's end state, so the transaction being undone
        /// begins from the state it ended with. Redo starts from the pair's start state.
        /// </summary>
        private void OnStarting(object sender, UndoableTransactionEventArgs e)
        {
            IsStarting = true;
            CurrentEventArgs = e;
            if (e.IsNew)
            {
                OnStarted(GetState());
            }
            else if (e.IsUndo)
            {
                if (UndoCount > 0)
                {
                    SetState(PeekUndoEndState());
                }
            }
            else if (e.IsRedo)
            {
                if (RedoCount > 0)
                {
                    SetState(PeekRedoStartState());
                }
            }
        }

        /// <summary>
        /// The IsRejected branch is reached only when the kind is none of New, Undo or Redo; it
        /// restores the snapshot captured when the transaction began.
        /// </summary>
        private void OnEnded(object sender, UndoableTransactionEndedEventArgs e)
        {
			IsStarting = false;

			CurrentEventArgs = e;
			if ( e.IsNew )
			{
				// A new transaction that does not affect the stack leaves the stacks alone, and
				// its captured start state stays until the next new transaction starts.
				if ( e.AffectsUndoRedoStack )
				{
					OnEnded( GetState() ); 
				}
			}
			else if ( e.IsUndo )
			{
				if ( UndoCount > 0 )
				{
					SetState( PopUndoStartState() );
				}
				else
				{
					_extraRedoCount++;
				}
			}
			else if ( e.IsRedo )
			{
				if ( _extraRedoCount > 0 )
				{
					_extraRedoCount--;
				}
				else if ( RedoCount > 0 )
				{
					SetState( PopRedoEndState() );
				}
			}
			else if ( e.IsRejected )
			{
				SetState( _startState );
			}
        }

		/// <summary>
		/// Moves pairs between the stacks as a real undo or redo would, but never calls SetState.
		/// </summary>
		private void OnSkipping(object sender, UndoableTransactionEventArgs e)
		{
			if ( e.IsUndo )
			{
				if ( UndoCount > 0 )
				{
					PopUndoStartState( );
				}
				else
				{
					_extraRedoCount++;
				}
			}
			else if ( e.IsRedo )
			{
				if ( _extraRedoCount > 0 )
				{
					_extraRedoCount--;
				}
				else if ( RedoCount > 0 )
				{
					PopRedoEndState( );
				}
			}
		}


        private int UndoCount
        {
            get { return _undoState.Count; }
        }

        private int RedoCount
        {
            get { return _redoState.Count; }
        }

        private T PeekUndoEndState()
        {
            return _undoState.Peek().EndState;
        }

        /// <summary>
        /// The popped pair moves to the redo stack so that a later redo can find it.
        /// </summary>
        private T PopUndoStartState()
        {
            var state = _undoState.Pop();
            _redoState.Push(state);
            return state.StartState; 
        }

        private T PeekRedoStartState()
        {
            return _redoState.Peek().StartState;
        }

        private T PopRedoEndState()
        {
			UndoState<T> state = _redoState.Pop();
            _undoState.Push(state);
            return state.EndState;
        }

        protected abstract T GetState();

        protected abstract void SetState(T state);

        /// <summary>
        /// A new entry makes any pending redos invalid, so the redo stack and the extra-redo
        /// counter are both reset.
        /// </summary>
        private void OnEnded(T endState)
        {
            _undoState.Push(new UndoState<T>(_startState, endState));
            _redoState.Clear();
            _extraRedoCount = 0;
            _startState = default(T);
        }

        private void OnStarted(T startState)
        {
            _startState = startState;
        }
    }
}
