using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged, sets backing fields, and brackets the time
    /// a view model is bound to its model between Bind and Unbind.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged, INotifyDataErrorInfo
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised for a validated property whenever it changes, so bindings ask for its errors again.</summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        private readonly Dictionary<string, Func<ValidateResult>> _validations = new Dictionary<string, Func<ValidateResult>>();

        /// <summary>Whether every validation added with AddValidation passes now.</summary>
        public bool IsValid
        {
            get { return _validations.Values.All(validate => validate().IsOk); }
        }

        public bool HasErrors
        {
            get { return !IsValid; }
        }

        /// <summary>The message of the property's failing validation, or none.</summary>
        public IEnumerable GetErrors(string propertyName)
        {
            Func<ValidateResult> validate;
            var result = propertyName != null && _validations.TryGetValue(propertyName, out validate) ? validate() : ValidateResult.Ok();
            return result.IsOk ? new string[0] : new[] { result.Message };
        }

        /// <summary>Validates the property with the function (the last one added for it), on every change.</summary>
        protected void AddValidation(string propertyName, Func<ValidateResult> validate)
        {
            _validations[propertyName] = validate;
        }

        protected void AddValidation<T>(Expression<Func<T>> property, Func<ValidateResult> validate)
        {
            AddValidation(((MemberExpression)property.Body).Member.Name, validate);
        }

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
                Notify(propertyName);
        }

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            Notify(((MemberExpression)property.Body).Member.Name);
        }

        /// <summary>
        /// Raises PropertyChanged (and ErrorsChanged for a validated property), then runs the
        /// OnPropertyChanged hook, so an override notifies whether or not it calls the base.
        /// </summary>
        private void Notify(string property)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(property));
            if (ErrorsChanged != null && property != null && _validations.ContainsKey(property))
                ErrorsChanged(this, new DataErrorsChangedEventArgs(property));
            OnPropertyChanged(property);
        }

        /// <summary>The view model's own reaction to a change, run after its notice is raised.</summary>
        protected virtual void OnPropertyChanged(string property)
        {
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

        /// <summary>SetValue called without names, from a property's setter: raises that property.</summary>
        protected bool SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            return SetValue(ref field, value, new[] { propertyName });
        }

        /// <summary>SetValue naming the properties to raise by lambdas (() =&gt; Name).</summary>
        protected bool SetValue<T>(ref T field, T value, Expression<Func<object>> property, params Expression<Func<object>>[] properties)
        {
            return SetValue(ref field, value, PropertyNames(property, properties));
        }

        public void RaisePropertyChanged(Expression<Func<object>> property, params Expression<Func<object>>[] properties)
        {
            RaisePropertyChanged(PropertyNames(property, properties));
        }

        private static string[] PropertyNames(Expression<Func<object>> property, Expression<Func<object>>[] properties)
        {
            return new[] { property }.Concat(properties)
                .Select(p => ((MemberExpression)(p.Body is UnaryExpression ? ((UnaryExpression)p.Body).Operand : p.Body)).Member.Name)
                .ToArray();
        }
    }
}
