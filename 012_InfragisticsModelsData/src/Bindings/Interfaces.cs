using System;
using System.CodeDom.Compiler;

namespace Infragistics.Models.Data.Bindings
{
	/// <summary>
	/// An interface used to invoke an action or raise an event.
	/// </summary>
	public interface IActionInvoker
	{
		/// <summary>
		/// Invokes the action with the specified arguments.
		/// </summary>
		/// <param name="args">The arguments.</param>
		void Invoke(params object[] args);

		/// <summary>
		/// Raises the action as an event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="args">The event arguments.</param>
		void Raise(object sender, object args);
	}


	/// <summary>
	/// An interface for a Binding that supports custom logic, such as creating an event handler manually.
	/// </summary>
	public interface ICustomBindingHandler<TTarget>
	{
		/// <summary>
		/// Subscribes the target.
		/// </summary>
		/// <param name="target">The target.</param>
		void Subscribe(TTarget target);

		/// <summary>
		/// Unsubscribes the target.
		/// </summary>
		/// <param name="target">The target.</param>
		void Unsubscribe(TTarget target);
	}


	/// <summary>
	/// An event handler notification handler for custom event binding support.
	/// </summary>
	public interface ICustomEventHandler<in T>
	{
		/// <summary>
		/// Only unsubscription belongs to this contract. "in T" lets a handler for a base type
		/// serve a derived target.
		/// </summary>
		void Unsubscribe(T target);
	}


	/// <summary>
	/// An interface that may be implemented by an object using the Bindings framework; it allows
	/// the client a way to create bindings dynamically.
	/// </summary>
	public interface IDataBindable
	{
		/// <summary>
		/// Returns an array of binding elements.
		/// </summary>
		DataBindingElement[] Bindings { get; }
	}


	/// <summary>
	/// An interface implemented by objects that act as the source of source/target bindings.
	/// </summary>
	public interface IDataBindingSource
	{
		/// <summary>
		/// Gets or sets the object that is the source or target of this object's bindings.
		/// </summary>
		object DataSource { get; set; }
	}



	/// <summary>
	/// A notification handler for live data binding conversions.
	/// </summary>
	public interface IDataConverter
	{
		/// <summary>
		/// Convert and ConvertBack receive the same IConvertContext, so a converter can reach
		/// Source, Target and Settings in either direction.
		/// </summary>
		object Convert(object value, IConvertContext context);
		object ConvertBack(object value, IConvertContext context);
		/// <summary>
		/// The Notify methods receive both the input value and the result that was applied.
		/// </summary>
		void NotifyConvertBindingApplied(object value, object result, IConvertContext context);
		void NotifyConvertBackBindingApplied(object value, object result, IConvertContext context);
	}


	/// <summary>
	/// An interface for a data object that supports data binding unsubscribe calls.
	/// </summary>
	public interface IDataUnbindable
	{
		void Unbind();
	}


	/// <summary>
	/// An interface used to provide callback support when an operation is executing.
	/// </summary>
	public interface IConvertContext
	{
		#region Target and Source
		/// <summary>
		/// Gets the source object.
		/// </summary>
		object Source { get; }

		/// <summary>
		/// Gets the target object.
		/// </summary>
		object Target { get; }

		/// <summary>
		/// Gets the data object that contains the settings used during execution.
		/// </summary>
		DataObject Settings { get; }

		/// <summary>
		/// Gets whether the operation is considered valid.
		/// </summary>
		bool IsValid { get; }
		#endregion Target and Source

		#region Methods
		void Bind(object source, object target, DataBindingDefinition[] bindingDefinitions);
		/// <summary>
		/// Returns a T, so the call can wrap a value inline where it is read.
		/// </summary>
		T RegisterDependency<T>(T obj, string propertyName);
		/// <summary>
		/// Overload with an explicit owner type for propertyName.
		/// </summary>
		T RegisterDependency<T>(T obj, Type propertyOwner, string propertyName);
		/// <summary>
		/// calculateValue receives obj and this context and produces the result.
		/// </summary>
		TResult Validate<TObj, TResult>(bool isValid, TObj obj, Func<TObj, IConvertContext, TResult> calculateValue);
		void MarkInvalid();
		#endregion Methods
	}
}
