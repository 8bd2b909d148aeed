using System;

namespace Infragistics.Models.Data.Bindings.Evaluation
{
	/// <summary>
	/// An observer that registers custom dependencies on an evaluation source.
	/// </summary>
	public interface IEvaluationCustomObserver : IEvaluationDependency, IDataUnbindable
	{
		/// <summary>
		/// The bool result reports the outcome of the registration.
		/// </summary>
		bool RegisterDependency(IEvaluationSource source);
	}


	/// <summary>
	/// An object that holds dependencies on evaluation sources.
	/// </summary>
	public interface IEvaluationDependency : IDataUnbindable
	{
		void UnregisterDependencies(IEvaluationSource source1, IEvaluationSource source2);
	}


	/// <summary>
	/// An observer that registers dependencies on object members.
	/// </summary>
	public interface IEvaluationObserver : IEvaluationDependency, IDataUnbindable
	{
		/// <summary>
		/// extensionPropertyOwner names the type that defines memberName when the member is an
		/// extension rather than declared on obj's own type.
		/// </summary>
		bool RegisterDependency(object obj, Type extensionPropertyOwner, string memberName, IEvaluationSource source);
		bool RegisterBoundProperty(object obj, Type extensionPropertyOwner, string propertyName, IEvaluationSource source);
	}


	/// <summary>
	/// A source that is updated when its dependencies change.
	/// </summary>
	public interface IEvaluationSource
	{
		/// <summary>
		/// A source is told of a dependency change only through this call.
		/// </summary>
		void Update();
	}
}
