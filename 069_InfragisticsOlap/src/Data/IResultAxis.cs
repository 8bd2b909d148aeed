/*
 * Declares a result axis (read-only tuples, tuple index lookup, per-axis depth array, resolver)
 * and a separate tree view exposing axis nodes.
 */
using System.Collections.ObjectModel;
using Infragistics.Olap.Data.Base;
namespace Infragistics.Olap.Data
{
    public interface IResultAxis
    {
        ReadOnlyCollection<ITuple> Tuples { get; }
        int[] MaxDepthAxis { get; }
        int GetTupleIndex(ITuple tuple);
        TupleResolver TupleResolver { get; }

    }

    public interface IResultAxisTree
    {
        ReadOnlyCollection<IAxisNode> Nodes { get; }
    }
}
