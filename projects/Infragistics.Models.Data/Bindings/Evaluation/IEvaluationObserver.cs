/*
 * Observer contract for evaluations: it registers a dependency on an object's member, or on a
 * bound property, with an optional extension owner type, and returns a bool for each.
 */
using System;


namespace Infragistics.Models.Data.Bindings.Evaluation
{
	public interface IEvaluationObserver : IEvaluationDependency, IDataUnbindable
	{
		bool RegisterDependency(object obj, Type extensionPropertyOwner, string memberName, IEvaluationSource source);
		bool RegisterBoundProperty(object obj, Type extensionPropertyOwner, string propertyName, IEvaluationSource source);
	}
}
