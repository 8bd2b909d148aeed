using Infragistics.Designers.Services;

namespace Infragistics.Prototypes.Documents.Policies
{
    /// <summary>
    /// Policy for tool allowing to perform direct manipulation operation, e.g. move object.
    /// </summary>
    public class DirectManipulationPolicy : ExplicitPolicy
    {
    }
}
