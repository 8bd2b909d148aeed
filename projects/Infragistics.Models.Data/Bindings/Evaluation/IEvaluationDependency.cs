/*
 * Dependency contract that can be unbound and can drop its registrations with two sources.
 */
namespace Infragistics.Models.Data.Bindings.Evaluation
{
	public interface IEvaluationDependency : IDataUnbindable
	{
		void UnregisterDependencies(IEvaluationSource source1, IEvaluationSource source2);
	}
}
