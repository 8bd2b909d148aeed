/*
 * Contract for an evaluation source with a single parameterless Update method.
 */
namespace Infragistics.Models.Data.Bindings.Evaluation
{
	public interface IEvaluationSource
	{
		void Update();
	}
}
