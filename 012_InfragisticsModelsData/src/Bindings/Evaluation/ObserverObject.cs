using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Infragistics.Models.Data.Bindings;

namespace Infragistics.Models.Data.Bindings.Evaluation
{
    internal class ObserverObject : IEvaluationObserver, IEvaluationDependency, IDataUnbindable
    {
        /// <summary>
        /// Weak keys let an observed object be collected along with its observer. Each object gets
        /// at most one observer.
        /// </summary>
        private static readonly ConditionalWeakTable<object, ObserverObject> _ObserverCache =
            new ConditionalWeakTable<object, ObserverObject>();

        private readonly object _obj;
        private DataDependencyList _dependencies;
        private bool _propertyChangedRegistered;

        /// <summary>
        /// Initializes a new instance of the <see cref="ObserverObject"/> class.
        /// </summary>
        /// <param name="obj">The observed object.</param>
        public ObserverObject(object obj)
        {
            _obj = obj;
        }

        /// <summary>
        /// Gets the observed object
        /// </summary>
        /// <value>The observed object</value>
        public object ObservedObject
        {
            get { return _obj; }
        }

        internal DataDependencyList Dependencies
        {
            get { return _dependencies; }
        }

        public static ObserverObject GetObserver(object obj)
        {
            lock(_ObserverCache)
            {
                ObserverObject value;
                // The whole lookup-and-add runs under the lock, because Add throws if another
                // thread inserted the key first.
                if (!_ObserverCache.TryGetValue(obj, out value))
                {
                    value = new ObserverObject(obj);
                    _ObserverCache.Add(obj, value);
                }
                return value;
            }
        }

        /// <summary>
        /// Registers a dependency on the <paramref name="memberName"/> specified.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="extensionPropertyOwner">The extension property owner.</param>
        /// <param name="memberName">Name of the member.</param>
        /// <param name="source">The source.</param>
        public virtual bool RegisterDependency(object obj, Type extensionPropertyOwner, string memberName, IEvaluationSource source)
        {
            // Register dependency to the base class only if the source implements INotifyPropertyChanged
            // Otherwise we should send the dependency the source itself, in this way it can
            // directly register the dependency to the property change provider
            if (RegisterNotifyPropertyChanged())
            {
                RegisterSourceDependency(memberName, source);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Bound properties are recorded even without INotifyPropertyChanged, because they rely on
        /// NotifyValueWritten rather than on change events.
        /// </summary>
        public virtual bool RegisterBoundProperty(object obj, Type extensionPropertyOwner, string memberName, IEvaluationSource source)
        {
            RegisterSourceBoundProperty(extensionPropertyOwner, memberName, source);
            return true;
        }

        public virtual void UnregisterDependencies(IEvaluationSource source1, IEvaluationSource source2)
        {
            DataDependencyManager.UnregisterDependencies(source1, source2, _dependencies);

            //If there's no more dependecies left, the notification can be unregistered.
            if (!DataDependency.HasDependencies(_dependencies))
            {
                UnregisterNotifyPropertyChanged();
            }
        }

        public void Unbind()
        {
            DataDependencyManager.UnregisterDependencies(_dependencies);

            //If there's no more dependecies left, the notification can be unregistered.
            if (!DataDependency.HasDependencies(_dependencies))
            {
                UnregisterNotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Notifies a property has been changed.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            int dependencyCount;
            // Begin and End bracket the update, so registrations made by handlers during the
            // update go to a new array instead of the one being walked.
            DataDependency[] list = DataDependencyManager.BeginUpdateDependencies(_dependencies, out dependencyCount);
            try
            {
                DataDependencyManager.UpdateDependencies(list, dependencyCount, propertyName);
            }
            finally
            {
                DataDependencyManager.EndUpdateDependencies(list);
            }
        }

        /// <summary>
        /// Registers a source dependency.
        /// </summary>
        /// <param name="memberName">The member name.</param>
        /// <param name="source">The source on which the dependency is bound.</param>
        protected void RegisterSourceDependency(string memberName, IEvaluationSource source)
        {
            DataDependencyManager.RegisterDependency(memberName, source, ref _dependencies);
        }

        protected void RegisterSourceBoundProperty(Type extensionPropertyOwner, string propertyName, IEvaluationSource source)
        {
            DataDependencyManager.RegisterBoundProperty(extensionPropertyOwner, propertyName, source, ref _dependencies);
        }

        /// <summary>
        /// Notifies if property is changed in the underlying instance.
        /// </summary>
        private bool RegisterNotifyPropertyChanged()
        {
            // This guard prevents attaching the handler twice, which would deliver each change
            // twice.
            if (_propertyChangedRegistered)
            {
                return true;
            }

            var obj = _obj as INotifyPropertyChanged;
            if (obj != null)
            {
                obj.PropertyChanged += OnPropertyChanged;
                _propertyChangedRegistered = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deregistes the <see cref="INotifyPropertyChanged" /> interface.
        /// </summary>
        private void UnregisterNotifyPropertyChanged()
        {
            if (_propertyChangedRegistered)
            {
                var obj = _obj as INotifyPropertyChanged;
                if (obj != null)
                {
                    obj.PropertyChanged -= OnPropertyChanged;
                    _propertyChangedRegistered = false;
                }
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // A null or empty PropertyName is passed through unchanged. How it is matched is left
            // to UpdateEvaluationSources.
            NotifyPropertyChanged(args.PropertyName);
        }
    }
}
