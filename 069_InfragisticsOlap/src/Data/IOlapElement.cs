/*
 * Contract exposing three read-only strings that identify and label an OLAP element.
 */
namespace Infragistics.Olap.Data
{
    public interface IOlapElement
    {
        string Name { get; }
        string UniqueName { get; }
        string Caption { get; }

    }
}
