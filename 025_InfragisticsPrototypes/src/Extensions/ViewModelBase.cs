using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged, sets backing fields, and brackets the time
    /// a view model is bound to its model between Bind and Unbind.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsBound { get; private set; }

        /// <summary>Calls OnBind once; a second Bind before Unbind does nothing.</summary>
        public void Bind()
        {
            if (IsBound)
                return;
            IsBound = true;
            OnBind();
        }

        /// <summary>Calls OnUnbind when bound.</summary>
        public void Unbind()
        {
            if (!IsBound)
                return;
            IsBound = false;
            OnUnbind();
        }

        protected virtual void OnBind()
        {
        }

        protected virtual void OnUnbind()
        {
        }

        public void RaisePropertyChanged(params string[] propertyNames)
        {
            foreach (var propertyName in propertyNames)
                OnPropertyChanged(propertyName);
        }

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            OnPropertyChanged(((MemberExpression)property.Body).Member.Name);
        }

        protected virtual void OnPropertyChanged(string property)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// Stores value in field and raises PropertyChanged for each name, unless the field
        /// already holds an equal value. Returns whether the field changed.
        /// </summary>
        protected bool SetValue<T>(ref T field, T value, params string[] propertyNames)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            RaisePropertyChanged(propertyNames);
            return true;
        }
    }
}
