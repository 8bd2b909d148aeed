/*
 * Typed calculated property that holds a compiled function and the untyped CalculatedProperty
 * describing what it depends on. Get runs the function directly on a model. Bind returns one
 * BoundCalculatedProperty per model and per definition, and keeps it in a dictionary stored in the
 * model's BoundCalculatedProperties extension property. The explicit interface members forward to
 * these two methods.
 */
using System;
using System.Linq.Expressions;
using Infragistics.Prototypes.Extensions;
using Infragistics.Models.Data;


namespace Infragistics.Prototypes.Model.Expressions
{
    /// <summary>
    /// Defines a calculated property
    /// </summary>
    /// <typeparam name="TModel"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    public class CalculatedProperty<TModel, TValue> : ICalculatedProperty<TModel, TValue>, ICalculatedPropertyDefinition<TModel>
        where TModel : DataObject
    {
        #region Fields

        private readonly Func<TModel, TValue> _function;
        private readonly CalculatedProperty _property;

        #endregion Fields

        /// <summary>
        /// Creates a new read-write, calculated DataProperty with the given name and a null
        /// default, owned by the DataType that the catalog returns for TModel.
        /// </summary>
        internal CalculatedProperty(string name, Func<TModel, TValue> function, ExpressionDependency[] dependencies) :
            this(DataProperty.Create(DataTypeCatalog.GetDataType(typeof(TModel)), name, typeof(TValue), null,
                DataPropertyFlags.ReadWrite | DataPropertyFlags.Calculated), function, dependencies) { }

        internal CalculatedProperty(DataProperty dataProperty, Func<TModel, TValue> function, ExpressionDependency[] dependencies)
        {
            _function = function;
            _property = new CalculatedProperty(dataProperty, dependencies);
        }

        /// <inheritdoc />
        public DataProperty DataProperty
        {
            get { return _property.Property; }
        }

        /// <summary>
        /// Returns the value of this calculated property for the specified model.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public TValue Get(TModel model)
        {
            return _function(model);
        }

        /// <summary>
        /// Binds this calculated property to a model.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ICalculatedProperty<TValue> Bind(TModel model)
        {
            // If the stored value is null or is not a Dictionary<object, object>, a new dictionary
            // is stored in its place.
            var map = DataObjectExpressionExtensions.GetBoundCalculatedProperties(model) as System.Collections.Generic.Dictionary<object, object>;
            if (map == null)
            {
                map = new System.Collections.Generic.Dictionary<object, object>();
                DataObjectExpressionExtensions.SetBoundCalculatedProperties(model, map);
            }

            object cachedValue;
            // The key is this definition instance, so binding the same definition to the same
            // model again returns the cached bound object rather than a new one.
            if (!map.TryGetValue(this, out cachedValue))
            {
                cachedValue = new BoundCalculatedProperty<TModel, TValue>(model, _function, _property);
                map.Add(this, cachedValue);
            }

            return (ICalculatedProperty<TValue>)cachedValue;
        }

        #region Explicity Implementation of ICalculatedPropertyDefinition<>

        /// <summary>
        /// Returns the typed result as object, so a value-type TValue is boxed.
        /// </summary>
        object ICalculatedPropertyDefinition<TModel>.Get(TModel model)
        {
            return this.Get(model);
        }

        ICalculatedProperty ICalculatedPropertyDefinition<TModel>.Bind(TModel model)
        {
            return this.Bind(model);
        }
        #endregion Explicity Implementation of ICalculatedPropertyDefinition<>

    }
}
