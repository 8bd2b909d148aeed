/*
 * Evaluates calculated properties of data objects and keeps their values current.
 * PerTypeCalculatedProperty sends each Get or Bind call to an implementation that a factory builds
 * for the model's runtime data type, and caches that implementation per type.
 * BoundCalculatedProperty ties a compiled function to one model through an
 * ExpressionDependencyListener. When a dependency changes, it recomputes the value and compares it
 * with its cached value; only on a difference does it raise its events and notify the model. The
 * two event-args classes carry the changed property and, in the generic form, its old and new
 * values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Infragistics.Models.Data;
using System.Linq.Expressions;
using Infragistics.Models.Injection;

namespace Infragistics.Prototypes.Model.Expressions
{
    /// <summary>
    /// Serves every model of TModel with one shared DataProperty. The calculation used is picked
    /// from the model's runtime data type, so subtypes of TModel can each get their own
    /// factory-built implementation.
    /// </summary>
    public class PerTypeCalculatedProperty<TModel, TValue> : ICalculatedProperty<TModel, TValue>
        where TModel : DataObject
    {
        readonly DataProperty _dataProperty;
        /// <summary>
        /// Factory results keyed by data type; filled lazily by GetCalculatedProperty and never
        /// cleared.
        /// </summary>
        readonly Dictionary<DataType, ICalculatedProperty<TModel, TValue>> _properties;
        readonly Func<DataProperty, DataType, ICalculatedProperty<TModel, TValue>> _factory;

        /// <summary>
        /// The default property is registered on TModel's data type as read-only, transient and
        /// calculated, since its value is derived and not stored.
        /// </summary>
        internal PerTypeCalculatedProperty(string name, Func<DataProperty, DataType, ICalculatedProperty<TModel, TValue>> factory) : this(DataProperty.Create(DataTypeCatalog.GetDataType(typeof(TModel)), name, typeof(TValue), null, DataPropertyFlags.ReadOnly | DataPropertyFlags.Transient | DataPropertyFlags.Calculated), factory) { }
        /// <summary>
        /// The asserts run only in debug builds. Both arguments are required, because Get and Bind
        /// reach the factory and the DataProperty through them on every cache miss.
        /// </summary>
        internal PerTypeCalculatedProperty(DataProperty dataProperty, Func<DataProperty, DataType, ICalculatedProperty<TModel, TValue>> factory)
        {
            Debug.Assert(dataProperty != null);
            Debug.Assert(factory != null);

            _dataProperty = dataProperty;
            _properties = new Dictionary<DataType, ICalculatedProperty<TModel, TValue>>();
            _factory = factory;
        }

        public DataProperty DataProperty { get { return _dataProperty; } }
        /// <summary>
        /// Get evaluates once through the per-type implementation, while Bind returns a live object
        /// that tracks dependencies; both first resolve the implementation from the model's data
        /// type.
        /// </summary>
        public TValue Get(TModel model) { return GetCalculatedProperty(model).Get(model); }
        public ICalculatedProperty<TValue> Bind(TModel model) { return GetCalculatedProperty(model).Bind(model); }

        /// <summary>
        /// The untyped definition interface is served by boxing the value or upcasting the bound
        /// property and forwarding to the typed members.
        /// </summary>
        object ICalculatedPropertyDefinition<TModel>.Get(TModel model) { return Get(model); }
        ICalculatedProperty ICalculatedPropertyDefinition<TModel>.Bind(TModel model) { return Bind(model); }

        /// <summary>
        /// Looks up by model.GetDataType(), so two models of the same data type share one
        /// implementation. On a miss the factory is called and its result cached; if the factory
        /// throws, nothing is stored and the next call tries again.
        /// </summary>
        private ICalculatedProperty<TModel, TValue> GetCalculatedProperty(TModel model)
        {
            var dataType = model.GetDataType();

            ICalculatedProperty<TModel, TValue> calculatedProperty;
            if (!_properties.TryGetValue(dataType, out calculatedProperty))
            {
                // We didn't already have a compiled lambda for this data type, so create a new one
                calculatedProperty = _factory(_dataProperty, dataType);
                _properties.Add(dataType, calculatedProperty);
            }

            return calculatedProperty;
        }
    }

    // BoundCalculatedProperty abstracts the necessary logic to automatically update an expression when its dependent
    // properties are changed.
    public class BoundCalculatedProperty<TModel, TValue> : ICalculatedProperty<TValue>
        where TModel : DataObject
    {
        // Model bindings
        readonly ExpressionDependencyListener _listener;
        /// <summary>
        /// Set when a handler is attached to either event while unbound, and cleared when the
        /// handler list of that event becomes empty; each change from false to true re-reads
        /// _currentValue.
        /// </summary>
        bool _isBound;

        // The compiled lambda. This is cached because expressions are expensive to evaluate.
        readonly Func<TModel, TValue> _function;

        // Hold on to the model we're currently calculating expressions for, because we don't want
        // the lambda to be responsible for providing it when it (constantly) compiles it
        readonly TModel _model;

        // We store a reference to the property the compiled lambda is mapped to, because we need it to notify the
        // model property that this calculated value has changed.
        readonly CalculatedProperty _property;

        // Current cached value of this calculated property; used to determine if a model should be notified of a change
        TValue _currentValue;

        /// <summary>
        /// Compiles the expression and derives its dependency tree itself. The DependencyChanged
        /// handler is attached before Bind, and the initial value is read last, so later changes
        /// are compared against a value taken with the listener already active.
        /// </summary>
        public BoundCalculatedProperty(TModel model, Expression<Func<TModel, TValue>> expression)
        {
            this._model = model;
            this._function = expression.Compile();
            this._property = new CalculatedProperty(DataObjectExpressionExtensions.CalculatedPropertyExtensionProperty, ExpressionDependencyResolver.GetDependencies(expression));
            this._listener = new ExpressionDependencyListener(model, this._property);
            this._listener.DependencyChanged += this.OnDependencyChanged;
            this._listener.Bind();

            this._currentValue = Get();
        }

        /// <summary>
        /// Takes a function and a CalculatedProperty prepared elsewhere, so no compilation or
        /// dependency analysis happens here; binding then proceeds as in the public constructor.
        /// </summary>
        internal BoundCalculatedProperty(TModel model, Func<TModel, TValue> function, CalculatedProperty property)
        {
            this._model = model;
            this._function = function;
            this._property = property;
            this._listener = new ExpressionDependencyListener(model, property);
            this._listener.DependencyChanged += OnDependencyChanged;
            this._listener.Bind();

            _currentValue = Get();
        }

        /// <summary>
        /// Runs the function on every call instead of returning _currentValue, so it reflects the
        /// model even when no dependency event has fired.
        /// </summary>
        public TValue Get()
        {
            return _function(_model);
        }

        /// <summary>
        /// Unbinding the listener stops further OnDependencyChanged calls; subscribers of the
        /// untyped PropertyChanged event are dropped here.
        /// </summary>
        public void Dispose()
        {
            _listener.Dispose();
            _isBound = false;
            _propertyChanged = null;
        }

        /// <summary>
        /// Recomputes and compares with EqualityComparer&lt;TValue&gt;.Default. Example: with 5
        /// cached, a new result of 5 raises nothing. A new result of 7 stores 7 first, raises both
        /// events with old 5 and new 7, then reports the same pair to the model through
        /// NotifySetValue.
        /// </summary>
        private void OnDependencyChanged(object sender, ExpressionDependencyChangedEventArgs e)
        {
            var newValue = _function(_model);

            if (!EqualityComparer<TValue>.Default.Equals(newValue, _currentValue))
            {
                var oldValue = _currentValue;
                _currentValue = newValue;

                // One args object is created lazily and shared when both events have subscribers.
                CalculatedPropertyChangedEventArgs<TValue> eArgs = null;
                if (_propertyChanged != null)
                {
                    _propertyChanged(_model, eArgs = new CalculatedPropertyChangedEventArgs<TValue>(this, oldValue, newValue));
                }
                if (_propertyValueChanged != null)
                {
                    _propertyValueChanged(_model, eArgs ?? new CalculatedPropertyChangedEventArgs<TValue>(this, oldValue, newValue));
                }

                // Notify the model that this property has changed
                DataObjectImpl.NotifySetValue(_model, _property.Property, oldValue, newValue);
            }
        }

        #region ICalculatedProperty members
        event EventHandler<CalculatedPropertyChangedEventArgs<TValue>> _propertyValueChanged;
        event EventHandler<CalculatedPropertyChangedEventArgs> _propertyChanged;
        /// <summary>
        /// Attaching a handler while unbound re-reads the value, so the first reported OldValue
        /// matches the model at subscription time rather than at construction.
        /// </summary>
        public event EventHandler<CalculatedPropertyChangedEventArgs<TValue>> PropertyValueChanged
        {
            add
            {
                _propertyValueChanged += value;
                if (_propertyValueChanged != null && !_isBound)
                {
                    _isBound = true;
                    _currentValue = this.Get();
                }
            }

            remove
            {
                // Removal is skipped when no handler is attached. Once the list becomes empty the
                // instance is marked unbound, so a later subscription takes a fresh value.
                if (_propertyValueChanged != null /* i.e. if we're bound */)
                {
                    _propertyValueChanged -= value;
                    if (_propertyValueChanged == null && _isBound)
                    {
                        _isBound = false;
                    }
                }
            }
        }

        /// <summary>
        /// Untyped counterpart of PropertyValueChanged with the same binding rules; both events
        /// share _isBound and _currentValue.
        /// </summary>
        event EventHandler<CalculatedPropertyChangedEventArgs> ICalculatedProperty.PropertyChanged
        {
            add
            {
                _propertyChanged += value;
                if (_propertyChanged != null && !_isBound)
                {
                    _isBound = true;
                    _currentValue = this.Get();
                }
            }

            remove
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged -= value;
                    if (_propertyChanged == null && _isBound)
                    {
                        _isBound = false;
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Carries the calculated property that changed; the generic subclass adds the values.
    /// </summary>
    public class CalculatedPropertyChangedEventArgs : EventArgs
    {
        readonly ICalculatedProperty _property;


        public CalculatedPropertyChangedEventArgs(ICalculatedProperty property)
        {
            _property = property;
        }

        public ICalculatedProperty Property { get { return _property; } }
    }

    /// <summary>
    /// OnDependencyChanged raises it with the value held before recomputation and the recomputed
    /// value, which differ under the default equality comparer.
    /// </summary>
    public class CalculatedPropertyChangedEventArgs<TValue> : CalculatedPropertyChangedEventArgs
    {
        readonly TValue _oldValue;
        readonly TValue _newValue;


        public CalculatedPropertyChangedEventArgs(ICalculatedProperty property, TValue oldValue, TValue newValue) : base(property)
        {
            _newValue = newValue;
            _oldValue = oldValue;
        }

        public TValue OldValue { get { return _oldValue; } }
        public TValue NewValue { get { return _newValue; } }
    }
}
