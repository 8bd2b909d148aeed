using System;
using Infragistics.Models.Data.Bindings.Evaluation;
using System.Runtime.CompilerServices;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// A value evaluation object for a single property of a DataObject.
    /// </summary>
    /// <remarks>
    /// A DataPropertyExpressions allows you evaluate and get the value of a property of a specified DataObject
    /// as well as any dependencies for that calculated/expression based property.  If those dependencies change
    /// themselves then that change will be reflected in the value of the evaluation and the <see cref="Update()"/>
    /// method can be called manually to force an update.
    /// </remarks>
    /// <typeparam name="TObject">The type of object being evaluated.</typeparam>
    /// <typeparam name="TValue">The type of the value being evaluated.</typeparam>
    public class DataPropertyExpression<TObject, TValue>
        : IEvaluationSource
        where TObject : DataObject
    {
        #region Member Variables

        private readonly TObject            _obj;
        private readonly DataProperty       _property;
        private readonly Func<TObject, DataEvaluation, TValue> _expression;

        /// <summary>
        /// This is set after every TryEvaluate. On a failed run it becomes default(TValue).
        /// </summary>
        private TValue                      _lastValue;

        /// <summary>
        /// These are the dependencies recorded by the latest evaluation. Update releases them and
        /// sets this to null until the next evaluation records new ones.
        /// </summary>
        private IEvaluationDependency[]     _dependencies;

        #endregion Member Variables

        #region Constructor

        /// <summary>
        /// Initializes a new <see cref="DataPropertyExpression"/> based on a
        /// property calculation lambda expression.
        /// </summary>
        /// <param name="obj">The target object on which to perform the evaluation.</param>
        /// <param name="property">The property to evaluate.</param>
        /// <param name="expression">A lambda expression to specify the calculation for the property.</param>
        public DataPropertyExpression(TObject obj, DataProperty property, 
            Func<TObject, DataEvaluation, TValue> expression)        
        {
            _obj            = obj;
            _property       = property;
            _expression     = expression;
            _lastValue      = default(TValue);
        }

        #endregion Constructor

        #region Properties

        #region Property

        /// <summary>
        /// Gets the property being evaluated.
        /// </summary>
        public DataProperty Property
        {
            get
            {
                return _property;
            }
        }

        #endregion Property

        #region LastValue

        /// <summary>
        /// Gets the last evaluated value for the property under observation.
        /// </summary>
        /// <remarks>
        /// The LastValue will get set anytime <see cref="Evaluate()"/> or <see cref="TryEvaluate(out TValue)"/> 
        /// are called on this DataPropertyExpression.
        /// </remarks>
        public TValue LastValue
        {
            get
            {
                return _lastValue;
            }
        }

        #endregion LastValue

        #region Object
        /// <summary>
        /// The source object being evaluated.
        /// </summary>
        protected TObject Object
        {
            get { return _obj; }
        }
        #endregion 
        #endregion Properties

        #region Methods
        #region Evaluation

        #region TryEvaluate

        /// <summary>
        /// Attempts to evaluate the given expression, capturing the value if 
        /// it succeeds.  Returns a boolean indicating success.
        /// </summary>
        /// <remarks>
        /// The value of LastValue is updated after a successful evaluation.  Changes to the 
        /// input or dependant properties of this evaluation call cause a change notifications
        /// on the dependant property as well as <see cref="Update()"/> to force synchronization.
        /// </remarks>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool TryEvaluate(out TValue value)
        {
            bool result;
            // Prepare the data evaluation for running.
            DataEvaluation evaluation   = DataPool.Get<DataEvaluation>();
            // The evaluation comes from a pool, so it must be prepared before use to clear state
            // left by its previous user.
            evaluation.Prepare(null);

            // Set the evaluation property defining what owner will be recording dependencies.
            evaluation.SetSource(this);

            // Any exception from the expression is caught and reported as failure. Dependencies
            // recorded before the throw are still captured below.
            try
            {
                // Evaluate the lambda function.
                value = _expression(_obj, evaluation);

                // The expression can return normally and still fail if the evaluation marked
                // itself invalid.
                result = evaluation.IsValid;
            }
            catch
            {
                // A failed run gives default(TValue), not a partial result.
                value = default(TValue);
                result = false;
            }

            // Capture the dependencies using the public get method which creates the dependency array.
            _dependencies = evaluation.GetDependencies();

            // Reset the the evaluation and return to the pool.
            evaluation.Reset();
            // The source is cleared before the object goes back to the pool, so the pooled
            // evaluation keeps no reference to this expression.
            evaluation.SetSource(null);
            DataPool.Release<DataEvaluation>(evaluation);

            // This is assigned on failure too, so after a failed run LastValue is default(TValue).
            _lastValue = value;

            return result;
        }

        #endregion TryEvaluate

        #region Evaluate

        /// <summary>
        /// Evaluates the expression, returning the result if it succeeds or null if it fails.
        /// </summary>
        /// <remarks>
        /// The value of LastValue is updated after a successful evalaution.  Changes to the 
        /// input or dependant properties of this evaluation call cause a change notifications
        /// on the dependant property as well as <see cref="Update()"/> to force synchronization.
        /// </remarks>
        /// <returns></returns>
        public TValue Evaluate()
        {
            TValue value;

            // Failure and a genuine default result look the same here. Use TryEvaluate to tell
            // them apart.
            if (TryEvaluate(out value))
                return value;
            else
                return default(TValue);
        }

        #endregion Evaluate

        #region Update

        /// <summary>
        /// Updates the value of the dependant property forcing an evaluation and notification on
        /// change of that property value.
        /// </summary>
        public void Update()
        {
            int i;

            // Registrations are removed before the owner is notified, so old dependencies no
            // longer call back into this expression. The field is null before the first evaluation
            // and after an earlier Update.
            if (null != _dependencies)
            {
                for (i = 0; i < _dependencies.Length; ++i)
                {
                    _dependencies[i].UnregisterDependencies(this, null);
                }

                // The array is returned to the pool. The field is cleared so the same array is not
                // released twice.
                DataEvaluation.ReleaseDependencyArray(_dependencies);
                _dependencies = null;
            }

            // The owner is told the calculated value changed. Dependencies stay empty until the
            // next TryEvaluate records them.
            _obj.NotifyCalculatedPropertyChanged(this);
        }

        #endregion Update

        #region EvaluateObject

        /// <summary>
        /// The value is boxed. On failure this returns null, not default(TValue), so a failed int
        /// evaluation gives null rather than 0.
        /// </summary>
        internal object EvaluateObject()
        {
            TValue value;
            if(TryEvaluate(out value))
            {
                return value;
            }
            return null;
        }

        #endregion EvaluateObject

        #endregion Evaluation
        #endregion Methods
    }

    /// <summary>
    /// A value evaluation object for a single property of a DataObject.
    /// </summary>
    /// <remarks>
    /// A DataPropertyExpressions allows you evaluate and get the value of a property of a specified DataObject
    /// as well as any dependencies for that calculated/expression based property.  If those dependencies change
    /// themselves then that change will be reflected in the value of the evaluation and the <see cref="Update()"/>
    /// method can be called manually to force an update.
    /// </remarks>
    /// <typeparam name="TObject">The type of object being evaluated.</typeparam>
    /// <typeparam name="TValue">The type of the value being evaluated.</typeparam>
    public class DataPropertyReadWriteExpression<TObject, TValue>
        : DataPropertyExpression<TObject, TValue>
        where TObject : DataObject
    {
        private readonly Action<TObject, TValue> _setValue;

        /// <summary>
        /// Initializes a new <see cref="DataPropertyExpression"/> based on a
        /// property calculation lambda expression.
        /// </summary>
        /// <param name="obj">The target object on which to perform the evaluation.</param>
        /// <param name="property">The property to evaluate.</param>
        /// <param name="getValue">A lambda expression to specify the calculation for the property.</param>
        /// <param name="setValue">A lambda expression to specify the setting of the property.</param>
        public DataPropertyReadWriteExpression(TObject obj, DataProperty property, 
            Func<TObject, DataEvaluation, TValue> getValue, Action<TObject, TValue> setValue) : 
            base(obj, property, getValue)        
        {
            _setValue=setValue;
        }
        
        /// <summary>
        /// Sets the property value via the expression setter.
        /// </summary>
        /// <param name="value"></param>
        public void SetValue(TValue value)
        {
            // The setter gets the owner object. This call does not evaluate anything or refresh
            // dependencies.
            _setValue(this.Object, value);
        }
    }
}
