/*
 * Contract pairing a read-only tuple list with a collection of except members.
 */
using System.Collections.ObjectModel;
namespace Infragistics.Olap.Data
{
    public interface ITuplesSet
    {
        ReadOnlyCollection<ITuple> Tuples { get; }
        OlapElementCollection<IMember> ExceptMembers { get; }

    }
}
