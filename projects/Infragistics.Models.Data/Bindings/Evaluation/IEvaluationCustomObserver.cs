/*
 * Observer contract that registers against a single evaluation source and reports success.
 */
namespace Infragistics.Models.Data.Bindings.Evaluation
{
	public interface IEvaluationCustomObserver : IEvaluationDependency, IDataUnbindable
	{
		bool RegisterDependency(IEvaluationSource source);
	}
}
