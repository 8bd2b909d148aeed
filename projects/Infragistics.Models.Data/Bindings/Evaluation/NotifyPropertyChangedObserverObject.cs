/*
 * Connects any INotifyPropertyChanged object to the dependency tracking of ObserverObject.
 * GetObserver hands out one shared observer per object. RegisterDependency hooks the
 * PropertyChanged event once and records the dependency, and each raised change is passed on by
 * property name. The handler is detached only after the last dependency is gone.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Infragistics.Models.Data.Bindings.Evaluation {
	internal sealed class NotifyPropertyChangedObserverObject : ObserverObject {
		#region Fields

		/// <summary>
		/// Entries live only as long as their key object, so the cache does not keep observed
		/// objects alive.
		/// </summary>
		private static readonly ConditionalWeakTable<object, NotifyPropertyChangedObserverObject> _ObserverCache = new ConditionalWeakTable<object, NotifyPropertyChangedObserverObject>();
		private readonly INotifyPropertyChanged _obj;
		private bool _propertyChangedRegistered;

		#endregion
		#region Constructors

		public NotifyPropertyChangedObserverObject(INotifyPropertyChanged obj) {
			_obj = obj;
		}
		#endregion
		#region Methods

		public static NotifyPropertyChangedObserverObject GetObserver(INotifyPropertyChanged obj) {
			NotifyPropertyChangedObserverObject result;

			bool lockTaken = false;
			ConditionalWeakTable<object, NotifyPropertyChangedObserverObject> locker = _ObserverCache;
			try {
				Monitor.Enter(locker, ref lockTaken);
				// The lookup and Add run under one lock, since a second Add for the same key would
				// throw.
				if (!_ObserverCache.TryGetValue(obj, out result)) {
					result = new NotifyPropertyChangedObserverObject(obj);
					_ObserverCache.Add(obj, result);
				}
			} finally {
				if (lockTaken) {
					Monitor.Exit(locker);
				}
			}

			return result;
		}

		public override bool RegisterDependency(object obj, System.Type extensionPropertyOwner, string memberName, IEvaluationSource source) {
			if (RegisterNotifyPropertyChanged()) {
				RegisterSourceDependency(memberName, source);
				return true;
			}
			return false;
		}

		protected override void UnregisterDependencies() {
			// Keeps the event handler attached while any other dependency still needs it.
			if (!HasDependencies()) {
				UnregisterNotifyPropertyChanged();
			}
		}

		private bool RegisterNotifyPropertyChanged() {
			// The flag stops a second subscription, which would send every change twice.
			if (!_propertyChangedRegistered) {
				_obj.PropertyChanged += OnPropertyChanged;
				_propertyChangedRegistered = true;
			}
			// Always true, so RegisterDependency always records the dependency.
			return true;
		}

		private void UnregisterNotifyPropertyChanged() {
			if (_propertyChangedRegistered) {
				_obj.PropertyChanged -= OnPropertyChanged;
				_propertyChangedRegistered = false;
			}
		}

		private void OnPropertyChanged(object sender, PropertyChangedEventArgs args) {
			NotifyPropertyChanged(args.PropertyName);
		}
		#endregion
	}
}
