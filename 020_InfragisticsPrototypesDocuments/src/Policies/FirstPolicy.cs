/*
 * Builds the base FirstPolicy from exactly two typed item policies, which are passed as an array
 * in the order A, then B.
 */
using Infragistics.Designers;

namespace Infragistics.Prototypes.Documents.Policies
{
    public class FirstPolicy<TPolicyA, TPolicyB> : FirstPolicy
        where TPolicyA : ItemPolicy
        where TPolicyB : ItemPolicy
    {
        public FirstPolicy(TPolicyA policyA, TPolicyB policyB)
            : base(new ItemPolicy[] { policyA, policyB })
        {
        }
    }
}
