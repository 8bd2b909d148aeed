using System;
using System.Linq.Expressions;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Expressions
{
    /// <summary>
    /// Defines extension methods for observing changes in <see cref="DataObject"/>
    /// </summary>
   [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
   public static class DataObjectExpressionExtensions
   {
       /// <summary>
       /// The <see cref="DataType" /> instance that describes the extension properties provided by this class.
       /// </summary>
       public static readonly DataType DataTypeInstance = new DataType(
                                       "Infragistics.Prototypes.Model.Expressions",
                                       "DataObjectExpressionExtensions",
                                       DataTypeKind.CompositeType,
                                       typeof(DataObjectExpressionExtensions),
                                       typeof(DataObject),
                                       null,
                                       DataObjectImpl.ThrowCreateInstanceNotSupported,
                                       LoadTypeMembers,
                                       null);

       /// <summary>
       /// Extension property CalculatedProperty.
       /// </summary>
       public static readonly DataProperty CalculatedPropertyExtensionProperty =
          DataProperty.Create(DataTypeInstance, "CalculatedProperty", typeof(object), null,
             DataPropertyFlags.ReadWrite | DataPropertyFlags.Extension | DataPropertyFlags.NotCloneable | DataPropertyFlags.NotPersistent);

       /// <summary>
       /// Extension property BoundCalculatedProperties.
       /// </summary>
       public static readonly DataProperty BoundCalculatedPropertiesExtensionProperty =
          DataProperty.Create(DataTypeInstance, "BoundCalculatedProperties", typeof(object), null,
             DataPropertyFlags.ReadWrite | DataPropertyFlags.Extension | DataPropertyFlags.NotCloneable | DataPropertyFlags.NotPersistent);

       /// <summary>
       /// Invokes the specified action when the underlying expression changes.
       /// </summary>
       /// <typeparam name="TModel"></typeparam>
       /// <typeparam name="TValue"></typeparam>
       /// <param name="model"></param>
       /// <param name="expression"></param>
       /// <param name="handler"></param>
       /// <returns></returns>
       public static IDisposable OnExpressionChange<TModel, TValue>(this TModel model, Expression<Func<TModel, TValue>> expression, Action<TValue> handler) where TModel : DataObject
       {
           Func<TModel, TValue> compiledExpression = expression.Compile();
           var dependencies = ExpressionDependencyResolver.GetDependencies<TModel, TValue>(expression);

           var listener = new ExpressionDependencyListener(model, new[] { new CalculatedProperty(DataObjectExpressionExtensions.CalculatedPropertyExtensionProperty, dependencies) });
           listener.DependencyChanged += (sender, e) => handler(compiledExpression(model));
           listener.Bind();
           return listener;
       }

       /// <summary>
       /// Invokes the specified action when any of the specified properties change.
       /// </summary>
       /// <typeparam name="TModel"></typeparam>
       /// <param name="model"></param>
       /// <param name="handler"></param>
       /// <param name="property"></param>
       /// <param name="properties"></param>
       /// <returns></returns>
       public static ExpressionDependencyListener OnPropertiesChange<TModel>(this TModel model, Action<TModel> handler, DataProperty property, params DataProperty[] properties)
          where TModel : DataObject
       {
          ExpressionDependency[] dependencies = new ExpressionDependency[1 + properties.Length];

          dependencies[0] = new ExpressionDependency(property);

          int i;
          for (i = 0; i < properties.Length; i++)
          {
             dependencies[i + 1] = new ExpressionDependency(properties[i]);              
          }

          var listener = new ExpressionDependencyListener(model, new[] { new CalculatedProperty(DataObjectExpressionExtensions.CalculatedPropertyExtensionProperty, dependencies) });
          listener.DependencyChanged += (sender, e) => handler(model);
          listener.Bind();
          return listener;
       }

       /// <summary>
       /// Gets the value of the extension property CalculatedProperty on the specified object.
       /// </summary>
       /// <param name="obj"><see cref="DataObject" /> instance to retrieve property value for.</param>
       /// <returns>The value of the extension property for specified object.</returns>
       public static object GetCalculatedProperty(DataObject obj)
       {
          return CalculatedPropertyExtensionProperty.GetValue(obj);
       }

       /// <summary>
       /// Sets the value of the extension property CalculatedProperty on the specified object.
       /// </summary>
       /// <param name="obj"><see cref="DataObject" /> instance to set property value on.</param>
       /// <param name="value">The value to set.</param>
       public static void SetCalculatedProperty(DataObject obj, object value)
       {
          CalculatedPropertyExtensionProperty.SetValue(obj, value);
       }

       /// <summary>
       /// Gets the value of the extension property BoundCalculatedProperties on the specified object.
       /// </summary>
       /// <param name="obj"><see cref="DataObject" /> instance to retrieve property value for.</param>
       /// <returns>The value of the extension property for specified object.</returns>
       public static object GetBoundCalculatedProperties(DataObject obj)
       {
          return BoundCalculatedPropertiesExtensionProperty.GetValue(obj);
       }

       /// <summary>
       /// Sets the value of the extension property BoundCalculatedProperties on the specified object.
       /// </summary>
       /// <param name="obj"><see cref="DataObject" /> instance to set property value on.</param>
       /// <param name="value">The value to set.</param>
       public static void SetBoundCalculatedProperties(DataObject obj, object value)
       {
          BoundCalculatedPropertiesExtensionProperty.SetValue(obj, value);
       }

       private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
       {
          collection.Capacity = 2;

          // Extensions
          collection.Add(CalculatedPropertyExtensionProperty);
          collection.Add(BoundCalculatedPropertiesExtensionProperty);
       }
   }
}
