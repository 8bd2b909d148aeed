using System;
using System.Linq.Expressions;
using System.Reflection;
using Infragistics.Prototypes.Extensions;
using Infragistics.Models.Data;


namespace Infragistics.Prototypes.Model.Expressions
{
   /// <summary>
   /// Defines an abstraction of a <see cref="DataObject"/> used to define a list of calculated properties
   /// </summary>
   /// <typeparam name="TModel"></typeparam>
   public class CalculatedPropertiesBinder<TModel>
      where TModel : DataObject
   {

      private CalculatedProperty[] _properties;

      /// <summary>
      /// Determines whether this binder has any calculated properties defined
      /// </summary>
      public bool HasCalculatedProperties
      {
         // The array stays null until the first property with dependencies is registered, so null
         // means none have been defined.
         get { return _properties != null; }
      }

      /// <summary>
      /// Binds a model to this definition.
      /// </summary>
      /// <param name="model"></param>
      /// <returns></returns>
      public ExpressionDependencyListener Bind(TModel model)
      {
         DataContract.NotNull(model, "model");

         // Binding with no calculated properties throws instead of returning a listener that would
         // never fire.
         if (!HasCalculatedProperties)
            throw new ArgumentException(SR.CanNotBindAModelWhenNoCalculatedPropertiesHaveBeenDefined, "model");

         return new ExpressionDependencyListener(model, _properties);
      }

      /// <summary>
      /// Registers a calculated property
      /// </summary>
      /// <typeparam name="TProperty"></typeparam>
      /// <param name="calculatedProperty"></param>
      /// <param name="expression"></param>
      /// <returns></returns>
      /// <exception cref="ArgumentException">if the expression's dataType is not assignable from the dataProperty's instance type</exception>
      /// <exception cref="ArgumentNullException">if either of the specified arguments is null</exception>
      public Func<TModel, TProperty> RegisterCalculatedProperty<TProperty>(DataProperty calculatedProperty, Expression<Func<TModel, TProperty>> expression)
      {
         DataContract.NotNull(calculatedProperty, "calculatedProperty");
         DataContract.NotNull(expression, "expression");

         // The return type of the specifed calculated property must be as the type of the specified expression
         if (!calculatedProperty.Type.InstanceType.IsAssignableFrom(typeof(TProperty)))
            throw new ArgumentException(SR.PropertyCanNotBeCalculatedWithExpressionOfDifferentType(calculatedProperty.Type.InstanceType.Name, typeof(TProperty).Name), "expression");

         // Compile the expression
         Func<TModel, TProperty> compiledExpression = expression.Compile();

         // Get the expression dependencies
         ExpressionDependency[] dependencies = ExpressionDependencyResolver.GetDependencies(expression);
         
         // An expression with no resolvable dependencies is still compiled and returned, but it is
         // not tracked, so it never triggers change notifications.
         if (dependencies == null)
            return compiledExpression;

         // Create the CalculatedProperty struct
         var prop = new CalculatedProperty(calculatedProperty, dependencies);

         // Merge with local properties
         if (_properties == null)
            _properties = new[] { prop };
         else
         {
            // The array is copied and replaced rather than mutated in place. Registration order is
            // kept, and registering the same property twice adds a second entry.
            var tmp = new CalculatedProperty[_properties.Length + 1];
            Array.Copy(_properties, tmp, _properties.Length);

            tmp[_properties.Length] = prop;
            _properties = tmp;
         }

         return compiledExpression;
      }
   }
}
