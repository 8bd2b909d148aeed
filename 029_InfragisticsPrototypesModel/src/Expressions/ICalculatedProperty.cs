/*
 * Splits a calculated property into a definition, which evaluates against a DataObject model or
 * binds to one, and a bound instance. The bound instance reads its value without a model, raises
 * change events and is disposable, so whoever binds it should dispose it.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Core;
using Infragistics.Prototypes.Model.Expressions.Injection;
namespace Infragistics.Prototypes.Model.Expressions
{
	public interface ICalculatedProperty<in TModel, TValue> : ICalculatedPropertyDefinition<TModel>
		where TModel : DataObject
	{
		DataProperty DataProperty
		{
			get;
		}

		TValue Get(TModel model);

		ICalculatedProperty<TValue> Bind(TModel model);
	}

	public interface ICalculatedPropertyDefinition<in TModel> where TModel : DataObject
	{
		object Get(TModel model);

		ICalculatedProperty Bind(TModel model);
	}

	public interface ICalculatedProperty<TValue> : ICalculatedProperty
	{
		TValue Get();

		event EventHandler<CalculatedPropertyChangedEventArgs<TValue>> PropertyValueChanged;
	}

	public interface ICalculatedProperty : IDisposable
	{
		event EventHandler<CalculatedPropertyChangedEventArgs> PropertyChanged;
	}
}
