/*
 * Gives the non-generic OrPolicy a typed two-argument constructor, which passes both policies to
 * the base as a two-element ItemPolicy array.
 */
using Infragistics.Designers;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Policies
{
    public class OrPolicy<TPolicyA, TPolicyB> : OrPolicy
        where TPolicyA : ItemPolicy
        where TPolicyB : ItemPolicy
    {
        public OrPolicy(TPolicyA policyA, TPolicyB policyB)
            : base(new ItemPolicy[] { policyA, policyB })
        {
        }
    }
}
