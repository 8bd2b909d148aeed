/*
 * Maps an input Bounds to a resulting Bounds through Apply.
 */
using Infragistics.Prototypes.Model.Primitives;
namespace Infragistics.Prototypes.Documents.Services.Alignment
{
    public interface ISnapOperation
    {
        Bounds Apply(Bounds bounds);
    }
}
