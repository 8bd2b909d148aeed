/*
 * Adapts a DataBinding to IEvaluationSource: Update calls the binding's UpdateSource, and
 * TwoWayBinding creates one per binding.
 */
namespace Infragistics.Models.Data.Bindings.Evaluation
{
    public class UpdateSource : IEvaluationSource 
    {
        private readonly DataBinding _binding;

        public UpdateSource(DataBinding binding)
        {
            _binding = binding;
        }

        public void Update()
        {
            _binding.UpdateSource();
        }
    }
}
