using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using Infragistics.Prototypes.Extensions;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;

#pragma warning disable 168


namespace Infragistics.Prototypes.Model.Expressions
{
   /// <summary>
   /// Defines a View-Model for a <see cref="DataObject"/>
   /// </summary>
   /// <typeparam name="TModel">Type of the underlying model</typeparam>
   public class DataObjectViewModel<TModel> : ViewModelBase
      where TModel : DataObject
   {
      /// <summary>
      /// These lists are filled only through Register and are not read by anything shown here.
      /// </summary>
      private readonly List<ICalculatedPropertyDefinition<TModel>> _properties;
      private readonly List<ICalculatedProperty> _boundProperties;

      /// <summary>
      /// Initializes a new instance of <see cref="DataObjectViewModel{TModel}"/>
      /// </summary>
      protected DataObjectViewModel()
      {
         _properties = new List<ICalculatedPropertyDefinition<TModel>>();
         _boundProperties = new List<ICalculatedProperty>();
      }

      /// <summary>
      /// Attaches a view model to a model and UI element
      /// </summary>
      /// <param name="model"></param>
      /// <param name="element"></param>
      public void Attach(TModel model, UIElement element)
      {
      }

      /// <summary>
      /// Registers a calculated property definition.
      /// </summary>
      /// <typeparam name="TValue"></typeparam>
      /// <param name="property"></param>
      protected void Register<TValue>(ICalculatedProperty<TModel,TValue> property)
      {
         // This cast throws InvalidCastException if the property does not also implement
         // ICalculatedPropertyDefinition<TModel>.
         _properties.Add((ICalculatedPropertyDefinition<TModel>)property);
      }
   }
}
