using System;
using System.Linq.Expressions;
using Infragistics.Models.Data;


namespace Infragistics.Prototypes.Model.Expressions
{
    /// <summary>
    /// Defines a set of helpers methodes used to create calculated properties
    /// </summary>
    public class CalculatedProperties
    {
        /// <summary>
        /// Creates a new instance of a calculated property.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="expression"></param>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TValue"></typeparam>
       public static ICalculatedProperty<TModel, TValue> Create<TModel, TValue>(string name, Expression<Func<TModel, TValue>> expression) where TModel : DataObject
        {
            // The name overload makes a new DataProperty on every call, so two calls with the same
            // name do not share a property.
            return new CalculatedProperty<TModel, TValue>(
                name,
                expression.Compile(),
                ExpressionDependencyResolver.GetDependencies(expression)
            );
        }

       /// <summary>
       /// Creates a new instance of a calculated property
       /// </summary>
       /// <typeparam name="TModel"></typeparam>
       /// <typeparam name="TValue"></typeparam>
       /// <param name="property"></param>
       /// <param name="expression"></param>
       /// <returns></returns>
        public static ICalculatedProperty<TModel, TValue> Create<TModel, TValue>(DataProperty property, Expression<Func<TModel, TValue>> expression) where TModel : DataObject
        {
            return new CalculatedProperty<TModel, TValue>(
                property,
                expression.Compile(),
                ExpressionDependencyResolver.GetDependencies(expression)
            );
        }

        /// <summary>
        /// Creates a new instance of a calculated property.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="function"></param>
        /// <param name="property"></param>
        /// <param name="additionalProperties"></param>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        public static ICalculatedProperty<TModel, TValue> Create<TModel, TValue>(string name, Func<TModel, TValue> function, DataProperty property, params DataProperty[] additionalProperties) where TModel : DataObject
        {
            // The first property is required, so the array always holds at least one dependency.
            // For example one property plus two extra properties gives three entries.
            var dependencies = new ExpressionDependency[1 + additionalProperties.Length];
            dependencies[0] = new ExpressionDependency(property);

            // Dependencies built from plain properties have no nested dependencies. Only direct
            // changes to those properties are observed, not changes inside their values.
            for (int i = 0; i < additionalProperties.Length; i++)
                dependencies[i + 1] = new ExpressionDependency(additionalProperties[i]);

            return new CalculatedProperty<TModel, TValue>(name, function, dependencies); 
        }

        /// <summary>
        /// Creates a new instance of a calculated property.
        /// </summary>
        /// <param name="dataProperty"></param>
        /// <param name="function"></param>
        /// <param name="property"></param>
        /// <param name="additionalProperties"></param>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        public static ICalculatedProperty<TModel, TValue> Create<TModel, TValue>(DataProperty dataProperty, Func<TModel, TValue> function, DataProperty property, params DataProperty[] additionalProperties) where TModel : DataObject
        {
            // This is the same construction as the name overload, but it uses the given
            // DataProperty instead of creating one.
            var dependencies = new ExpressionDependency[1 + additionalProperties.Length];
            dependencies[0] = new ExpressionDependency(property);

            for (int i = 0; i < additionalProperties.Length; i++)
                dependencies[i + 1] = new ExpressionDependency(additionalProperties[i]);

            return new CalculatedProperty<TModel, TValue>(dataProperty, function, dependencies);
        }

        /// <summary>
        /// Creates a new instance of a calculated property.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="factory"></param>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TValue"></typeparam>
       public static ICalculatedProperty<TModel, TValue> Create<TModel, TValue>(string name, Func<DataType, Expression<Func<TModel, TValue>>> factory) where TModel : DataObject
        {
            // The expression is built and compiled per DataType, which lets a derived model type
            // supply its own expression.
            return new PerTypeCalculatedProperty<TModel, TValue>(name,
                (dataProperty, dataType) => Create(dataProperty, factory(dataType))
            );
        }

        /// <summary>
        /// Creates a new instance of a calculated property.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="factory"></param>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        public static ICalculatedProperty<TModel, TValue> Create<TModel, TValue>(string name, Func<DataProperty, DataType, ICalculatedProperty<TModel, TValue>> factory) where TModel : DataObject
        {
            // The factory receives the DataProperty and the concrete DataType and returns the
            // definition to use for that type.
            return new PerTypeCalculatedProperty<TModel, TValue>(name, factory);
        }
    }
}
