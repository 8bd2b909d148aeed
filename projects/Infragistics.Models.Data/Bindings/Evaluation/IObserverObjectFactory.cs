/*
 * Factory contract that returns the evaluation observer for a given object.
 */
namespace Infragistics.Models.Data.Bindings.Evaluation
{
	public interface IObserverObjectFactory
	{
		IEvaluationObserver GetObserverObject(object obj);
	}
}
