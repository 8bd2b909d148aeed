/*
 * Adapts an IUndoRedoServices instance to the IDataUndoManager interface: every member delegates
 * to the wrapped service, with transaction events attached and detached directly on it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Infragistics.Models.Data.Transactions;
using Infragistics.Designers.Services;

namespace Infragistics.Prototypes.Documents.Services {
	public class UndoRedoServicesDataUndoManager : IDataUndoManager {
		private readonly IUndoRedoServices _services;

		public UndoRedoServicesDataUndoManager(IUndoRedoServices services) {
			_services = services;
		}

		public bool CanRedo {
			get {
				return _services.RedoCount > 0;
			}
		}

		public bool CanUndo {
			get {
				return _services.UndoCount > 0;
			}
		}

		/// <summary>
		/// Each access copies the service's list into a new read-only collection, so the result
		/// does not follow later changes.
		/// </summary>
		public ReadOnlyCollection<DataTask> RedoStack {
			get {
				return new ReadOnlyCollection<DataTask>(_services.GetRedoList().ToList());
			}
		}

		/// <summary>
		/// The first entry of the redo list, or null when it is empty.
		/// </summary>
		public DataTask RedoTask {
			get {
				return _services.GetRedoList().FirstOrDefault();
			}
		}

		public ReadOnlyCollection<DataTask> UndoStack {
			get {
				return new ReadOnlyCollection<DataTask>(_services.GetUndoList().ToList());
			}
		}

		/// <summary>
		/// The first entry of the undo list, or null when it is empty.
		/// </summary>
		public DataTask UndoTask {
			get {
				return _services.GetUndoList().FirstOrDefault();
			}
		}

		public IDataTransaction ActiveTransaction {
			get { return _services.ActiveTransaction; }
		}

		public event EventHandler<UndoableTransactionEventArgs> BeforeStart {
			add { _services.BeforeStart += value; }
			remove { _services.BeforeStart -= value; }
		}

		public event EventHandler<UndoableTransactionEventArgs> Starting {
			add { _services.Starting += value; }
			remove { _services.Starting -= value; }
		}

		public event EventHandler<UndoableTransactionEventArgs> Started {
			add { _services.Started += value; }
			remove { _services.Started -= value; }
		}

		public event EventHandler<UndoableTransactionEndedEventArgs> Ended {
			add { _services.Ended += value; }
			remove { _services.Ended -= value; }
		}

		/// <summary>
		/// The transaction factory argument is not used; only the description reaches the wrapped
		/// service.
		/// </summary>
		public IDataTransaction BeginTransaction(string description, ITransactionFactory manager) {
			return _services.BeginTransaction(description);
		}

		/// <summary>
		/// Steps back exactly one task; callers should check CanRedo first.
		/// </summary>
		public void Redo() {
			_services.Redo(1);
		}

		/// <summary>
		/// Steps back exactly one task; callers should check CanUndo first.
		/// </summary>
		public void Undo() {
			_services.Undo(1);
		}

		public void ConfigureChangeTracker(IChangeCountTracker tracker) {
			_services.ConfigureChangeTracker(tracker);
		}
	}
}
