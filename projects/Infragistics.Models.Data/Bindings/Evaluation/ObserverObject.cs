using System;

namespace Infragistics.Models.Data.Bindings.Evaluation {
	/// <summary>
	/// Represents a list of dependencies for a particular object of type <see cref="T:System.Object"/> that get notified on binding updates.
	/// </summary>
	public class ObserverObject : IEvaluationObserver, IEvaluationDependency, IDataUnbindable {
		/// <summary>
		/// Stays null until the first dependency is registered. The manager's register methods take
		/// it by ref so they can assign the list.
		/// </summary>
		private DataDependencyList _dependencies;

		/// <summary>
		/// Creates a new <see cref="T:Infragistics.Models.Data.Bindings.Evaluation.ObserverObject"/> instance.
		/// </summary>
		public ObserverObject() { }

		/// <summary>
		/// A shared instance with no overrides. It never accepts plain member dependencies, because
		/// the base RegisterDependency returns false.
		/// </summary>
		internal static readonly ObserverObject NullObserverObject = new ObserverObject();

		internal DataDependencyList Dependencies { get { return _dependencies; } }

		/// <summary>
		/// By default plain member dependencies are declined. Subclasses that can raise change
		/// notifications override this and return true.
		/// </summary>
		public virtual bool RegisterDependency(object obj, Type extensionPropertyOwner, string memberName, IEvaluationSource source) {
			return false;
		}

		/// <summary>
		/// Bound properties are always recorded, whatever RegisterDependency would answer. obj is
		/// ignored.
		/// </summary>
		public bool RegisterBoundProperty(object obj, Type extensionPropertyOwner, string memberName, IEvaluationSource source) {
			RegisterSourceBoundProperty(extensionPropertyOwner, memberName, source);
			return true;
		}

		/// <summary>
		/// Unregisters the dependencies against the specified <see cref="IEvaluationSource"/> instances.
		/// </summary>
		/// <param name="source1">The first instance of <see cref="IEvaluationSource"/> where the dependencies will be unregistered from.</param>
		/// <param name="source2">The second instance of <see cref="IEvaluationSource"/> where the dependencies will be unregistered from.</param>
		public void UnregisterDependencies(IEvaluationSource source1, IEvaluationSource source2) {
			// Entries tied to either source are removed first, so the hook below sees the list
			// after removal.
			DataDependencyManager.UnregisterDependencies(source1, source2, _dependencies);
			UnregisterDependencies();
		}

		/// <summary>
		/// Unbinds this <see cref="T:Infragistics.Models.Data.Bindings.Evaluation.ObserverObject"/> instance from all its dependencies.
		/// </summary>
		public void Unbind() {
			// Every dependency is dropped before the hook runs.
			DataDependencyManager.UnregisterDependencies(_dependencies);
			UnregisterDependencies();
		}

		/// <summary>
		/// Called after each unregister pass. Subclasses can release resources here once
		/// HasDependencies reports none left.
		/// </summary>
		protected virtual void UnregisterDependencies() { }

		protected bool HasDependencies() {
			return DataDependency.HasDependencies(_dependencies);
		}

		protected bool HasDependency(string propertyName) {
			return _dependencies.HasDependency(propertyName);
		}

		/// <summary>
		/// Notifies the dependencies that a particular property on the object has changed.
		/// </summary>
		protected void NotifyPropertyChanged(string propertyName) {
			int count;
			// End runs in finally, so the Begin/End pair stays balanced even when a dependency
			// throws.
			DataDependency[] dependencies = DataDependencyManager.BeginUpdateDependencies(_dependencies, out count);
			try {
				DataDependencyManager.UpdateDependencies(dependencies, count, propertyName);
			} finally {
				DataDependencyManager.EndUpdateDependencies(dependencies);
			}
		}

		protected void RegisterSourceDependency(string memberName, IEvaluationSource source) {
			DataDependencyManager.RegisterDependency(memberName, source, ref _dependencies);
		}

		protected void RegisterSourceBoundProperty(Type extensionPropertyOwner, string propertyName, IEvaluationSource source) {
			DataDependencyManager.RegisterBoundProperty(extensionPropertyOwner, propertyName, source, ref _dependencies);
		}
	}
}
